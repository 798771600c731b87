/*
 * Stores a coefficient and distance pair for one hot-spot point, copies it, and writes or reads it
 * as two binary doubles.
 */
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.IO;
using Save = ModelInterface.ISaveBase;
using SaveOpt = ModelInterface.ISave;

namespace DALTEDOR.Model.WeldFinder
{
    public class HotSpotPointData : IHotSpotPointData
    {
        public HotSpotPointData(double coefficient, double distance)
        {
            Coefficient = coefficient;
            Distance = distance;
        }

        public double Coefficient { get; set; }
        public double Distance { get; set; }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public HotSpotPointData Clone()
        {
            // The copy is a new instance with the same two values, so changing it does not touch
            // the source.
            return new HotSpotPointData(Coefficient, Distance);
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            // Coefficient goes first, then Distance, eight bytes each; LoadData reads them back in
            // that order, so the two methods must change together.
            binaryWriter.Write(Coefficient);
            binaryWriter.Write(Distance);
            return true;
        }

        public bool LoadData(BinaryReader binaryReader)
        {
            Coefficient = binaryReader.ReadDouble();
            Distance = binaryReader.ReadDouble();
            return true;
        }
    }
}
