/*
 * Basic geometry types: PointPair joins two Point3D values as a segment, and Point3DWithId adds an
 * integer Id to a point.
 */
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class PointPair
    {
        public Point3D Point1 { get; set; }
        public Point3D Point2 { get; set; }

        public PointPair(Point3D point1, Point3D point2)
        {
            this.Point1 = point1;
            this.Point2 = point2;
        }
    }

    public class Point3D
    {
        public double X
        {
            get => _coordinates[0];
            set => _coordinates[0] = value;
        }

        public double Y
        {
            get => _coordinates[1];
            set => _coordinates[1] = value;
        }

        public double Z
        {
            get => _coordinates[2];
            set => _coordinates[2] = value;
        }

        /// <summary>
        /// The getter hands out the internal array, so writing into it changes the point. The
        /// setter stores a copy and ignores null or any array whose length is not three.
        /// </summary>
        public double[] XYZ
        {
            get => _coordinates;
            set
            {
                var clone = (double[])value?.Clone();
                if (clone != null && clone.Length == 3)
                    _coordinates = clone;
            }
        }

        private double[] _coordinates = new double[3];
        public Point3D(double px, double py, double pz)
        {
            this.X = px;
            this.Y = py;
            this.Z = pz;
        }

        /// <summary>
        /// Coordinates are formatted with the current culture and separated by single spaces.
        /// </summary>
        public override string ToString()
        {
            return X.ToString() + " " + Y.ToString() + " " + Z.ToString(); 
        }        
    }

    public class Point3DWithId : Point3D
    {
        public int Id { get; set; }

        public Point3DWithId(int id, double px, double py, double pz) : base(px, py, pz)
        {
            this.Id = id;
        }
    }


}
