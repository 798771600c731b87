/*
 * Models an image with annotation shapes drawn over it: boxes, text boxes, arrows and ellipses,
 * each with an id, a name, a 2D position and a frame style. The image holds a collection of
 * annotations that changes through AddAnnotation and RemoveAnnotation, and RemoveAnnotation
 * reports whether it removed anything. Both the image and each annotation can be cloned and saved,
 * and each can be read back from a BinaryReader, with LoadItem returning a bool to report success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ModelInterface.ImageAnnotation
{
    public enum AnnotationObjectType
    {
        Box = 0,
        TextBox = 1,
        Arrow = 2,
        Ellipse = 3,
    }

    public interface IAnnotatedImage : ICloneable, ISaveBase
    {
        string Title { get; set; }
        Bitmap TargetImage { get; set; }
        double Width { get; }
        double Height { get; }
        ICollection<IAnnotationObject> AnnotationObjects { get; }
        void AddAnnotation(IAnnotationObject obj);
        bool RemoveAnnotation(IAnnotationObject obj);
        void Edit(IAnnotatedImage other);
        bool LoadItem(BinaryReader reader);
    }

    public interface IAnnotationObject : ICloneable, ISaveBase
    {
        uint Id { get; set; }
        string Name { get; set; }
        IPosition2D Position { get; set; }
        Color FrameColor { get; set; }
        double FrameThickness { get; set; }
        AnnotationObjectType Type { get; }
        bool LoadItem(BinaryReader reader);
    }

    public interface IArrow : IAnnotationObject
    {
        IPosition2D PositionStart { get; set; }
        IPosition2D PositionEnd { get; set; }
        /// <summary>
        /// Each end of an arrow can refer to another annotation by its uint Id, which binds that
        /// end to the object; the edge flags are set separately for the start and the end.
        /// </summary>
        uint StartBindingObjectId { get; set; }
        uint EndBindingObjectId { get; set; }
        bool IsStartEdgeEnabled { get; set; }
        bool IsEndEdgeEnabled { get; set; }
    }

    public interface IBoxBased : IAnnotationObject
    {
        double Width { get; set; }
        double Height { get; set; }
    }

    public interface IBox : IBoxBased
    {
    }

    public interface IPosition2D
    {
        double Top { get; set; }
        double Left { get; set; }
    }

    public interface ITextBox : IBox, IBoxBased
    {
        string Text { get; set; }
        int TextStyleIndex { get; set; }
        Color BackgroundColor { get; set; }
    }
}
