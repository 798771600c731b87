/*
 * Derives a circular hollow chord's diameter, wall thickness and thicker "can" segment from the
 * circular tube shapes of its elements, rounding every size to six decimals before comparing.
 * CalculateParameters fills Diameter, Thickness, NominalThickness and CanThickness, then uses them
 * to pick the can elements and find the can's two end nodes and length, so the can queries read
 * stale values until it has run. The brace-joint queries look at the chord elements that meet a
 * brace at a shared corner node. Save and LoadData write and read the same sequence of doubles
 * after the base data, with file-version checks on the last two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Elements;
using ModelInterface.Property;
using DALTEDOR.ApplicationLevel;

namespace DALTEDOR.Model.ConnectionFinders.Chord;

public class ChordCircularTube : BaseChord, IChordCircularTube
{
    // ====================================================================================================
    // PARAMETERS
    // ====================================================================================================

    private double _canThickness;
    /// <summary>
    /// Distance between CanStartNodeId and CanEndNodeId; it is only overwritten when both end nodes
    /// are found, otherwise it keeps its previous value.
    /// </summary>
    public double CanLength;
    /// <summary>
    /// Smallest rounded wall thickness among the circular tube elements, set by
    /// CalculateParameters.
    /// </summary>
    public double Thickness;

    // ====================================================================================================
    // PROPERTIES
    // ====================================================================================================

    public override ChordElementType Type => ChordElementType.CHS;

    public double CanThickness
    {
        get => _canThickness;
        set => _canThickness = value;
    }

    public double Diameter { get; set; }
    public double NominalDiameter { get; set; }
    /// <summary>
    /// Half of the chosen Diameter, e.g. 508 gives 254; with custom parameters GetMaximumRadius
    /// returns this instead of reading element shapes.
    /// </summary>
    public double Radius => Diameter / 2d;
    public double NominalThickness { get; set; }
    public double CustomYieldStress { get; set; }
    public double CustomTensileStress { get; set; }

    // ====================================================================================================
    // METHODS
    // ====================================================================================================

    #region Get

    /// <summary>
    ///     Get max radius of connecting other element.
    /// </summary>
    public double GetMaximumRadius(IModel model, IElement braceElement)
    {
        // With no chord elements there is no shape to read, so the radius is 0.
        if (Elements.Count == 0)
            return 0;

        if (IsCustomParameters)
            return Radius;

        // The first chord element that shares a corner node with the brace selects the joint node;
        // if exactly two chord elements meet there and both are circular tubes, the larger radius
        // wins, e.g. radii 254 and 273 give 273. Any other case moves on to the next element.
        for (var i = 0; i <= Elements.Count - 1; i++)
        {
            var commonNodes =
                Elements[i].GetCornerNodesIds().Intersect(braceElement.GetCornerNodesIds()).ToArray();
            if (commonNodes.Length == 0) continue;

            // Only chord elements (ids in ElementsIDs) attached to the first shared node are
            // taken, so other members meeting at that node are ignored.
            var elements = model.Elements.GetEntities(model.ElementsInNode[commonNodes[0]].Intersect(ElementsIDs)
                .ToList());
            if (elements.Count != 2) continue;

            var prop1 = elements[0].Property as IShapedProperty;
            var prop2 = elements[1].Property as IShapedProperty;
            if (prop1?.ShapeA == null || prop2?.ShapeA == null) continue;

            if (prop1.ShapeA is FemShapeCircularTubeBase shape1 && prop2.ShapeA is FemShapeCircularTubeBase shape2)
                return Math.Max(shape1.Radius, shape2.Radius);
        }

        // When no joint node yields two circular tubes, the first element's radius is used, or 0
        // if its shape is not a circular tube.
        var prop = Elements[0].Property;
        return (prop?.ShapeA as FemShapeCircularTubeBase)?.Radius ?? 0;
    }

    #endregion

    #region Constructors

    public ChordCircularTube()
    {
    }

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="elements">Chord elements.</param>
    public ChordCircularTube(List<IShapeElement> elements) : base(elements)
    {
    }

    #endregion

    #region Parameters

    /// <summary>
    ///     Get height of chord.
    /// </summary>
    public override double GetHeight()
    {
        return Diameter;
    }

    /// <summary>
    ///     Get width of chord.
    /// </summary>
    public override double GetWidth()
    {
        return Diameter;
    }

    #endregion

    #region Calculate Parameters

    /// <summary>
    ///     Are properties has same width and height.
    /// </summary>
    /// <param name="prop1">Property 1.</param>
    /// <param name="prop2">Property 2.</param>
    /// <returns>True - same, false - different.</returns>
    private static bool AreSameParameters(IProperty prop1, IProperty prop2)
    {
        var p1 = prop1 as IShapedProperty;
        var p2 = prop2 as IShapedProperty;

        if (p1?.ShapeA == null || p2?.ShapeA == null)
            return false;

        if (p1.ShapeA is FemShapeCircularTubeBase s1 && p2.ShapeA is FemShapeCircularTubeBase s2)
        {
            // Thickness and diameter are rounded to six decimals before the tight comparison, so
            // 12.0000004 and 12.0000001 both become 12 and count as equal; a missing or
            // non-circular shape on either side counts as different.
            var t1 = Math.Round(s1.Thickness, 6);
            var d1 = Math.Round(s1.Radius * 2, 6);
            var t2 = Math.Round(s2.Thickness, 6);
            var d2 = Math.Round(s2.Radius * 2, 6);
            return t1.IsEqual(t2, 1e-10) && d1.IsEqual(d2, 1e-10);
        }

        return false;
    }

    /// <summary>
    ///     Are all elements have same width and height.
    /// </summary>
    /// <returns>True - same, false - different.</returns>
    public bool IsDifferentJointProperties(IModel model, IElement braceElement)
    {
        // A single element cannot change size along the chord, so it is never reported as
        // different.
        if (Elements.Count <= 1)
            return false;

        // Only the first chord element sharing a node with the brace decides the result: if the
        // chord elements at that node are not exactly two the answer is false, otherwise it is
        // whether their circular sizes differ. With no shared node at all the result is false.
        foreach (var element in Elements)
        {
            var commonNodes =
                element.GetCornerNodesIds().Intersect(braceElement.GetCornerNodesIds()).ToArray();
            if (commonNodes.Length == 0) continue;

            var elements = model.Elements.GetEntities(model.ElementsInNode[commonNodes[0]].Intersect(ElementsIDs)
                .ToList());
            if (elements.Count != 2) return false;

            return !AreSameParameters(elements[0].Property, elements[1].Property);
        }

        return false;
    }

    /// <summary>
    ///     Calculate parameters.
    /// </summary>
    public override void CalculateParameters(IModel model)
    {
        // start and end node
        CalculateChordStartEndNodesId(model);

        // Each circular tube element adds one thickness and one diameter, both rounded to six
        // decimals; other shapes are skipped, and if none remain the earlier values stay and the
        // can is not recalculated.
        var ts = new List<double>();
        var ds = new List<double>();
        foreach (var element in Elements)
        {
            var prop = element.Property;
            if (!(prop?.ShapeA is FemShapeCircularTubeBase shape))
                continue;

            var t = Math.Round(shape.Thickness, 6);
            ts.Add(t);
            ds.Add(Math.Round(shape.Radius * 2, 6));
        }

        if (ts.Count == 0)
            return;
        if (ds.Count == 0)
            return;

        // always smallest
        Diameter = ds.Min();
        NominalDiameter = Diameter;
        Thickness = ts.Min();

        // For a can, the widest diameter and thickest wall describe the can while the thinnest
        // wall is nominal; e.g. elements 508×12 and 508×20 give Diameter 508, NominalThickness 12,
        // CanThickness 20. Without a can, CanThickness equals NominalThickness, which
        // GetCanElements uses to switch to matching by diameter as well.
        if (IsCan)
        {
            Diameter = ds.Max();
            NominalThickness = ts.Min();
            CanThickness = ts.Max();
        }
        else
        {
            Diameter = ds.Min();
            NominalThickness = ts.Min();
            CanThickness = NominalThickness;
        }

        // Must run after the sizes above are set, because the can elements are chosen by comparing
        // against CanThickness, NominalThickness and Diameter.
        CalculateCanStartEndNodesIdsAndLength(model);
    }

    /// <summary>
    ///     Get all Can elements list.
    /// </summary>
    private List<IShapeElement> GetCanElements()
    {
        var canElements = new List<IShapeElement>();
        // An element belongs to the can when its rounded thickness equals CanThickness; when
        // CanThickness equals NominalThickness the thickness alone cannot separate can from chord,
        // so the rounded diameter must also equal Diameter. In the 508×12 and 508×20 example only
        // the 20 element is picked.
        for (var i = 0; i <= Elements.Count - 1; i++)
        {
            var prop = Elements[i].Property;
            if (!(prop?.ShapeA is FemShapeCircularTubeBase shape))
                continue;

            var t = Math.Round(shape.Thickness, 6);
            if (!t.IsEqual(_canThickness, 1e-10))
                continue;

            if (_canThickness.IsEqual(NominalThickness, 1e-10))
            {
                var d = Math.Round(shape.Radius * 2, 6);
                if (d.IsEqual(Diameter, 1e-10))
                    canElements.Add(Elements[i]);
            }
            else
                canElements.Add(Elements[i]);
        }

        return canElements;
    }

    /// <summary>
    ///     Calculate begin and end nodes of can.
    /// </summary>
    private void CalculateCanStartEndNodesIdsAndLength(IModel model)
    {
        // Both ends are reset first so that a chord with no can elements reports ids of 0.
        CanStartNodeId = 0;
        CanEndNodeId = 0;

        var canElements = GetCanElements();
        if (canElements.Count == 0)
            return;

        var cornerNodesIds = new List<int>();
        var elementsIds = new List<int>();
        for (var i = 0; i <= canElements.Count - 1; i++)
        {
            cornerNodesIds.AddRange(canElements[i].GetCornerNodesIds());
            elementsIds.Add(canElements[i].Id);
        }

        // Duplicates are removed because neighbouring can elements share a corner node.
        cornerNodesIds = cornerNodesIds.Distinct().ToList();
        // With more than two nodes the can spans several elements, and its ends are the nodes
        // touching exactly one can element: for elements with nodes (1,2) and (2,3), node 2
        // touches two, so nodes 1 and 3 become start and end in list order. Exactly two nodes
        // means a single element whose nodes are taken as they are.
        if (cornerNodesIds.Count > 2)
            for (var i = 0; i <= cornerNodesIds.Count - 1; i++)
            {
                if (elementsIds.Intersect(model.ElementsInNode[cornerNodesIds[i]]).Count() != 1)
                    continue;
                if (CanStartNodeId == 0)
                    CanStartNodeId = cornerNodesIds[i];
                else
                {
                    CanEndNodeId = cornerNodesIds[i];
                    break;
                }
            }
        else if (cornerNodesIds.Count == 2)
        {
            CanStartNodeId = cornerNodesIds[0];
            CanEndNodeId = cornerNodesIds[1];
        }

        // The length is the straight distance between the two end node coordinates, computed only
        // when both were found.
        if (CanStartNodeId > 0 && CanEndNodeId > 0)
            CanLength = Common.Vector.Length(model.Nodes.GetById(CanStartNodeId).Xyz,
                model.Nodes.GetById(CanEndNodeId).Xyz);
    }

    /// <summary>
    ///     Get elements ids of Can.
    /// </summary>
    public List<int> GetCanElementsIDs()
    {
        // Applies the same thickness and diameter test as GetCanElements, but collects element ids
        // instead of elements.
        var canIds = new List<int>();

        foreach (var element in Elements)
        {
            var prop = element.Property;
            if (!(prop?.ShapeA is FemShapeCircularTubeBase shape))
                continue;

            var t = Math.Round(shape.Thickness, 6);
            if (!t.IsEqual(_canThickness, 1e-10))
                continue;

            if (_canThickness.IsEqual(NominalThickness, 1e-10))
            {
                var d = Math.Round(shape.Radius * 2, 6);
                if (d.IsEqual(Diameter, 1e-10))
                    canIds.Add(element.Id);
            }
            else
                canIds.Add(element.Id);
        }

        return canIds;
    }

    /// <summary>
    ///     Get yield stress from element with Nominal Thickness.
    /// </summary>
    /// <returns></returns>
    public double GetNominalYield()
    {
        // Returns 0 when there is no element or its material is missing.
        return GetNominalChordElement()?.Material?.YieldStress ?? 0;
    }

    /// <summary>
    ///     Get tensile stress from element with Nominal Thickness.
    /// </summary>
    /// <returns></returns>
    public double GetNominalTensile()
    {
        return GetNominalChordElement()?.Material?.TensileStrength ?? 0;
    }

    /// <summary>
    ///     Get element with Nominal Chord Thickness.
    /// </summary>
    public IElement GetNominalChordElement()
    {
        // Picks the first element whose rounded thickness equals NominalThickness; if none matches
        // it falls back to the first element, and to null only when the chord has no elements.
        for (var i = 0; i <= Elements.Count - 1; i++)
        {
            var prop = Elements[i].Property;
            if (!(prop?.ShapeA is FemShapeCircularTubeBase shape))
                continue;

            var t = Math.Round(shape.Thickness, 6);
            if (t.IsEqual(NominalThickness, 1e-10))
                return Elements[i];
        }

        return Elements.Count == 0 ? null : Elements[0];
    }

    #endregion

    /// <summary>
    ///     Clone this.
    /// </summary>
    /// <returns>Clone of this.</returns>
    public override object Clone()
    {
        // The clone receives the same Elements argument and copies the computed sizes, the can
        // node ids and the can thickness field directly.
        var clone = new ChordCircularTube(Elements)
        {
            ChordStartNodeId = ChordStartNodeId,
            ChordEndNodeId = ChordEndNodeId,
            IsCustomParameters = IsCustomParameters,
            Diameter = Diameter,
            NominalDiameter = NominalDiameter,
            Thickness = Thickness,
            CanLength = CanLength,
            NominalThickness = NominalThickness,
            CustomYieldStress = CustomYieldStress,
            CustomTensileStress = CustomTensileStress,
            IsCan = IsCan,
            CanStartNodeId = CanStartNodeId,
            CanEndNodeId = CanEndNodeId,
            _canThickness = _canThickness
        };
        return clone;
    }

    /// <summary>
    ///     Get description for this.
    /// </summary>
    public override string GetDescription()
    {
        // Shows the chosen Diameter and the smallest Thickness, not the can values.
        return $"D = {Diameter}, t = {Thickness}";
    }

    /// <summary>
    ///     Save data of chord in binary file.
    /// </summary>
    /// <param name="binaryWriter">File.</param>
    public override bool Save(System.IO.BinaryWriter binaryWriter)
    {
        base.Save(binaryWriter);

        // The order of these eight doubles is the file layout that LoadData reads back in the same
        // order.
        binaryWriter.Write(Diameter);
        binaryWriter.Write(Thickness);
        binaryWriter.Write(CanThickness);
        binaryWriter.Write(NominalThickness);
        binaryWriter.Write(CustomYieldStress);
        binaryWriter.Write(CustomTensileStress);
        binaryWriter.Write(CanLength);
        binaryWriter.Write(NominalDiameter);

        return true;
    }

    /// <summary>
    ///     Load data of chord from binary file.
    /// </summary>
    /// <param name="bReader">File.</param>
    /// <param name="model">Model.</param>
    public override bool LoadData(System.IO.BinaryReader bReader, IModel model)
    {
        base.LoadData(bReader, model);

        Diameter = bReader.ReadDouble();
        Thickness = bReader.ReadDouble();
        CanThickness = bReader.ReadDouble();
        NominalThickness = bReader.ReadDouble();
        CustomYieldStress = bReader.ReadDouble();
        CustomTensileStress = bReader.ReadDouble();

        // Files saved before update number 128 hold no CanLength, so it is read only for newer
        // files and otherwise keeps its current value; NominalDiameter below likewise needs number
        // 132.
        if (ApplicationSession.GetInstance().UpdateNumberInFile >= 128)
            CanLength = bReader.ReadDouble();

        // older files have no nominal diameter - recalculate
        if (ApplicationSession.GetInstance().UpdateNumberInFile >= 132)
            NominalDiameter = bReader.ReadDouble();
        else
            NominalDiameter = GetMinimumDiameter();

        return true;
    }

    /// <summary>
    ///     Get minimum diameter from joins.
    /// </summary>
    public double GetMinimumDiameter()
    {
        var ds = new List<double>();
        // Each circular tube element contributes its rounded diameter; with none the result is 0.
        for (var i = 0; i <= Elements.Count - 1; i++)
            if (Elements[i].Property?.ShapeA is FemShapeCircularTubeBase shape)
                ds.Add(Math.Round(shape.Radius * 2, 6));

        if (ds.Count == 0)
            return 0;
        return ds.Min();
    }
}
