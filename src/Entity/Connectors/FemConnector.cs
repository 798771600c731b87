/*
 * Holds a connector between a master and a slave connection region, with its connection properties
 * and a stored bounding box, and can derive a box from the two regions' bounds.
 */
using System;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using ModelInterface.Model;

namespace Entity.Connectors
{
    public class FemConnector : EntityIdTitle, IFemConnector
    {
        public IFemConnectionProperties ConnectionProperties { get; set; }

        public IFemConnectionRegion MasterRegion { get; set; }

        public IFemConnectionRegion SlaveRegion { get; set; }

        public double[] BoundingBox { get; set; }

        public double[] GetMinimumBounds()
        {
            double[] result = new double[6];
                
            // Bounds read as min X, Y, Z then max X, Y, Z; the larger minimum and smaller maximum
            // per axis give the overlap of the two boxes.
            double minX = Math.Max(MasterRegion.BoundsBox[0], SlaveRegion.BoundsBox[0]);
            double minY = Math.Max(MasterRegion.BoundsBox[1], SlaveRegion.BoundsBox[1]);
            double minZ = Math.Max(MasterRegion.BoundsBox[2], SlaveRegion.BoundsBox[2]);
            double maxX = Math.Min(MasterRegion.BoundsBox[3], SlaveRegion.BoundsBox[3]);
            double maxY = Math.Min(MasterRegion.BoundsBox[4], SlaveRegion.BoundsBox[4]);
            double maxZ = Math.Min(MasterRegion.BoundsBox[5], SlaveRegion.BoundsBox[5]);

            // Without overlap the minimum exceeds the maximum, so Min/Max swap them and the box
            // spans the gap: X ranges 0..10 and 12..20 give 12 and 10, stored as 10..12.
            result[0] = Math.Min(minX, maxX);
            result[1] = Math.Min(minY, maxY);
            result[2] = Math.Min(minZ, maxZ);
            result[3] = Math.Max(minX, maxX);
            result[4] = Math.Max(minY, maxY);
            result[5] = Math.Max(minZ, maxZ);

            return result;
        }
    }
}
