/*
 * Tracks an axis-aligned 3D box as Min and Max corner arrays and tests whether points fall inside
 * it. The X/Y/Z getters read those arrays and return 0 for any missing entry; AddLocation and the
 * point tests both go through these getters. Stored corners and tested coordinates both pass
 * through Round, so all comparisons happen on rounded values.
 */
using SharedResources;
using System;

namespace Common
{
    public class BoundaryBoxCoordinates
    {
        public double MinX
        {
            get
            {
                if (Min.Length is 0)
                    return 0.0;
                return Min[0];
            }
        }
        public double MinY
        {
            get
            {
                if (Min.Length <= 1)
                    return 0.0;
                return Min[1];
            }
        }
        public double MinZ
        {
            get
            {
                if (Min.Length <= 2)
                    return 0.0;
                return Min[2];
            }
        }
        public double MaxX
        {
            get
            {
                if (Max.Length is 0)
                    return 0.0;
                return Max[0];
            }
        }
        public double MaxY
        {
            get
            {
                if (Max.Length <= 1)
                    return 0.0;
                return Max[1];
            }
        }
        public double MaxZ
        {
            get
            {
                if (Max.Length <= 2)
                    return 0.0;
                return Max[2];
            }
        }
        /// <summary>
        /// True when at least two axes have a nonzero extent, i.e. the box is at least a flat
        /// rectangle. Min (0,0,0) with Max (5,0,0) gives false; Max (5,2,0) gives true.
        /// </summary>
        public bool IsBoxCoordinate
        {
            get
            {
                return MinX.IsNotEqual(MaxX) && MinY.IsNotEqual(MaxY) || MinX.IsNotEqual(MaxX) && MinZ.IsNotEqual(MaxZ) || MinY.IsNotEqual(MaxY) && MinZ.IsNotEqual(MaxZ);
            }
        }

        /// <summary>
        /// Both corners start at (0,0,0). A box made with the default constructor and grown only
        /// through AddLocation therefore always contains the origin: adding (2,3,4) gives Min
        /// (0,0,0) and Max (2,3,4).
        /// </summary>
        public double[] Min = new double[3];
        public double[] Max = new double[3];

        public BoundaryBoxCoordinates() { }
        public BoundaryBoxCoordinates(double[] min, double[] max)
        {
            if (min.Length != 3 && !(max.Length is 3))
                return;
            Min = (double[])min.CloneArray().Round();
            Max = (double[])max.CloneArray().Round();
        }
        public void AddLocation(double[] newLocation)
        {
            // A point that is null or not three values long is ignored.
            if (newLocation is null || newLocation.Length != 3)
                return;

            Min[0] = Math.Min(newLocation[0], MinX).Round();
            Min[1] = Math.Min(newLocation[1], MinY).Round();
            Min[2] = Math.Min(newLocation[2], MinZ).Round();

            Max[0] = Math.Max(newLocation[0], MaxX).Round();
            Max[1] = Math.Max(newLocation[1], MaxY).Round();
            Max[2] = Math.Max(newLocation[2], MaxZ).Round();
        }

        public bool IsPointInsideBoundary(double[] pointCoordinate, bool strictlyInside = false)
        {
            // A null or wrong-length point is never inside. Otherwise strictlyInside chooses the
            // open test over the closed one.
            if (pointCoordinate is null || pointCoordinate.Length != 3)
                return false;

            if (strictlyInside)
            {
                return IsPointInside(pointCoordinate);
            }
            else
            {
                return IsPointInsideIncludingEdge(pointCoordinate);
            }
        }
        private bool IsPointInsideIncludingEdge(double[] pointCoordinate)
        {
            // Closed test: a point on a face counts, so (4,2,0) is inside the box Min (0,0,0), Max
            // (4,4,0).
            return pointCoordinate[0].Round() >= MinX && pointCoordinate[0].Round() <= MaxX
                   && pointCoordinate[1].Round() >= MinY && pointCoordinate[1].Round() <= MaxY
                   && pointCoordinate[2].Round() >= MinZ && pointCoordinate[2].Round() <= MaxZ;
        }
        private bool IsPointInside(double[] pointCoordinate)
        {
            // An axis with zero extent is skipped rather than failing the strict test. For Min
            // (0,0,0), Max (4,4,0), the point (1,1,7) counts as inside, while (4,2,0) on the edge
            // does not.
            var isX = MinX.IsEqual(MaxX);
            var isY = MinY.IsEqual(MaxY);
            var isZ = MinZ.IsEqual(MaxZ);
            return (isX || (pointCoordinate[0].Round() > MinX && pointCoordinate[0].Round() < MaxX))
                && (isY || (pointCoordinate[1].Round() > MinY && pointCoordinate[1].Round() < MaxY))
                && (isZ || (pointCoordinate[2].Round() > MinZ && pointCoordinate[2].Round() < MaxZ));
        }
    }
}
