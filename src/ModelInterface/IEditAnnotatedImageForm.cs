/*
 * Declares an editing dialog that receives an image and text styles through Init. ShowDialog
 * returns a nullable bool, and the edited result is exposed through AnnotatedImage.
 */
using System.Collections.Generic;
using ModelInterface.ImageAnnotation;
using ModelInterface.TableFormatSettings;

namespace ModelInterface
{
    public interface IEditAnnotatedImageForm
    {
        void Init(IAnnotatedImage annotatedImage, IReadOnlyCollection<ITextStyle> textStyles);
        IAnnotatedImage AnnotatedImage { get; }
        IEditAnnotatedImageForm GetInstanse();
        bool? ShowDialog();
    }
}
