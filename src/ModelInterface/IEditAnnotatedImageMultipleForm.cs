/*
 * Same shape as the single-image editing form, but over a sequence of annotated images.
 * GetInstanse returns another form of this interface.
 */
using System.Collections.Generic;
using ModelInterface.ImageAnnotation;
using ModelInterface.TableFormatSettings;

namespace ModelInterface
{
    public interface IEditAnnotatedImageMultipleForm
    {
        void Init(IEnumerable<IAnnotatedImage> annotatedImages, IReadOnlyCollection<ITextStyle> textStyles);
        IEnumerable<IAnnotatedImage> AnnotatedImages { get; }
        IEditAnnotatedImageMultipleForm GetInstanse();
        bool? ShowDialog();
    }
}
