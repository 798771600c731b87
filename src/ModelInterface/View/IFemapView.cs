/*
 * Extends IView with a view's camera state and its display options per result group. The camera
 * state is magnification, center and rotation arrays plus selection-fitting flags. The options
 * come back as integer arrays through out parameters, or as an AdditionalViewOptions object.
 */
using Common;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.View
{
    public interface IFemapView : IView
    {
        void ReadOptions(ResultGroup resultGroup, out int[] draw, out int[] color, out int[] colorMode, out int[] label, out int[] contourColor);
        bool AutoScaleToSelection { get; set; }
        bool FitToSelection { get; set; }
        double Magnification { get; set; }
        double[] Center { get; set; }
        double[] Rotation { get; set; }
        AdditionalViewOptions GetAdditionalOptions(ResultGroup resultGroup);
    }
}
