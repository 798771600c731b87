/*
 * Declares a single parameterless Render method that returns a Bitmap.
 */
using System.Drawing;
using ModelInterface.TableFormatSettings;

namespace ModelInterface
{
    public interface IAnnotationsItemsControl
    {
        Bitmap Render();
    }
}
