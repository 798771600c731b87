/*
 * Describes a beam finite-element property through fixed static tables that the base class reads
 * via overrides: a label, a result group and a unit type for each field index, plus
 * stress-direction lookups. FieldsResultGroups and FieldsUnitsType give the base the group and
 * unit arrays for each field. GetFieldName labels a field index with the name at the same
 * position. The three stress tables map between a StressDirection value and a compact result
 * index, so callers turn a direction into an index, check that it is available, and turn the index
 * back. Clone builds copies through the base Edit method.
 */
using System;
using System.ComponentModel;
using DALTEDOR.Collections.Enums;
using ModelInterface.Property;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using CommonInterfaces;

namespace Entity.Props
{
    /// <summary>
    /// Geometrical properties parameters of PropertyBeam
    /// </summary>
    public class FemBeam : FemBeamBase
    {

        #region GEOM Fields Information
        /// <summary>
        /// Number of compact stress result slots. StressResultCount reports it, and BeamStressIndex
        /// maps the two available directions onto slots 0 and 1.
        /// </summary>
        const int BeamStressCount = 2;
        private double[] values;
        private double[] outline;
        private ModelInterface.Shape.ShapeType shapeType;
        /// <summary>
        /// Indexed by the integer value of StressDirection. Only positions 0 and 6 are true, so
        /// IsStressAvaible accepts just those two directions.
        /// </summary>
        private readonly static bool[] BeamAvailable = new[]
        {
            true, false, false, false, false, false, true
        };
        /// <summary>
        /// Maps a compact result index back to a StressDirection value: index 0 gives 0 and index 1
        /// gives 6, which reverses BeamStressIndex for the two available directions.
        /// </summary>
        private readonly static int[] BeamStressDirection = new[]
        {
            0,6,7,0,0,0,0
        };

        /// <summary>
        /// Maps a StressDirection value to its compact result slot, with -1 for unavailable
        /// directions. For example, direction 6 gives slot 1, and ConvertStressIndexToDirection(1)
        /// returns direction 6.
        /// </summary>
        private readonly static int[] BeamStressIndex = new[]
        {
            0,-1,-1,-1,-1,-1,1
        };

        /// <summary>
        /// Field labels by position. The first fourteen line up with BeamFieldsResultGroups and
        /// BeamFieldsUnits, and the neutral axis offsets get an " A" or " B" suffix for the two
        /// beam ends.
        /// </summary>
        private static readonly string[] BeamValueNames =
                                                 {
                                                     PropArea, "I1", "I2", "I12", TorsionConstant,
                                                     YShearArea, ZShearArea,
                                                     NonstructuralMass,
                                                     Perimeter,
                                                     WarpingConstant,
                                                     NeutralAxisOffsetY + " A",
                                                     NeutralAxisOffsetZ + " A",
                                                     NeutralAxisOffsetY + " B",
                                                     NeutralAxisOffsetZ + " B",

                                                     // Point of Interests
                                                 PointOfInterest3,
                                                     PointOfInterest4,
                                                     "p1y",
                                                     "p1z",
                                                     "p2y",
                                                     "p2z",
                                                     "p3y",
                                                     "p3z",
                                                     "p4y",
                                                     "p4z"
                                                 };
        /// <summary>
        /// Result group for each field index, parallel to the first fourteen entries of
        /// BeamValueNames.
        /// </summary>
        private readonly static ResultGroup[] BeamFieldsResultGroups = new[]
            {
                ResultGroup.Area,
                ResultGroup.MomentOfInertia,
                 ResultGroup.MomentOfInertia,
                  ResultGroup.MomentOfInertia,
                  ResultGroup.MomentOfInertia,
                 ResultGroup.Area,
                 ResultGroup.Area,
                 ResultGroup.Mass,
                 ResultGroup.Dimensions,
                ResultGroup.Length, 
           
                 // reference line offset
                 ResultGroup.Length,// Neutral Axis Offset Y of Beginning of Beam
                 ResultGroup.Length, // Neutral Axis Offset Z of Beginning of Beam
                 ResultGroup.Length,// Neutral Axis Offset Y of End of Beam
                 ResultGroup.Length, // Neutral Axis Offset Z of End of Beam
            };
        protected override ResultGroup[] FieldsResultGroups
        {
            get
            {
                return BeamFieldsResultGroups;
            }
        }
        private static readonly UnitsType[] BeamFieldsUnits = new[]
        {
                UnitsType.Length, // Area
                UnitsType.MomentOfInertiaMass, // Moment of Inertia XX
                  UnitsType.MomentOfInertiaMass, // Moment of Inertia YY
                   UnitsType.MomentOfInertiaMass,  //Moment of Inertia XY
                   UnitsType.MomentOfInertiaMass,  //Torsion Constant
                  UnitsType.Length,  UnitsType.Length, // Area Shear in Y, Z
                  UnitsType.Mass,
                  UnitsType.Length,
                  UnitsType.Length,
                  UnitsType.Length,
                  UnitsType.Length,
                  UnitsType.Length, 
                  UnitsType.Length, 
        };
        protected override UnitsType[] FieldsUnitsType 
        { 
            get{ return BeamFieldsUnits; }
        }

        /// <summary>
        /// Returns the label at the given position, or an empty string once the index reaches the
        /// end of BeamValueNames. A negative index passes the check and makes the array access
        /// throw.
        /// </summary>
        public override string GetFieldName(int index)
        {
            if (index < BeamValueNames.Length)
                return BeamValueNames[index];
            return "";
        }
        /// <summary>
        /// When the base entity type is Bar, the property reports itself as Beam; every other base
        /// value passes through unchanged.
        /// </summary>
        public override EntityType EntityType
        {
            get
            {
                if (base.EntityType == EntityType.Bar)
                {
                    return EntityType.Beam;
                }
                return base.EntityType;
            }
        }
        public override FemPropertyType Type
        {
            get
            {
                return FemPropertyType.Beam;
            }
        }
        #endregion

        public override int MaxPointOfInterest
        {
            get
            {
                return 8;
            }

        }
        /// <summary>
        /// The count is the same for every topology, so the argument is not used.
        /// </summary>
        public override int PointOfInterestCount(ElementTopology topology)
        {
            return MaxPointOfInterest;
        }
        public override int StressResultCount { get { return BeamStressCount; } }
        /// <summary>
        /// Casts the direction to int and reads BeamStressIndex, so a value beyond the table's
        /// seven entries throws IndexOutOfRangeException.
        /// </summary>
        public override int ConvetStressDirectionToIndex(StressDirection direction)
        {
            return BeamStressIndex[(int)direction];
        }
        public override bool IsStressAvaible(StressDirection direction)
        {
            return BeamAvailable[(int)direction];
        }

        /// <summary>
        /// Inverse lookup of ConvetStressDirectionToIndex, meaningful for indices below
        /// StressResultCount.
        /// </summary>
        public override StressDirection ConvertStressIndexToDirection(int index)
        {
            return (StressDirection)BeamStressDirection[index];
        }

        public override string EntityTypeDescription
        {
            get
            {
                return Resources.Prop_Beam ;
            }
        }
        /// <summary>
        /// Creates FEM property with given name, Id and BeamProperty settings
        /// </summary>
        public FemBeam(int id, string title, FemBeamBaseParameters paramaters,string description = "")
            : base(id, title, paramaters, description)
        {
        }
        /// <summary>
        /// Compares the point against the sum of the base class counts MaxPointCount and
        /// TotalPointCount; the topology plays no part.
        /// </summary>
        public override bool IsPointOfInterestExist(ElementTopology topology, int point)
        {
            return point < MaxPointCount + TotalPointCount;
        }
        /// <summary>
        /// Builds the copy with empty parameters, then calls Edit with this instance as the source,
        /// so the copy carries whatever Edit transfers.
        /// </summary>
        public override IEntityId Clone()
        {
            var copy = new FemBeam(Id, Title, new FemBeamBaseParameters(), Description);
            copy.Edit(this);
            return copy;

        }  
    }
}
