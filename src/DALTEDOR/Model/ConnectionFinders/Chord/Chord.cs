/*
 * Models a circular hollow section chord whose diameter and thicknesses come either from its
 * tube-shaped elements or from custom overrides. CalculateParameters finds the chord end nodes and
 * sets the diameter and the nominal and can thickness from the rounded element shapes. It then
 * selects the can elements by those values and measures the can between its end nodes. Getters for
 * diameter, thickness and allowable stress return the custom values whenever IsCustomParameters is
 * set, and joint queries look at the chord elements meeting a brace at a shared corner node. Save
 * and LoadData keep their own field layout, with later fields read only when the session's update
 * number is high enough.
 */
using Common;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Property;
using ModelInterface.Shape;
using DALTEDOR.ApplicationLevel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.ConnectionFinders.Chord
{
    public class Chord : BaseChord, IChordCircularTube
    {
        /// <summary>
        /// Backing fields hold the computed values; the Custom* fields replace them in the getters
        /// when IsCustomParameters is set, while the setters always write the backing field.
        /// </summary>
        private double _diameter;
        private double _canThickness;
        private double _nominalThickness;
        public double CanLength;
        public double CustomDiameter;
        public double CustomNominalThickness;
        public double CustomCanThickness;

        public override ChordElementType Type
        {
            get { return ChordElementType.CHS; }
        }

        public double NominalThickness
        {
            get
            {
                if(IsCustomParameters)
                    return CustomNominalThickness;

                return _nominalThickness;
            }
            set { _nominalThickness = value; }
        }

        public double Diameter
        {
            get
            {
                if (IsCustomParameters)
                    return CustomDiameter;

                return _diameter;
            }
            set { _diameter = value; }
        }

        /// <summary>
        /// Always computed by GetMinimumDiameter; assigned values are discarded.
        /// </summary>
        public double NominalDiameter
        {
            get { return GetMinimumDiameter(); }
            set {}
        }

        public double CanThickness
        {
            get
            {
                if (IsCustomParameters)
                    return CustomCanThickness;

                return _canThickness;
            }
            set { _canThickness = value; }
        }

        /// <summary>
        /// Works from the chord elements at the single corner node shared with the brace. A can
        /// takes the thickest rounded wall there and a plain chord the thinnest, so walls 0.02 and
        /// 0.03 give 0.03 for a can and 0.02 otherwise. No shared node, several shared nodes, or no
        /// tube shapes there fall back to CanThickness.
        /// </summary>
        public double GetCanThicknessIso(IModel model, DALTEDOR.Model.ConnectionFinders.Brace.Brace brace)
        {
            if (IsCustomParameters)
                return CustomCanThickness;

            List<int> commonNodes = ((IElement)brace.Element).GetCornerNodesIds().Intersect(model.GetCornerNodesByElements(ElementsIDs)).ToList();

            if (commonNodes.Count == 1)
            {
                List<int> elementsIds = model.ElementsInNode[commonNodes[0]].Intersect(ElementsIDs).ToList();
                List<double> thicknesses = new List<double>();

                for (int i = 0; i < elementsIds.Count(); i++)
                {
                    IElement el = model.Elements.GetById(elementsIds[i]);

                    IShapedProperty sp = el?.Property as IShapedProperty;
                    if(sp?.ShapeA is FemShapeCircularTubeBase shape)
                    {
                        double t = Math.Round(shape.Thickness, 6);
                        thicknesses.Add(t);
                    }
                }

                if(thicknesses.Count > 0)
                {
                    if (IsCan)
                        return thicknesses.Max();
                    else
                        return thicknesses.Min();
                }
            }

            return CanThickness;
        }

        public double Radius
        {
            get
            {
                if (IsCustomParameters)
                    return CustomDiameter/2;

                return Diameter/2;
            }
        }

        /// <summary>
        /// A circular section is as wide as it is high, so both return the diameter.
        /// </summary>
        public override double GetHeight()
        {
            return Diameter;
        }

        public override double GetWidth()
        {
            return Diameter;
        }

        /// <summary>
        /// Looks for a chord element touching the brace at a node where exactly two chord elements
        /// meet and both are tubes, and returns the larger radius. Nodes with any other count are
        /// skipped rather than ending the search. Without such a node it falls back to the first
        /// element's tube radius, or 0.
        /// </summary>
        public double GetMaximumRadius(IModel model, IElement braceElement) 
        {
            if (Elements.Count == 0)
                return 0;

            if (IsCustomParameters)
                return Radius;

            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                int[] commonNodes = Elements[i].GetCornerNodesIds().Intersect(braceElement.GetCornerNodesIds()).ToArray();
                if (commonNodes.Length == 0)
                    continue;;

                List<IElement> connectedElements =model.Elements.GetEntities(model.ElementsInNode[commonNodes[0]].Intersect(ElementsIDs).ToList());
                // элементов в точке соединения может быть больше двух, если в точке также соединяется раскоса

                if (connectedElements.Count != 2)
                    continue;

                IShapedProperty sp1 = connectedElements[0].Property as IShapedProperty;
                IShapedProperty sp2 = connectedElements[1].Property as IShapedProperty;

                if (sp1?.ShapeA != null && sp2?.ShapeA != null)
                {
                    if (sp1?.ShapeA is FemShapeCircularTubeBase shapeRect1 && sp2?.ShapeA is FemShapeCircularTubeBase shapeRect2) 
                    {
                        return Math.Max(shapeRect1.Radius, shapeRect2.Radius);
                    }
                }
            }

            IShapedProperty sp = Elements[0].Property;
            return sp?.ShapeA is FemShapeCircularTubeBase shape? shape.Radius : 0;
        }

        /// <summary>
        /// Unlike the IBrace overload in BaseChord, this compares the two chord sections by rounded
        /// thickness and diameter. Only the first chord element touching the brace element is
        /// examined, and any count other than two chord elements at the node gives false.
        /// </summary>
        public bool IsDifferentJointProperties(IModel model, IElement braceElement)
        {
            if (Elements.Count <= 1)
                return false;

            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                int[] commonNodes = Elements[i].GetCornerNodesIds().Intersect(braceElement.GetCornerNodesIds()).ToArray();
                if (commonNodes.Length == 0)
                    continue;
                ;

                List<IElement> connectedElements = model.Elements.GetEntities(model.ElementsInNode[commonNodes[0]].Intersect(ElementsIDs).ToList());
                // элементов в точке соединения пики и хорды должно быть двое, иначе тогда остальные двое принадлежат раскосам.

                if (connectedElements.Count != 2)
                    return false;

                return !AreSameParameters(connectedElements[0].Property, connectedElements[1].Property);
            }

            return false;
        }

        /// <summary>
        /// Rounds thickness and diameter to six decimals before comparing, so tiny floating
        /// differences do not count; non-tube or missing shapes count as different.
        /// </summary>
        private bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            IShapedProperty sp1 = prop1 as IShapedProperty;
            IShapedProperty sp2 = prop2 as IShapedProperty;
            if (sp1?.ShapeA == null || sp2?.ShapeA == null)
                return false;

            if (sp1?.ShapeA is FemShapeCircularTubeBase shape1 && sp2?.ShapeA is FemShapeCircularTubeBase shape2)
            {
                double t1 =  Math.Round(shape1.Thickness, 6);
                double d1 = Math.Round(shape1.Radius*2, 6);

                double t2 = Math.Round(shape2.Thickness, 6);
                double d2 = Math.Round(shape2.Radius*2, 6);

                return t1.IsEqual(t2) && d1.IsEqual(d2);
            }

            return false;
        }

        /// <summary>
        /// For a can only the can elements are checked; an empty set is problematic, and so is any
        /// material Id that differs from the first element's.
        /// </summary>
        public override bool IsConnectionProblematic()
        {
            List<IShapeElement> elms = Elements;
            if (IsCan)
            {
                elms = GetCanElements();
            }

            if (elms.Count == 0)
                return true;

            int id = elms[0].Property.Material.Id;

            for (int i = 1; i < elms.Count; i++)
            {
                if (id != elms[i].Property.Material.Id)
                {
                    return true;
                }
            }

            return false;
        }

        public Chord() { }

        /// <summary>
        /// Only the diameter is taken here, from the first element when it is a tube; thicknesses
        /// and node IDs wait for CalculateParameters.
        /// </summary>
        public Chord(List<IShapeElement> elements)
            : base(elements)
        {
            if (elements.Count > 0)
            {
                IShapedProperty sp = elements[0].Property;
                if (sp?.ShapeA == null)
                    return;

                if (sp?.ShapeA is FemShapeCircularTubeBase shape)
                    Diameter = Math.Round(shape.Radius*2, 6);
            }
        }

        /// <summary>
        /// End nodes are found first, and the section values are then set from the rounded tube
        /// shapes. With diameters of 0.5 and walls of 0.02 and 0.03, a can gets nominal 0.02 and
        /// can thickness 0.03, while a plain chord gets 0.02 for both. Without any tube shape the
        /// method returns before touching the section values or the can nodes.
        /// </summary>
        public override void CalculateParameters(IModel model)
        {
            CalculateChordStartEndNodesId(model);

            List<double> temp = new List<double>();
            List<double> temd = new List<double>();

            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                IShapedProperty sp = Elements[i].Property;
                if (sp?.ShapeA is FemShapeCircularTubeBase shape)
                {
                    double tt = Math.Round(shape.Thickness, 6);
                    temp.Add(tt);

                    temd.Add(Math.Round(shape.Radius*2, 6));
                }
            }

            if (temp.Count == 0)
                return;

            if (temd.Count == 0)
                return;

            Diameter = temd.Min();

            if (IsCan)
            {
                Diameter = temd.Max();
                NominalThickness = temp.Min();
                CanThickness = temp.Max();
            }
            else
            {
                Diameter = temd.Min();
                NominalThickness = temp.Min();
                CanThickness = NominalThickness;
            }

            // Must run after thickness and diameter are set, because GetCanElements selects
            // elements by them.
            CalculateCanStartEndNodesIdsAndLength(model);
        }

        /// <summary>
        /// Uses the same lone-node rule as the chord end nodes, but over the can elements only.
        /// </summary>
        private void CalculateCanStartEndNodesIdsAndLength(IModel model)
        {
            CanStartNodeId = 0;
            CanEndNodeId = 0;

            List<IShapeElement> canElms = GetCanElements();
            if (canElms.Count == 0)
                return;

            List<int> nodesId = new List<int>();
            List<int> elsId = new List<int>();
            for (int i = 0; i <= canElms.Count - 1; i++)
            {
                nodesId.AddRange(canElms[i].GetCornerNodesIds());
                elsId.Add(canElms[i].Id);
            }

            nodesId = nodesId.Distinct().ToList();

            if (nodesId.Count > 2)
            {
                for (int i = 0; i <= nodesId.Count - 1; i++)
                {
                    if (model.ElementsInNode[nodesId[i]].Intersect(elsId).Count() != 1)
                        continue;

                    if (CanStartNodeId == 0)
                    {
                        CanStartNodeId = nodesId[i];
                    }
                    else
                    {
                        CanEndNodeId = nodesId[i];
                        break;
                    }
                }
            }
            else if (nodesId.Count == 2)
            {
                CanStartNodeId = nodesId[0];
                CanEndNodeId = nodesId[1];
            }

            // CanLength is updated only when both ends are found; otherwise it keeps its previous
            // value.
            if (CanStartNodeId > 0 && CanEndNodeId > 0)
            {
                CanLength = Vector.Length(model.Nodes.GetById(CanStartNodeId).Xyz, model.Nodes.GetById(CanEndNodeId).Xyz);
            }
        }

        /// <summary>
        /// Takes the lower of yield and two thirds of tensile strength: yield 355 and tensile 510
        /// give min(355, 340) = 340.
        /// </summary>
        private double AllowableStaticStress(IMaterial material)
        {
            return Math.Min(material.YieldStress, material.TensileStrength*2/3);
        }

        /// <summary>
        /// The 500 MPa test uses yield converted to MPa, but the returned value stays in model
        /// units. Yield 355 MPa with tensile 510 gives min(355, 408) = 355, and a yield above 500
        /// MPa returns the yield alone.
        /// </summary>
        private double AllowableStaticStressIso(IMaterial material, ISettings projectSettings)
        {
            double sy = material.YieldStress;
            double syMpa = projectSettings.UnitSystem.GetStressConvertionCoefficient(UnitStressType.Mpa) * sy;

            if(syMpa > 500)
                return sy;

            return Math.Min(material.YieldStress, material.TensileStrength*0.8);
        }

        /// <summary>
        /// Custom parameters return CustomFy. Otherwise it returns the lowest value over the can
        /// elements for a can, or over all elements otherwise, and 0 when that list is empty.
        /// </summary>
        public double GetChordAllowableStaticStress(ChordAllowableStressMethod method, ISettings settings)
        {
            if (IsCustomParameters)
                return CustomFy;

            List<double> allowableStresses = new List<double>();

            if (IsCan)
            {
                List<IShapeElement> canElements = GetCanElements();

                for (int i = 0; i <= canElements.Count - 1; i++)
                {
                    if(method == ChordAllowableStressMethod.IsoNorsok)
                        allowableStresses.Add(AllowableStaticStressIso(canElements[i].Property.Material, settings));
                    else
                        allowableStresses.Add(AllowableStaticStress(canElements[i].Property.Material));
                }
            }
            else
            {
                for (int i = 0; i <= Elements.Count - 1; i++)
                {
                    if (method == ChordAllowableStressMethod.IsoNorsok)
                        allowableStresses.Add(AllowableStaticStressIso(Elements[i].Property.Material, settings));
                    else
                        allowableStresses.Add(AllowableStaticStress(Elements[i].Property.Material));
                }
            }

            if (allowableStresses.Count == 0)
                return 0;

            return allowableStresses.Min();
        }
        /// <summary>
        /// Returns 0 when there is no element or no material.
        /// </summary>
        public double GetNominalYield()
        {
            return GetNominalChordElement()?.Material?.YieldStress ?? 0;
        }
        public double GetNominalTensile()
        {
            return GetNominalChordElement()?.Material?.TensileStrength ?? 0;
        }

        /// <summary>
        /// Picks the first element whose rounded thickness equals the stored nominal thickness,
        /// ignoring any custom value. Failing that it takes the first element, or returns null when
        /// there are none.
        /// </summary>
        public IElement GetNominalChordElement()
        {
            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                IShapedProperty sp = Elements[i].Property;
                if (sp?.ShapeA is FemShapeCircularTubeBase shape)
                {
                    double tt = Math.Round(shape.Thickness, 6);
                    if (tt.IsEqual(_nominalThickness))
                    {
                        return Elements[i];
                    }
                }
            }

            if (Elements.Count == 0)
                return null;

            return Elements[0];
        }

        /// <summary>
        /// With custom parameters this returns the Diameter getter, which yields CustomDiameter;
        /// otherwise the smallest rounded tube diameter, or 0 without tubes.
        /// </summary>
        public double GetMinimumDiameter()
        {
            if (IsCustomParameters)
                return Diameter;

            List<double> temp = new List<double>();
            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                IShapedProperty sp = Elements[i].Property;
                if (sp?.ShapeA is FemShapeCircularTubeBase shape)
                    temp.Add(Math.Round(shape.Radius *2, 6));
            }

            if (temp.Count == 0)
                return 0;

            if (temp.Count == 0)
                return 0;

            return temp.Min();
        }

        /// <summary>
        /// An element belongs to the can when its rounded thickness equals the stored can
        /// thickness. When that equals the nominal thickness, as for a plain chord, its diameter
        /// must also equal Diameter. With walls all 0.02 and diameters 0.5 and 0.6, Diameter is 0.5
        /// and only the 0.5 elements qualify. GetCanElements applies the same test and must stay in
        /// step.
        /// </summary>
        public List<int> GetCanElementsIDs()
        {
            List<int> ids = new List<int>();
            foreach (IShapeElement elm in Elements)
            {
                IShapedProperty sp = elm.Property;
                if (sp?.ShapeA is FemShapeCircularTubeBase shape)
                {
                    double tt = Math.Round(shape.Thickness, 6);
                    if (tt.IsEqual(_canThickness))
                    {
                        if (_canThickness.IsEqual(NominalThickness))
                        {
                            double d2 = Math.Round(shape.Radius * 2, 6);
                            if(d2.IsEqual(Diameter))
                            {
                                ids.Add(elm.Id);
                            }
                        }
                        else
                        {
                            ids.Add(elm.Id);
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Applies the same selection as GetCanElementsIDs but returns the elements.
        /// </summary>
        private List<IShapeElement> GetCanElements()
        {
            List<IShapeElement> ids = new List<IShapeElement>();
            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                IShapedProperty sp = Elements[i].Property;
                if (sp?.ShapeA is FemShapeCircularTubeBase shape)
                {
                    double tt = Math.Round(shape.Thickness, 6);
                    if (tt.IsEqual(_canThickness))
                    {
                        if (_canThickness.IsEqual(NominalThickness))
                        {
                            double d2 = Math.Round(shape.Radius * 2, 6);
                            if (d2.IsEqual(Diameter))
                            {
                                ids.Add(Elements[i]);
                            }
                        }
                        else
                        {
                            ids.Add(Elements[i]);
                        }
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// The constructor copies the elements and sets the diameter from the first one; the
        /// initializer then runs, overwrites it with the stored value and copies the remaining
        /// fields.
        /// </summary>
        public override object Clone()
        {
            Chord chord = new Chord(Elements)
                {
                    ChordStartNodeId = ChordStartNodeId, 
                    ChordEndNodeId = ChordEndNodeId,
                    CanStartNodeId = CanStartNodeId,
                    CanEndNodeId = CanEndNodeId,
                    _canThickness = _canThickness,
                    _nominalThickness = _nominalThickness,
                    CanLength = CanLength,
                    IsCan = IsCan,
                    _diameter = _diameter,
                    IsCustomParameters = IsCustomParameters,
                    CustomDiameter = CustomDiameter,
                    CustomCanThickness = CustomCanThickness,
                    CustomFy = CustomFy,
                    CustomNominalThickness = CustomNominalThickness
                };

            return chord;
        }

        /// <summary>
        /// Uses a layout different from BaseChord.Save, and it must match LoadData field for field.
        /// </summary>
        public override bool Save(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Elements.Count);
            for (int i = 0; i <= Elements.Count - 1; i++)
            {
                binaryWriter.Write(Elements[i].Id);
            }

            binaryWriter.Write(_nominalThickness);
            binaryWriter.Write(_diameter);
            binaryWriter.Write(IsCan);
            binaryWriter.Write(_canThickness);
            binaryWriter.Write(CanLength);
            binaryWriter.Write(CanStartNodeId);
            binaryWriter.Write(CanEndNodeId);
            binaryWriter.Write(ChordStartNodeId);
            binaryWriter.Write(ChordEndNodeId);
            binaryWriter.Write(IsCustomParameters);
            binaryWriter.Write(CustomDiameter);
            binaryWriter.Write(CustomCanThickness);
            binaryWriter.Write(CustomNominalThickness);
            binaryWriter.Write(CustomFy);

            return true;
        }

        public override bool LoadData(System.IO.BinaryReader bReader, IModel model)
        {
            int count = bReader.ReadInt32();

            for (int i = 0; i <= count - 1; i++)
            {
                if(model.Elements.GetById(bReader.ReadInt32()) is IShapeElement el)
                {
                    Elements.Add(el);
                    ElementsIDs.Add(el.Id);
                }              
            }

            _nominalThickness = bReader.ReadDouble();
            _diameter = bReader.ReadDouble();

            // Files with an update number below 13 hold no can data or node IDs, so these keep
            // their defaults.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 13)
            {
                IsCan = bReader.ReadBoolean();
                _canThickness = bReader.ReadDouble();
                CanLength = bReader.ReadDouble();
                CanStartNodeId = bReader.ReadInt32();
                CanEndNodeId = bReader.ReadInt32();
                ChordStartNodeId = bReader.ReadInt32();
                ChordEndNodeId = bReader.ReadInt32();
            }

            // Custom overrides are read only from update number 24 on.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 24)
            {
                IsCustomParameters = bReader.ReadBoolean();
                CustomDiameter = bReader.ReadDouble();
                CustomCanThickness = bReader.ReadDouble();
                CustomNominalThickness = bReader.ReadDouble();
                CustomFy = bReader.ReadDouble();
            }

            return true;
        }

        /// <summary>
        /// Maps each supported section type to a new chord object; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static BaseChord Create(ChordElementType type)
        {
            switch (type)
            {
                case ChordElementType.CHS: return new ChordCircularTube();
                case ChordElementType.RHS: return new ChordRectangularTube();
                case ChordElementType.IBeam: return new ChordIBeam();

                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
