/*
 * Finds the chord and the braces of a joint between rectangular hollow members, and works out
 * brace sizes, angles and overlaps. CalculateParameters picks chord candidates by largest section
 * height, measured against a plane through the connection nodes. GetChordsAndBraces grows a chord
 * from a seed member that reaches a joint node and turns steeply inclined members into braces.
 * SplitBraces sorts those braces into upper and lower sets by the side of the chord line their far
 * ends lie on, and AnalyzeBraces walks the chord nodes in order to give each brace its angle.
 * CalculateOverlapping then checks neighbouring braces in each set and stores Q and Ov for
 * negative gaps. All steps share Chord, UpperBraces and LowerBraces and must run in this order,
 * because each one reads what the step before it wrote.
 */
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Node;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.ConnectionFinders.Brace;
using DALTEDOR.Model.ConnectionFinders.Chord;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ConnectionType = ModelInterface.ConnectionFinders.Connections.ConnectionType;
using Entity.Props;
using ModelInterface;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.Elements;
using ModelInterface.Property;
using SharedResources;

namespace DALTEDOR.Model.ConnectionFinders.Connections;

/// <summary>
/// Holds one chord and two ordered brace lists, filled by CalculateParameters or by
/// RecalculateConnectionParameters.
/// </summary>
public class RectangularBoxConnection : HollowConnection<BraceRectangularTube, ChordRectangularTube>
{
    #region Constructors
    public RectangularBoxConnection(int id, String title, String description, List<int> elementIDs,
        HashSet<int> jointNodes)
        : base(id, title, description, elementIDs, jointNodes)
    {
        
    }

    public RectangularBoxConnection(int id, String title, String description)
        : base(id, title, description)
    { 
      
    }
    #endregion

    #region Properties
    /// <summary>
    /// CalculateOverlapping passes this value to GapsCalculator.CalculateGapBetweenBraces.
    /// </summary>
    public override ConnectionType ConnectionType => ConnectionType.RectangularBoxOnly;
    #endregion

    #region Methods

    /// <summary>
    /// This method copies the all data members value of this instance to a new instance of this class
    /// </summary>
    /// <returns>New instance of connection</returns>
    public override IEntityId Clone()
    {
        // Id, title, description, element ids and joint nodes go to the constructor as they are;
        // the chord and each brace are then set from their own Clone calls.
        var result = new RectangularBoxConnection(Id, Title, Description, _elementIds, JointNodes);
                              
        // When there is no chord, the copy's chord stays null as well.
        result.Chord = this.Chord?.CloneDirectT();

        // Braces are added in source order, which keeps the neighbouring pairs that
        // CalculateOverlapping compares.
        for (int i = 0; i < UpperBraces.Count; i++)
        {
            result.UpperBraces.Add((BraceRectangularTube)UpperBraces[i].Clone());
        }

        for (int i = 0; i < LowerBraces.Count; i++)
        {
            result.LowerBraces.Add((BraceRectangularTube)LowerBraces[i].Clone());
        }
        return result;

    }

    /// <summary>
    /// This method copies the all data members value from source object to the current one
    /// </summary>
    /// <param name="sourceEntity">Clonable object</param>
    public override void Edit(IEntityId sourceEntity)
    {
        base.Edit(sourceEntity);
        // The cast throws InvalidCastException for any other connection type, and by then
        // base.Edit has already run.
        RectangularBoxConnection connection = (RectangularBoxConnection)sourceEntity;

        // Element ids are copied into the existing list in place, so anything holding this list
        // sees the new ids; the joint node set, by contrast, is replaced by a new HashSet.
        _elementIds.Clear();
        for (int i = 0; i < connection._elementIds.Count; i++)
        {
            _elementIds.Add(connection._elementIds[i]);
        }

        _jointNodesIds.Clear();
        _jointNodesIds = new HashSet<int>(connection.JointNodes);

        // A null source chord leaves this chord null.
        Chord = (ChordRectangularTube)connection.Chord?.Clone();

        UpperBraces.Clear();
        for (int i = 0; i < connection.UpperBraces.Count; i++)
        {
            UpperBraces.Add((BraceRectangularTube)connection.UpperBraces[i].Clone());
        }

        LowerBraces.Clear();
        for (int i = 0; i < connection.LowerBraces.Count; i++)
        {
            LowerBraces.Add((BraceRectangularTube)connection.LowerBraces[i].Clone());
        }
        // Taking over the flag makes later CalculateOverlapping calls choose overlapping braces
        // the same way the source did.
        IsConstantOverlappingSet = connection.IsConstantOverlappingSet;
    }


    #endregion

    /// <summary>
    /// This method calculates the parameters of chord-elements, of the upper breace-elements
    /// and of the lower brace-elements that belong to this connection.
    /// </summary>
    public override void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle)
    {
        // When upper braces already exist, the method returns without changes, so results from an
        // earlier run or from RecalculateConnectionParameters are kept; a connection with only
        // lower braces, or with none, is computed again.
        if (UpperBraces.Count > 0) return;

        Chord = null;
        UpperBraces.Clear();
        LowerBraces.Clear();
        // Despite the names, firstWallWidth tracks the largest height seen and firstwallHeight a
        // width that only grows. Both start at double.MinValue so that the first element's
        // dimensions replace them.
        double firstwallHeight = double.MinValue;
        double firstWallWidth = double.MinValue;
        List<IShapeElement> elementsList = new List<IShapeElement>();
        bool IsMaximumParametersConditionMet = false;

        // The normal starts as the first element's local Y axis, and is null when that element is
        // not an IShapeElement. With three or more distinct corner nodes it is replaced by the
        // normal of the plane through the first three.
        double[] planeNormal = (model.Elements.GetById(_elementIds[0]) as IShapeElement)?.YAxis;
        var uniqueNodes = model.Elements.GetEntities(_elementIds).SelectMany(e => e.GetCornerNodes()).Distinct().ToArray();
        if (uniqueNodes.Length > 2)
        {
            planeNormal = Vector.GetSurfaceNormal(uniqueNodes[0].Xyz, uniqueNodes[1].Xyz, uniqueNodes[2].Xyz);
        }

        for (int i = 0; i < _elementIds.Count; i++)
        {
            if (model.Elements.GetById(_elementIds[i]) is not IShapeElement element)
                continue;

            var IsInExtendedRange = false;
            if (planeNormal != null)
            {
                double angleBetweenPlaneAndElementAxes = Vector.AngleBetweenVectorsInDegrees(planeNormal, element.YAxis);
                // An element whose Y axis is within 45° of the plane normal (an angle below 45 or
                // above 135) has Height and Width read swapped. Example: at an angle of 20°, the
                // height comes from Property.Width.
                if (!(angleBetweenPlaneAndElementAxes >= 45 && angleBetweenPlaneAndElementAxes <= 135))
                {
                    IsInExtendedRange = true;
                }
            }

            var elementProperty = element.Property;
            // A missing property counts as 0 for both dimensions.
            var currentWallHeight = (!IsInExtendedRange ? elementProperty?.Height : elementProperty?.Width) ??
                                    0;
            var currentWallWidth = (!IsInExtendedRange ? elementProperty?.Width : elementProperty?.Height) ??
                                   0;

            // Example with (height, width) pairs (200,100), (200,150), (100,300): the first sets
            // 200/100 and clears the flag; the second ties on 200, raises the width to 150 and
            // sets the flag; the third is lower and changes nothing.
            if (currentWallHeight > firstWallWidth)
            {
                firstWallWidth = currentWallHeight;
                if (currentWallWidth > firstwallHeight)
                    firstwallHeight = currentWallWidth;
                IsMaximumParametersConditionMet = false;
            }
            else
            {
                // A tie on height with a larger width sets IsMaximumParametersConditionMet. The
                // chord filter below then also requires the width to match. A later, strictly
                // taller element raises the height and clears the flag.
                if (currentWallHeight.IsEqual(firstWallWidth, 1e-10))
                {
                    if (currentWallWidth > firstwallHeight)
                    {
                        firstwallHeight = currentWallWidth;
                        IsMaximumParametersConditionMet = true;
                    }
                }
            }

            // Every IShapeElement is kept whatever its size, because non-chord members may still
            // become braces.
            elementsList.Add(element);
        }

        // When no element is an IShapeElement, Chord stays null and both brace lists stay empty.
        if (elementsList.Count == 0) return;
        List<IShapeElement> chordElements = new List<IShapeElement>();
        // Going backwards puts chordElements in reverse element order, which is the order
        // GetChordsAndBraces tries seeds in.
        for (int i = elementsList.Count - 1; i >= 0; i--)
        {
            var elementProperty = elementsList[i].Property;
            var IsInExtendedRange = false;


            // This repeats the orientation rule of the first loop, so the dimensions compared here
            // match those that set the maxima.
            if (planeNormal != null)
            {
                double angleBetweenPlaneAndElementAxes = Vector.AngleBetweenVectorsInDegrees(planeNormal, elementsList[i].YAxis);
                if (!(angleBetweenPlaneAndElementAxes >= 45 && angleBetweenPlaneAndElementAxes <= 135))
                {
                    IsInExtendedRange = true;
                }
            }

            var currentWallHeight = (!IsInExtendedRange ? elementProperty?.Height : elementProperty?.Width) ??
                                    0;
            var currentWallWidth = (!IsInExtendedRange ? elementProperty?.Width : elementProperty?.Height) ??
                                   0;


            // Continuing the example: with the flag set, only (200,150) qualifies; without it,
            // every element of height 200 would. Both dimensions are matched within 1e-10.
            if (IsMaximumParametersConditionMet)
            {
                if (currentWallWidth.IsEqual(firstwallHeight, 1e-10) && currentWallHeight.IsEqual(firstWallWidth, 1e-10))
                {
                    chordElements.Add(elementsList[i]);
                }
            }
            else
            {
                if (currentWallHeight.IsEqual(firstWallWidth, 1e-10))
                {
                    chordElements.Add(elementsList[i]);
                }
            }
        }

        // All shape elements are passed, not just the candidates, so the rest can be sorted into
        // braces or chord extensions.
        GetChordsAndBraces(model, chordElements, elementsList,calculateCan, chordMaximumAngle);
        // Overlaps are computed within the upper list and within the lower list separately, only
        // between neighbours in each list.
        CalculateOverlapping(model, UpperBraces, IsConstantOverlappingSet, true);
        if (LowerBraces != null)
            CalculateOverlapping(model, LowerBraces, IsConstantOverlappingSet, true);
    }

    /// <summary>
    /// Each pass looks for an unused candidate with a corner node that, together with a different
    /// joint node, is shared by exactly one connection element; that element seeds the chord.
    /// Passes stop once the chord holds two or more elements or the candidates run out, and the
    /// last pass that found a seed decides the result.
    /// </summary>
    private void GetChordsAndBraces(IModel model, List<IShapeElement> chordElements, List<IShapeElement> allElements, bool calculateCan, double chordMaximumAngle)
    {
        List<IShapeElement> chordElementsList = new List<IShapeElement>();
        int index = 0;
        // Marks candidates already tried, so each pass moves on to a new one. It is sized by
        // allElements, which contains every candidate.
        bool[] isChordElementProcessed = new bool[allElements.Count];

        var temp = new List<IShapeElement>();
        var angles = new List<double>();
        while (index != chordElements.Count && chordElementsList.Count < 2)
        {
            var angleList = new List<double>();
            double[] startOffset = null, endOffset = null;
            INode foundedNode = null;
            INode endNode = null;
            IShapeElement foundedChordElement = null;


            for (int i = 0; i <= chordElements.Count - 1; i++)
            {
                // The first match wins: once endNode is set, the joint-node loop and the candidate
                // loop stop matching.
                if (endNode != null)
                {
                    break;
                }
                if (isChordElementProcessed[i])
                    continue;

                for (int jChordElementsCounter = 0; jChordElementsCounter < chordElements[i].CornerNodesCount; jChordElementsCounter++)
                {
                    for (int jJointNodesTraverser = 0; jJointNodesTraverser < JointNodes.Count; jJointNodesTraverser++)
                    {

                        if (endNode != null)
                        {
                            break;
                        }

                        int jointNode = JointNodes.ElementAt(jJointNodesTraverser);
                        // A joint node that is this corner node itself is skipped.
                        if (chordElements[i].NodesIDs[jChordElementsCounter] == jointNode)
                            continue;

                        // These are the connection elements touching both the corner node and the
                        // joint node; exactly one means a single member spans the two nodes.
                        List<int> bracingElements = _elementIds.Intersect(model.ElementsInNode[chordElements[i].NodesIDs[jChordElementsCounter]].
                               Intersect(model.ElementsInNode[jointNode])).ToList();
                        if (bracingElements.Count != 1)
                            continue;

                        foundedNode = model.Nodes.GetById(jointNode);
                        endNode = chordElements[i].Nodes[jChordElementsCounter];
                        // Offsets follow node order. When the match is at corner 0 (end A), that
                        // corner takes EndAOffset and the joint node takes EndBOffset; for any
                        // other corner it is the other way round.
                        if (jChordElementsCounter == 0)
                        {
                            startOffset = chordElements[i].EndBOffset;
                            endOffset = chordElements[i].EndAOffset;
                        }
                        else
                        {
                            startOffset = chordElements[i].EndAOffset;
                            endOffset = chordElements[i].EndBOffset;
                        }

                        isChordElementProcessed[i] = true;

                        // The seed is the element between the two nodes, which need not be
                        // chordElements[i] itself.
                        foundedChordElement = model.Elements.GetById(bracingElements[0]) as IShapeElement;
                    }

                }
            }

            // No seed was found in this pass; chord and brace lists from earlier passes are left
            // as they were.
            if (foundedChordElement == null)
            {
                index++;
                continue;
            }
            var outputChordElements = new List<IShapeElement>();
            for (int i = 0; i <= allElements.Count - 1; i++)
            {

                if (allElements[i].Id == foundedChordElement.Id)
                    continue;

                if (endNode != null)
                {
                    // p1 runs from the offset corner node to the offset joint node, and each other
                    // element's X axis with offsets is measured against it. angleList and
                    // outputChordElements stay index-aligned, because both get one entry per
                    // non-seed element.
                    var p1 = new[] { foundedNode.X + startOffset[0] - (endNode.X + endOffset[0]), foundedNode.Y + startOffset[1] - (endNode.Y + endOffset[1]), foundedNode.Z + startOffset[2] - (endNode.Z + endOffset[2]) };
                    var p2 = allElements[i].GetXAxisWithOffset();
                    angleList.Add(Vector.AngleBetweenVectorsInDegrees(p1, p2));
                }
                outputChordElements.Add(allElements[i]);
            }
            // Only the latest pass that found a seed supplies the braces and the chord list.
            temp.Clear();
            angles.Clear();
            chordElementsList.Clear();
            chordElementsList.Add(foundedChordElement);
            for (int i = 0; i <= angleList.Count - 1; i++)
            {
                // Example with chordMaximumAngle 20: an element at 45° becomes a brace candidate,
                // while one at 10° or 175° counts as lying along the chord.
                if (angleList[i] > chordMaximumAngle & angleList[i] < 180 - chordMaximumAngle)
                {
                    temp.Add(outputChordElements[i]);
                    angles.Add(angleList[i]);
                }
                else
                {
                    // An element along the chord joins it when its Height and Width equal the
                    // seed's; on the final candidate it joins whatever its section.
                    if (AreSameParameters((FemBeamBase)foundedChordElement.Property, (FemBeamBase)outputChordElements[i].Property))
                        chordElementsList.Add(outputChordElements[i]);
                    else
                    {
                        if (index + 1 == chordElements.Count)
                            chordElementsList.Add(outputChordElements[i]);
                    }
                }
            }

            var cornerNodes = model.GetCornerNodesByElements(chordElementsList.Select(e => e.Id));
            // If the chord elements do not reach every joint node, the chord falls back to the
            // seed alone. Its count of 1 then keeps the loop going to try the next candidate.
            if (cornerNodes.Intersect(JointNodes).ToList().Count != JointNodes.Count)
            {
                chordElementsList.Clear();
                chordElementsList.Add(foundedChordElement);
            }

            index++;
        }

        // No seed was found in any pass, so Chord and both brace lists stay as CalculateParameters
        // reset them.
        if (chordElementsList.Count == 0) return;

        List<BraceRectangularTube> braces = new();

        for (int i = 0; i < temp.Count; i++)
        {
            // Each brace starts with its angle to the seed direction; AnalyzeBraces overwrites it
            // for braces it reaches along the chord.
            braces.Add(new BraceRectangularTube(temp[i], angles[i], this));    
        }

        Chord = new ChordRectangularTube(chordElementsList);
        // The order matters: SplitBraces reads Chord, and AnalyzeBraces reads the split lists. The
        // fields are passed by ref so AnalyzeBraces can assign a new list to them.
        SplitBraces(model, braces);
        AnalyzeBraces(model, ref _upperBraces);
        AnalyzeBraces(model, ref _lowerBraces);

        Chord.CalculateParameters(model);

        // Brace section sizes come from the shape's Y and Z distances; Y becomes the height when
        // the brace's Y axis is 45°–135° from its plane normal, otherwise Z does. These brace
        // objects are the ones added to UpperBraces and LowerBraces, so those lists see the
        // values.
        for (int i = 0; i < braces.Count; i++)
        {
            IShapeElement element = braces[i].Element;
            if (element == null) continue;
            double[] planeNormal = GetPlaneNormal(model, element);
            double[] elementAxisNormal = element.YAxis;
            var property = braces[i].Element.Property;
            if (property == null) continue;

            double angleBetweenPlaneAndElementAxes = Vector.AngleBetweenVectorsInDegrees(planeNormal, elementAxisNormal);
            if (angleBetweenPlaneAndElementAxes >= 45 && angleBetweenPlaneAndElementAxes <= 135)
            {
                braces[i].Height = property.ShapeA.Ydistance;
                braces[i].Width = property.ShapeA.Zdistance;
            }
            else
            {
                braces[i].Height = property.ShapeA.Zdistance;
                braces[i].Width = property.ShapeA.Ydistance;
            }
        }

        // Without braces, the chord's Height and Width are not set here.
        if (braces.Count == 0) return;

        IShapeElement braceElement = braces[0].Element;
        // The normal stays a zero vector when the first brace has no element.
        double[] bracePlaneNormal = new double[3];
        if (braceElement != null)
        {
            bracePlaneNormal = GetPlaneNormal(model, braceElement);
        }
        IShapeElement chordElement = Chord.Elements[0];
        double[] chordElementAxisNormal = new double[3];
        if (chordElement != null)
        {
            chordElementAxisNormal = chordElement.YAxis;
        }

        // The chord's orientation is judged against the first brace's plane, using the same
        // 45°–135° rule.
        var property1 = Chord.Elements[0].Property;
        if (property1 != null)
        {
            double angleBetweenPlaneAndChordElementAxes = Vector.AngleBetweenVectorsInDegrees(bracePlaneNormal, chordElementAxisNormal);
            if (angleBetweenPlaneAndChordElementAxes >= 45 && angleBetweenPlaneAndChordElementAxes <= 135)
            {
                Chord.Height = property1.ShapeA.Ydistance;
                Chord.Width = property1.ShapeA.Zdistance;
            }
            else
            {
                Chord.Height = property1.ShapeA.Zdistance;
                Chord.Width = property1.ShapeA.Ydistance;
            }
        }
    }



    /// <summary>
    /// Sorts braces into UpperBraces and LowerBraces by the side of the chord line on which each
    /// brace's far end lies.
    /// </summary>
    private void SplitBraces(IModel model, List<BraceRectangularTube> braces)
    {
        if (braces.Count == 0) return;
        List<int> chordNodes = new List<int>();
        for (int i = 0; i <= Chord.Elements.Count - 1; i++)
        {
            chordNodes.AddRange(Chord.Elements[i].GetCornerNodesIds());
        }
        chordNodes = chordNodes.Distinct().ToList();

        List<double[]> uppperBracesOffsets = new();
        List<INode> uppperBracesNodes = new();
        List<double[]> lowerBracesOffsets = new();
        List<INode> lowerBracesNodes = new();
        // For each brace corner not on the chord (the far end), the node goes into
        // lowerBracesNodes and its end offset into uppperBracesOffsets, so those two lists stay
        // index-aligned; corners on the chord fill the other pair.
        foreach (var brace in braces)
        {
            for (int i = 0; i < brace.Element.CornerNodesCount; i++)
            {
                if (!chordNodes.Contains(brace.Element.NodesIDs[i]))
                {
                    lowerBracesNodes.Add(brace.Element.Nodes[i]);
                    uppperBracesOffsets.Add(i == 0 ? brace.Element.EndAOffset : brace.Element.EndBOffset);
                }
                else
                {
                    uppperBracesNodes.Add(brace.Element.Nodes[i]);
                    lowerBracesOffsets.Add(i == 0 ? brace.Element.EndAOffset : brace.Element.EndBOffset);
                }
            }
        }

        if (Chord.Elements.Count == 0) return;
        // When no brace has a corner off the chord, both lists stay empty.
        if (lowerBracesNodes.Count == 0) return;

        int startNodeId = 0, endNodeId = 0;
        CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startNodeId, ref endNodeId);

        var chordStartNode = model.Nodes.GetById(startNodeId);
        var chordEndNode = model.Nodes.GetById(endNodeId);

        double[] chordStartOffset = null, chordEndOffset = null;
        GapsCalculator.CalculateStartEndChordOffsets(model, ref chordStartOffset, ref chordEndOffset, startNodeId, endNodeId,
            Chord.ElementsIDs);

        List<INode> uppperBracesNodesOutput = new List<INode>();
        List<INode> lowerBracesNodesOutput = new List<INode>();


        // The first far end is the reference and always goes to the upper set.
        uppperBracesNodesOutput.Add(lowerBracesNodes[0]);
        // basePoint is the chord direction between its offset ends, and secondBasePoint runs from
        // the chord start to the first far end; their cross-product value marks the reference
        // side.
        var basePoint = new[] { (chordStartNode.X + chordStartOffset[0]) - (chordEndNode.X + chordEndOffset[0]), (chordStartNode.Y + chordStartOffset[1]) - (chordEndNode.Y + chordEndOffset[1]), (chordStartNode.Z + chordStartOffset[2]) - (chordEndNode.Z + chordEndOffset[2]) };
        var secondBasePoint =
            new[] { lowerBracesNodes[0].X + uppperBracesOffsets[0][0] - (chordStartNode.X + chordStartOffset[0]), lowerBracesNodes[0].Y + uppperBracesOffsets[0][1] - (chordStartNode.Y + chordStartOffset[1]), lowerBracesNodes[0].Z + uppperBracesOffsets[0][2] - (chordStartNode.Z + chordStartOffset[2]) };
        var crossProductZero = CFunctionsCurvesAndPoints.GetCrossProduct3D(basePoint, secondBasePoint);

        for (int n = 1; n <= lowerBracesNodes.Count - 1; n++)
        {
            var tempVector = new[] { (lowerBracesNodes[n].X + uppperBracesOffsets[n][0]) - (chordStartNode.X + chordStartOffset[0]), (lowerBracesNodes[n].Y + uppperBracesOffsets[n][1]) - (chordStartNode.Y + chordStartOffset[1]), (lowerBracesNodes[n].Z + uppperBracesOffsets[n][2]) - (chordStartNode.Z + chordStartOffset[2]) };
            var crossProduct = CFunctionsCurvesAndPoints.GetCrossProduct3D(basePoint, tempVector);

            // A value with the same sign as the reference goes upper, and one with the opposite
            // sign goes lower. When both are zero, the node counts as upper. When only the
            // reference is zero, the division gives plus or minus infinity, so a positive value
            // goes upper and a negative one lower.
            if (crossProductZero == 0 & crossProduct == 0)
            {
                uppperBracesNodesOutput.Add(lowerBracesNodes[n]);
            }
            else if (crossProduct / crossProductZero >= 0)
            {
                uppperBracesNodesOutput.Add(lowerBracesNodes[n]);
            }
            else
            {
                lowerBracesNodesOutput.Add(lowerBracesNodes[n]);
            }


        }

        if (uppperBracesNodesOutput.Count > 0) uppperBracesNodesOutput = uppperBracesNodesOutput.Distinct().ToList();
        if (lowerBracesNodesOutput.Count > 0) lowerBracesNodesOutput = lowerBracesNodesOutput.Distinct().ToList();

        // A brace joins a list when any of its corner nodes is in that list's output nodes.
        for (int i = 0; i <= braces.Count - 1; i++)
        {

            for (int j = 0; j <= uppperBracesNodesOutput.Count - 1; j++)
            {
                if (braces[i].Element.GetCornerNodesIds().Contains(uppperBracesNodesOutput[j].Id))
                    UpperBraces.Add(braces[i]);
            }

            for (int j = 0; j <= lowerBracesNodesOutput.Count - 1; j++)
            {
                if (braces[i].Element.GetCornerNodesIds().Contains(lowerBracesNodesOutput[j].Id))
                    LowerBraces.Add(braces[i]);
            }
        }
    }

    /// <summary>
    /// Gives each brace in the list its angle to the chord at the chord node where it attaches,
    /// then folds and sorts the list.
    /// </summary>
    private void AnalyzeBraces(IModel model, ref List<BraceRectangularTube> braces)
    {
        List<int> chordNodesIDs = new List<int>();

        for (int i = 0; i <= Chord.Elements.Count - 1; i++)
        {
            chordNodesIDs.AddRange(Chord.Elements[i].GetCornerNodesIds());
        }

        chordNodesIDs = chordNodesIDs.Distinct().ToList();
        // CalculateBracesEndNode is called first, before EndNodeId and EndNodeOffset are read
        // below.
        CalculateBracesEndNode(model, braces, chordNodesIDs);

        int startChordNodeId = 0, endChordNodeId = 0;
        CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startChordNodeId, ref endChordNodeId);
        // A zero start or end id leaves the angles and order as they were.
        if (startChordNodeId == 0 | endChordNodeId == 0) return;
        var startChordNode = model.Nodes.GetById(startChordNodeId);
        double[] startChordNodeOffset = null;
        var endChordNode = model.Nodes.GetById(endChordNodeId);
        double[] endChordNodeOffset = null;
        GapsCalculator.CalculateStartEndChordOffsets(model, ref startChordNodeOffset, ref endChordNodeOffset, startChordNode.Id, endChordNode.Id,
            Chord.ElementsIDs);

        List<int> nodesIDs = new List<int>();
        int currentNodeId = startChordNode.Id;
        // The walk steps from the chord start to the single unvisited chord node shared by a
        // connection element, and stops when there are none or several. For a chain 1–2–3 that
        // starts at 1, nodesIDs becomes 1, 2, 3.
        while (nodesIDs.Count != chordNodesIDs.Count)
        {
            nodesIDs.Add(currentNodeId);
            List<int> elementsList = _elementIds.Intersect(model.ElementsInNode[currentNodeId]).ToList();
            List<int> foundedNodes =
                model.GetCornerNodesByElements(elementsList).Intersect(chordNodesIDs).Except(nodesIDs).ToList();
            if (foundedNodes.Count == 1)
            {
                currentNodeId = foundedNodes[0];
            }
            else
                break;
        }

        // A brace gets its angle at the first chord node in chain order that it touches;
        // handledBraces stops later nodes from overwriting it.
        bool[] handledBraces = new bool[braces.Count];

        for (int i = 0; i <= nodesIDs.Count - 1; i++)
        {
            List<int> elementsList = _elementIds.Intersect(model.ElementsInNode[nodesIDs[i]]).ToList();
            for (int j = 0; j <= braces.Count - 1; j++)
            {
                if (handledBraces[j])
                    continue;
                if (!elementsList.Contains(braces[j].Element.Id))
                    continue;
                INode braceNode = null;
                double[] braceNodeOffset = null;
                for (int k = 0; k < braces[j].Element.CornerNodesCount; k++)
                {
                    // If more than one corner of a brace lies on the chord, the last such corner
                    // is used.
                    if (chordNodesIDs.Contains(braces[j].Element.NodesIDs[k]))
                    {
                        braceNode = braces[j].Element.Nodes[k];
                        braceNodeOffset = k == 0 ? braces[j].Element.EndAOffset : braces[j].Element.EndBOffset;
                    }
                }
                var endNode = model.Nodes.GetById(braces[j].EndNodeId);
                double[] endNodeOffset = braces[j].EndNodeOffset;
                if (endNode == null || braceNode == null)
                    continue;
                // The vectors use decimal: p1 is the chord direction, and p2 runs from the brace's
                // EndNodeId node to its chord node, both with offsets.
                var p1 = new decimal[] { (decimal)(startChordNode.X + startChordNodeOffset[0] - (endChordNode.X + endChordNodeOffset[0])), (decimal)(startChordNode.Y + startChordNodeOffset[1] - (endChordNode.Y + endChordNodeOffset[1])), (decimal)(startChordNode.Z + startChordNodeOffset[2] - (endChordNode.Z + endChordNodeOffset[2])) };
                var p2 = new decimal[] { (decimal)(braceNode.X + braceNodeOffset[0] - (endNode.X + endNodeOffset[0])), (decimal)(braceNode.Y + braceNodeOffset[1] - (endNode.Y + endNodeOffset[1])), (decimal)(braceNode.Z + braceNodeOffset[2] - (endNode.Z + endNodeOffset[2])) };

                braces[j].BraceAngle = (double)Vector.AngleBetweenVectorsInDegrees(p1, p2);

                // BraceAngleOriginal keeps the unfolded 0–180 value.
                braces[j].BraceAngleOriginal = (double)Vector.AngleBetweenVectorsInDegrees(p1, p2);
                handledBraces[j] = true;
            }
        }

        for (int i = 0; i <= braces.Count - 1; i++)
        {
            // Example: 120° becomes 60°, while BraceAngleOriginal stays 120°. Braces the chain did
            // not reach keep their earlier angle, folded the same way.
            if (braces[i].BraceAngle > 90) braces[i].BraceAngle = 180 - braces[i].BraceAngle;
        }

        SortBracesByAngles(ref braces);
    }

    protected override bool AreSameParameters(IProperty prop1, IProperty prop2)
    {
        // The comparison is exact, with no tolerance, and anything that is not an ILineProperty
        // never matches.
        if (prop1 is not ILineProperty hsProperty1 || prop2 is not ILineProperty hsProperty2) return false;
        return hsProperty1.Height == hsProperty2.Height && hsProperty1.Width == hsProperty2.Width;
    }

    /// <summary>
    /// For each neighbouring pair in the list, asks GapsCalculator for the gap. A negative gap is
    /// an overlap, and its size goes into Q and Ov of one brace of the pair.
    /// </summary>
    public override void CalculateOverlapping(IModel model, List<BraceRectangularTube> braces, bool isConstantOverlapping, bool useCicrularCalculations)
    {
        try
        {
            List<int> cell = new List<int>();

            for (int i = 0; i <= Chord.Elements.Count - 1; i++)
            {
                cell.AddRange(Chord.Elements[i].GetCornerNodesIds());
            }

            cell = cell.Distinct().ToList();

            //To find the correct sequence of the nodes of the chord elements
            List<int> nodesOfChordElements = new List<int>();
            int startNodeId = Chord.ChordStartNodeId;
            while (nodesOfChordElements.Count != cell.Count)
            {
                nodesOfChordElements.Add(startNodeId);
                //Elements that contains this node.
                List<int> zz = ElementIDs.Intersect(model.ElementsInNode[startNodeId]).ToList();
                //Find the other node of this elements that belongs to the chord
                List<int> zzz = model.GetCornerNodesByElements(zz).Intersect(cell).Except(nodesOfChordElements).ToList();
                if (zzz.Count == 1)
                {
                    startNodeId = zzz[0];
                }
                else
                {
                    // should not get here when the chord is 'open'
                    break;
                }
            }


            // With fewer than two braces there are no pairs to check.
            if (braces.Count <= 1) return;
            for (int m = 0; m <= braces.Count - 2; m++)
            {
                double gap = GapsCalculator.CalculateGapBetweenBraces(model, braces[m], braces[m + 1], cell, Chord, JointNodes, ConnectionType);

                //To assure always the angle is in the first quadrant
                for (int i = 0; i <= braces.Count - 1; i++)
                {
                    if (braces[i].BraceAngle > 90) braces[i].BraceAngle = 180 - braces[i].BraceAngle;
                }

                if (gap < 0)
                {
                    //Not clear about this, but anyway. Out-of-Plane Loading Configurations slid 190 says the overlap should be assigned to the Brace having the thinnest wall,
                    //The question here is what to do in the case that the walls are equal. 
                    //In the current solution the check is 1) Thickness, if not equal 2) Height if not equal 3) Width
                    BraceRectangularTube brace = null;
                    // In constant mode, when exactly one brace of the pair is already marked as
                    // overlapping, that brace keeps the overlap.
                    if (isConstantOverlapping)
                    {
                        if (braces[m].IsOverlapping != (braces[m + 1].IsOverlapping))
                        {
                            if (braces[m].IsOverlapping)
                                brace = braces[m];
                            else if (braces[m + 1].IsOverlapping)
                                brace = braces[m + 1];
                            else
                                continue;
                        }
                    }



                    // In constant mode with no brace marked, braces[m] takes the overlap.
                    if (brace == null & isConstantOverlapping)
                    {
                        CalculateOverlappingParameters(braces, m, gap);
                    }
                    else
                    {
                        //This part finds the thinnest thickness
                        if (brace == null)
                        {
                            var firstBrace = braces[m];
                            var secondBrace = braces[m + 1];
                            // Otherwise the overlap goes to the brace with the thinner wall, then
                            // the smaller Height, then the smaller Width, each compared within
                            // 1e-6. On a full tie, the second brace is chosen when its angle is at
                            // least the first's.
                            if (firstBrace.Thickness.IsNotEqual(secondBrace.Thickness, 1e-6))
                                brace = firstBrace.Thickness > secondBrace.Thickness ? secondBrace : firstBrace;
                            else
                            {
                                if (firstBrace.Height.IsNotEqual(secondBrace.Height, 1e-6))
                                    brace = firstBrace.Height > secondBrace.Height ? secondBrace : firstBrace;
                                else if (firstBrace.Width.IsNotEqual(secondBrace.Width, 1e-6))
                                    brace = firstBrace.Width > secondBrace.Width ? secondBrace : firstBrace;
                                else
                                    brace = firstBrace.BraceAngleInRadians <= secondBrace.BraceAngleInRadians ? secondBrace : firstBrace; // brace with smaller brace angle cause more out-of-plane bending
                            }
                        }

                        // IsOverlapping is set even when the pair is then skipped because
                        // braces[m] has no element.
                        brace.IsOverlapping = true;
                        IShapeElement element = braces[m].Element;
                        if (element == null) continue;
                        double[] planeNormal = GetPlaneNormal(model, element);

                        double[] vectorSecond = GetBraceVector(braces[m + 1]);
                        // The angle is converted to degrees. Between 3° and 177°, the second brace
                        // leaves the first brace's plane and IsOutOfPlaneOverlap is set; nothing
                        // in this method clears it.
                        double angleBetweenSurfaceAndBrace = Vector.AngleBetweenSurfaceAndLine(planeNormal, vectorSecond) * 180 / Math.PI;

                        if (angleBetweenSurfaceAndBrace is >= 3 and <= 177)
                        {
                            IsOutOfPlaneOverlap = true;
                        }

                        // Ov is the overlap as a percentage: |gap| / Height × sin(angle) × 100.
                        // Example: gap −10, Height 100 and angle 30° give Q 10 and Ov 5.
                        brace.Q = Math.Abs(gap);
                        if (brace.BraceAngle > 90)
                        {
                            brace.Ov = Math.Abs(gap) / brace.Height * Math.Sin((180 - brace.BraceAngle) * Math.PI / 180) * 100;
                        }
                        else
                        {
                            brace.Ov = Math.Abs(gap) / brace.Height * Math.Sin(brace.BraceAngle * Math.PI / 180) * 100;
                        }


                        // When the chosen brace is braces[m], Q and Ov are then rewritten by
                        // CalculateOverlappingParameters.
                        if (brace == braces[m])
                            CalculateOverlappingParameters(braces, m, gap);


                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception ends the pass over the pairs; the message carries the connection id
            // and the error text.
            SharedResources.Message.Msg.Errors("Overlapping parameters calculations. Connection Id: " + base.Id + "\r\n" + e.Message,
                false);
        }
    }

    /// <summary>
    /// Writes Q and Ov on braces[brIndex] twice, and the second write is the one kept: Ov uses this
    /// brace's Height with the next brace's angle, so brIndex + 1 must be a valid index. Example:
    /// gap −5, Height 50 and a next-brace angle of 60° give Ov ≈ 8.66.
    /// </summary>
    private void CalculateOverlappingParameters(List<BraceRectangularTube> braces, int brIndex, double gap)
    {
        var brace = braces[brIndex];
        if (brace == null) return;
        brace.Q = Math.Abs(gap);

        if (braces[brIndex].BraceAngle > 90)
        {
            brace.Ov = Math.Abs(gap) / brace.Height * Math.Sin((180 - braces[brIndex].BraceAngle) * Math.PI / 180) * 100;
        }
        else
        {
            brace.Ov = Math.Abs(gap) / brace.Height * Math.Sin(braces[brIndex].BraceAngle * Math.PI / 180) * 100;
        }

        brace.Q = Math.Abs(gap);
        if (braces[brIndex + 1].BraceAngle > 90)
        {
            brace.Ov = Math.Abs(gap) / brace.Height * Math.Sin((180 - braces[brIndex + 1].BraceAngle) * Math.PI / 180) * 100;
        }
        else
        {
            brace.Ov = Math.Abs(gap) / brace.Height * Math.Sin(braces[brIndex + 1].BraceAngle * Math.PI / 180) * 100;
        }
    }

    /// <summary>
    /// Rebuilds the braces from a chord and brace element ids given by the caller, instead of
    /// searching for them. There is no guard on existing braces here, and Chord.CalculateParameters
    /// and the section-size step of GetChordsAndBraces are not run on this path.
    /// </summary>
    public override void RecalculateConnectionParameters(IModel model, IChord chord, List<int> bracesElementsIDs, double chordMaximumAngle)
    {
        UpperBraces.Clear();
        LowerBraces.Clear();

        Chord = (ChordRectangularTube)chord.Clone();

        List<BraceRectangularTube> braces = new List<BraceRectangularTube>();
        for (int i = 0; i <= bracesElementsIDs.Count - 1; i++)
        {
            if (model.Elements.GetById(bracesElementsIDs[i]) is not IShapeElement element)
                continue;

            // Ids that are not IShapeElement are skipped, and each brace starts at angle 0 until
            // AnalyzeBraces reaches it along the chord.
            braces.Add(new BraceRectangularTube(element, 0, this));
        }


        // The same order as in GetChordsAndBraces is kept: split first, then angles, then overlaps
        // for each list.
        SplitBraces(model, braces);
        AnalyzeBraces(model, ref _upperBraces);
        AnalyzeBraces(model, ref _lowerBraces);
        CalculateOverlapping(model, _upperBraces, IsConstantOverlappingSet, true);
        CalculateOverlapping(model, _lowerBraces, IsConstantOverlappingSet, true);

    }
}
