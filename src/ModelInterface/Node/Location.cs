using System;
using Common;

namespace ModelInterface.Node
{
    /// <summary>
    /// Base class for locating a point in Cartesian cooradinates. 
    /// If the point is in a Sepcial coordinate system, derive from this.
    /// </summary>
    public class Location : ILocation
    {
        /// <summary>
        /// X, Y and Z read and write Xyz directly, so the array must hold at least three values.
        /// </summary>
        public double X
        {
            get { return Xyz[0]; }
            set { Xyz[0] = value; }
        }

        public double Y
        {
            get { return Xyz[1]; }
            set { Xyz[1] = value; }
        }

        public double Z
        {
            get { return Xyz[2]; }
            set { Xyz[2] = value; }
        }

        #region Constructors

        /// <summary>
        /// By Default, location will be the same as the Global Coordiante system.
        /// </summary>
        public Location()
        {
        }

        /// <summary>
        /// Creates a point from its x, y and z coordinates.
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        /// <param name="z">z coordinate</param>
        public Location(double x, double y, double z)
        {
            this.Xyz[0] = x;
            this.Xyz[1] = y;
            this.Xyz[2] = z;
        }
        /// <summary>
        /// Keeps the given array itself, not a copy; a shorter array makes Y or Z throw on access.
        /// </summary>
        public Location(double[] xyz)
        {
            this.Xyz = xyz;
        }
        #endregion

        public ILocation Clone()
        {
            // The array is copied, so the clone shares no state with this location.
            var clonedObject = new Location((double[])Xyz?.Clone())
            {
            };
            return clonedObject;
        }

        /// <summary>
        /// Coordinates count as equal within 1e-06 each; only Location instances can compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherLocation = obj as Location;
            if (otherLocation == null)
            {
                return false;
            }
            else
            {
                return X.IsEqual(otherLocation.X, 1e-06) && Y.IsEqual(otherLocation.Y, 1e-06) && Z.IsEqual(otherLocation.Z, 1e-06);
            }
        }

        /// <summary>
        /// The hash rounds to six decimals, so two locations equal within tolerance but on opposite
        /// sides of a rounding boundary can still hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return $"{Xyz[0]:F6}{Xyz[1]:F6}{Xyz[2]:F6}".GetHashCode();
        }

        public static Location operator +(Location v1, Location v2)
        {
            var newV = new Location(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
            return newV;
        }

        public static Location operator -(Location v1, Location v2)
        {
            var newV = new Location(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
            return newV;
        }

        public static Location operator /(Location v1, double d)
        {
            var newV = new Location(v1.X / d, v1.Y / d, v1.Z / d);
            return newV;
        }
        public static Location operator *(Location v1, double d)
        {
            var newV = new Location(v1.X * d, v1.Y * d, v1.Z * d);
            return newV;
        }
        public static Location operator *(double d, Location v1)
        {
            var newV = new Location(v1.X * d, v1.Y * d, v1.Z * d);
            return newV;
        }
        /// <summary>
        /// Builds a location from the result of GetDotProductVector3D on both coordinate arrays.
        /// </summary>
        public static Location operator *(Location v1, Location v2)
        {
            return new Location(Vector.GetDotProductVector3D(v1.Xyz, v2.Xyz));
        }

        /// <summary>
        /// Defaults to the origin (0,0,0).
        /// </summary>
        public double[] Xyz { get; set; } = new double[3];
    }
}
