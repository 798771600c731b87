/*
 * Describes one beam cross-section: a name, family, type and modifier, plus a list of labelled
 * dimension values. The Type string picks a ShapeType enum value, and GetDimensions and GetArea
 * both switch on that value. Each case hands off to a private helper that looks up dimensions by
 * InternalLabel and puts them in a fixed-order double array. The area helpers then read that array
 * by index. A missing label turns into 0, so the matching term simply drops out of the area. A
 * Type that is not in the mapping throws NotSupportedException wherever ShapeType is read, and
 * that includes GetDimensions, GetArea and their callers.
 */
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DALTEDOR.FEMInterface
{
    public class CrossSectionItem
    {
        /// <summary>
        /// The parameterless constructor leaves Name as "Undefined", and NameDisplay shows that
        /// text until a real name is set.
        /// </summary>
        public string Name { get; set; } = "Undefined";
        public string Family { get; set; }
        /// <summary>
        /// Type drives all the shape logic. It must match one of the exact, case-sensitive strings
        /// in GetShapeType, or reading ShapeType throws.
        /// </summary>
        public string Type { get; set; }
        public string Modifier { get; set; }
        /// <summary>
        /// The dimension helpers search this list by InternalLabel and take the first match.
        /// NameDisplay uses LibraryLabel instead. Any change to the list is seen on the next call,
        /// because nothing is cached.
        /// </summary>
        public List<CrossSectionDimension> Dimensions { get; set; } = new List<CrossSectionDimension>();

        /// <summary>
        /// This is computed again on every read from the current Type. A null or unknown Type falls
        /// through to the default case and throws NotSupportedException.
        /// </summary>
        public ShapeType ShapeType { get => GetShapeType(); }
        
        /// <summary>
        /// For example, Name "S1", Type "I" and dimensions labelled A=100 and B=50 give "S1 (I)
        /// A=100; B=50; ". With no dimensions the result ends in "(I) ". This only reads
        /// LibraryLabel and Value, so it does not depend on Type being supported.
        /// </summary>
        public string NameDisplay { get => $"{Name} ({Type}) {GetDimenstionDescription()}"; }

        public CrossSectionItem()
        {
        }

        public CrossSectionItem(string name, string family, string type, string modifier)
        {
            Name = name;
            Family = family;
            Type = type;
            Modifier = modifier;
        }

        /// <summary>
        /// The caller's list is stored as a reference, not copied, so later changes to it show up
        /// here. If null is passed, Dimensions becomes null and the LINQ lookups in the dimension
        /// helpers will throw ArgumentNullException.
        /// </summary>
        public CrossSectionItem(string name, string family, string type, string modifier, List<CrossSectionDimension> dimensions) : this(name, family, type, modifier)
        {
            Dimensions = dimensions;
        }

        /// <summary>
        /// Builds "label=value; " for each dimension in list order. The trailing "; " after the
        /// last entry is kept. An empty list gives an empty string.
        /// </summary>
        private string GetDimenstionDescription()
        {
            var dimensions = new StringBuilder();
            foreach(var d in Dimensions)
            {
                dimensions.Append($"{d.LibraryLabel}={d.Value.ToString()}; ");
            }
            return dimensions.ToString();
        }

        /// <summary>
        /// Turns the Type text into one of eight non-Nastran ShapeType values. This result is the
        /// only thing GetDimensions and GetArea switch on.
        /// </summary>
        private ShapeType GetShapeType()
        {
            switch(Type)
            {
                case "Rectangular":
                    return ShapeType.RectangularTubeSection;
                case "Circular":
                    return ShapeType.CircularTubeSection;
                case "Disk":
                    return ShapeType.CircularBarSection;
                case "FlatBar":
                    return ShapeType.RectangularBarSection;
                case "I":
                    return ShapeType.Ishape;
                case "T":
                    return ShapeType.Tshape;
                case "L":
                    return ShapeType.AngleSection;
                case "Channel":
                    return ShapeType.ChannelSection;
                default:
                    throw new NotSupportedException("Shape not found or not supported");
            }
        }
        /// <summary>
        /// Maps the same eight Type strings to ShapeType values, mostly the Nastran-prefixed ones.
        /// Like GetShapeType, it throws NotSupportedException for any other string.
        /// </summary>
        private ShapeType GetNastranShapeType()
        {
            switch (Type)
            {
                case "Rectangular":
                    return ShapeType.NastranBoxSection;
                case "Circular":
                    return ShapeType.NastranTubeSection;
                case "Disk":
                    return ShapeType.NastranRodSection;
                case "FlatBar":
                    return ShapeType.NastranBarSection;
                case "I":
                    return ShapeType.NastranISection;
                case "T":
                    return ShapeType.NastranTSection;
                case "L":
                    return ShapeType.NastranLSection;
                case "Channel":
                    return ShapeType.ChannelSection;
                default:
                    throw new NotSupportedException("Shape not found or not supported");
            }
        }

        /// <summary>
        /// Reads ShapeType once, so an unsupported Type throws NotSupportedException before this
        /// switch is reached. A ShapeType value with no case here throws
        /// ArgumentOutOfRangeException instead. Each shape returns its own array length and order,
        /// so callers must know which shape they have.
        /// </summary>
        public double[] GetDimensions()
        {
            switch (ShapeType)
            {
                case ShapeType.Ishape:
                    return GetIShapeDimensions();
                case ShapeType.Tshape:
                    return GetTShapeDimensions();
                case ShapeType.AngleSection:
                    return GetLShapeDimensions();
                case ShapeType.ChannelSection:
                    return GetChannelShapeDimensions();
                case ShapeType.RectangularTubeSection:
                    return GetRectangularTubeShapeDimensions();
                case ShapeType.RectangularBarSection:
                    return GetRectangularBarShapeDimensions();
                case ShapeType.CircularBarSection:
                    return GetCircularBarShapeDimensions();
                case ShapeType.CircularTubeSection:
                    return GetCircularTubeShapeDimensions();

                case ShapeType.NastranISection:
                    return GetNastranIShapeDimensions();
                case ShapeType.NastranTSection:
                    return GetNastranTShapeDimensions();
                case ShapeType.NastranLSection:
                    return GetNastranLShapeDimensions();
                case ShapeType.NastranChanSection:
                    return GetNastranChannelShapeDimensions();
                case ShapeType.NastranBoxSection:
                    return GetNastranBoxShapeDimensions();
                case ShapeType.NastranBarSection:
                    return GetNastranBarShapeDimensions();
                case ShapeType.NastranRodSection:
                    return GetNastranRodShapeDimensions();
                case ShapeType.NastranTubeSection:
                    return GetNastranTubeShapeDimensions();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Follows the same dispatch as GetDimensions. Each area helper builds its own dimension
        /// array and reads it by fixed indices, so the array order in the dimension helpers is what
        /// the area formulas depend on.
        /// </summary>
        public double GetArea()
        {
            switch (ShapeType)
            {
                case ShapeType.Ishape:
                    return GetIShapeArea();
                case ShapeType.Tshape:
                    return GetTShapeArea();
                case ShapeType.AngleSection:
                    return GetLShapeArea();
                case ShapeType.ChannelSection:
                    return GetChannelShapeArea();
                case ShapeType.RectangularTubeSection:
                    return GetRectangularTubeShapeArea();
                case ShapeType.RectangularBarSection:
                    return GetRectangularBarShapeArea();
                case ShapeType.CircularBarSection:
                    return GetCircularBarShapeArea();
                case ShapeType.CircularTubeSection:
                    return GetCircularTubeShapeArea();

                case ShapeType.NastranISection:
                    return GetNastranIShapeArea();
                case ShapeType.NastranTSection:
                    return GetNastranTShapeArea();
                case ShapeType.NastranLSection:
                    return GetNastranLShapeArea();
                case ShapeType.NastranChanSection:
                    return GetNastranChannelShapeArea();
                case ShapeType.NastranBoxSection:
                    return GetNastranRectangularTubeShapeArea();
                case ShapeType.NastranBarSection:
                    return GetNastranRectangularBarShapeArea();
                case ShapeType.NastranRodSection:
                    return GetNastranCircularBarShapeArea();
                case ShapeType.NastranTubeSection:
                    return GetNastranCircularTubeShapeArea();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private double GetNastranCircularTubeShapeArea()
        {
            var dimensions = GetNastranTubeShapeDimensions();

            var OD = dimensions[0];
            var TR = dimensions[1];
            // Outer disk minus inner disk, where the inner diameter is OD - 2*TR. With TR missing
            // (0), this gives the area of a solid disk.
            var area = (Math.PI * OD * OD)/4 - (Math.PI * (OD - 2 * TR) * (OD - 2 * TR))/4;
            return area;
        }
        private double GetNastranCircularBarShapeArea()
        {
            // Takes the first and only element of the rod array, which is OD, or 0 if that label
            // is absent.
            var OD = GetNastranRodShapeDimensions()[0];
            var area = (Math.PI * OD * OD) / 4;
            return area;
        }
        private double GetNastranRectangularBarShapeArea()
        {
            var dimensions = GetNastranBarShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var area = D * Base;
            return area;
        }
        private double GetNastranRectangularTubeShapeArea()
        {
            var dimensions = GetNastranBoxShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TR = dimensions[2];
            // Outer rectangle minus the hollow inside it. Index 2 is the first of the two TR
            // entries in the box array.
            var area = (D * Base) - ((D - 2 * TR) * (Base - 2 * TR));
            return area;
        }
        private double GetNastranChannelShapeArea()
        {
            var dimensions = GetNastranChannelShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TW = dimensions[4];
            var TF = dimensions[3];

            // Bounding rectangle minus the open slot, Base - TW wide and D - 2*TF tall. Indices 3
            // and 4 are TF and TW in the six-element channel array.
            var area = (Base * D) - ((Base - TW) * (D - (2 * TF)));
            return area;
        }
        private double GetNastranLShapeArea()
        {
            var dimensions = GetNastranLShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TF = dimensions[3];

            // Index 3 is the second TL copy in the L array. It holds the same value as index 2,
            // which the non-Nastran version reads.
            var area = (Base * D) - ((Base - TF) * (D - TF));
            return area;
        }
        private double GetNastranTShapeArea()
        {
            var dimensions = GetNastranTShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TW = dimensions[3];
            var TF = dimensions[2];

            // Flange strip Base*TF plus a web of height D - TF and thickness TW.
            var area = (Base * TF) + ((D - TF) * TW);
            return area;

        }
        private double GetNastranIShapeArea()
        {
            var dimensions = GetNastranIShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TW = dimensions[4];
            var TF = dimensions[3];

            // Two flanges plus the web between them. Indices 3 and 4 are TF and TW, and indices 2
            // and 5 are not read.
            var area = (2 * Base * TF) + ((D - (2 * TF)) * TW);
            return area;
        }

        private double GetCircularTubeShapeArea()
        {
            var dimensions = GetCircularTubeShapeDimensions();

            var OD = dimensions[0];
            var TR = dimensions[1];
            // For example, OD=100 and TR=10 give π*10000/4 - π*80*80/4 = 900π, about 2827.4.
            var area = (Math.PI*OD*OD)/4 - (Math.PI * (OD - 2 * TR) *( OD - 2 * TR))/ 4;
            return area;
        }
        private double GetCircularBarShapeArea()
        {
            var OD = GetCircularBarShapeDimensions()[0];
            var area = (Math.PI * OD * OD) / 4;
            return area;
        }
        private double GetRectangularBarShapeArea()
        {
            var dimensions = GetRectangularBarShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            // Plain rectangle D × Base. If either label is missing, the area is 0.
            var area = D * Base;
            return area;
        }
        private double GetRectangularTubeShapeArea()
        {
            var dimensions = GetRectangularTubeShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TR = dimensions[2];
            // For example, D=100 (from HT), Base=50 (from BB) and TR=5 give 5000 - 90*40 = 1400.
            var area = (D*Base) - ((D-2*TR)*(Base-2*TR));
            return area;
        }
        private double GetChannelShapeArea()
        {
            var dimensions = GetChannelShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TW = dimensions[4];
            var TF = dimensions[3];

            // For example, D=100, Base=50, TF=8 and TW=6 give 5000 - 44*84 = 1304.
            var area = (Base * D) - ((Base - TW) * (D - (2 * TF)));
            return area;
        }
        private double GetLShapeArea()
        {
            var dimensions = GetLShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TF = dimensions[2];

            // For example, D=100, Base=75 (from BL) and TF=10 (from TL) give 7500 - 65*90 = 1650.
            var area = (Base * D) - ((Base - TF) * (D - TF));
            return area;
        }
        private double GetTShapeArea()
        {
            var dimensions = GetTShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TW = dimensions[3];
            var TF = dimensions[2];

            // For example, D=100, Base=80, TF=10 and TW=6 give 800 + 90*6 = 1340.
            var area = (Base * TF) + ((D - TF) * TW);
            return area;

        }
        private double GetIShapeArea()
        {
            var dimensions = GetIShapeDimensions();

            var D = dimensions[0];
            var Base = dimensions[1];
            var TW = dimensions[4];
            var TF = dimensions[3];

            // For example, D=200, Base=100, TF=10 and TW=6 give 2000 + 180*6 = 3080.
            var area = (2 * Base * TF) + ((D - (2 * TF)) * TW);
            return area;
        }

        /// <summary>
        /// Every dimension helper below follows the same pattern. It takes the first Dimensions
        /// entry with an exactly matching InternalLabel, uses 0 when there is none, and puts the
        /// value at a fixed position that the area formulas rely on.
        /// </summary>
        private double[] GetCircularBarShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="OD")?.Value ?? 0,
            };
        }
        private double[] GetNastranRodShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="OD")?.Value ?? 0,
            };
        }
        /// <summary>
        /// The order is [OD, TR], which is what both tube area formulas expect at indices 0 and 1.
        /// </summary>
        private double[] GetCircularTubeShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="OD")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TR")?.Value ?? 0,
            };
        }
        private double[] GetNastranTubeShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="OD")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TR")?.Value ?? 0,
            };
        }
        /// <summary>
        /// The order is [D, Base], read from labels "D" and "Base".
        /// </summary>
        private double[] GetRectangularBarShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
            };
        }
        private double[] GetNastranBarShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
            };
        }
        /// <summary>
        /// Returns [HT, BB, TR]. The area code uses HT as the depth and BB as the base width.
        /// </summary>
        private double[] GetRectangularTubeShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="HT")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="BB")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TR")?.Value ?? 0,
            };
        }
        /// <summary>
        /// Returns four entries, [HT, BB, TR, TR], with the TR value repeated. The box area reads
        /// only the first three.
        /// </summary>
        private double[] GetNastranBoxShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="HT")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="BB")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TR")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TR")?.Value ?? 0,
            };
        }
        /// <summary>
        /// Returns six entries: [D, Base, Base, TF, TW, TF]. The area formula reads indices 0, 1, 3
        /// and 4, so reordering this array would change the computed area.
        /// </summary>
        private double[] GetIShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TW")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
            };
        }
        private double[] GetNastranIShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TW")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
            };
        }
        private double[] GetTShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TW")?.Value ?? 0,
            };
        }
        private double[] GetNastranTShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TW")?.Value ?? 0,
            };
        }
        /// <summary>
        /// Returns [D, BL, TL, TL]. The depth comes from "D", the leg width from "BL", and both
        /// thickness slots from "TL".
        /// </summary>
        private double[] GetLShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="BL")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TL")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TL")?.Value ?? 0,
            };
        }
        private double[] GetNastranLShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="BL")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TL")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TL")?.Value ?? 0,
            };
        }
        /// <summary>
        /// Uses the same six-element layout as the I-shape, [D, Base, Base, TF, TW, TF]. The
        /// channel area formula reads TF from index 3 and TW from index 4.
        /// </summary>
        private double[] GetChannelShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TW")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
            };
        }
        /// <summary>
        /// Matches the non-Nastran channel layout entry for entry, so both channel area formulas
        /// give the same result for the same Dimensions list.
        /// </summary>
        private double[] GetNastranChannelShapeDimensions()
        {
            return new double[]
            {
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="D")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="Base")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TW")?.Value ?? 0,
                Dimensions.FirstOrDefault(d=>d.InternalLabel=="TF")?.Value ?? 0,
            };
        }
    }
}
