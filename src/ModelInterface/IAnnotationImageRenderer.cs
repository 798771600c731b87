/*
 * Declares rendering an annotated image into a Bitmap, given a read-only collection of text
 * styles.
 */
using System.Collections.Generic;
using System.Drawing;
using ModelInterface.ImageAnnotation;
using ModelInterface.TableFormatSettings;

namespace ModelInterface
{
    public interface IAnnotationImageRenderer
    {
        Bitmap Render(IAnnotatedImage annotatedImage, IReadOnlyCollection<ITextStyle> textStyles);
    }
}
