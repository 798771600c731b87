/*
 * Defines three finite-element property types that plug into the shared property base by
 * overriding type, description, dimension and per-field metadata. The axisymmetric shell keeps
 * exactly one field, a thickness, whose name, result group and unit all sit at index 0. The
 * axisymmetric property has no fields of its own and reports itself as three-dimensional. The bar
 * follows the beam layout: static tables give field labels, result groups, units and a two-slot
 * stress mapping, and its constructor also copies the cross-section shape from its parameters.
 * Each Clone builds a fresh instance and fills it from the original through Edit.
 */
using System.ComponentModel;
using DALTEDOR.Collections.Enums;
using ModelInterface.Property;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;

namespace Entity.Props
{
    /// <summary>
    /// Axisymmetry is a FEM solution diameter shell thickness property
    /// </summary>
    public class FemAxisymmetricShell : FemProperty
    {
        /// <summary>
        /// Reports zero points of interest for this shell property.
        /// </summary>
        public override int MaxPointOfInterest
        {
            get
            {
                return 0;
            }
        }

        public override EntityType EntityType
        {
            get
            {
                return EntityType.AxisymmetricShell;
            }
        }
        /// <summary>
        /// Property type "AXISYMMETRIC_SHELL"
        /// </summary>
        public override FemPropertyType Type
        {
            get
            {
                return FemPropertyType.AxisymmetricShell;
            }
        }
        public override string EntityTypeDescription
        {
            get
            {
                return Resources.Prop_AxisymmetricShell;
            }
        }
        /// <summary>
        /// Only index 0 has a label; any other index, including a negative one, yields an empty
        /// string.
        /// </summary>
        public override string GetFieldName(int index)
        {
            if (index == 0)
            {
                return "Thickness";
            }
            return "";
        }

        #region GEOM Fields Information
        /// <summary>
        /// Has one entry because the property stores a single field, the thickness at index 0.
        /// </summary>
        private readonly static ResultGroup[] AxisymmetricShellFieldsResultGroups = new[]
            {
                ResultGroup.Length 
            };

        protected override ResultGroup[] FieldsResultGroups
        {
            get
            {
                return AxisymmetricShellFieldsResultGroups;
            }
        }
        private static readonly UnitsType[] AxisymmetricShellFieldsUnits = new[]
        {
            UnitsType.Length
        };
        
        protected override UnitsType[] FieldsUnitsType
        {
            get 
            {
                return AxisymmetricShellFieldsUnits;
            }
        }
        
        #endregion
        /// <summary>
        /// The property is defined by a thickness, so it is reported as two-dimensional.
        /// </summary>
        public override PropertyDimension Dimension
        {
            get
            {
                return PropertyDimension.TwoD;
            }

        }

        /// <summary>
        /// Creates FEM axisymmetric shell property with given name, Id and Thickness
        /// </summary>
        public FemAxisymmetricShell(int id, string title, double thickness,string description = "")
            : base(id, title, description)
        {
            // The thickness becomes the only field, at the index 0 that GetFieldName, the result
            // group table and the unit table describe.
            Fields = new double[] { thickness };
        }

        /// <summary>
        /// Creates the copy with thickness 0, then calls Edit with this instance as the source, so
        /// the copy's state comes from Edit rather than from the constructor argument.
        /// </summary>
        public override IEntityId Clone()
        {
            var copy = new FemAxisymmetricShell(base.Id, Title, 0, Description);
            copy.Edit(this);
            return copy;
        }        
    }
    /// <summary>
    ///  This class define the Property  AXISYMMETRIC
    /// </summary>
    public class FemAxisymmetric : FemProperty
    {
        public override string EntityTypeDescription
        {
            get
            {
                return Resources.Prop_Axisymmetric;
            }
        }
        public override EntityType EntityType
        {
            get
            {
                return EntityType.Axisymmetric;
            }
        }
        public override FemPropertyType Type
        {
            get 
            { 
                return FemPropertyType.Axisymmetric; 
            }
        }

        public override PropertyDimension Dimension
        {
            get { return PropertyDimension.ThreeD; }
        }


        public FemAxisymmetric(int id,string title,string description = "")
            : base(id, title, description)
        {
        }

        /// <summary>
        /// Same copy pattern as the shell: construct with the id, title and description, then Edit
        /// from this instance.
        /// </summary>
        public override IEntityId Clone()
        {
            var copy = new FemAxisymmetric(base.Id, Title, Description);
            copy.Edit(this);
            return copy;
        }
        
    }
    /// <summary>
    ///  This class define the Property  FemBar
    /// </summary>
    public class FemBar : FemBeamBase
    {
        #region GEOM Fields Information
        /// <summary>
        /// Two compact stress result slots, matching the two true entries in BarAvailable.
        /// </summary>
        const int BarStressCount = 2;
        /// <summary>
        /// Indexed by the integer value of StressDirection; directions 0 and 6 are the only ones
        /// available.
        /// </summary>
        private readonly static bool[] BarAvailable = new[]
        {
            true, false, false, false, false, false, true
        };

        /// <summary>
        /// Maps a direction to its compact slot, with -1 where unavailable: direction 0 gives slot
        /// 0 and direction 6 gives slot 1.
        /// </summary>
        private readonly static int[] BarStressIndex = new[]
        {
            0,-1,-1,-1,-1,-1,1
        };

        /// <summary>
        /// Maps a compact slot back to a direction: slot 0 gives 0 and slot 1 gives 6, reversing
        /// BarStressIndex for the two available directions.
        /// </summary>
        private readonly static int[] BarStressDirection = new[]
        {
            0,6,7,0,0,0,0
        };


        /// <summary>
        /// Bar labels by field position. Unlike the beam, there is no warping constant and no
        /// neutral-axis offsets, and point-of-interest labels start at position 9.
        /// </summary>
        private static readonly string[] BarValueNames = {
                                                    PropArea, "I1", "I2", "I12", TorsionConstant,
                                                     YShearArea, ZShearArea,
                                                     NonstructuralMass,
                                                     Perimeter,
                                                     PointOfInterest1,
                                                     PointOfInterest2,
                                                     PointOfInterest3,
                                                     PointOfInterest4,
                                                     // Point of Interests
                                                     "p1y",
                                                     "p1z",
                                                     "p2y",
                                                     "p2z",
                                                     "p3y",
                                                     "p3z",
                                                     "p4y",
                                                     "p4z",
                                                 };
        /// <summary>
        /// Result group for each field position, covering the first twelve labels in BarValueNames.
        /// </summary>
        private readonly static ResultGroup[] BarFieldsResultGroups = new[]
            {
                ResultGroup.Area,//Area
                ResultGroup.MomentOfInertia,//Moment of Inertia XX
                 ResultGroup.MomentOfInertia,//Moment of Inertia YY
                  ResultGroup.MomentOfInertia,//Moment of Inertia XY
                  ResultGroup.MomentOfInertia,//Torsional Constant
                 ResultGroup.Area,//Shear Area in Y
                 ResultGroup.Area,//Shear Area in Z
                 ResultGroup.Mass,
                 ResultGroup.Dimensions,
                 ResultGroup.Length,
                 ResultGroup.Dimensions,  ResultGroup.Dimensions,
           
            };

        protected override ResultGroup[] FieldsResultGroups
        {
            get
            {
                return BarFieldsResultGroups;
            }
        }
        /// <summary>
        /// Unit type for each field position, with twelve entries to match BarFieldsResultGroups.
        /// </summary>
        private static readonly UnitsType[] BarFieldsUnits = new[]
        {
                UnitsType.Length,//  Area
                UnitsType.MomentOfInertiaMass,  //Moment of Inertia XX
                 UnitsType.MomentOfInertiaMass,  //Moment of Inertia YY
                 UnitsType.MomentOfInertiaMass,  //Moment of Inertia XY
                 UnitsType.MomentOfInertiaMass,  //Torsion Constant
                 UnitsType.Length, UnitsType.Length,  // Area Shear in Y, Z
                 UnitsType.Mass,
                 UnitsType.Length,
                 UnitsType.Length,
                 UnitsType.Length,  UnitsType.Length,
        };
        
        protected override UnitsType[] FieldsUnitsType
        {
            get 
            {
                return BarFieldsUnits;
            }
        }

        /// <summary>
        /// Both branches return the base value, so the override reports exactly what the base
        /// reports.
        /// </summary>
        public override EntityType EntityType
        {
            get 
            {
                if (base.EntityType == EntityType.Bar)
                {
                    return EntityType.Bar;
                }
                return base.EntityType;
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

        public override string EntityTypeDescription
        {
            get
            {
                return Resources.Prop_Bar;
            }
        }
        /// <summary>
        /// Returns the label at the given position, or an empty string at or past the end. A
        /// negative index makes the array access throw.
        /// </summary>
        public override string GetFieldName(int index)
        {
            if(index < BarValueNames.Length)
                return BarValueNames[index];
            return "";
        }

        /// <summary>
        /// The topology does not affect the count.
        /// </summary>
        public override int PointOfInterestCount(ElementTopology topology)
        {
            return MaxPointOfInterest;
        }
        public override int StressResultCount { get { return BarStressCount; } }

        /// <summary>
        /// Property type "CBAR"
        /// </summary>
        public override FemPropertyType Type
        {
            get
            {
                return FemPropertyType.Bar;
            }
        }
        /// <summary>
        /// Casts the direction to int to index BarStressIndex, so directions beyond the seven
        /// entries throw.
        /// </summary>
        public override int ConvetStressDirectionToIndex(StressDirection direction)
        {
            return BarStressIndex[(int)direction];
        }

        public override bool IsStressAvaible(StressDirection direction)
        {
            return BarAvailable[(int)direction];
        }

        /// <summary>
        /// Meaningful for indices below StressResultCount; for example, index 1 returns direction
        /// 6.
        /// </summary>
        public override StressDirection ConvertStressIndexToDirection(int index)
        {
            return (StressDirection)BarStressDirection[index];
        }

        /// <summary>
        /// Creates FEM property with given name, Id and BeamProperty settings
        /// </summary>
        public FemBar(int id, string title, FemBeamBaseParameters parameters,string description = "")
            :base (id,title,parameters,description)
        {
            // Copies the cross-section shape from the parameters after the base constructor has
            // run; the beam constructor has no such step.
            ShapeA = parameters.ShapeA;
        }
        /// <summary>
        /// The limit is the sum of the base class counts MaxPointCount and TotalPointCount; the
        /// topology argument is not used.
        /// </summary>
        public override bool IsPointOfInterestExist(ElementTopology topology, int pointOfInterest)
        {
            return pointOfInterest < MaxPointCount + TotalPointCount;
        }
    }
}
