/*
 * Loads a JSON array of section records once, when the object is built, and turns it on demand
 * into two lists that run in the same record order. The first list holds cross-section items: a
 * generic shape family and dimensions scaled by a length factor. The second holds property sets:
 * area, inertias, warping and torsion constants, scaled by the matching power of that factor. Both
 * lists name each record by its label plus "_db", so an item and its property set can be matched
 * by name. NaN fields become zero before scaling, and both getters need the constructor to have
 * loaded a file.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.FEMInterface
{
    public class AiscShapesDatabaseV14CrossSectionLibraryReader
    {
        /// <summary>
        /// Left null when the constructor finds no file, in which case both Get methods throw
        /// ArgumentNullException from Select.
        /// </summary>
        private List<Section> _sections;

        /// <summary>
        /// Reads the whole file in one call; an empty path or a file that does not exist adds no
        /// sections and raises no error.
        /// </summary>
        public AiscShapesDatabaseV14CrossSectionLibraryReader(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                if (File.Exists(fileName))
                {
                    var json = File.ReadAllText(fileName);
                    // FloatParseHandling.Double makes JSON floats parse as double, which the
                    // properties on Section and GetValue expect.
                    var jsonSerializerSettings = new JsonSerializerSettings
                    {
                        FloatFormatHandling = FloatFormatHandling.Symbol,
                        FloatParseHandling = FloatParseHandling.Double
                    };

                    _sections = JsonConvert.DeserializeObject<List<Section>>(json, jsonSerializerSettings);
                }
            }
        }

        /// <summary>
        /// Returns one item per loaded record, in file order; each linear dimension is multiplied
        /// once by lengthMultiplier, e.g. d = 10 with a multiplier of 2.0 gives 20.
        /// </summary>
        public List<CrossSectionItem> GetCrossSectionItemsFromLibrary(double lengthMultiplier = 1.0)
        {
            var crossSectionItems = _sections.Select(s => CreateCrossSectionItem(s, lengthMultiplier)).ToList();
            return crossSectionItems;
        }

        private static CrossSectionItem CreateCrossSectionItem(Section s, double lengthMultiplier)
        {
            // The type passed here is the raw record type; ApplyCrossSectionItemOptions replaces
            // it with a shape family for every type code it lists.
            var item = new CrossSectionItem(s.AISC_Manual_Label + "_db", s.Type, "", s.T_F);
            ApplyCrossSectionItemOptions(s, item, lengthMultiplier);

            return item;
        }

        /// <summary>
        /// Chooses the shape family and which record fields become dimensions, each paired as a
        /// short key and the field's name. A type code not in the switch keeps whatever Type and
        /// Dimensions the CrossSectionItem constructor set.
        /// </summary>
        private static void ApplyCrossSectionItemOptions(Section section, CrossSectionItem item, double lengthMultiplier)
        {
            switch (section.Type)
            {
                // WT, ST and MT give the same T shape with five dimensions.
                case "WT":
                    item.Type = "T";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                case "ST":
                    item.Type = "T";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                // Double angles get only D, BL and TL, unlike single angles ("L" below), which
                // also carry KD.
                case "2L":
                    item.Type = "L";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("BL", "b", GetValue(section.b) * lengthMultiplier),
                        new CrossSectionDimension("TL", "t", GetValue(section.t) * lengthMultiplier)
                    };
                    break;
                // W, M and HP add K1 to the five I-shape dimensions; S has no K1.
                case "W":
                    item.Type = "I";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier),
                        new CrossSectionDimension("K1", "k1", GetValue(section.k1) * lengthMultiplier)
                    };
                    break;
                case "S":
                    item.Type = "I";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                case "C":
                    item.Type = "Channel";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                // Pipes carry both OD and ID, while round HSS sections below carry OD without ID.
                case "PIPE":
                    item.Type = "Circular";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("OD", "OD", GetValue(section.OD) * lengthMultiplier),
                        new CrossSectionDimension("ID", "ID", GetValue(section.ID) * lengthMultiplier),
                        new CrossSectionDimension("TR", "tnom", GetValue(section.tnom) * lengthMultiplier),
                        new CrossSectionDimension("TDES", "tdes", GetValue(section.tdes) * lengthMultiplier)
                    };
                    break;
                case "M":
                    item.Type = "I";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier),
                        new CrossSectionDimension("K1", "k1", GetValue(section.k1) * lengthMultiplier)
                    };
                    break;
                case "MT":
                    item.Type = "T";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                case "L":
                    item.Type = "L";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("BL", "b", GetValue(section.b) * lengthMultiplier),
                        new CrossSectionDimension("TL", "t", GetValue(section.t) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                case "MC":
                    item.Type = "Channel";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier)
                    };
                    break;
                // Rectangular and round HSS share one type code, so the label decides which fields
                // to read.
                case "HSS":                    
                    // Split is case-sensitive on 'X'. A label with two separators, e.g.
                    // "HSS8X4X1/2" → 3 parts, takes the rectangular branch; one separator, e.g.
                    // "HSS6.000X0.500" → 2 parts, takes the round branch.
                    var sectionId = section.AISC_Manual_Label.Split('X');
                    if (sectionId.Length > 2)
                    {
                        item.Type = "Rectangular";
                        // Both the B and b fields are kept, under the keys BB and BL.
                        item.Dimensions = new List<CrossSectionDimension>()
                        {                            
                            new CrossSectionDimension("HT", "Ht", GetValue(section.Ht) * lengthMultiplier),
                            new CrossSectionDimension("BB", "B", GetValue(section.B) * lengthMultiplier),                            
                            new CrossSectionDimension("BL", "b", GetValue(section.b) * lengthMultiplier),
                            new CrossSectionDimension("TR", "tnom", GetValue(section.tnom) * lengthMultiplier),
                            new CrossSectionDimension("TDES", "tdes", GetValue(section.tdes) * lengthMultiplier)
                        };
                    }
                    else
                    {
                        item.Type = "Circular";
                        item.Dimensions = new List<CrossSectionDimension>()
                        {
                            new CrossSectionDimension("OD", "OD", GetValue(section.OD) * lengthMultiplier),
                            new CrossSectionDimension("TR", "tnom", GetValue(section.tnom) * lengthMultiplier),
                            new CrossSectionDimension("TDES", "tdes", GetValue(section.tdes) * lengthMultiplier)
                        };
                    }
                    break;
                case "HP":
                    item.Type = "I";
                    item.Dimensions = new List<CrossSectionDimension>()
                    {
                        new CrossSectionDimension("D", "d", GetValue(section.d) * lengthMultiplier),
                        new CrossSectionDimension("Base", "bf", GetValue(section.bf) * lengthMultiplier),
                        new CrossSectionDimension("TW", "tw", GetValue(section.tw) * lengthMultiplier),
                        new CrossSectionDimension("TF", "tf", GetValue(section.tf) * lengthMultiplier),
                        new CrossSectionDimension("KD", "kdes", GetValue(section.kdes) * lengthMultiplier),
                        new CrossSectionDimension("K1", "k1", GetValue(section.k1) * lengthMultiplier)
                    };
                    break;
            }

            // Runs after every case has scaled its values, so the multiplied value is what gets
            // truncated.
            foreach (var itemDimension in item.Dimensions)
            {
                itemDimension.Value = itemDimension.Value.Truncate(6);
            }
        }

        /// <summary>
        /// Area scales with the square of the length factor, moments of inertia and the torsional
        /// constant with its fourth power, and the warping constant with its sixth. With a factor
        /// of 10: 100, 10 000 and 1 000 000. The powers are computed once here and reused for every
        /// record.
        /// </summary>
        public List<CrossSectionProperty> GetCrossSectionPropertiesFromLibrary(double lengthMultiplier = 1.0)
        {
            double lengthMultiplier2 = lengthMultiplier * lengthMultiplier;
            double lengthMultiplier4 = lengthMultiplier * lengthMultiplier * lengthMultiplier * lengthMultiplier;
            double lengthMultiplier6 = lengthMultiplier * lengthMultiplier * lengthMultiplier * lengthMultiplier * lengthMultiplier * lengthMultiplier;

            var crossSectionProperties = _sections.Select(s => CreateCrossSectionProperty(s, lengthMultiplier2, lengthMultiplier4, lengthMultiplier6)).ToList();
            return crossSectionProperties;
        }

        /// <summary>
        /// Builds one property set per record; the centroid is fixed at (0, 0), and the name gets
        /// the "AISC_" prefix and "_dbV14.1" suffix in its full form and the "_db" suffix in its
        /// short form.
        /// </summary>
        private CrossSectionProperty CreateCrossSectionProperty(Section s, double lengthMultiplier2, double lengthMultiplier4, double lengthMultiplier6)
        {
            // Iyy is taken from Iy and Ixx from Ix. Ixy is non-zero only for single angles (type
            // "L"; "2L" gets 0) and is −√((Ix−Iz)(Iy−Iz)). If Iz is the minimum principal moment,
            // that product equals Ixy². Example: Ix = Iy = 10 and Iz = 4 give (6)(6) = 36, so Ixy
            // = −6, then times the fourth-power factor. Math.Max(0, …) keeps Math.Sqrt from
            // returning NaN when the product dips below zero, and the sign is always negative.
            return new CrossSectionProperty
            {
                BeamName = s.EDI_Std_Nomenclature,
	            CrossSectionNameFull = "AISC_" + s.AISC_Manual_Label + "_dbV14.1",
	            CrossSectionName = s.AISC_Manual_Label + "_db",
	            StandardName = "AISC",
	            CrossSectionArea = GetValue(s.A) * lengthMultiplier2,
	            CrossSectionCentroidX = 0,
	            CrossSectionCentroidY = 0,
	            CrossSectionIyy = GetValue(s.Iy) * lengthMultiplier4,
	            CrossSectionIxy = s.Type == "L" ? -Math.Sqrt(Math.Max(0, (GetValue(s.Ix) - GetValue(s.Iz)) * (GetValue(s.Iy) - GetValue(s.Iz)))) * lengthMultiplier4 : 0,
	            CrossSectionIxx = GetValue(s.Ix) * lengthMultiplier4,
	            CrossSectionWarpigConstant = GetValue(s.Cw) * lengthMultiplier6,
	            CrossSectionTorsionalConstant = GetValue(s.J) * lengthMultiplier4
            };
        }

        /// <summary>
        /// Only NaN is replaced, by default zero. Infinities and negative values pass through
        /// unchanged.
        /// </summary>
        private static double GetValue(double value, double defaultValue = 0)
        {
            return double.IsNaN(value) ? defaultValue : value;
        }
    }
}
