/*
 * Holds up to three hot-spot point settings and a thickness flag, and copies and serializes them.
 * PointData1 and PointData2 start at (1.5, 0.5) and (-0.5, 1.5), while PointData3 starts absent.
 * Save and LoadData must keep the same order: first point, second point, a presence flag, the
 * third point when present, then RelatedToThickness.
 */
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.IO;
using SaveOpt = ModelInterface.ISave;

namespace DALTEDOR.Model.WeldFinder
{
    public class HotSpotParameters : IHotSpotParameters
    {
        public IHotSpotPointData PointData1 { get; set; } = new HotSpotPointData(1.5, 0.5);
        public IHotSpotPointData PointData2 { get; set; } = new HotSpotPointData(-0.5, 1.5);
        public IHotSpotPointData PointData3 { get; set; }
        public bool RelatedToThickness { get; set; } = true;

        object ICloneable.Clone()
        {
            return Clone();
        }

        public HotSpotParameters Clone()
        {
            var clone = new HotSpotParameters();
            // The first two points must be non-null here; the third is copied only when present.
            clone.PointData1 = PointData1.CloneDirectT();
            clone.PointData2 = PointData2.CloneDirectT();
            clone.PointData3 = PointData3?.CloneDirectT();
            clone.RelatedToThickness = RelatedToThickness;
            return clone;
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            PointData1.Save(binaryWriter);
            PointData2.Save(binaryWriter);

            binaryWriter.Write(PointData3 != null);
            if (PointData3 != null)
            {
                PointData3.Save(binaryWriter);
            }
            binaryWriter.Write(RelatedToThickness);

            return true;
        }

        public bool LoadData(BinaryReader binaryReader)
        {
            ((SaveOpt)PointData1).LoadData(binaryReader);
            ((SaveOpt)PointData2).LoadData(binaryReader);
            // The first two points were read into their existing instances, so they must not be
            // null. A false flag here leaves any earlier PointData3 in place.
            bool hasPointData3 = binaryReader.ReadBoolean();
            if (hasPointData3)
            {
                PointData3 = new HotSpotPointData(0, 0);
                ((SaveOpt)PointData3).LoadData(binaryReader);
            }
            RelatedToThickness = binaryReader.ReadBoolean();

            return true;
        }
    }
}
