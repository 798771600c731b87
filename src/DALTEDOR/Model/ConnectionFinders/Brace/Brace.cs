/*
 * Models a circular hollow brace with its own diameter, thickness, formula lengths and resistance
 * settings, and hosts the factory that maps a section kind to a brace class. Its constructor takes
 * diameter and thickness from the element's circular tube shape. Save writes a complete layout of
 * its own instead of calling the base versions, and LoadData reads it back with each later-added
 * group of fields gated by the file's version or update number, so fields absent from older files
 * keep their initial values.
 */
using System;
using System.IO;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.ConnectionFinder.Connection;
using SharedResources.Properties;
using DALTEDOR.Model.ConnectionFinders.Chord;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Property;
using Entity.Settings;
using Entity.Shapes;

namespace DALTEDOR.Model.ConnectionFinders.Brace
{
    public class Brace : HollowBrace, IShapeThickness, IDiameter, IOverlappingJointParameters
    {
        /// <summary>
        /// Stored in files right after the classification percentages and carried over by Clone.
        /// </summary>
        public bool IsuserParameters;

        #region Auto Properties
        public override BraceElementType Type { get => BraceElementType.CHS ; }
        /// <summary>
        /// The default true also applies to files with update number below 18, which do not store
        /// this value.
        /// </summary>
        public bool IsLoadTransfer = true;
        /// <summary>
        /// The default 0.9 stays for files with update number 10 or less.
        /// </summary>
        public double ResistanceCoefficient = 0.9;
        /// <summary>
        /// Used only to decode the joint type stored in files before version 3610; values above
        /// Defined select a classification.
        /// </summary>
        private enum JointConnectionType
        {
            Undefined = -1,
            Defined = 0
        }

        public string IsLoadTransferDescription => IsLoadTransfer ? Resources.Yes : Resources.No;
        public string IsCriticalDescription => IsCritical ? Resources.Yes : Resources.No;
        #endregion

        #region Properties

        public double LFormula { get; set; }
        public double L1Formula { get; set; }
        public double L2Formula { get; set; }
        /// <summary>
        /// The default 1.17, like Ub 1 and IsCritical false below, remains for files with update
        /// number below 27.
        /// </summary>
        public double PartialResistanceFactor = 1.17;
        public double Ub = 1;
        public bool IsCritical = false;

        /// <summary>
        /// Gets or sets the brace diameter.
        /// </summary>
        /// <value>
        /// The diameter.
        /// </value>
        public double Diameter { get; set; }

        /// <summary>
        /// Gets the brace radius.
        /// </summary>
        /// <value>
        /// The radius.
        /// </value>
        public double Radius { get => Diameter / 2; }

        /// <summary>
        /// Gets or sets of the brace thickness.
        /// </summary>
        /// <value>
        /// The wall thickness.
        /// </value>
        public double Thickness { get; set; }

        #endregion

        #region CTor
        /// <summary>
        /// Initializes a new instance of the <see cref="Brace" /> class.
        /// </summary>
        public Brace() 
        {
            BraceTypesPercentage = new double[3];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Brace" /> class.
        /// </summary>
        /// <param name="element">The brace element.</param>
        /// <param name="angle">The brace angle.</param>
        /// <param name="ownerConnection"> The brace connection.</param>
        public Brace(IShapeElement element, double angle, IBaseConnection ownerConnection)
            : base(element, angle, ownerConnection)
        {
            // Both dimensions stay 0 when the element has no circular tube shape; the thickness is
            // rounded to six decimals and the diameter is twice the shape radius.
            if (element?.Property?.ShapeA is FemShapeCircularTubeBase shape)
            {
                Thickness = Math.Round(shape.Thickness, 6);
                Diameter = shape.Radius * 2;
            }
        }
        #endregion

        #region IBrace Implementation
        /// <summary>
        /// Gets the height of the i brace.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public override double GetHeight()
        {
            // Height and width are both the diameter for a circular section.
            return Diameter;
        }

        /// <summary>
        /// Gets the width of the i brace.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public override double GetWidth()
        {
            return Diameter;
        }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>Brace.</returns>
        public override object Clone()
        {
            // The public constructor reads Thickness and Diameter from the element's shape and
            // sets the base data; the lines below copy the remaining state.
            var clone = new Brace(Element, BraceAngle, OwnerConnection);
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
                clone.BraceTypesPercentage[i] = BraceTypesPercentage[i];
            }

            clone.IsuserParameters = IsuserParameters;
            clone.BraceAngleOriginal = BraceAngleOriginal;
            clone.Ov = Ov;

            clone.LFormula = LFormula;
            clone.L1Formula = L1Formula;
            clone.L2Formula = L2Formula;

            clone.IsOverlapping = IsOverlapping;
            clone.TransformedForceToCheck = TransformedForceToCheck;
            clone.ResistanceCoefficient = ResistanceCoefficient;
            clone.EffectiveLength = EffectiveLength;
            clone.IsLoadTransfer = IsLoadTransfer;
            clone.Q = Q;
            clone.EndNodeId = EndNodeId;
            clone.Ub = Ub;
            clone.IsCritical = IsCritical;
            clone.PartialResistanceFactor = PartialResistanceFactor;
            // Fresh Gap objects keep the clone's gap list independent.
            for (int i = 0; i < Gaps.Count; i++)
            {
                clone.Gaps.Add(new Gap(Gaps[i].GapValue, Gaps[i].GapPercentage));
            }
            if (EndNodeOffset == null) return clone;
            {
                clone.EndNodeOffset = new double[EndNodeOffset.Length];
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    clone.EndNodeOffset[i] = EndNodeOffset[i];

                return clone;
            }
        }

        /// <summary>
        /// This layout does not call base.Save; its order (id, angle, thickness, diameter,
        /// percentages and so on) must stay matched field by field with LoadData.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            // Element must not be null here.
            binaryWriter.Write(Element.Id);
            binaryWriter.Write(BraceAngle);
            binaryWriter.Write(Thickness);
            binaryWriter.Write(Diameter);
            for (var i = 0; i <= BraceTypesPercentage.Length - 1; i++)
            {
               binaryWriter.Write(BraceTypesPercentage[i]);
            }

            binaryWriter.Write(IsuserParameters);
            binaryWriter.Write(BraceAngleOriginal);
            binaryWriter.Write(IsOverlapping);
            binaryWriter.Write(ResistanceCoefficient);

            binaryWriter.Write(LFormula);
            binaryWriter.Write(L1Formula);
            binaryWriter.Write(L2Formula);


            binaryWriter.Write(Ov);
            binaryWriter.Write(TransformedForceToCheck);
            binaryWriter.Write(EffectiveLength);
            binaryWriter.Write(IsLoadTransfer);
            binaryWriter.Write(EndNodeId);
            // A flag, then an optional count and values, the same block BaseBrace writes.
            if (EndNodeOffset == null)
            {
                binaryWriter.Write(false);
            }
            else
            {
                binaryWriter.Write(true);
                binaryWriter.Write(EndNodeOffset.Length);
                for (var i = 0; i <= EndNodeOffset.Length - 1; i++)
                    binaryWriter.Write(EndNodeOffset[i]);
            }
            // These fields are written last, matching the update-number checks in LoadData that
            // read them last.
            binaryWriter.Write(Q);
            binaryWriter.Write(IsCritical);
            binaryWriter.Write(Ub);
            binaryWriter.Write(PartialResistanceFactor);

            return true;
        }


        #endregion
        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            // ElementId is assigned only when the element resolves, so an unresolved id is not
            // kept.
            Element = model.Elements.GetById(bReader.ReadInt32()) as IShapeElement;
            if (Element != null) ElementId = Element.Id;
            BraceAngle = bReader.ReadDouble();
            Thickness = bReader.ReadDouble();
            Diameter = bReader.ReadDouble();
            // Files from version 3610 on store all three percentages; older ones store a joint
            // type integer and the K percentage only.
            if (ApplicationSession.GetInstance().FileVersion >= 3610)
            {
                for (BraceClassificationType i = 0; i <= BraceClassificationType.Cross; i++)
                {
                    BraceTypesPercentage[(int)i] = bReader.ReadDouble();
                }
            }
            else
            {
                // Legacy mapping, e.g. stored type 1 sets TY to 100, 3 or 4 set X to 100, and 2
                // sets K to 100 only when the K value just read is zero; types at or below Defined
                // leave just the K value read.
                var jt = (JointConnectionType)bReader.ReadInt32();
                BraceTypesPercentage[0] = bReader.ReadDouble();
                if (jt > JointConnectionType.Defined)
                {
                    switch ((int)jt)
                    {
                        case 0:
                        case 2:
                            if (BraceTypesPercentage[0].IsZero())
                            {
                                BraceTypesPercentage[0] = 100;
                            }
                            break;
                        case 1:
                            BraceTypesPercentage[1] = 100;
                            break;
                        case 3:
                        case 4:
                            BraceTypesPercentage[2] = 100;
                            break;
                    }
                }
            }
            IsuserParameters = bReader.ReadBoolean();

            // Each gate below matches a group of fields Save writes in the same order; reading a
            // group that an older file lacks, or skipping one it holds, would shift every later
            // read.
            if (ApplicationSession.GetInstance().UpdateNumberInFile > 10)
            {
                BraceAngleOriginal = bReader.ReadDouble();
                IsOverlapping = bReader.ReadBoolean();
                ResistanceCoefficient = bReader.ReadDouble();

                LFormula = bReader.ReadDouble();
                L1Formula = bReader.ReadDouble();
                L2Formula = bReader.ReadDouble();


                Ov = bReader.ReadDouble();
                TransformedForceToCheck = bReader.ReadDouble();
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 13)
            {
                EffectiveLength = bReader.ReadDouble();
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 18)
            {
                IsLoadTransfer = bReader.ReadBoolean();
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 19)
            {
                EndNodeId = bReader.ReadInt32();
                var isPlate = bReader.ReadBoolean();
                if (isPlate)
                {
                    var count = bReader.ReadInt32();
                    EndNodeOffset = new double[count];
                    for (var i = 0; i <= EndNodeOffset.Count() - 1; i++)
                        EndNodeOffset[i] = bReader.ReadDouble();
                }
            }
            else
            {
                // Files before update 19 hold no end node data, so the brace gets a three-entry
                // zero offset array and EndNodeId keeps its current value.
                EndNodeOffset = new double[3];
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 20)
            {
                Q = bReader.ReadDouble();
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 27)
            {
                IsCritical = bReader.ReadBoolean();
                Ub = bReader.ReadDouble();
                PartialResistanceFactor = bReader.ReadDouble();
            }
            return true;
        }

        /// <summary>
        /// Maps a section kind to a new, empty brace: CHS gives BraceCircularTube rather than this
        /// class, and RHS and IBeam give their own classes; any other kind, including None, throws
        /// ArgumentOutOfRangeException. The result still has to be filled, e.g. by LoadData.
        /// </summary>
        public static BaseBrace Create(BraceElementType type)
        {
            switch (type)
            {
                case BraceElementType.CHS:
                    return new BraceCircularTube();
                case BraceElementType.RHS:
                    return new BraceRectangularTube();
                case BraceElementType.IBeam:
                    return new BraceIBeam();
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
