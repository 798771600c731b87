/*
 * Base for IShapeNastran sections, exposing six dimension values Dim1 to Dim6 that stay zero
 * unless a subclass overrides them. Both constructors pass straight through to FemShape.
 */
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public abstract class FemShapeNastranBase : FemShape, IShapeNastran
    {
        public virtual double Dim1 => 0;
        public virtual double Dim2 => 0;
        public virtual double Dim3 => 0;
        public virtual double Dim4 => 0;
        public virtual double Dim5 => 0;
        public virtual double Dim6 => 0;

        public FemShapeNastranBase(double[] vpval, bool isEndA) : base(vpval, isEndA)
        {
        }

        public FemShapeNastranBase(string title) : base(title)
        {
        }
    }
}
