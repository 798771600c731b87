/*
 * Detects and measures a tube joint made of circular hollow sections. It reads the connection's
 * element IDs and joint nodes, picks a chord from the widest tubes and treats the other circular
 * tubes as braces. CalculateParameters picks the preferred chord tubes, and GetChordsAndBraces
 * walks from a joint node to sort members by their angle to the chord axis. SplitBraces then sorts
 * the braces into UpperBraces and LowerBraces, and AnalyzeBraces sets and orders their angles.
 * When the can step is requested, the chord is extended along parallel members and brace effective
 * lengths are set. CalculateOverlapping then computes gaps between neighbouring braces and the
 * lengths of any overlap; each step reads the Chord and brace lists that the step before it
 * filled.
 */
using ModelInterface;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface.ConnectionFinders.Connections;
using DALTEDOR.Model.ConnectionFinders.Brace;
using DALTEDOR.Model.ConnectionFinders.Chord;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.Elements;
using ModelInterface.Property;
using DALTEDOR.Entities.Geometric_Calculations;
using Entity.Shapes;
using Entity.Props;
using SharedResources.Message;
using ModelInterface.Node;
using DALTEDOR.ApplicationLevel;
using System.Windows.Forms;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    /// <summary>
    /// Structural connection that contains circular chord and at least one circular brace
    /// </summary>
    public class CircularConnection : HollowConnection<BraceCircularTube, ChordCircularTube>
    {
        /// <summary>
        /// Reported as the connection type and passed to GapsCalculator.CalculateGapBetweenBraces,
        /// so gaps are computed with the circular-only rules.
        /// </summary>
        public override ConnectionType ConnectionType =>
                                        ConnectionType.CircularOnly;

        /// <summary>
        /// Full constructor, used by Clone. It passes the element IDs and joint node set on to the
        /// base class unchanged; the chord and braces start empty until CalculateParameters or
        /// RecalculateConnectionParameters fills them.
        /// </summary>
        public CircularConnection(
            int id, string title, string description, List<int> elementIDs, HashSet<int> jointNodes) :
                                      base(id, title, description, elementIDs, jointNodes)
        {
        }

        /// <summary>
        /// Constructor without elements or joint nodes; the base class decides their initial state.
        /// </summary>
        public CircularConnection(int id, string title, string description) :
                                                 base(id, title, description)
        {
        }

        /// <summary>
        /// Find Chord and braces and calculates their parameters
        /// </summary>
        /// <param name="model">Analyzed model</param>
        /// <param name="chordMaximumAngle">Maximum angle between brace and chord</param>

        public override void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle)
        {
            // A non-empty UpperBraces list is taken to mean the parameters were already computed,
            // and nothing is changed. To run detection again, either call
            // RecalculateConnectionParameters or clear UpperBraces first.
            if (UpperBraces.Count > 0)
                return;
            // State is reset before detection. If no circular tube is found below, the connection
            // is left with a null Chord and empty brace lists.
            Chord = null;
            UpperBraces.Clear();
            LowerBraces.Clear();
            // Both running maxima start at double.MinValue, so the first circular tube always wins
            // the radius test and sets them.
            double thickness = double.MinValue;
            double maximumRadius = double.MinValue;
            List<IShapeElement> chordElements = new List<IShapeElement>();
            // Becomes true when tubes of the largest radius differ in thickness; only the thickest
            // of them is then preferred as chord. Example with radius/thickness 100/8, 100/10,
            // 80/12: the first sets max 100 and thickness 8 with the flag false; the second has an
            // equal radius and is thicker, so thickness becomes 10 and the flag true; the third is
            // smaller and changes nothing. Only the 100/10 tube is preferred.
            bool takeInreasingThickness = false;

            foreach (int elementId in ElementIDs)
            {
                // Elements missing from the model, not shaped, without a property, or whose ShapeA
                // is not a circular tube fail the cast chain and yield null. Such elements are
                // neither chord nor brace candidates.
                IShapeElement element = model.Elements.GetById(elementId) as IShapeElement;
                FemShapeCircularTubeBase chordShape = element?.Property?.ShapeA as FemShapeCircularTubeBase;
                if (chordShape != null)
                {
                    // A larger radius resets the tie flag and takes this tube's thickness.
                    if (chordShape.Radius > maximumRadius)
                    {
                        maximumRadius = chordShape.Radius;
                        thickness = chordShape.Thickness;
                        takeInreasingThickness = false;
                    }
                    else if (chordShape.Radius.IsEqual(maximumRadius))
                    {
                        if (chordShape.Thickness > thickness)
                        {
                            thickness = chordShape.Thickness;
                            takeInreasingThickness = true;
                        }
                        else if (chordShape.Thickness < thickness) takeInreasingThickness = true;
                    }
                    // Every circular tube is collected, whatever its radius. This list is later
                    // the full candidate set (allElements) from which both chord continuations and
                    // braces are taken.
                    chordElements.Add(element);
                }
            }

            // No circular tube in the connection: return with Chord null and no braces.
            if (chordElements.Count == 0)
                return;
            // Second pass: keep only the tubes that match the winning section found above, as
            // starting candidates for the chord.
            List<IShapeElement> chordPreferableElements = new List<IShapeElement>();
            foreach (IShapeElement element in chordElements)
            {
                FemShapeCircularTubeBase chordShape = element.Property?.ShapeA as FemShapeCircularTubeBase;
                if (chordShape != null)
                {
                    // If thicknesses differ at the largest radius, a tube must match both the
                    // radius and the thickest wall, within IsEqual's tolerance.
                    if (takeInreasingThickness)
                    {
                        if (chordShape.Radius.IsEqual(maximumRadius) && chordShape.Thickness.IsEqual(thickness))
                        {
                            chordPreferableElements.Add(element);
                        }
                    }
                    else
                    {
                        // If all tubes of the largest radius share one thickness, or no tie
                        // occurred, radius alone decides.
                        if (chordShape.Radius.IsEqual(maximumRadius))
                        {
                            chordPreferableElements.Add(element);
                        }
                    }
                }
            }
            // Preferred tubes are the starting candidates; the full circular list supplies chord
            // continuations and braces. After this call Chord, UpperBraces and LowerBraces are
            // set, unless no start was found.
            GetChordsAndBraces(model, chordPreferableElements, chordElements, calculateCan, chordMaximumAngle);

            // Overlaps are computed separately for each side. IsConstantOverlappingSet decides
            // whether IsOverlapping flags already on the braces decide which brace is overlapped.
            CalculateOverlapping(model, UpperBraces, IsConstantOverlappingSet, true);

            if (LowerBraces != null)
                CalculateOverlapping(model, LowerBraces, IsConstantOverlappingSet, true);
        }

        /// <summary>
        /// Recalculate brace and chord parameters
        /// </summary>
        /// <param name="model"></param>
        /// <param name="chord"></param>
        /// <param name="bracesElementsIDs"></param>
        public override void RecalculateConnectionParameters(IModel model, IChord chord, List<int> bracesElementsIDs, double chordMaximumAngle)
        {
            // Unlike CalculateParameters, this always rebuilds. The chord comes from the caller
            // rather than from detection, and the braces from the given element IDs.
            UpperBraces.Clear();
            LowerBraces.Clear();
            // The chord is taken from chord.Clone() and cast. A chord whose clone is not a
            // ChordCircularTube throws InvalidCastException here.
            Chord = (ChordCircularTube)chord.Clone();
            List<IElement> elements = new List<IElement>();
            foreach (int elementId in ElementIDs)
            {
                if (model.Elements.GetById(elementId) != null)
                {
                    elements.Add(model.Elements.GetById(elementId));
                }
            }
            //User can changed Brace selection, so need to find Braces from Ids using loaded Model
            List<BraceCircularTube> braces = new List<BraceCircularTube>();
            // Brace IDs missing from the model or not shaped are skipped. Each brace starts with
            // angle 0, which AnalyzeBraces later overwrites from the geometry.
            for (int i = 0; i <= bracesElementsIDs.Count - 1; i++)
            {
                IShapeElement element = model.Elements.GetById(bracesElementsIDs[i]) as IShapeElement;
                if (element == null)
                    continue;
                braces.Add(new BraceCircularTube(element, 0, this));
            }
            // Order matters: SplitBraces needs Chord, and AnalyzeBraces needs the split lists. The
            // backing fields are passed by ref because AnalyzeBraces may replace the list while
            // sorting.
            SplitBraces(model, braces);
            AnalyzeBraces(model, ref _upperBraces);
            AnalyzeBraces(model, ref _lowerBraces);
            // Overlap is computed on the sorted lists, because CalculateOverlapping pairs braces
            // that are neighbours in list order.
            CalculateOverlapping(model, _upperBraces, IsConstantOverlappingSet, true);
            CalculateOverlapping(model, _lowerBraces, IsConstantOverlappingSet, true);
        }


        #region ConnectionFinder

        /// <summary>
        /// Gets chords and braces from list of chords and braces.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="chordElements"></param>
        /// <param name="allElements"></param>
        /// <param name="chordMaximumAngle"></param>
        private void GetChordsAndBraces(IModel model, List<IShapeElement> chordElements, List<IShapeElement> allElements,
           bool calculateCan, double chordMaximumAngle)
        {
            // Holds the chord elements being assembled. The outer loop stops once it has at least
            // two, or once every preferred start candidate has had a pass.
            List<IShapeElement> elements = new List<IShapeElement>();
            int i = 0;
            // Sized by allElements but indexed by position in chordElements. The preferred list is
            // built from allElements, so it is never longer and the index stays in range.
            bool[] isChecked = new bool[allElements.Count];
            List<IShapeElement> braceElements = new List<IShapeElement>();
            List<double> braceAngles = new List<double>();
            // Uses non-short-circuit &, so both conditions are always evaluated. i counts passes;
            // each pass tries to find one start and rebuilds the chord from it.
            while (!(i == chordElements.Count) & elements.Count < 2)
            {
                List<double> angles = new List<double>();
                double[] offsetMain1 = null;
                double[] offsetMain2 = null;
                INode node1 = null;
                INode node2 = null;
                IShapeElement startElement = null;
                // Looks for a preferred tube not yet checked. One of its corner nodes must be
                // joined to another joint node by exactly one connection element. That element
                // becomes startElement, and the two nodes fix the chord axis.
                for (int j = 0; j < chordElements.Count; ++j)
                {
                    // Once a start is found, this check and the one inside the joint-node loop end
                    // the remaining iterations. The break below leaves only the innermost loop.
                    if (node2 != null)
                    {
                        break;
                    }
                    if (isChecked[j])
                    {
                        continue;
                    }
                    int[] nodesIds = chordElements[j].GetCornerNodesIds().ToArray();
                    for (int n1 = 0; n1 < nodesIds.Length; n1++)
                    {
                        foreach (int id in JointNodes)
                        {
                            if (node2 != null)
                            {
                                break;
                            }
                            if (nodesIds[n1] == id)
                            {
                                continue;
                            }
                            List<int> connectedElements = ElementIDs.Intersect(model.ElementsInNode[nodesIds[n1]]
                                .Intersect(model.ElementsInNode[id])).ToList();
                            // Zero shared elements means the two nodes are not directly linked.
                            // More than one makes the choice ambiguous. In both cases this joint
                            // node is skipped.
                            if (connectedElements.Count != 1)
                            {
                                continue;
                            }
                            node1 = model.Nodes.GetById(id);
                            node2 = chordElements[j].Nodes[n1];
                            // node2 is corner n1 of the candidate and node1 the joint node, so
                            // node2 takes that corner's end offset and node1 the other end's. For
                            // n1 == 0 node2 uses EndAOffset and node1 EndBOffset; otherwise they
                            // are swapped.
                            if (n1 == 0)
                            {
                                offsetMain1 = chordElements[j].EndBOffset;
                                offsetMain2 = chordElements[j].EndAOffset;
                            }
                            else
                            {
                                offsetMain1 = chordElements[j].EndAOffset;
                                offsetMain2 = chordElements[j].EndBOffset;
                            }

                            // Marking the candidate makes a later pass, entered when this start
                            // does not cover all joint nodes, begin from another tube.
                            isChecked[j] = true;
                            startElement = model.Elements.GetById(connectedElements[0]) as IShapeElement;
                            break;
                        }
                    }
                }
                // No start in this pass. i is advanced so the loop still ends after
                // chordElements.Count passes.
                if (startElement == null)
                {
                    ++i;
                    continue;
                }
                // angles and elementsTemp are filled in step and share indexes. The start element
                // is left out of both, since it is the chord by definition.
                List<IShapeElement> elementsTemp = new List<IShapeElement>();
                foreach (var element in allElements)
                {
                    if (element.Id == startElement.Id)
                        continue;
                    if (node2 != null)
                    {
                        // Chord direction from node2 to node1, with end offsets applied. The angle
                        // to each element's offset X axis is in degrees within 0 to 180, so
                        // parallel and antiparallel members both come out near 0 or 180.
                        double[] v1 = new[] { node1.X + offsetMain1[0] - (node2.X + offsetMain2[0]),
                                 node1.Y + offsetMain1[1] - (node2.Y + offsetMain2[1]),
                                 node1.Z + offsetMain1[2] - (node2.Z + offsetMain2[2]) };
                        double[] v2 = element.GetXAxisWithOffset();
                        angles.Add(Vector.AngleBetweenVectorsInDegrees(v1, v2));
                    }
                    elementsTemp.Add(element);
                }
                braceElements.Clear();
                braceAngles.Clear();
                elements.Clear();
                elements.Add(startElement);
                // An angle strictly between chordMaximumAngle and 180 - chordMaximumAngle makes a
                // brace. With chordMaximumAngle 20, a 45° member is a brace, while 10° or 175°
                // members are near-parallel chord candidates.
                for (int j = 0; j < angles.Count; ++j)
                {
                    if ((angles[j] > chordMaximumAngle) & (angles[j] < 180 - chordMaximumAngle))
                    {
                        braceElements.Add(elementsTemp[j]);
                        braceAngles.Add(angles[j]);
                    }
                    else
                    {
                        // A near-parallel member with the same rounded diameter and thickness as
                        // the start element joins the chord. On the last pass (i + 1 ==
                        // chordElements.Count) it joins even with a different section.
                        if (AreSameParameters(startElement.Property, elementsTemp[j].Property))
                        {
                            elements.Add(elementsTemp[j]);
                        }
                        else
                            if (i + 1 == chordElements.Count)
                        {
                            elements.Add(elementsTemp[j]);
                        }
                    }
                }
                // The collected chord must touch every joint node. Otherwise it falls back to the
                // start element alone, and since that leaves fewer than two elements, another pass
                // runs.
                IEnumerable<int> nodeIds = model.GetCornerNodesByElements(elements.Select(t => t.Id));
                if (nodeIds.Intersect(JointNodes).ToList().Count != JointNodes.Count)
                {
                    elements.Clear();
                    elements.Add(startElement);
                }
                ++i;
            }
            // Empty only when no pass found a start element. The connection then keeps a null
            // Chord and empty brace lists.
            if (elements.Count == 0)
                return;
            List<BraceCircularTube> braces = new List<BraceCircularTube>();
            for (int j = 0; j < braceElements.Count; ++j)
            {
                // Braces come from the last pass run and carry its classification angle.
                // AnalyzeBraces replaces BraceAngle with the angle to the final chord axis.
                braces.Add(new BraceCircularTube(braceElements[j], braceAngles[j], this));
            }
            // The chord is built before splitting, because SplitBraces and AnalyzeBraces read
            // Chord.Elements and Chord.ElementsIDs.
            Chord = new ChordCircularTube(elements);
            SplitBraces(model, braces);
            AnalyzeBraces(model, ref _upperBraces);
            AnalyzeBraces(model, ref _lowerBraces);
            // The can step runs only when requested and the chord has more than one element.
            // Otherwise the chord parameters are computed once from the detected elements.
            if (calculateCan & elements.Count > 1)
            {
                CalculateCan(model, chordMaximumAngle);
            }
            else
            {
                Chord.CalculateParameters(model);
            }
        }

        private void CalculateCan(IModel model, double chordMaximumAngle)
        {
            // If Chord.IsDifferentJointProperties reports true for the element of any upper or
            // lower brace, the chord is not extended. Only its parameters are computed.
            bool isOneOfElementsClosedAlreadyList =
                UpperBraces.Any(brace => Chord.IsDifferentJointProperties(model, brace.Element));
            if (!isOneOfElementsClosedAlreadyList)
            {
                if (LowerBraces.Any(brace => Chord.IsDifferentJointProperties(model, brace.Element)))
                    isOneOfElementsClosedAlreadyList = true;
            }
            // Parameters are computed before extension and again after it, since
            // AddExtraElementsToChord reads Chord.Diameter and may change the chord's elements.
            Chord.CalculateParameters(model);
            if (isOneOfElementsClosedAlreadyList)
                return;
            AddExtraElementsToChord(model, chordMaximumAngle);
            Chord.CalculateParameters(model);
        }

        private void AddExtraElementsToChord(IModel model, double chordMaximumAngle)
        {

            // Any exception is logged and reported through Msg.Errors with the connection Id. The
            // message depends on whether Chord.IsCan was set before the failure. Nothing is
            // rethrown.
            try
            {
                // Diameter of the chord before extension, used as the reach limit of 1.25 ×
                // diameter in the end-node searches.
                double chordDiameter = Chord.Diameter;
                // Working lists that GetChordStartNode and GetChordEndNode append to. They are
                // written back to the chord and the connection only if a can is found.
                List<IShapeElement> elements = Chord.Elements.ToList();
                List<int> connectionElemtnsIDs = ElementIDs.ToList();
                List<int> chordElemtnsIDs = Chord.ElementsIDs.ToList();
                List<double[]> pointsOfIntersectionOfBraces = new List<double[]>();
                int startNodeId = 0;
                int endNodeId = 0;
                // Fills startNodeId and endNodeId from the current chord elements. The brace
                // intersection points below are measured against the chord line through these two
                // nodes.
                CalculateStartEndId(model, elements, ref startNodeId, ref endNodeId);
                INode startNode = model.Nodes.GetById(startNodeId);
                INode endNode = model.Nodes.GetById(endNodeId);
                List<int> bracesElementIDs = new List<int>();
                // With no braces there is nothing to measure distances from, so the chord stays as
                // detected. Index i of allBraces must match index i of
                // pointsOfIntersectionOfBraces, which later steps rely on.
                List<BraceCircularTube> allBraces = Braces();
                if (allBraces.Count == 0)
                    return;
                for (int i = 0; i < allBraces.Count; i++)
                {
                    bracesElementIDs.Add(allBraces[i].ElementId);
                    double[] offsets1 = new double[3];
                    double[] offsets2 = new double[3];
                    CalculateStartEndChordOffsets(model, ref offsets1, ref offsets2, startNodeId, endNodeId, Chord.ElementsIDs);
                    double[] intersection = null;

                    // Intersects the brace axis (its two nodes with end offsets) with the chord
                    // axis through the start and end nodes with their offsets.
                    CFunctionsCurvesAndPoints.LineLineIntersection(ref intersection, allBraces[i].Element.Nodes[0].GetXyzOffset(allBraces[i].Element.EndAOffset), allBraces[i].Element.Nodes[1].GetXyzOffset(allBraces[i].Element.EndBOffset),
                        startNode.GetXyzOffset(offsets1), endNode.GetXyzOffset(offsets2));
                    // When the lines do not meet, the closest points of the two lines are used. c2
                    // is taken when the brace's first node is not a chord corner node, otherwise
                    // c1.
                    if (intersection == null)
                    {
                        double[] c1 = null;
                        double[] c2 = null;
                        CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref c1, ref c2, allBraces[i].Element.Nodes[0].GetXyzOffset(allBraces[i].Element.EndAOffset),
                            allBraces[i].Element.Nodes[1].GetXyzOffset(allBraces[i].Element.EndBOffset), startNode.GetXyzOffset(offsets1), endNode.GetXyzOffset(offsets2));
                        List<int> chordNodeIds = model.GetCornerNodesByElements(Chord.ElementsIDs).ToList();
                        intersection = chordNodeIds.IndexOf(allBraces[i].Element.Nodes[0].Id) == -1 ? c2 : c1;
                    }
                    // A missing point becomes the origin rather than being dropped, so the list
                    // stays aligned with allBraces.
                    pointsOfIntersectionOfBraces.Add(intersection ?? new double[3]);
                }
                // Each pass recomputes the chord's end nodes from the growing elements list. An
                // element added on one side therefore moves that side's end outward for the next
                // pass. A side stops being searched once its finder returns true.
                bool chordStartNodeFound = false;
                bool chordEndNodeFound = false;
                while (!(chordStartNodeFound & chordEndNodeFound))
                {
                    startNodeId = 0;
                    endNodeId = 0;
                    CalculateStartEndId(model, elements, ref startNodeId, ref endNodeId);
                    startNode = model.Nodes.GetById(startNodeId);
                    endNode = model.Nodes.GetById(endNodeId);
                    if (!chordStartNodeFound)
                    {
                        chordStartNodeFound = GetChordStartNode(model, chordMaximumAngle, startNodeId, elements, bracesElementIDs, chordStartNodeFound, connectionElemtnsIDs,
                            chordElemtnsIDs, startNode, pointsOfIntersectionOfBraces, allBraces, chordDiameter);
                    }

                    if (!chordEndNodeFound)
                    {
                        chordEndNodeFound = GetChordEndNode(model, chordMaximumAngle, endNodeId, elements, bracesElementIDs, false, connectionElemtnsIDs,
                            chordElemtnsIDs, endNode, pointsOfIntersectionOfBraces, allBraces, chordDiameter);
                    }

                    if (chordStartNodeFound & chordEndNodeFound)
                    {
                        break;
                    }
                }

                // Only a found can commits the extended elements to the chord and the connection's
                // element IDs. Distinct drops IDs that were added more than once.
                if (Chord.IsCan)
                {
                    Chord.UpdateChordElements(elements.Distinct().ToList());
                    _elementIds = connectionElemtnsIDs.Distinct().ToList();
                    Chord.CalculateParameters(model);
                    // Effective lengths use the intersection points measured against the chord
                    // before extension, paired by index with Braces().
                    CalculateBracesEffectiveLengths(model, pointsOfIntersectionOfBraces);

                }
                UpdateConnectionElementsIds();
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                if (Chord.IsCan)
                {
                    Msg.Errors("Can calculations. Connection Id: " + Id, false);
                }
                else
                {
                    Msg.Errors("Check on can calculations. Connection Id: " + Id, false);
                }

                Logger.Log(ex);
            }
        }

        private void CalculateBracesEffectiveLengths(IModel model, List<double[]> pointsOfBracesIntersections)
        {
            // For each brace, length1 is measured from its intersection point to the node with
            // Chord.CanStartNodeId and length2 to the node with Chord.CanEndNodeId. The angles
            // between the brace and each chord direction then correct both lengths by the chord
            // radius.
            List<BraceCircularTube> allBraces = Braces();
            INode chordCanEnd = model.Nodes.GetById(Chord.CanStartNodeId);
            INode chordCanStart = model.Nodes.GetById(Chord.CanEndNodeId);
            for (int i = 0; i <= pointsOfBracesIntersections.Count - 1; i++)
            {
                double[] offset1 = new double[3];
                double[] offset2 = new double[3];
                // The chord end offsets are taken for the can end nodes and the can element IDs,
                // not for the whole chord.
                CalculateStartEndChordOffsets(model, ref offset1, ref offset2, Chord.CanStartNodeId, Chord.CanEndNodeId, Chord.GetCanElementsIDs());
                double length1 = Vector.Length(pointsOfBracesIntersections[i], chordCanEnd.GetXyzOffset(offset1));
                double length2 = Vector.Length(pointsOfBracesIntersections[i], chordCanStart.GetXyzOffset(offset2));
                double[] endVector1 = Vector.GetVectorOfTwoPoints(chordCanStart.GetXyzOffset(offset2), pointsOfBracesIntersections[i]);
                double[] endVector2 = Vector.GetVectorOfTwoPoints(chordCanEnd.GetXyzOffset(offset1), pointsOfBracesIntersections[i]);
                INode braceOppositeNode = model.Nodes.GetById(allBraces[i].EndNodeId);
                double[] offsetBrace = allBraces[i].EndNodeOffset;
                double[] braceOppositePoint1 = Vector.GetVectorOfTwoPoints(braceOppositeNode.GetXyzOffset(offsetBrace), pointsOfBracesIntersections[i]);
                double angle1 = Vector.AngleBetweenVectors(endVector2, braceOppositePoint1);//OPC
                double angle2 = Vector.AngleBetweenVectors(endVector1, braceOppositePoint1);//OPA
                // An undefined angle, for example from a zero-length vector when the intersection
                // point lies on a can end node, is replaced by the supplement of the other angle
                // when that one is defined.
                if ((double.IsNaN(angle1) | double.IsInfinity(angle1)) & !(double.IsNaN(angle2) | double.IsInfinity(angle2)))
                {
                    angle1 = Math.PI - angle2;
                }
                else if ((double.IsNaN(angle2) | double.IsInfinity(angle2)) & !(double.IsNaN(angle1) | double.IsInfinity(angle1)))
                {
                    angle2 = Math.PI - angle1;
                }

                // If both angles stay undefined they become π/2. Math.Tan(π/2) is about 1.6e16, so
                // Radius / tan adds practically nothing and each length is just twice the
                // distance.
                if (double.IsNaN(angle1))
                    angle1 = Math.PI / 2;
                if (double.IsInfinity(angle1))
                    angle1 = Math.PI / 2;
                if (double.IsNaN(angle2))
                    angle2 = Math.PI / 2;
                if (double.IsInfinity(angle2))
                    angle2 = Math.PI / 2;

                double length12;
                double length24;

                // Example with Radius 50 and length1 300. At 120° in the first branch, tan is
                // -1.732, giving 2 × (300 - 28.87) ≈ 542.3. At 60° in the second branch the result
                // is the same 542.3. At 120° in the mixed branch, tan(60°) is used, giving 2 ×
                // (300 + 28.87) ≈ 657.7.
                if (angle1 > Math.PI / 2 && angle2 > Math.PI / 2)
                {
                    length12 = 2 * (length1 + Chord.Radius / Math.Tan(angle1));
                    length24 = 2 * (length2 + Chord.Radius / Math.Tan(angle2));
                }
                else if (angle1 < Math.PI / 2 && angle2 < Math.PI / 2)
                {
                    length12 = 2 * (length1 - Chord.Radius / Math.Tan(angle1));
                    length24 = 2 * (length2 - Chord.Radius / Math.Tan(angle2));
                }
                else
                {
                    if (angle1 > Math.PI / 2)
                    {
                        length12 = 2 * (length1 + Chord.Radius / Math.Tan(Math.PI - angle1));
                    }
                    else
                    {
                        length12 = 2 * (length1 - Chord.Radius / Math.Tan(angle1));
                    }

                    if (angle2 > Math.PI / 2)
                    {
                        length24 = 2 * (length2 + Chord.Radius / Math.Tan(Math.PI - angle2));
                    }
                    else
                    {
                        length24 = 2 * (length2 - Chord.Radius / Math.Tan(angle2));
                    }
                }

                // The shorter of the two sides, clamped to be non-negative and rounded to six
                // decimals.
                allBraces[i].EffectiveLength = Math.Round(Math.Max(Math.Min(length12, length24), 0), 6);
            }
        }

        /// <summary>
        /// Two properties count as the same section when both are shaped, both ShapeA are circular
        /// tubes, and thickness and diameter agree after rounding to six decimals. Radius
        /// 50.0000001 gives diameter 100.0000002, which rounds to 100 and matches a diameter of
        /// 100. Any other case returns false.
        /// </summary>
        protected override bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            IShapedProperty tube1 = prop1 as IShapedProperty;
            IShapedProperty tube2 = prop2 as IShapedProperty;
            if (tube1?.ShapeA == null || tube2?.ShapeA == null)
                return false;
            FemShapeCircularTubeBase shape1 = tube1?.ShapeA as FemShapeCircularTubeBase;
            FemShapeCircularTubeBase shape2 = tube2?.ShapeA as FemShapeCircularTubeBase;
            if (shape1 != null && shape2 != null)
            {
                double thickness1 = Math.Round(shape1.Thickness, 6);
                double diameter1 = Math.Round(shape1.Radius * 2, 6);
                double thickness2 = Math.Round(shape2.Thickness, 6);
                double diameter2 = Math.Round(shape2.Radius * 2, 6);
                return thickness1.IsEqual(thickness2) && diameter1.IsEqual(diameter2);
            }
            return false;
        }


        private bool GetChordStartNode(IModel model, double chordMaximumAngle, int startNodeId, List<IShapeElement> elements,
            List<int> allbraceElements, bool foundStartNode, List<int> connectionElemtnsIDs, List<int> chordElemtnsIDs, INode startNode,
            List<double[]> pointsOfIntersectionOfBraces, List<BraceCircularTube> allBraces, double chordDiameter)
        {
            // Candidates are elements at the start node that are neither chord elements nor
            // braces. Only those with a property of type Rod or Beam are kept.
            List<IShapeElement> chordStartNodeCandidates = model.GetShapedElements(model.ElementsInNode[startNodeId].Except(elements.Select(e => e.Id)).Except(allbraceElements).ToList());
            for (int i = chordStartNodeCandidates.Count - 1; i >= 0; i--)
            {
                if (chordStartNodeCandidates[i].Property == null)
                {
                    chordStartNodeCandidates.RemoveAt(i);
                    continue;
                }
                if (chordStartNodeCandidates[i].Property.Type != FemPropertyType.Rod & chordStartNodeCandidates[i].Property.Type != FemPropertyType.Beam)
                {
                    chordStartNodeCandidates.RemoveAt(i);
                }
            }
            // No candidate marks the side as finished, but the method still goes on to read
            // elements1[0].
            if (chordStartNodeCandidates.Count == 0)
                foundStartNode = true;

            IEnumerable<int> chordStartNodeCandidatesIds = chordStartNodeCandidates.Select(e => e.Id);
            // elements1 holds the chord elements meeting at the start node. If it is empty,
            // indexing [0] throws ArgumentOutOfRangeException, which reaches the catch in
            // AddExtraElementsToChord.
            List<IElement> elements1 = ((IMesh)model).Elements.GetEntities(model.ElementsInNode[startNodeId].Intersect(elements.Select(e => e.Id))
                .Except(allbraceElements).Except(chordStartNodeCandidatesIds).ToList());
            IShapeElement element0 = elements1[0] as IShapeElement;
            if (element0 == null)
                return true;
            // With exactly one candidate, it must be parallel within chordMaximumAngle, in either
            // direction. A different section is then tested as a possible can; the same section is
            // tested by its distance to the braces.
            if (chordStartNodeCandidates.Count == 1)
            {
                var element1 = chordStartNodeCandidates[0];
                if (element1 == null)
                    return true;
                double alpha = Vector.AngleBetweenVectorsInDegrees(element0.GetXAxis(), element1.GetXAxis());
                if (alpha <= chordMaximumAngle | alpha >= 180 - chordMaximumAngle)
                {
                    // Here tubeChordCandidate holds the current chord element's shape and tube
                    // holds the candidate's. Example: chord element 10 thick, radius 100,
                    // candidate 8 thick, radius 100. Since 10 ≥ 8 and 100 ≤ 100, the candidate is
                    // added, IsCan is set and the side ends. A candidate 12 thick ends the side
                    // without being added.
                    if (!AreSameParameters(chordStartNodeCandidates[0].Property, elements1[0].Property))
                    {
                        IShapedProperty elem0 = chordStartNodeCandidates[0].Property as IShapedProperty;
                        IShapedProperty elem1 = elements1[0].Property as IShapedProperty;
                        if (elem0?.ShapeA == null || elem1?.ShapeA == null)
                        {
                            return true;
                        }
                        FemShapeCircularTubeBase tube = elem0?.ShapeA as FemShapeCircularTubeBase;
                        FemShapeCircularTubeBase tubeChordCandidate = elem1?.ShapeA as FemShapeCircularTubeBase;
                        if (tubeChordCandidate != null && tube != null)
                        {
                            double temp1 = Math.Round(tubeChordCandidate.Thickness, 6);
                            double temp2 = Math.Round(tube.Thickness, 6);
                            if (temp1 < temp2)
                            {
                                foundStartNode = true;
                            }
                            else
                            {
                                if (tube.Radius <= tubeChordCandidate.Radius)
                                {
                                    elements.Add(chordStartNodeCandidates[0]);
                                    connectionElemtnsIDs.Add(chordStartNodeCandidates[0].Id);
                                    chordElemtnsIDs.Add(chordStartNodeCandidates[0].Id);
                                    Chord.IsCan = true;
                                    foundStartNode = true;
                                }
                                else
                                {
                                    foundStartNode = true;
                                }
                            }
                        }
                        else
                        {
                            foundStartNode = true;
                        }
                    }
                    else
                    {
                        // Same section: if element0 has exactly one other corner node, the
                        // distance reference moves to that far end of the current chord element.
                        int[] t = (from int s in element0.GetCornerNodesIds()
                                   where s != startNode.Id
                                   select s).ToArray();
                        if (t.Length == 1)
                        {
                            startNode = model.Nodes.GetById(t[0]);
                        }
                        // Each brace's distance from its intersection point to the reference node
                        // is corrected by Radius / tan of the angle between the node direction and
                        // the brace's far end. An obtuse angle adds the correction; an acute one
                        // subtracts it.
                        List<double> distance = new List<double>();
                        for (int i = 0; i <= pointsOfIntersectionOfBraces.Count - 1; i++)
                        {
                            distance.Add(Vector.Length(pointsOfIntersectionOfBraces[i], startNode.Xyz));
                            double[] vector1 = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], startNode.Xyz);
                            INode braceOppositeNode = model.Nodes.GetById(allBraces[i].EndNodeId);
                            double[] vector2 = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], braceOppositeNode.GetXyzOffset(allBraces[i].EndNodeOffset));
                            Vector.NormalizeVector(ref vector1);
                            Vector.NormalizeVector(ref vector2);
                            double alphaSide = Vector.AngleBetweenVectors(vector1, vector2);
                            if (alphaSide > Math.PI / 2)
                            {
                                double x = Math.Abs(Chord.Radius / Math.Tan(Math.PI - alphaSide));
                                distance[i] = Math.Abs(distance[i] + x);
                            }
                            else
                            {
                                double x = Math.Abs(Chord.Radius / Math.Tan(alphaSide));
                                // A brace footprint that reaches past this node ends the method
                                // here and finishes this side.
                                if (distance[i] < x)
                                {
                                    return true;
                                }
                                else
                                {
                                    distance[i] = Math.Abs(distance[i] - x);
                                }
                            }
                        }
                        // The nearest corrected distance decides. With chord diameter 200 the
                        // limit is 250, so a range of 180 adds the candidate and leaves the side
                        // open for another pass, while 300 ends the side.
                        if (distance.Count > 0)
                        {
                            double range = distance.Min();
                            if (range > 1.25 * chordDiameter)
                            {
                                foundStartNode = true;
                            }
                            else
                            {
                                elements.Add(chordStartNodeCandidates[0]);
                                connectionElemtnsIDs.Add(chordStartNodeCandidates[0].Id);
                                chordElemtnsIDs.Add(chordStartNodeCandidates[0].Id);
                            }
                        }
                    }
                }
                else
                {
                    foundStartNode = true;
                }
            }
            else
            {
                // With several candidates, each one that has the chord element's section and is
                // parallel within chordMaximumAngle is added. If none qualifies, the side ends.
                int count = 0;
                for (int i = 0; i <= chordStartNodeCandidates.Count - 1; i++)
                {
                    if (!AreSameParameters(elements1[0].Property, chordStartNodeCandidates[i].Property))
                        continue;
                    var elem = chordStartNodeCandidates[i];
                    if (elem == null)
                        continue;
                    double angle = Vector.AngleBetweenVectorsInDegrees(element0.GetXAxis(), elem.GetXAxis());
                    if (angle <= chordMaximumAngle | angle >= 180 - chordMaximumAngle)
                    {
                        elements.Add(chordStartNodeCandidates[i]);
                        connectionElemtnsIDs.Add(chordStartNodeCandidates[i].Id);
                        chordElemtnsIDs.Add(chordStartNodeCandidates[i].Id);
                        ++count;
                    }
                }

                if (count == 0)
                {
                    foundStartNode = true;
                }
            }
            return foundStartNode;
        }

        private bool GetChordEndNode(IModel model, double chordMaximumAngle, int endNodeId, List<IShapeElement> elements, List<int> allbraceElements, bool foundEndNode,
            List<int> connectionElemtnsIDs, List<int> chordElemtnsIDs, INode endNode, List<double[]> pointsOfIntersectionOfBraces, List<BraceCircularTube> allBraces, double chordDiameter)
        {
            // Mirrors GetChordStartNode for the chord's end node. Candidates are filtered the same
            // way, to Rod or Beam elements not already in the chord or among the braces.
            List<IShapeElement> chordEndNodeCandidates = model.GetShapedElements(model.ElementsInNode[endNodeId].Except(elements.Select(t => t.Id)).Except(allbraceElements).ToList());
            for (int i = chordEndNodeCandidates.Count - 1; i >= 0; i--)
            {
                if (chordEndNodeCandidates[i].Property == null)
                {
                    chordEndNodeCandidates.RemoveAt(i);
                    continue;
                }
                if (chordEndNodeCandidates[i].Property.Type != FemPropertyType.Rod & chordEndNodeCandidates[i].Property.Type != FemPropertyType.Beam)
                {
                    chordEndNodeCandidates.RemoveAt(i);
                }
            }
            // As on the start side, an empty candidate list marks the side as finished, yet
            // elements1[0] is still read below.
            if (chordEndNodeCandidates.Count == 0)
                foundEndNode = true;

            IEnumerable<int> chordEndNodeCandidatesIds = chordEndNodeCandidates.Select(e => e.Id);
            List<IElement> elements1 = ((IMesh)model).Elements.GetEntities(model.ElementsInNode[endNodeId].Intersect(elements.Select(e => e.Id))
                .Except(allbraceElements).Except(chordEndNodeCandidatesIds).ToList());

            IShapeElement element0 = elements1[0] as IShapeElement;
            if (element0 == null)
                return true;
            if (chordEndNodeCandidates.Count == 1)
            {
                var element1 = chordEndNodeCandidates[0];
                if (element1 == null)
                    return true;
                double alpha = Vector.AngleBetweenVectorsInDegrees(element0.GetXAxis(), element1.GetXAxis());
                if (alpha <= chordMaximumAngle | alpha >= 180-chordMaximumAngle)
                {
                    // Same can test as on the start side. tubeChordCandidate is the current chord
                    // element and tube is the candidate; a candidate no thicker and no wider is
                    // added as a can.
                    if (!AreSameParameters(chordEndNodeCandidates[0].Property, elements1[0].Property))
                    {
                        IShapedProperty elem0 = chordEndNodeCandidates[0].Property as IShapedProperty;
                        IShapedProperty elem1 = elements1[0].Property as IShapedProperty;
                        if (elem0?.ShapeA == null || elem1?.ShapeA == null)
                        {
                            return true;
                        }

                        FemShapeCircularTubeBase tube = elem0?.ShapeA as FemShapeCircularTubeBase;
                        FemShapeCircularTubeBase tubeChordCandidate = elem1?.ShapeA as FemShapeCircularTubeBase;
                        if (tubeChordCandidate != null && tube != null)
                        {
                            double temp1 = Math.Round(tubeChordCandidate.Thickness, 6);
                            double temp2 = Math.Round(tube.Thickness, 6);
                            if (temp1 < temp2)
                            {
                                foundEndNode = true;
                            }
                            else
                            {
                                if (tube.Radius <= tubeChordCandidate.Radius)
                                {
                                    elements.Add(chordEndNodeCandidates[0]);
                                    connectionElemtnsIDs.Add(chordEndNodeCandidates[0].Id);
                                    chordElemtnsIDs.Add(chordEndNodeCandidates[0].Id);
                                    Chord.IsCan = true;
                                    foundEndNode = true;
                                }
                                else
                                {
                                    foundEndNode = true;
                                }
                            }
                        }
                        else
                        {
                            foundEndNode = true;
                        }
                    }
                    else
                    {
                        // Unlike GetChordStartNode, the far node here is taken from the
                        // candidate's corner nodes, and the vectors below are not normalized
                        // before the angle is measured.
                        int[] t = (from int s in chordEndNodeCandidates[0].GetCornerNodesIds()
                                   where s != endNode.Id
                                   select s).ToArray();
                        if (t.Length == 1)
                        {
                            endNode = model.Nodes.GetById(t[0]);
                        }

                        List<double> distance = new List<double>();
                        for (int i = 0; i <= pointsOfIntersectionOfBraces.Count - 1; i++)
                        {
                            distance.Add(Vector.Length(pointsOfIntersectionOfBraces[i], endNode.Xyz));
                            double[] vector1 = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], endNode.Xyz);
                            INode braceOppositeNode = model.Nodes.GetById(allBraces[i].EndNodeId);
                            double[] vector2 = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], braceOppositeNode.GetXyzOffset(allBraces[i].EndNodeOffset));
                            double alphaSide = Vector.AngleBetweenVectors(vector1, vector2);
                            if (alphaSide > Math.PI / 2)
                            {
                                double x = Math.Abs(Chord.Radius / Math.Tan(Math.PI - alphaSide));
                                distance[i] = Math.Abs(distance[i] + x);
                            }
                            else
                            {
                                // A footprint reaching past the node leaves that distance
                                // unchanged here, rather than ending the method as the start side
                                // does.
                                double x = Math.Abs(Chord.Radius / Math.Tan(alphaSide));
                                if (distance[i] >= x)
                                {
                                    distance[i] = Math.Abs(distance[i] - x);
                                }
                            }
                        }

                        // This list is empty only when there are no intersection points, and
                        // AddExtraElementsToChord returns before calling this method when there
                        // are no braces.
                        if (distance.Count <= 0)
                            return foundEndNode;
                        {
                            double range = distance.Min();
                            if (range > 1.25 * chordDiameter)
                            {
                                foundEndNode = true;
                            }
                            else
                            {
                                elements.Add(chordEndNodeCandidates[0]);
                                connectionElemtnsIDs.Add(chordEndNodeCandidates[0].Id);
                                chordElemtnsIDs.Add(chordEndNodeCandidates[0].Id);
                            }
                        }
                    }
                }
                else
                {
                    foundEndNode = true;
                }
            }
            else
            {
                // With several candidates, each one that matches element0's section and is
                // parallel within chordMaximumAngle is added. If none qualifies, the side ends.
                int count = 0;
                for (int i = 0; i <= chordEndNodeCandidates.Count - 1; i++)
                {
                    if (!AreSameParameters(element0.Property, chordEndNodeCandidates[i].Property))
                        continue;
                    var elem = chordEndNodeCandidates[i];
                    if (elem == null)
                        continue;
                    double angle = Vector.AngleBetweenVectorsInDegrees(element0.GetXAxis(), elem.GetXAxis());
                    if (angle <= chordMaximumAngle | angle >= 180 - chordMaximumAngle)
                    {
                        elements.Add(chordEndNodeCandidates[i]);
                        connectionElemtnsIDs.Add(chordEndNodeCandidates[i].Id);
                        chordElemtnsIDs.Add(chordEndNodeCandidates[i].Id);
                        ++count;
                    }
                }

                if (count == 0)
                {
                    foundEndNode = true;
                }
            }

            return foundEndNode;
        }

        /// <summary>
        /// Splits brace elements to upper and lower parts.
        /// </summary>
        private void SplitBraces(IModel model, List<BraceCircularTube> braces)
        {
            // Each brace corner node that is not a chord corner node goes to nodes2, with its end
            // offset at the same index in tempoffsets1. These far nodes decide the side of each
            // brace.
            if (braces.Count == 0)
                return;
            List<int> chordNodesIds = new List<int>();
            foreach (var element in Chord.Elements)
            {
                chordNodesIds.AddRange(element.GetCornerNodesIds());
            }
            chordNodesIds = chordNodesIds.Distinct().ToList();
            List<double[]> tempoffsets1 = new List<double[]>();
            List<INode> nodes1 = new List<INode>();
            List<double[]> tempoffsets2 = new List<double[]>();
            List<INode> nodes2 = new List<INode>();
            foreach (BraceCircularTube brace in braces)
            {
                int[] nodesIds = brace.Element.GetCornerNodesIds().ToArray();
                for (int j = 0; j < nodesIds.Length; ++j)
                {
                    if (!chordNodesIds.Contains(nodesIds[j]))
                    {
                        nodes2.Add(brace.Element.Nodes[j]);
                        tempoffsets1.Add((j == 0) ? brace.Element.EndAOffset : brace.Element.EndBOffset);
                    }
                    else
                    {
                        nodes1.Add(brace.Element.Nodes[j]);
                        tempoffsets2.Add((j == 0) ? brace.Element.EndAOffset : brace.Element.EndBOffset);
                    }
                }
            }
            // Needs chord elements to find the chord end nodes, and at least one far node to serve
            // as the reference side.
            if (Chord.Elements.Count == 0)
                return;
            if (nodes2.Count == 0)
                return;
            int startNodeId = 0;
            int endNodeId = 0;
            CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startNodeId, ref endNodeId);
            INode startChordNode = model.Nodes.GetById(startNodeId);
            INode endChordNode = model.Nodes.GetById(endNodeId);

            double[] offsets1 = null;
            double[] offsets2 = null;
            GapsCalculator.CalculateStartEndChordOffsets(model, ref offsets1, ref offsets2, startNodeId, endNodeId, Chord.ElementsIDs);

            List<INode> upperBraceElemNodes = new List<INode>();
            List<INode> lowerBraceElemNodes = new List<INode>();
            // The first far node defines the upper side. Every other far node is compared with it
            // by the sign of GetCrossProduct3D against the chord vector.
            upperBraceElemNodes.Add(nodes2[0]);
            double[] vectorChord = new double[] { startChordNode.X + offsets1[0] - (endChordNode.X + offsets2[0]), startChordNode.Y + offsets1[1] - (endChordNode.Y + offsets2[1]), startChordNode.Z + offsets1[2] - (endChordNode.Z + offsets2[2]) };
            double[] vectorBrace1 = new[] { nodes2[0].X + tempoffsets1[0][0] - (startChordNode.X + offsets1[0]), nodes2[0].Y + tempoffsets1[0][1] - (startChordNode.Y + offsets1[1]), nodes2[0].Z + tempoffsets1[0][2] - (startChordNode.Z + offsets1[2]) };
            double basicOrientation = CFunctionsCurvesAndPoints.GetCrossProduct3D(vectorChord, vectorBrace1);
            for (int i = 1; i < nodes2.Count; i++)
            {
                double[] vectorBrace2 = new[] { nodes2[i].X + tempoffsets1[i][0] - (startChordNode.X + offsets1[0]), nodes2[i].Y + tempoffsets1[i][1] - (startChordNode.Y + offsets1[1]), nodes2[i].Z + tempoffsets1[i][2] - (startChordNode.Z + offsets1[2]) };
                double orientation = CFunctionsCurvesAndPoints.GetCrossProduct3D(vectorChord, vectorBrace2);
                // Both values zero put the node on the upper side. With orientation 0 and a
                // non-zero reference, 0 ≥ 0 is upper. With a zero reference and a non-zero
                // orientation the quotient is ±infinity, so positive goes upper and negative goes
                // lower.
                if (basicOrientation == 0 & orientation == 0)
                {
                    upperBraceElemNodes.Add(nodes2[i]);
                }
                else if (orientation / basicOrientation >= 0)
                {
                    upperBraceElemNodes.Add(nodes2[i]);
                }
                else
                {
                    lowerBraceElemNodes.Add(nodes2[i]);
                }

            }

            if (upperBraceElemNodes.Count > 0)
                upperBraceElemNodes = upperBraceElemNodes.Distinct().ToList();
            if (lowerBraceElemNodes.Count > 0)
                lowerBraceElemNodes = lowerBraceElemNodes.Distinct().ToList();

            // A brace goes into the list of each side whose far nodes include one of its corner
            // nodes.
            for (int i = 0; i <= braces.Count - 1; i++)
            {
                for (int j = 0; j <= upperBraceElemNodes.Count - 1; j++)
                {
                    if (braces[i].Element.GetCornerNodesIds().Contains(upperBraceElemNodes[j].Id))
                    {
                        UpperBraces.Add(braces[i]);
                    }
                }

                for (int j = 0; j <= lowerBraceElemNodes.Count - 1; j++)
                {
                    if (braces[i].Element.GetCornerNodesIds().Contains(lowerBraceElemNodes[j].Id))
                    {
                        LowerBraces.Add(braces[i]);
                    }
                }
            }
        }

        private void AnalyzeBraces(IModel model, ref List<BraceCircularTube> braces)
        {
            List<int> chordNodesIds = new List<int>();
            for (int i = 0; i < Chord.Elements.Count; ++i)
            {
                chordNodesIds.AddRange(Chord.Elements[i].GetCornerNodesIds());
            }

            chordNodesIds = chordNodesIds.Distinct().ToList();

            // Called first because the angle step below reads each brace's EndNodeId and
            // EndNodeOffset.
            CalculateBracesEndNode(model, braces, chordNodesIds);

            int startNodeId = 0;
            int endNodeId = 0;
            CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startNodeId, ref endNodeId);
            // An ID of 0 means the chord ends were not found, so the braces keep their current
            // angles and order.
            if (startNodeId == 0 | endNodeId == 0)
                return;
            INode startChordNode = model.Nodes.GetById(startNodeId);
            double[] offset1 = null;
            INode endChordNode = model.Nodes.GetById(endNodeId);
            double[] offset2 = null;
            GapsCalculator.CalculateStartEndChordOffsets(model, ref offset1, ref offset2, startChordNode.Id, endChordNode.Id, Chord.ElementsIDs);
            List<int> sortedBracesIds = new List<int>();
            // Walks the chord nodes from the start node through connection elements, building the
            // chord nodes in order along the chord. The walk stops when a node has no unvisited
            // chord neighbour or more than one.
            int currentBrace = startChordNode.Id;
            while (sortedBracesIds.Count != chordNodesIds.Count)
            {
                sortedBracesIds.Add(currentBrace);
                List<int> connectedElements1 = model.ElementsInNode[currentBrace].Intersect(ElementIDs).ToList();
                List<int> connectedIds1 = model.GetCornerNodesByElements(connectedElements1).Intersect(chordNodesIds).Except(sortedBracesIds).ToList();
                if (connectedIds1.Count == 1)
                    currentBrace = connectedIds1[0];
                else
                    break;
            }
            bool[] isChecked = new bool[braces.Count];

            // Braces are visited in chord-node order, and isChecked lets each brace take its angle
            // only once, at the first chord node it touches.
            for (int n1 = 0; n1 <= sortedBracesIds.Count - 1; n1++)
            {
                List<int> connectedElements = model.ElementsInNode[sortedBracesIds[n1]].Intersect(ElementIDs).ToList();
                for (int n = 0; n <= braces.Count - 1; n++)
                {
                    if (isChecked[n])
                        continue;
                    if (!connectedElements.Contains(braces[n].Element.Id))
                        continue;
                    INode node = null;
                    double[] offset = null;
                    int[] nodesIds = braces[n].Element.GetCornerNodesIds().ToArray();
                    for (int nn = 0; nn < nodesIds.Length; nn++)
                    {
                        if (chordNodesIds.Contains(nodesIds[nn]))
                        {
                            node = braces[n].Element.Nodes[nn];
                            offset = (nn == 0) ? braces[n].Element.EndAOffset : braces[n].Element.EndBOffset;
                        }
                    }

                    INode braceEndNode = model.Nodes.GetById(braces[n].EndNodeId);
                    double[] braceEndOffset = braces[n].EndNodeOffset;
                    if (braceEndNode == null || node == null)
                        continue;
                    // The vectors are converted to decimal. An explicit double-to-decimal
                    // conversion throws OverflowException for NaN, infinity or values out of
                    // decimal's range.
                    decimal[] vectorChord = new decimal[3] { (decimal)(startChordNode.X + offset1[0] - (endChordNode.X + offset2[0])), (decimal)(startChordNode.Y + offset1[1] - (endChordNode.Y + offset2[1])), (decimal)(startChordNode.Z + offset1[2] - (endChordNode.Z + offset2[2])) };
                    decimal[] vectorBrace = new decimal[3] { (decimal)(node.X + offset[0] - (braceEndNode.X + braceEndOffset[0])), (decimal)(node.Y + offset[1] - (braceEndNode.Y + braceEndOffset[1])), (decimal)(node.Z + offset[2] - (braceEndNode.Z + braceEndOffset[2])) };
                    // Both fields get the raw angle between the chord and brace vectors. Only
                    // BraceAngle is then folded to at most 90°, so a 120° brace keeps
                    // BraceAngleOriginal 120 and gets BraceAngle 60.
                    braces[n].BraceAngle = (double)Vector.AngleBetweenVectorsInDegrees(vectorChord, vectorBrace);
                    braces[n].BraceAngleOriginal = (double)Vector.AngleBetweenVectorsInDegrees(vectorChord, vectorBrace);
                    isChecked[n] = true;
                }
            }

            for (int i = 0; i < braces.Count; ++i)
            {
                if (braces[i].BraceAngle > 90d)
                    braces[i].BraceAngle = 180 - braces[i].BraceAngle;
            }
            // Passed by ref because the sort may replace the list object; the caller's field then
            // points to the sorted list.
            SortBracesByAngles(ref braces);
        }

        /// <summary>
        /// Overlapping is reversed if significantly, because null overlapping is impossible, braces should be preferably overlapped thinner over thicker.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="braces"></param>
        /// <param name="isConstantOverlapping"></param>
        /// <param name="useCicrularCalculations"></param>
        public override void CalculateOverlapping(IModel model, List<BraceCircularTube> braces, bool isConstantOverlapping, bool useCicrularCalculations)
        {
            // Any exception is reported through Msg.Errors with the connection Id and the
            // exception message, and is not rethrown.
            try
            {
                List<int> chordNodesIds = new List<int>();
                for (int i = 0; i < Chord.Elements.Count; ++i)
                {
                    chordNodesIds.AddRange(Chord.Elements[i].GetCornerNodesIds());
                }
                chordNodesIds = chordNodesIds.Distinct().ToList();

                List<int> sortedBracesId = new List<int>();
                int currentBraceId = Chord.ChordStartNodeId;
                while (!(sortedBracesId.Count == chordNodesIds.Count))
                {
                    sortedBracesId.Add(currentBraceId);
                    List<int> braceElements =
                        model.ElementsInNode[currentBraceId].Intersect(ElementIDs).ToList();
                    List<int> braceNodes =
                        model.GetCornerNodesByElements(braceElements).Intersect(chordNodesIds).
                        Except(sortedBracesId).ToList();
                    if (braceNodes.Count == 1)
                        currentBraceId = braceNodes[0];
                    else
                        break;
                }

                // Overlap is measured between pairs, so fewer than two braces leaves the flags and
                // values untouched.
                if (braces.Count <= 1)
                    return;
                // Braces are paired with their next neighbour in list order, which AnalyzeBraces
                // has sorted. A negative gap means the pair overlaps.
                for (int i = 0; i <= braces.Count - 2; i += 1)
                {
                    double gab = GapsCalculator.CalculateGapBetweenBraces(model, braces[i], braces[i + 1], chordNodesIds, Chord, JointNodes, ConnectionType);
                    // Folds every brace angle to at most 90° before the pair is evaluated, so the
                    // sine terms below use the acute angle.
                    for (int j = 0; j < braces.Count; ++j)
                    {
                        if (braces[j].BraceAngle > 90d)
                            braces[j].BraceAngle = 180 - braces[j].BraceAngle;
                    }
                    if (gab < 0)
                    {
                        BraceCircularTube braceOverlapped = null;
                        // With constant overlapping, a pair where exactly one brace is already
                        // flagged keeps that brace as the overlapped one. If both or neither are
                        // flagged, only Q and Ov are set for the pair.
                        if (isConstantOverlapping)
                        {
                            if (braces[i].IsOverlapping != braces[i + 1].IsOverlapping)
                            {
                                if (braces[i].IsOverlapping)
                                {
                                    braceOverlapped = braces[i];
                                }
                                else if (braces[i + 1].IsOverlapping)
                                {
                                    braceOverlapped = braces[i + 1];
                                }
                                else
                                {
                                    continue;
                                }

                            }
                        }
                        if (braceOverlapped == null & isConstantOverlapping)
                            CalculateOverlappingParameters(braces, i, gab);
                        else
                        {
                            if (braceOverlapped == null)
                            {
                                // Without a kept choice, the thinner brace is overlapped. At equal
                                // thickness (within 1e-6) the smaller diameter is. When both are
                                // equal, brace i + 1 is overlapped if brace i's angle is smaller
                                // or equal. For example, thicknesses 6 and 8 pick the 6 one, and
                                // equal sections with angles 45° and 60° pick the second brace.
                                BraceCircularTube brace0 = braces[i];
                                BraceCircularTube brace1 = braces[i + 1];
                                if (brace0.Thickness.IsNotEqual(brace1.Thickness, 1e-6))
                                {
                                    braceOverlapped = brace0.Thickness > brace1.Thickness ? brace1 : brace0;
                                }
                                else
                                {
                                    if (brace0.Diameter.IsNotEqual(brace1.Diameter, 1e-6))
                                        braceOverlapped = brace0.Diameter > brace1.Diameter ? brace1 : brace0;
                                    else
                                        braceOverlapped = braces[i].BraceAngleInRadians <= braces[i + 1].BraceAngleInRadians ? brace1 : brace0;
                                }

                            }

                            braceOverlapped.IsOverlapping = true;
                            IShapeElement retainingBrace = braces[i].Element;
                            if (retainingBrace == null)
                                continue;
                            // The overlap counts as out of plane when the angle between the
                            // retaining brace's plane normal and the next brace's vector is
                            // between 3° and 177°. The flag is set here but never cleared.
                            double[] normal = GetPlaneNormal(model, retainingBrace);
                            double[] vectorOverlapping = GetBraceVector(braces[i + 1]);
                            double angle = Vector.AngleBetweenSurfaceAndLine(normal, vectorOverlapping) * 180 / Math.PI;
                            if (angle >= 3 && angle <= 177)
                            {
                                IsOutOfPlaneOverlap = true;
                            }
                            // x is the overlap depth across the overlapped brace. With gab -20 and
                            // 45°, x = 14.14. With diameter 100 (radius 50), x < 50, so l1 = (2π -
                            // 2·acos(0.717)) × 50 ≈ 237.
                            double x = -gab * Math.Sin(braceOverlapped.BraceAngleInRadians);
                            double l1;
                            if (x < braceOverlapped.Diameter / 2)
                            {
                                l1 = (2 * Math.PI - 2 * Math.Acos((braceOverlapped.Radius - x) / braceOverlapped.Radius)) * braceOverlapped.Diameter / 2;
                                // acos is undefined for arguments outside [-1, 1]. A ratio of
                                // magnitude 1 or more replaces l1 with the full circumference, π ×
                                // diameter.
                                if (Math.Abs((braceOverlapped.Radius - x) / braceOverlapped.Radius) >= 1)
                                    l1 = Math.PI * braceOverlapped.Diameter;
                            }
                            else
                            {
                                l1 = Math.Acos((x - braceOverlapped.Radius) / braceOverlapped.Radius) * braceOverlapped.Diameter;
                                if (Math.Abs((x - braceOverlapped.Radius) / braceOverlapped.Radius) >= 1)
                                    l1 = Math.PI * braceOverlapped.Diameter;
                            }

                            // Circular model: L is the full circumference, and L2 = |gab · sin θi
                            // · sin θj / sin(π - (θi + θj))|. L2 is left unchanged when that
                            // denominator is exactly zero.
                            if (useCicrularCalculations)
                            {
                                braceOverlapped.L1Formula = l1;
                                braceOverlapped.LFormula = Math.PI * braceOverlapped.Diameter;
                                double d = Math.Sin(Math.PI - (braces[i].BraceAngleInRadians + braces[i + 1].BraceAngleInRadians));
                                if (d != 0)
                                {
                                    braceOverlapped.L2Formula =
                                        Math.Abs(gab * (Math.Sin(braces[i].BraceAngleInRadians) * Math.Sin(braces[i + 1].BraceAngleInRadians) / d));
                                }
                            }
                            else
                            {
                                // Elliptical model: the brace footprint is treated as an ellipse
                                // with semi-axes radius / sin(angle) and radius. m, computed from
                                // these axes, feeds the incomplete elliptic integral for L1.
                                double radiusMaximum = braceOverlapped.Diameter / 2 / Math.Sin(braceOverlapped.BraceAngle * Math.PI / 180);
                                double a = radiusMaximum;
                                double b = braceOverlapped.Diameter / 2;
                                double ecc = (Math.Pow(a - b, 2)) / (Math.Pow(a + b, 2));
                                double m = Math.Sqrt(1 - Math.Pow(b / a, 2));
                                braceOverlapped.LFormula = CalculateEllipsesLengthAndDrawGraph(braceOverlapped);
                                braceOverlapped.L2Formula = Math.Abs(gab / (2 * Math.Tan(braceOverlapped.BraceAngleInRadians)));

                                double overlapAngle = Math.Acos((braceOverlapped.Radius - x) / braceOverlapped.Radius);
                                braceOverlapped.L1Formula = CIncompleteEllipticalIntegralOfSecondKind.IncompleteEllipticIntegralSecondKind(overlapAngle, m);
                            }
                            braceOverlapped.Q = gab;
                            if (braceOverlapped.BraceAngle > 90d)
                            {
                                braceOverlapped.Ov = Math.Abs(gab) / braceOverlapped.Diameter * Math.Sin(180 - braceOverlapped.BraceAngle * Math.PI / 180) * 100;
                            }
                            else
                            {
                                braceOverlapped.Ov = Math.Abs(gab) / braceOverlapped.Diameter * Math.Sin(braceOverlapped.BraceAngle * Math.PI / 180) * 100;
                            }
                            // Sets Q to |gab| and Ov on both braces of the pair, including the
                            // overlapped one. Any Q or Ov written for that brace just above are
                            // therefore replaced.
                            CalculateOverlappingParameters(braces, i, gab);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Msg.Errors("Overlapping parameters calculations. Connection Id: " + Id + "\r\n" + ex.Message, false);
            }
        }

        private double CalculateEllipsesLengthAndDrawGraph(BraceCircularTube overlappedBrace)
        {

            // Samples 180 points, one per degree from 1 to 180 around the brace. omega is the arc
            // coordinate on the chord surface and ksi the axial coordinate. The length of the
            // polyline through them is returned.
            List<double[]> points = new List<double[]>();
            double chordRadius = Chord.Radius;
            double braceRadius = overlappedBrace.Radius;
            double phi = overlappedBrace.BraceAngleInRadians;
            double sum = 0;
            for (int i = 1; i <= 180; i++)
            {
                double arg = braceRadius * Math.Sin(i * Math.PI / 180);
                // If braceRadius × sin exceeds chordRadius, Asin gets an argument above 1 and
                // returns NaN, and the NaN carries into the returned sum.
                double alpha = Math.Asin(arg / chordRadius);
                double ksi = braceRadius * (1 - Math.Cos(i * Math.PI / 180)) / Math.Sin(phi) - chordRadius * (1 - Math.Cos(alpha)) / Math.Tan(phi);
                double omega = chordRadius * alpha;
                points.Add(new double[] { Math.Round(omega, 4), ksi });

            }

            for (int i = 0; i <= points.Count - 2; i++)
            {
                sum += Math.Sqrt(Math.Pow(points[i][0] - points[i + 1][0], 2) +
                                 Math.Pow(points[i][1] - points[i + 1][1], 2));
            }
            return sum;
        }

        /// <summary>
        /// Writes Q = |gap| and Ov = |gap| / diameter × sin(angle) × 100 for braces brIndex and
        /// brIndex + 1. The caller's loop stops at Count - 2, so brIndex + 1 stays in range.
        /// Example: gap -20, diameter 100, angle 45° gives Ov ≈ 14.14.
        /// </summary>
        private void CalculateOverlappingParameters(List<BraceCircularTube> braces, int brIndex, double gap)
        {
            BraceCircularTube brace = braces[brIndex];

            if (brace == null)
                return;

            brace.Q = Math.Abs(gap);
            if (braces[brIndex].BraceAngle > 90d)
            {
                brace.Ov = Math.Abs(gap) / brace.Diameter * Math.Sin(180 - braces[brIndex].BraceAngle * Math.PI / 180) * 100;
            }
            else
            {
                brace.Ov = Math.Abs(gap) / brace.Diameter * Math.Sin(braces[brIndex].BraceAngle * Math.PI / 180) * 100;
            }

            braces[brIndex + 1].Q = Math.Abs(gap);
            if (braces[brIndex + 1].BraceAngle > 90d)
            {
                braces[brIndex + 1].Ov = Math.Abs(gap) / braces[brIndex + 1].Diameter *
                                         Math.Sin(180 - braces[brIndex + 1].BraceAngle * Math.PI / 180) * 100;
            }
            else
            {
                braces[brIndex + 1].Ov = Math.Abs(gap) / braces[brIndex + 1].Diameter *
                                         Math.Sin(braces[brIndex + 1].BraceAngle * Math.PI / 180) * 100;
            }
        }
        #endregion
        #region copy
        /// <summary>
        /// Chord is copied with CloneDirectT and each brace with its own Clone. Because the result
        /// has upper braces, CalculateParameters on it returns without recomputing.
        /// </summary>
        public override IEntityId Clone()
        {
            CircularConnection connection = new CircularConnection(Id, Title, Description, _elementIds, JointNodes)
            {
                Chord = Chord?.CloneDirectT()
            };
            // Braces are cloned one by one, so setting IsOverlapping or EffectiveLength on a
            // cloned brace does not touch this connection's braces.
            for (int count = 0; count < UpperBraces.Count; count++)
            {
                connection.UpperBraces.Add((BraceCircularTube)UpperBraces[count].Clone());
            }

            for (int count = 0; count < LowerBraces.Count; count++)
            {
                connection.LowerBraces.Add((BraceCircularTube)LowerBraces[count].Clone());
            }
            connection.IsConstantOverlappingSet = IsConstantOverlappingSet;
            connection.IsOutOfPlaneOverlap = IsOutOfPlaneOverlap;
            return connection;
        }

        /// <summary>
        /// base.Edit runs first, then the element IDs, joint nodes, chord and braces are taken from
        /// the source. A source that is not a CircularConnection throws InvalidCastException.
        /// </summary>
        public override void Edit(IEntityId sourceEntity)
        {
            base.Edit(sourceEntity);
            CircularConnection connection = (CircularConnection)sourceEntity;
            // Source IDs are copied before _elementIds is cleared. When sourceEntity is this same
            // object, clearing first would empty the source too; the copy keeps the IDs. The same
            // list instance stays in use.
            List<int> sourceElementIds = new List<int>(connection._elementIds);
            _elementIds.Clear();
            for (int count = 0; count < sourceElementIds.Count; count++)
            {
                _elementIds.Add(sourceElementIds[count]);
            }
            // The joint nodes are copied before the clear for the same reason, and the field then
            // points to the new set.
            HashSet<int> sourceJointNodesIds = new HashSet<int>(connection._jointNodesIds);
            _jointNodesIds.Clear();
            _jointNodesIds = sourceJointNodesIds;
            // Chord and braces are cloned from the source, so later edits to the source do not
            // reach this connection. A null source chord leaves Chord null.
            Chord = (ChordCircularTube)connection.Chord?.Clone();
            UpperBraces.Clear();
            for (int count = 0; count < connection.UpperBraces.Count; count++)
            {
                UpperBraces.Add((BraceCircularTube)connection.UpperBraces[count].Clone());
            }
            LowerBraces.Clear();
            for (int count = 0; count < connection.LowerBraces.Count; count++)
            {
                LowerBraces.Add((BraceCircularTube)connection.LowerBraces[count].Clone());
            }
            IsConstantOverlappingSet = connection.IsConstantOverlappingSet;
            IsOutOfPlaneOverlap = connection.IsOutOfPlaneOverlap;
        }
        #endregion
    }
}
