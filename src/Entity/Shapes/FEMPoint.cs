/*
 * Holds a point's Y and Z coordinates for IFemPoint; the second constructor copies both values
 * from another FemPoint.
 */
using ModelInterface;

namespace Entity.Shapes
{
    public  class FemPoint:IFemPoint
    {
        public double Y { get; set; }
        public double Z { get; set; }

        public FemPoint(double y, double z)
        {
            Y = y;
            Z = z;
        }
        public FemPoint(FemPoint point)
        {
            Y = point.Y;
            Z = point.Z;
        }
    }


}
