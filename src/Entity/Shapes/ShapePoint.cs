/*
 * Holds one cross-section point as a value: its Y and Z coordinates and a FemShapePointType tag.
 * The second constructor copies all three values from another point.
 */
using ModelInterface;
using SharedResources;
using System;

namespace Entity.Shapes
{
    public struct ShapePoint : IShapePoint
    {
        public FemShapePointType Type { get; set; }

        public double Y { get; set; }
        public double Z { get; set; }

        public ShapePoint(double y, double z, FemShapePointType type)
        {
            Y = y;
            Z = z;
            Type = type;
        }

        public ShapePoint(ShapePoint point)
        {
            Y = point.Y;
            Z = point.Z;
            Type = point.Type;
        }
    }
}
