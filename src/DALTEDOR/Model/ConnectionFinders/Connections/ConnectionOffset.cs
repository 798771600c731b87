/*
 * Finds which elements of a circular tube joint form the chord and which form braces, then
 * measures brace angles, sides, can extent and overlap. CalculateParameters picks chord candidates
 * by largest radius and wall. GetChordsAndBraces settles the chord and brace lists. SplitBraces
 * and AnalyzeBraces fill UpperBraces and LowerBraces with folded angles, and CalculateCan may grow
 * the chord into a can before CalculateOverlapping writes Q, Ov and L values for each neighbouring
 * brace pair. RecalculateConnectionParameters reruns the brace steps on a supplied chord, and Save
 * and LoadData must keep one field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Entity.Shapes;
using ModelInterface.ConnectionFinders.Connections;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Entities.Geometric_Calculations;
using DALTEDOR.Model.ConnectionFinders.Brace;
using DALTEDOR.Model.ConnectionFinders.Chord;
using SharedResources.Message;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    /// <summary>
    /// This class contains the offset connection data.
    /// </summary>
    public class ConnectionOffset : HollowConnection<Brace.Brace, Chord.Chord>
    {

        /// <summary>
        /// Gets the connection type.
        /// </summary>
        public override ConnectionType ConnectionType => ConnectionType.CircularOnly;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionOffset"/> class.
        /// </summary>
        /// <param name="id">
        /// The Connection ID number
        /// </param>
        /// <param name="title">
        /// The connection title.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="elementIDs">
        /// The element IDs. Element ID's (i.e. "finite elements Ids" that consist the connection.
        /// </param>
        /// <param name="jointNodes">
        /// Set of chord nodes joint points, the structure shall be used more than one in the connection
        /// </param>
        public ConnectionOffset(int id, string title, string description, List<int> elementIDs, HashSet<int> jointNodes)
            : base(id, title, description, elementIDs, jointNodes)
        {
            // Starts with an empty chord so that GetFullDescription and other readers of Chord
            // find an object before detection has run; CalculateParameters discards it and builds
            // the real chord.
            this.Chord = new Chord.Chord(new List<IShapeElement>());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionOffset"/> class.
        /// </summary>
        /// <param name="id">
        /// The connection id number
        /// </param>
        /// <param name="title">
        /// The connection title
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        public ConnectionOffset(int id, string title, string description)
            : base(id, title, description)
        {
            // Gives this shorter form the same empty starting chord as the full constructor.
            this.Chord = new Chord.Chord(new List<IShapeElement>());
        }

        #region Methods

        /// <summary>
        /// Gets the full description.
        /// </summary>
        /// <returns>
        /// The detailed description of the connection
        /// </returns>
        public string GetFullDescription()
        {
            // Builds one line listing the chord element IDs, each followed by a comma and a space,
            // then one line per upper brace. Chord IDs 4 and 7 give "Chord (4, 7, )". Lower braces
            // are not listed.
            string toString = "Chord (";
            for (int i = 0; i <= this.Chord.ElementsIDs.Count - 1; i++)
            {
                toString += this.Chord.ElementsIDs[i].ToString() + ", ";
            }

            toString += ")" + Environment.NewLine;

            for (int j = 0; j <= UpperBraces.Count - 1; j++)
            {
                // The number after SubjectById is the brace's position in UpperBraces, not its
                // element ID. The angle is BraceAngle as currently stored, which AnalyzeBraces
                // folds to 90 degrees or less.
                toString += "SubjectById " + j + " Angle = " + UpperBraces[j].BraceAngle + ";  Gap: " + UpperBraces[j].GapDescription + Environment.NewLine;
            }

            return toString;
        }

        /// <summary>
        /// The IsOverlapping <see cref="HollowConnection.GetIsUpperBracesOverlapping"/>.
        /// </summary>
        public override bool GetIsUpperBracesOverlapping()
        {
            // A null list counts as no overlap instead of throwing; otherwise one overlapping
            // brace is enough.
            if (UpperBraces == null) return false;
            return UpperBraces.Any(t => t.IsOverlapping);
        }

        /// <summary>
        /// The IsOverlapping <see cref="HollowConnection.GetIsLowerBracesOverlapping"/>.
        /// </summary>
        public override bool GetIsLowerBracesOverlapping()
        {
            // Same rule as the upper side, applied to LowerBraces.
            if (LowerBraces == null) return false;
            return LowerBraces.Any(t => t.IsOverlapping);
        }

        /// <summary>
        /// The overridden CalculateConnectionBasicTypeParameters <see cref="Connection.CalculateParameters"/>.
        /// </summary>
        public override void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle)
        {
            // A non-empty upper list means detection already ran, so the call does nothing. Only
            // UpperBraces is checked, so a connection holding only lower braces is detected again
            // from scratch.
            if (UpperBraces.Count > 0) return;

            // Reset before detection. If no element turns out to be a circular tube, the method
            // returns below with Chord still null and both lists empty.
            this.Chord = null;
            UpperBraces.Clear();
            LowerBraces.Clear();
            // Finds the largest tube radius. Among tubes of that radius it tracks the greatest
            // thickness, and thinnestMax is set when tubes of equal radius differ in thickness.
            double maximumThickness = double.MinValue;
            // Both maxima start at double.MinValue so the first tube always replaces them.
            double maximumRadius = double.MinValue;

            var elements = new List<IShapeElement>();
            bool thinnestMax = false;

            // Elements that cannot be resolved, have no property, or whose ShapeA is not a
            // circular tube are skipped here, so they take part neither as chord nor as brace.
            // Trace for radius/thickness pairs 100/10, 100/12, 50/8: the first sets 100 and 10.
            // The second matches the radius, raises the thickness to 12 and sets thinnestMax true.
            // The third is smaller and only joins the element list.
            for (int i = 0; i <= ElementIDs.Count - 1; i++)
            {
                IShapeElement element = model.Elements.GetById(ElementIDs[i]) as IShapeElement;
                var prop = element?.Property;
                FemShapeCircularTubeBase shape = prop?.ShapeA as FemShapeCircularTubeBase;

                if (shape == null) continue;

                double radius = shape.Radius;
                // A strictly larger radius restarts the comparison, so thinnestMax only reflects
                // tubes of the current largest radius.
                if (radius > maximumRadius)
                {
                    maximumRadius = radius;
                    // When the radius grows, the thickness kept is the thickness of this tube.
                    maximumThickness = shape.Thickness;
                    thinnestMax = false;
                }
                else if (radius.IsEqual(maximumRadius))
                {
                    // Equal radius is tested with IsEqual; a differing thickness in either
                    // direction marks the group as mixed.
                    double thickness = shape.Thickness;
                    if (thickness > maximumThickness)
                    {
                        maximumThickness = thickness;
                        thinnestMax = true;
                    }
                    else if (thickness < maximumThickness) thinnestMax = true;
                }
                // Every circular tube is kept here, whatever its size, because this list later
                // supplies the brace candidates.
                elements.Add(element);
            }
            // No circular tubes at all: nothing more is done and Chord stays null.
            if (elements.Count == 0) return;

            var chordElements = new List<IShapeElement>();
            // Walks the tube list backwards, so candidates end up in reverse ElementIDs order, and
            // GetChordsAndBraces tries them in that order.
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                var prop = elements[i]?.Property;
                FemShapeCircularTubeBase shape = prop?.ShapeA as FemShapeCircularTubeBase;
                if (shape == null) continue;

                if (thinnestMax)
                {
                    // In a mixed group only tubes with both the largest radius and the greatest
                    // thickness qualify; in the 100/10, 100/12 example only the 100/12 tube
                    // becomes a candidate.
                    if (shape.Radius.IsEqual(maximumRadius) && shape.Thickness.IsEqual(maximumThickness))//pipe with a smaller thickness and equal radius other values are equal
                    {
                        chordElements.Add(elements[i]);
                    }
                }
                else
                {
                    // When all tubes of the largest radius share one thickness, each of them is a
                    // candidate.
                    if (shape.Radius.IsEqual(maximumRadius))
                    {
                        chordElements.Add(elements[i]);
                    }
                }
            }

            // The chord and brace lists must exist before overlap is computed, since
            // CalculateOverlapping reads Chord and the brace angles.
            GetChordsAndBraces(model, chordElements, elements, calculateCan, chordMaximumAngle);

            // Overlap uses the circular formulas (last argument true); lower braces are only
            // processed when their list is not null.
            CalculateOverlapping(model, UpperBraces, IsConstantOverlappingSet, true);
            if (LowerBraces != null) CalculateOverlapping(model, LowerBraces, IsConstantOverlappingSet, true);
        }

        public override bool HasOverlapping()
        {
            // A constant overlap setting reports overlap without looking at the braces. Otherwise
            // the first brace flagged IsOverlapping among those returned by Braces() decides.
            if (IsConstantOverlappingSet) return true;
            List<Brace.Brace> braces = Braces();
            for (int i = 0; i <= braces.Count - 1; i++)
            {
                if (braces[i].IsOverlapping) return true;
            }
            return false;
        }

        
        /// <summary>
        /// This function finds the chords and the braces
        /// </summary>
        /// <param name="model"> The primary model <see cref="IModel"/></param>
        /// <param name="chordElements">  The chord candidate to get the chord from it <see cref="IElement"/></param>
        /// <param name="allElements">  All the elements in the connection <see cref="IElement"/></param>
        /// <param name="calculateCan"> A parameter that indicates to the function to calculate the (can/cone) or not</param>
        /// <param name="chordMaximumAngle"> Maximum angle allowed between a chord and a brace </param>
        private void GetChordsAndBraces(IModel model, List<IShapeElement> chordElements, List<IShapeElement> allElements, bool calculateCan, double chordMaximumAngle)
        {
            // Holds the chosen chord element followed by the near-collinear elements that join it;
            // the search stops once it holds two or more.
            List<IShapeElement> chordWithBrace = new List<IShapeElement>();
            int counter = 0;

            // Marks chord candidates already used as a starting point so each is tried once. It is
            // indexed by candidate position, and its size suffices because the candidates are a
            // subset of allElements.
            bool[] isElementsAlreadyChecked = new bool[allElements.Count];

            //Initially we collect all the large line elements that are most suitable for the chord.
            List<IShapeElement> braceCandidates = new List<IShapeElement>();
            // Kept parallel to braceCandidates: entry i is the angle of candidate i to the chord
            // axis. Both are filled only from the last pass of the loop.
            List<double> anglesWithChord = new List<double>();


            // Each pass increments counter exactly once, so the loop runs at most
            // chordElements.Count times even when no chord is ever found.
            while (counter != chordElements.Count & chordWithBrace.Count < 2)
            {
                List<double> braceAnglesWithXAxis = new List<double>();

                double[] startOffset = null;
                double[] endOffset = null;

                // The search below takes the first unchecked candidate that has a corner node
                // other than a joint node, where exactly one connection element uses both nodes.
                // That element becomes the chord, the joint node its end and the candidate node
                // its connection point.
                INode chordEndNode = null;
                INode connectNode = null;
                IShapeElement chordElement = null;

                //Find the node that connects between the chord and the connection, along with the elements they carry
                for (int i = 0; i <= chordElements.Count - 1; i++)
                {
                    if (connectNode != null) break;
                    if (isElementsAlreadyChecked[i]) continue;
                    for (int j = 0; j < chordElements[i].CornerNodesCount; j++)
                    {
                        for (int k = 0; k < JointNodes.Count; k++)
                        {
                            if (connectNode != null) break;
                            int jointNodeId = JointNodes.ElementAt(k);
                            // A node identical to the joint node cannot define a direction, so it
                            // is skipped.
                            if (chordElements[i].NodesIDs[j] == jointNodeId) continue;

                            // Elements at the candidate node and at the joint node, restricted to
                            // this connection; exactly one means a single element spans the two
                            // nodes.
                            List<int> connectedElements = ElementIDs.Intersect(model.ElementsInNode[chordElements[i].NodesIDs[j]].Intersect(model.ElementsInNode[jointNodeId])).ToList();
                            if (connectedElements.Count != 1) continue;
                            chordEndNode = model.Nodes.GetById(jointNodeId);
                            connectNode = chordElements[i].Nodes[j];
                            // endOffset always belongs to connectNode and startOffset to the joint
                            // node. A match on the first node (j is 0) pairs connectNode with
                            // EndAOffset; otherwise it gets EndBOffset.
                            if (j == 0)
                            {
                                startOffset = chordElements[i].EndBOffset;
                                endOffset = chordElements[i].EndAOffset;
                            }
                            else
                            {
                                startOffset = chordElements[i].EndAOffset;
                                endOffset = chordElements[i].EndBOffset;
                            }

                            // The break leaves only the joint-node loop; the connectNode checks
                            // stop the remaining node and candidate loops.
                            isElementsAlreadyChecked[i] = true;
                            chordElement = model.Elements.GetById(connectedElements[0]) as IShapeElement;
                            break;
                        }
                    }
                }

                // No unchecked candidate gave a chord element, so this pass is spent and the next
                // one repeats the search.
                if (chordElement == null)
                {
                    //There is no element connected to a joint node so it is impossible to find the chord.
                    counter++;
                    continue;
                }
                //All the elements in the connection except the chord elements
                List<IShapeElement> braceElementCandidates = new List<IShapeElement>();

                // Every element other than the chord element becomes a brace candidate, and its
                // angle to the chord axis goes into the same position of braceAnglesWithXAxis.
                for (int i = 0; i <= allElements.Count - 1; i++)
                {
                    if (allElements[i].Id == chordElement.Id) continue;
                    // connectNode is set whenever chordElement is, so this test passes for each
                    // candidate and the angle list stays aligned with braceElementCandidates.
                    if (connectNode != null)
                    {
                        // Chord axis from the offset connection point to the offset joint node;
                        // GetXAxisWithOffset supplies the candidate's own axis for the angle in
                        // degrees.
                        double[] chordVector = {chordEndNode.X + startOffset[0] - (connectNode.X + endOffset[0]),chordEndNode.Y + startOffset[1] - (connectNode.Y + endOffset[1]), chordEndNode.Z + startOffset[2] - (connectNode.Z + endOffset[2])};
                        double[] braceVector = allElements[i].GetXAxisWithOffset();
                        braceAnglesWithXAxis.Add(Vector.AngleBetweenVectorsInDegrees(chordVector, braceVector));
                    }
                    braceElementCandidates.Add(allElements[i]);
                }

                // Results of an earlier pass are dropped, so only the final pass's chord and
                // braces are kept.
                braceCandidates.Clear();
                anglesWithChord.Clear();
                chordWithBrace.Clear();

                chordWithBrace.Add(chordElement);
                //This loop organizes the braces. It separates the braces parallel to the chords and braces perpendicular to the chords,
                //while preferring the braces with a larger angle towards the chord.
                for (int i = 0; i <= braceAnglesWithXAxis.Count - 1; i++)
                {
                    // With chordMaximumAngle 30, a candidate at 45 or 135 degrees is a brace,
                    // while one at 10 or 175 degrees is near-collinear. A near-collinear candidate
                    // joins the chord if its tube section matches the chord element, or on the
                    // final pass whatever its section.
                    if (braceAnglesWithXAxis[i] > chordMaximumAngle & braceAnglesWithXAxis[i] < 180 - chordMaximumAngle)
                    {
                        braceCandidates.Add(braceElementCandidates[i]);
                        anglesWithChord.Add(braceAnglesWithXAxis[i]);
                    }
                    else if (AreSameParameters(chordElement.Property, braceElementCandidates[i].Property)) chordWithBrace.Add(braceElementCandidates[i]);
                    else if (counter + 1 == chordElements.Count) chordWithBrace.Add(braceElementCandidates[i]);
                }

                //Checking if all the joint nodes enter the chord, if those aren't the case the chord is defined again.
                IEnumerable<int> cornerNodes = model.GetCornerNodesByElements(chordWithBrace.Select(t => t.Id));
                // If the chord elements' corner nodes do not include every joint node, the chord
                // falls back to the single chord element. With one entry left, the loop goes on to
                // the next candidate.
                if (cornerNodes.Intersect(JointNodes).ToList().Count != JointNodes.Count)
                {
                    chordWithBrace.Clear();
                    chordWithBrace.Add(chordElement);
                }
                counter++;
            }


            // Brace objects are created only from the last pass's candidates, each carrying the
            // angle to the chord axis measured above.
            List<Brace.Brace> braces1 = new List<Brace.Brace>();
            for (int i = 0; i <= braceCandidates.Count - 1; i++)
            {
                braces1.Add(new Brace.Brace(braceCandidates[i], anglesWithChord[i], this));
            }
            // Chord has to be set before SplitBraces and AnalyzeBraces, which read Chord.Elements
            // and Chord.ElementsIDs.
            this.Chord = new Chord.Chord(chordWithBrace);
            SplitBraces(model, braces1);
            // The backing fields are passed by ref because AnalyzeBraces sorts the list it
            // receives and assigns the result back.
            AnalyzeBraces(model, ref _upperBraces);
            AnalyzeBraces(model, ref _lowerBraces);

            // A can is only looked for when calculateCan is set and the chord has more than one
            // element; otherwise the chord's parameters are computed once as it stands.
            if (calculateCan & chordWithBrace.Count > 1)
            {
                CalculateCan(model, chordMaximumAngle);
            }
            else
            {
                this.Chord.CalculateParameters(model);
            }
        }

        //Checks are done to check if the connection has a can/cone <see cref="AddExtraElementsToChord"/>.
        //If there is no can it just calculates the chord parameters
        //If there is a can it searches for all the connecting elements, calculate their intersection point with the
        //original chord, re-calculate the chord parameters, and then main the can elements to the chord
        private void CalculateCan(IModel model, double chordMaximumAngle)
        {

            // calc becomes true when any upper or lower brace meets IsDifferentJointProperties of
            // the chord; in that case the chord is left as found.
            bool calc = false;
            for (int i = 0; i <= UpperBraces.Count - 1; i++)
            {
                if (!this.Chord.IsDifferentJointProperties(model, UpperBraces[i].Element)) continue;
                calc = true;
                break;
            }
            if (!calc)
            {
                for (int i = 0; i <= LowerBraces.Count - 1; i++)
                {
                    if (!this.Chord.IsDifferentJointProperties(model, LowerBraces[i].Element)) continue;
                    calc = true;
                    break;
                }
            }

            // Chord parameters are computed before extending because AddExtraElementsToChord reads
            // Chord.Diameter and Chord.Radius. After extension they are computed again for the
            // grown chord.
            this.Chord.CalculateParameters(model);
            if (calc) return;

            AddExtraElementsToChord(model, chordMaximumAngle);
            this.Chord.CalculateParameters(model);
        }


        //Go over all the elements connected to the chord, find the elements with the largest diameter that are different from the chord (cone),
        private void AddExtraElementsToChord(IModel model, double chordMaximumAngle)
        {
            try
            {
                // Captured before extension so the 1.25 times diameter limit in GetChordStartNode
                // and GetChordEndNode uses the original chord.
                double chordDiameter = this.Chord.Diameter;

                // Working copies: the start and end searches append to these lists, and the chord
                // and connection only take them over at the end when a can was found.
                var chordElements = new List<IShapeElement>();
                for (int i = 0; i <= this.Chord.Elements.Count - 1; i++)
                {
                    chordElements.Add(this.Chord.Elements[i]);
                }

                List<int> allElemenstIDs = new List<int>();
                for (int i = 0; i <= ElementIDs.Count - 1; i++)
                {
                    allElemenstIDs.Add(ElementIDs[i]);
                }

                List<int> chordElemtnsIDs = new List<int>();
                for (int i = 0; i <= this.Chord.ElementsIDs.Count - 1; i++)
                {
                    chordElemtnsIDs.Add(this.Chord.ElementsIDs[i]);
                }



                var braceIntersecPoints = new List<double[]>();

                int chordStartId = 0;
                int chordEndId = 0;
                // Fills the IDs of the two chord end nodes by ref; both start at 0 before the
                // call.
                CalculateStartEndId(model, chordElements, ref chordStartId, ref chordEndId);

                INode startNode = model.Nodes.GetById(chordStartId);
                INode endNode = model.Nodes.GetById(chordEndId);


                var allbraceElements = new List<int>();
                List<Brace.Brace> braces = Braces();
                for (int i = 0; i <= braces.Count - 1; i++)
                {
                    allbraceElements.Add(braces[i].ElementId);

                    double[] startOffset = new double[3];
                    double[] endOffset = new double[3];
                    // Offsets for the current chord end nodes; they are computed again for each
                    // brace but depend only on the chord.
                    CalculateStartEndChordOffsets(model, ref startOffset, ref endOffset, chordStartId, chordEndId, this.Chord.ElementsIDs);

                    double[] pointOfIntersection = null;
                    // Meeting point of the brace axis and the chord axis, both taken from offset
                    // node positions. When the lines do not meet, the result stays null and the
                    // closest points are used instead.
                    CFunctionsCurvesAndPoints.LineLineIntersection(ref pointOfIntersection, braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), startNode.GetXyzOffset(startOffset), endNode.GetXyzOffset(endOffset));
                    if (pointOfIntersection == null)//connection is without can
                    {
                        double[] clstPnt1 = null;
                        double[] clstPnt2 = null;
                        CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref clstPnt1, ref clstPnt2, braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), startNode.GetXyzOffset(startOffset), endNode.GetXyzOffset(endOffset));
                        //check if cross section line from end node A are not closer to the chord
                        List<int> chordCornerNodes = model.GetCornerNodesByElements(this.Chord.ElementsIDs).ToList();
                        // If the brace's first node is not a chord corner node, the second closest
                        // point is taken; otherwise the first.
                        pointOfIntersection = chordCornerNodes.IndexOf(braces[i].Element.Nodes[0].Id) == -1 ? clstPnt2 : clstPnt1;
                    }
                    // A missing point is replaced by the origin so that entry i still lines up
                    // with braces[i].
                    braceIntersecPoints.Add(pointOfIntersection ?? new double[3]);
                }

                bool foundStartNode = false;
                bool foundEndNode = false;

                // Extends both ends until each reports that it has stopped. End IDs are recomputed
                // every pass because added elements move the chord ends, and a side that has
                // stopped is not asked again.
                while (!(foundStartNode & foundEndNode))
                {
                    chordStartId = 0;
                    chordEndId = 0;
                    CalculateStartEndId(model, chordElements, ref chordStartId, ref chordEndId);
                    startNode = model.Nodes.GetById(chordStartId);
                    endNode = model.Nodes.GetById(chordEndId);
                    if (!foundStartNode)
                    {
                        foundStartNode = GetChordStartNode(model, chordMaximumAngle, chordStartId, 
                            chordElements, allbraceElements, foundStartNode, allElemenstIDs, chordElemtnsIDs, startNode, 
                            braceIntersecPoints, braces, chordDiameter);
                    }

                    if (!foundEndNode)
                    {
                        // The literal false matches foundEndNode, since this call only happens
                        // while it is false.
                        foundEndNode = GetChordEndNode(model, chordMaximumAngle, chordEndId, chordElements, allbraceElements, 
                            false, allElemenstIDs, chordElemtnsIDs, endNode, braceIntersecPoints, braces, chordDiameter);
                    }

                    if (foundStartNode && foundEndNode) break;
                }


                // The grown lists are applied only when a can was detected. An added element may
                // already be listed in the connection, so Distinct removes repeats.
                if (this.Chord.IsCan)
                {
                    this.Chord.UpdateChordElements(chordElements.Distinct().ToList());
                    _elementIds = allElemenstIDs.Distinct().ToList();
                    this.Chord.CalculateParameters(model);
                    // Effective lengths use the meeting points gathered before extension together
                    // with the can end node IDs held by Chord.
                    CalculateBracesEffectiveLengths(model, braceIntersecPoints);
                }

                // Runs whether or not a can was found.
                UpdateConnectionElementsIds();
            }
            catch (Exception exception)
            {
                // Failures are logged and shown but not rethrown, so CalculateCan goes on to
                // recompute the chord parameters. The message wording depends on whether IsCan was
                // already set.
                Logger.Log(exception);
                if (this.Chord.IsCan)
                {
                    Msg.Errors("Can calculations. Connection Id: " + Id + Environment.NewLine + exception.Message, true);
                }
                else
                {
                    Msg.Errors("Check on can calculations. Connection Id: " + Id + Environment.NewLine + exception.Message, true);
                }
            }
        }

        /// <summary>
        /// Looks one step past the chord's end node and returns true once the chord must stop
        /// growing at that end. New elements are reported by appending them to the elements,
        /// connectionElemtnsIDs and chordElemtnsIDs lists. A false result asks the caller to look
        /// again from the updated end.
        /// </summary>
        private bool GetChordEndNode(IModel model, double chordMaximumAngle, int endNodeId, List<IShapeElement> elements, List<int> allbraceElements,
            bool foundEndNode, List<int> connectionElemtnsIDs, List<int> chordElemtnsIDs, INode endNode, List<double[]> pointsOfIntersectionOfBraces, List<Brace.Brace> allBraces,
            double chordDiameter)
        {
            // Candidates are the elements at the end node that are neither chord elements so far
            // nor braces.
            List<IShapeElement> intersectionOftheEndNodeElements =
                model.GetShapedElements(model.ElementsInNode[endNodeId].Except(elements.Select(t => t.Id)).Except(allbraceElements).ToList());

            // Keeps only beam and bar elements, walking backwards so RemoveAt does not shift
            // entries still to be visited.
            for (int i = intersectionOftheEndNodeElements.Count - 1; i >= 0; i -= 1)
            {
                // An element without a property is removed and the loop moves on.
                if (intersectionOftheEndNodeElements[i].Property == null) { intersectionOftheEndNodeElements.RemoveAt(i); continue; }
                if (intersectionOftheEndNodeElements[i].Property.Type != FemPropertyType.Beam &
                        intersectionOftheEndNodeElements[i].Property.Type != FemPropertyType.Bar)
                {
                    intersectionOftheEndNodeElements.RemoveAt(i);
                }
            }

            // Nothing to extend into, so this end is done, though the checks below still run.
            if (intersectionOftheEndNodeElements.Count == 0) foundEndNode = true;

            IEnumerable<int> intersectionNodesIds = intersectionOftheEndNodeElements.Select(e => e.Id);
            // Reference element: the chord element at this node, excluding braces and candidates;
            // its first entry is taken as the current chord end.
            IReadOnlyList<IElement> nextEndNodeElem = model.Elements.GetEntities(model.ElementsInNode[endNodeId].Intersect(elements.Select(e => e.Id)).
                Except(allbraceElements).Except(intersectionNodesIds).ToList());

            // A reference that is not a shape element ends the search at this side.
            if (!(nextEndNodeElem[0] is IShapeElement nextChordElem)) return true;

            if (intersectionOftheEndNodeElements.Count == 1)
            {
                IShapeElement currentElem = intersectionOftheEndNodeElements[0];

                if (currentElem == null) return true;

                // Near-collinear means within chordMaximumAngle of parallel or antiparallel; with
                // 30, angles up to 30 or from 150 qualify.
                var angle = Vector.AngleBetweenVectorsInDegrees(nextChordElem.GetXAxis(), currentElem.GetXAxis());

                if (angle <= chordMaximumAngle | angle >= (180 - chordMaximumAngle))
                {
                    // A different section may start a can. thickness1 is the current chord wall
                    // and thickness2 the candidate's, both rounded to 6 decimals. A thinner chord
                    // wall stops here. Otherwise a candidate of equal or smaller radius joins and
                    // marks the chord a can, and a larger one stops. Chord 100/12 against
                    // candidate 100/10 joins; chord 100/10 against 100/12 stops.
                    if (!AreSameParameters(intersectionOftheEndNodeElements[0].Property, nextEndNodeElem[0].Property))
                    {
                        var nextChordElemtProp = intersectionOftheEndNodeElements[0].Property;
                        var currentElemtProp = nextEndNodeElem[0].Property as IShapedProperty;
                        // Missing shape data on either side ends the search at this end. If either
                        // section is not a circular tube, the branch below is skipped and the flag
                        // is returned unchanged.
                        if (nextChordElemtProp?.ShapeA == null || currentElemtProp?.ShapeA == null)
                        {
                            return true;
                        }

                        if (nextChordElemtProp.ShapeA is FemShapeCircularTubeBase nextChordElemtShapeA && currentElemtProp.ShapeA is FemShapeCircularTubeBase currentElemtShapeA)
                        {
                            var thickness1 = Math.Round(currentElemtShapeA.Thickness, 6);
                            var thickness2 = Math.Round(nextChordElemtShapeA.Thickness, 6);
                            if (thickness1 < thickness2)
                            {
                                foundEndNode = true;
                            }
                            else
                            {
                                if (nextChordElemtShapeA.Radius <= currentElemtShapeA.Radius)
                                {
                                    elements.Add(intersectionOftheEndNodeElements[0]);
                                    connectionElemtnsIDs.Add(intersectionOftheEndNodeElements[0].Id);
                                    chordElemtnsIDs.Add(intersectionOftheEndNodeElements[0].Id);
                                    this.Chord.IsCan = true;
                                    foundEndNode = true;
                                }
                                else
                                {
                                    foundEndNode = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same section: the search point moves to the candidate's far corner node,
                        // when it has exactly one, to measure how far the braces are from a chord
                        // that would end there.
                        int[] restOfEndnodes = intersectionOftheEndNodeElements[0].GetCornerNodesIds().Except(new[] {endNode.Id}).ToArray();
                        if (restOfEndnodes.Length == 1)
                        {
                            endNode = model.Nodes.GetById(restOfEndnodes[0]);
                        }

                        //cut up the chord
                        List<double> distancesCuttingPointTOEndZone = new List<double>();
                        for (int i = 0; i <= pointsOfIntersectionOfBraces.Count - 1; i++)
                        {
                            // Distance from each brace's meeting point to the new end, then
                            // corrected by the chord radius over the tangent of the angle between
                            // the brace and the chord.
                            distancesCuttingPointTOEndZone.Add(Vector.Length(pointsOfIntersectionOfBraces[i], endNode.Xyz));

                            double[] chordVector = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], endNode.Xyz);
                            INode braceCornerNode = model.Nodes.GetById(allBraces[i].EndNodeId);
                            double[] braceVector = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], braceCornerNode.GetXyzOffset(allBraces[i].EndNodeOffset));
                            double intersectionAngle = Vector.AngleBetweenVectors(chordVector, braceVector);//radians
                            // Obtuse angles add the correction; acute ones subtract it unless that
                            // would go below zero, in which case the raw distance stays. Radius
                            // 100 at 60 degrees gives a correction of 57.7, so a raw 300 becomes
                            // 242.3; at 120 degrees it becomes 357.7.
                            if (intersectionAngle > (Math.PI / 2.0))
                            {
                                double bc = Math.Abs(this.Chord.Radius / Math.Tan(Math.PI - intersectionAngle));
                                distancesCuttingPointTOEndZone[i] = Math.Abs(distancesCuttingPointTOEndZone[i] + bc);
                            }
                            else //less than or equal to 90degrees
                            {
                                double bc = Math.Abs(this.Chord.Radius / Math.Tan(intersectionAngle));
                                if (distancesCuttingPointTOEndZone[i] < bc)
                                {
                                    //means that it will fix it later
                                }
                                else distancesCuttingPointTOEndZone[i] = Math.Abs(distancesCuttingPointTOEndZone[i] - bc);
                            }
                        }

                        // With no braces there is nothing to measure, and the current flag is
                        // returned without adding the candidate.
                        if (distancesCuttingPointTOEndZone.Count <= 0) return foundEndNode;


                        double minDistance = distancesCuttingPointTOEndZone.Min();
                        // The candidate is added unless every brace is more than 1.25 chord
                        // diameters away. Diameter 200 gives a limit of 250. The 242.3 case adds
                        // the element and leaves the flag false so the caller extends again, while
                        // 357.7 alone stops.
                        if (minDistance > 1.25 * chordDiameter)
                        {
                            foundEndNode = true;
                        }
                        else
                        {
                            elements.Add(intersectionOftheEndNodeElements[0]);
                            connectionElemtnsIDs.Add(intersectionOftheEndNodeElements[0].Id);
                            chordElemtnsIDs.Add(intersectionOftheEndNodeElements[0].Id);
                        }
                    }
                }
                else
                {
                    // A candidate that turns off the chord axis ends this side.
                    foundEndNode = true;
                }
            }
            else
            {
                // Several candidates: each one with the reference's section and within the angle
                // limit is added. If none is added, this side is done.
                int flag = 0;
                for (int i = 0; i <= intersectionOftheEndNodeElements.Count - 1; i++)
                {
                    if (!AreSameParameters(nextEndNodeElem[0].Property, intersectionOftheEndNodeElements[i].Property)) continue;

                    IShapeElement curElem = intersectionOftheEndNodeElements[i];
                    if (curElem == null) continue;

                    var angle = Vector.AngleBetweenVectorsInDegrees(nextChordElem.GetXAxis(), curElem.GetXAxis());

                    if (!(angle <= chordMaximumAngle | angle >= (180 - chordMaximumAngle))) continue;

                    elements.Add(intersectionOftheEndNodeElements[i]);
                    connectionElemtnsIDs.Add(intersectionOftheEndNodeElements[i].Id);
                    chordElemtnsIDs.Add(intersectionOftheEndNodeElements[i].Id);
                    flag++;
                }

                if (flag == 0)
                {
                    foundEndNode = true;
                }

            }

            return foundEndNode;
        }

        /// <summary>
        /// Mirror of GetChordEndNode for the chord's start node, with the same rules and
        /// thresholds. It differs in that the brace and chord vectors are normalized before the
        /// angle is taken, and a null candidate in the several-candidate case returns true.
        /// </summary>
        private bool GetChordStartNode(IModel model, double chordMaximumAngle, int startNodeId, List<IShapeElement> elements, List<int> allbraceElements,
            bool foundStartNode, List<int> connectionElemtnsIDs, List<int> chordElemtnsIDs, INode startNode, List<double[]> pointsOfIntersectionOfBraces, List<Brace.Brace> allBraces,
            double chordDiameter)
        {
            List<IShapeElement> intersectionOfStartNodeElements =
                model.GetShapedElements(model.ElementsInNode[startNodeId].Except(elements.Select(t => t.Id)).Except(allbraceElements).ToList());

            for (int i = intersectionOfStartNodeElements.Count - 1; i >= 0; i -= 1)
            {
                if (intersectionOfStartNodeElements[i].Property == null) { intersectionOfStartNodeElements.RemoveAt(i); continue; }
                if (intersectionOfStartNodeElements[i].Property.Type != FemPropertyType.Beam &
                        intersectionOfStartNodeElements[i].Property.Type != FemPropertyType.Bar)
                {
                    intersectionOfStartNodeElements.RemoveAt(i);
                }
            }

            if (intersectionOfStartNodeElements.Count == 0) foundStartNode = true;

            IEnumerable<int> intersectionNodesIds = intersectionOfStartNodeElements.Select(e => e.Id);
            IReadOnlyList<IElement> nextStartNodeElemss = model.Elements.GetEntities(model.ElementsInNode[startNodeId].Intersect(elements.Select(e => e.Id)).
                Except(allbraceElements).Except(intersectionNodesIds).ToList());

            // As at the end node, a reference that is not a shape element stops this side.
            if (!(nextStartNodeElemss[0] is IShapeElement nextChordElem)) return true;

            if (intersectionOfStartNodeElements.Count == 1)
            {
                IShapeElement currentElem = intersectionOfStartNodeElements[0];

                if (currentElem == null) return true;

                var angle = Vector.AngleBetweenVectorsInDegrees(nextChordElem.GetXAxis(), currentElem.GetXAxis());

                if (angle <= chordMaximumAngle | angle >= (180 - chordMaximumAngle))
                {
                    if (!AreSameParameters(intersectionOfStartNodeElements[0].Property, nextStartNodeElemss[0].Property))
                    {
                        var nextChordElemtProp = intersectionOfStartNodeElements[0].Property;
                        var currentElemtProp = nextStartNodeElemss[0].Property as IShapedProperty;
                        if (nextChordElemtProp?.ShapeA == null || currentElemtProp?.ShapeA == null)
                        {
                            return true;
                        }

                        if (nextChordElemtProp.ShapeA is FemShapeCircularTubeBase nextChordElemtShapeA && currentElemtProp.ShapeA is FemShapeCircularTubeBase currentElemtShapeA)
                        {
                            double thickness1 = Math.Round(currentElemtShapeA.Thickness, 6);
                            double thickness2 = Math.Round(nextChordElemtShapeA.Thickness, 6);
                            if (thickness1 < thickness2)
                            {
                                foundStartNode = true;
                            }
                            else
                            {
                                // A candidate radius no larger than the chord's, with a chord wall
                                // at least as thick, makes the candidate join and the chord become
                                // a can.
                                if (nextChordElemtShapeA.Radius <= currentElemtShapeA.Radius)
                                {
                                    elements.Add(intersectionOfStartNodeElements[0]);
                                    connectionElemtnsIDs.Add(intersectionOfStartNodeElements[0].Id);
                                    chordElemtnsIDs.Add(intersectionOfStartNodeElements[0].Id);
                                    this.Chord.IsCan = true;
                                    foundStartNode = true;
                                }
                                else
                                {
                                    foundStartNode = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The search point moves to the far node so distances are measured from
                        // where the extended chord would start.
                        int[] restOfStartnodes = intersectionOfStartNodeElements[0].GetCornerNodesIds().Except(new[] {startNode.Id}).ToArray();
                        if (restOfStartnodes.Length == 1)
                        {
                            startNode = model.Nodes.GetById(restOfStartnodes[0]);
                        }

                        List<double> distancesCuttingPointTOEndZone = new List<double>();
                        for (int i = 0; i <= pointsOfIntersectionOfBraces.Count - 1; i++)
                        {
                            distancesCuttingPointTOEndZone.Add(Vector.Length(pointsOfIntersectionOfBraces[i], startNode.Xyz));

                            double[] vectorChord = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], startNode.Xyz);
                            INode braceEndNode = model.Nodes.GetById(allBraces[i].EndNodeId);
                            double[] vectorBrace = Vector.GetVectorOfTwoPoints(pointsOfIntersectionOfBraces[i], braceEndNode.GetXyzOffset(allBraces[i].EndNodeOffset));

                            // Normalizing leaves the angle unchanged; the obtuse and acute
                            // corrections follow the same rule as at the end node.
                            Vector.NormalizeVector(ref vectorChord);
                            Vector.NormalizeVector(ref vectorBrace);

                            double angInterection = Vector.AngleBetweenVectors(vectorChord, vectorBrace);//radians
                            if (angInterection > (Math.PI / 2))
                            {
                                double bc = Math.Abs(this.Chord.Radius / Math.Tan(Math.PI - angInterection));
                                distancesCuttingPointTOEndZone[i] = Math.Abs(distancesCuttingPointTOEndZone[i] + bc);
                            }
                            else //less than or equal to 90qdegrees
                            {
                                double bc = Math.Abs(this.Chord.Radius / Math.Tan(angInterection));
                                if (distancesCuttingPointTOEndZone[i] < bc)
                                {//means that it will fix it later
                                }
                                else distancesCuttingPointTOEndZone[i] = Math.Abs(distancesCuttingPointTOEndZone[i] - bc);
                            }
                        }

                        if (distancesCuttingPointTOEndZone.Count > 0)
                        {
                            double minDistance = distancesCuttingPointTOEndZone.Min();
                            // Same 1.25 diameter limit as the end side: if the nearest brace is
                            // farther, this side stops; otherwise the candidate joins and the
                            // caller looks again.
                            if (minDistance > 1.25 * chordDiameter)
                            {
                                foundStartNode = true;
                            }
                            else
                            {
                                elements.Add(intersectionOfStartNodeElements[0]);
                                connectionElemtnsIDs.Add(intersectionOfStartNodeElements[0].Id);
                                chordElemtnsIDs.Add(intersectionOfStartNodeElements[0].Id);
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
                int flag = 0;
                for (int i = 0; i <= intersectionOfStartNodeElements.Count - 1; i++)
                {
                    if (!AreSameParameters(nextStartNodeElemss[0].Property, intersectionOfStartNodeElements[i].Property)) continue;
                    IShapeElement curElem = intersectionOfStartNodeElements[i];
                    // A null candidate here ends the start side outright.
                    if (curElem == null) return true;

                    var angle = Vector.AngleBetweenVectorsInDegrees(nextChordElem.GetXAxis(), curElem.GetXAxis());

                    if (!(angle <= chordMaximumAngle | angle >= (180 - chordMaximumAngle))) continue;

                    elements.Add(intersectionOfStartNodeElements[i]);
                    connectionElemtnsIDs.Add(intersectionOfStartNodeElements[i].Id);
                    chordElemtnsIDs.Add(intersectionOfStartNodeElements[i].Id);
                    flag++;
                }

                if (flag == 0)
                {
                    foundStartNode = true;
                }

            }

            return foundStartNode;
        }

        /// <summary>
        /// Sets each brace's EffectiveLength from its meeting point on the chord and the can end
        /// nodes. Entry i of the points must belong to entry i of Braces(), which holds because the
        /// points were built from Braces() in the same order.
        /// </summary>
        private void CalculateBracesEffectiveLengths(IModel model, List<double[]> pointsOfBracesIntersections)
        {
            List<Brace.Brace> upperBraces = Braces();
            INode startNode = model.Nodes.GetById(this.Chord.CanStartNodeId);
            INode endNode = model.Nodes.GetById(this.Chord.CanEndNodeId);
            for (int i = 0; i <= pointsOfBracesIntersections.Count - 1; i++)
            {
                double[] startOffset = new double[3];
                double[] endOffset = new double[3];
                // Offsets are taken for the can's own end nodes and elements rather than for the
                // whole chord.
                CalculateStartEndChordOffsets(model, ref startOffset, ref endOffset, this.Chord.CanStartNodeId, this.Chord.CanEndNodeId, this.Chord.GetCanElementsIDs());

                // sideAC and sideBC are the distances from the meeting point to the offset can
                // start and can end.
                double sideAC = Vector.Length(pointsOfBracesIntersections[i], startNode.GetXyzOffset(startOffset));
                double sideBC = Vector.Length(pointsOfBracesIntersections[i], endNode.GetXyzOffset(endOffset));

                double[] vectorBC = Vector.GetVectorOfTwoPoints(endNode.GetXyzOffset(endOffset), pointsOfBracesIntersections[i]);
                double[] vectorAC = Vector.GetVectorOfTwoPoints(startNode.GetXyzOffset(startOffset), pointsOfBracesIntersections[i]);

                INode braceNode = model.Nodes.GetById(upperBraces[i].EndNodeId);
                double[] braceOffset = upperBraces[i].EndNodeOffset;
                double[] vectorBrace = Vector.GetVectorOfTwoPoints(braceNode.GetXyzOffset(braceOffset), pointsOfBracesIntersections[i]);

                // Angles in radians between the brace direction and the directions from each can
                // end, all pointing at the meeting point.
                double canWithBraceAngle = Vector.AngleBetweenVectors(vectorAC, vectorBrace);
                double canWithBraceIntersectionlAngle = Vector.AngleBetweenVectors(vectorBC, vectorBrace);
                // When just one angle is undefined, it is taken as the supplement of the other; if
                // both are undefined, both become a right angle below.
                if ((double.IsNaN(canWithBraceAngle) | double.IsInfinity(canWithBraceAngle)) & !(double.IsNaN(canWithBraceIntersectionlAngle) | double.IsInfinity(canWithBraceIntersectionlAngle)))
                {
                    canWithBraceAngle = Math.PI - canWithBraceIntersectionlAngle;
                }
                else if ((double.IsNaN(canWithBraceIntersectionlAngle) | double.IsInfinity(canWithBraceIntersectionlAngle)) & !(double.IsNaN(canWithBraceAngle) | double.IsInfinity(canWithBraceAngle)))
                {
                    canWithBraceIntersectionlAngle = Math.PI - canWithBraceAngle;
                }

                if (double.IsNaN(canWithBraceAngle)) canWithBraceAngle = Math.PI / 2;
                if (double.IsInfinity(canWithBraceAngle)) canWithBraceAngle = Math.PI / 2;
                if (double.IsNaN(canWithBraceIntersectionlAngle)) canWithBraceIntersectionlAngle = Math.PI / 2;
                if (double.IsInfinity(canWithBraceIntersectionlAngle)) canWithBraceIntersectionlAngle = Math.PI / 2;

                double bc1;
                double bc2;
                // bc1 and bc2 are twice the distance to each can end, corrected by the chord
                // radius over the tangent of the angle. Both acute at 60 degrees with sides 500
                // and 800 and radius 100: the correction is 57.735, bc1 = 884.53 and bc2 =
                // 1484.53.
                if ((canWithBraceAngle > Math.PI / 2) && (canWithBraceIntersectionlAngle > Math.PI / 2))
                {
                    bc1 = 2 * (sideAC + this.Chord.Radius / Math.Tan(canWithBraceAngle));
                    bc2 = 2 * (sideBC + this.Chord.Radius / Math.Tan(canWithBraceIntersectionlAngle));
                }
                else if ((canWithBraceAngle < Math.PI / 2) && (canWithBraceIntersectionlAngle < Math.PI / 2))
                {
                    bc1 = 2 * (sideAC - this.Chord.Radius / Math.Tan(canWithBraceAngle));
                    bc2 = 2 * (sideBC - this.Chord.Radius / Math.Tan(canWithBraceIntersectionlAngle));
                }
                else
                {
                    // Mixed case: an obtuse angle adds the correction computed with its
                    // supplement, and an acute one subtracts it.
                    if (canWithBraceAngle > Math.PI / 2)
                    {
                        bc1 = 2 * (sideAC + this.Chord.Radius / Math.Tan(Math.PI - canWithBraceAngle));
                    }
                    else
                    {
                        bc1 = 2 * (sideAC - this.Chord.Radius / Math.Tan(canWithBraceAngle));
                    }

                    if (canWithBraceIntersectionlAngle > Math.PI / 2)
                    {
                        bc2 = 2 * (sideBC + this.Chord.Radius / Math.Tan(Math.PI - canWithBraceIntersectionlAngle));
                    }
                    else
                    {
                        bc2 = 2 * (sideBC - this.Chord.Radius / Math.Tan(canWithBraceIntersectionlAngle));
                    }
                }

              
                // The shorter of the two, rounded to 6 decimals; 884.53 in the example above.
                upperBraces[i].EffectiveLength = Math.Round(Math.Min(bc1, bc2), 6);
            }
        }

        /// <summary>
        /// Check if the two properties have the same tube parameters.
        /// </summary>
        /// <param name="prop1">First property. </param>
        /// <param name="prop2">Second property. </param>
        /// <returns></returns>
        protected override bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            // Only circular tube sections can match: any other pairing, or a property without
            // ShapeA, returns false. Thickness and diameter are rounded to 6 decimals before
            // IsEqual, so values that differ only beyond that round together.
            IShapedProperty property1 = prop1 as IShapedProperty;
            IShapedProperty property2 = prop2 as IShapedProperty;
            if (property1?.ShapeA == null || property2?.ShapeA == null) return false;

            if (property1.ShapeA is FemShapeCircularTubeBase shapeA && property2.ShapeA is FemShapeCircularTubeBase shapeB)
            {
                double thickness1 = Math.Round(shapeA.Thickness, 6);
                double diameter1 = Math.Round(shapeA.Radius * 2, 6);
                double thickness2 = Math.Round(shapeB.Thickness, 6);
                double diameter2 = Math.Round(shapeB.Radius * 2, 6);

                return thickness1.IsEqual(thickness2) && diameter1.IsEqual(diameter2);
            }

            return false;

        }

        /// <summary>
        /// Splits the braces to upper and lower braces according to the chord.
        /// </summary>
        /// <param name="model">A Model of the file.</param>
        /// <param name="braces">braces list to be split into upper and lower.</param>
        private void SplitBraces(IModel model, List<Brace.Brace> braces)
        {
            // No braces: both side lists stay as they are.
            if (braces.Count == 0) return;

            // Distinct corner nodes of all chord elements. A brace node in this set is its chord
            // end; any other node is its outer end.
            List<int> chordKeyNodes = new List<int>();
            for (int i = 0; i <= this.Chord.Elements.Count - 1; i++)
            {
                chordKeyNodes.AddRange(this.Chord.Elements[i].GetCornerNodesIds());
            }

            chordKeyNodes = chordKeyNodes.Distinct().ToList();

            List<double[]> sideAChordOffsets = new List<double[]>();
            List<INode> sideAChordNodes = new List<INode>();
            List<double[]> sideBChordOffsets = new List<double[]>();
            List<INode> sideBChordNodes = new List<INode>();

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                for (int j = 0; j < braces[i].Element.CornerNodesCount; j++)
                {
                    // Off-chord nodes, each with the offset of that end of its brace, are the ones
                    // sorted into sides below.
                    if (!chordKeyNodes.Contains(braces[i].Element.NodesIDs[j]))
                    {
                        sideBChordNodes.Add(braces[i].Element.Nodes[j]);
                        sideBChordOffsets.Add(j == 0 ? braces[i].Element.EndAOffset : braces[i].Element.EndBOffset);
                    }
                    else
                    {
                        sideAChordNodes.Add(braces[i].Element.Nodes[j]);
                        sideAChordOffsets.Add(j == 0 ? braces[i].Element.EndAOffset : braces[i].Element.EndBOffset);
                    }
                }
            }

            // Without chord elements, or without any off-chord brace node, nothing is sorted and
            // no brace is added to either list.
            if (this.Chord.Elements.Count == 0) return;
            if (sideBChordNodes.Count == 0) return;

            int chordStartId = 0;
            int chordEndId = 0;
            // The chord end nodes and their offsets define the chord axis that the side test uses.
            CalculateStartEndId(model, model.GetShapedElements(this.Chord.ElementsIDs), ref chordStartId, ref chordEndId);

            INode chordStartNode = model.Nodes.GetById(chordStartId);
            INode chordEndNode = model.Nodes.GetById(chordEndId);

            //Offsets
            double[] chordStartNodeOffset = null;
            double[] chordEndNodeOffset = null;
            CalculateStartEndChordOffsets(model, ref chordStartNodeOffset, ref chordEndNodeOffset, chordStartId, chordEndId, this.Chord.ElementsIDs);

            List<INode> upperBracesElementsNodes = new List<INode>();
            List<INode> lowerBracesElementsNodes = new List<INode>();

            // The first off-chord node fixes the upper side; every other node is compared with it.
            upperBracesElementsNodes.Add(sideBChordNodes[0]);

            double[] chordVector = new[]
            {
                chordStartNode.X + chordStartNodeOffset[0] - (chordEndNode.X + chordEndNodeOffset[0]),
                chordStartNode.Y + chordStartNodeOffset[1] - (chordEndNode.Y + chordEndNodeOffset[1]),
                chordStartNode.Z + chordStartNodeOffset[2] - (chordEndNode.Z + chordEndNodeOffset[2])
            };
            double[] firstNodeVector = new[]
            {
                sideBChordNodes[0].X + sideBChordOffsets[0][0] - (chordStartNode.X + chordStartNodeOffset[0]),
                sideBChordNodes[0].Y + sideBChordOffsets[0][1] - (chordStartNode.Y + chordStartNodeOffset[1]),
                sideBChordNodes[0].Z + sideBChordOffsets[0][2] - (chordStartNode.Z + chordStartNodeOffset[2])
            };
            // A value from GetCrossProduct3D of the chord axis and the node's position relative to
            // the chord start; its sign shows which side of the chord the node is on.
            double crossProductLength1 = CFunctionsCurvesAndPoints.GetCrossProduct3D(chordVector, firstNodeVector);

            for (int i = 1; i <= sideBChordNodes.Count - 1; i++)
            {
                double[] otherNodesVector =
                {
                    sideBChordNodes[i].X + sideBChordOffsets[i][0] - (chordStartNode.X + chordStartNodeOffset[0]),
                    sideBChordNodes[i].Y + sideBChordOffsets[i][1] - (chordStartNode.Y + chordStartNodeOffset[1]),
                    sideBChordNodes[i].Z + sideBChordOffsets[i][2] - (chordStartNode.Z + chordStartNodeOffset[2])
                };
                double crossProductVector2 = CFunctionsCurvesAndPoints.GetCrossProduct3D(chordVector, otherNodesVector);

                // Both values within 1e-10 of zero count as upper. Otherwise a non-negative ratio
                // means the same sign as the reference. A zero reference with a nonzero value
                // divides to an infinity whose sign decides.
                if (((crossProductLength1.IsZero(1e-10)) &
                        crossProductVector2.IsZero(1e-10)))
                {
                    upperBracesElementsNodes.Add(sideBChordNodes[i]);
                }

                else if ((crossProductVector2 / crossProductLength1) >= 0)
                {
                    upperBracesElementsNodes.Add(sideBChordNodes[i]);
                }
                else
                {
                    lowerBracesElementsNodes.Add(sideBChordNodes[i]);
                }
            }

            // Repeated nodes are removed so a brace is not matched twice through the same node.
            if (upperBracesElementsNodes.Count > 0) upperBracesElementsNodes = upperBracesElementsNodes.Distinct().ToList();
            if (lowerBracesElementsNodes.Count > 0) lowerBracesElementsNodes = lowerBracesElementsNodes.Distinct().ToList();


            // A brace goes to the side of any of its corner nodes listed there.
            for (int i = 0; i <= braces.Count - 1; i++)
            {
                for (int j = 0; j <= upperBracesElementsNodes.Count - 1; j++)
                {
                    if (braces[i].Element.GetCornerNodesIds().Contains(upperBracesElementsNodes[j].Id))
                    {
                        UpperBraces.Add(braces[i]);
                    }
                }

                for (int j = 0; j <= lowerBracesElementsNodes.Count - 1; j++)
                {
                    if (braces[i].Element.GetCornerNodesIds().Contains(lowerBracesElementsNodes[j].Id))
                    {
                        LowerBraces.Add(braces[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Gives each brace in the list its angle to the chord and sorts the list by angle. The
        /// list is passed by ref because SortBracesByAngles may replace it.
        /// </summary>
        private void AnalyzeBraces(IModel model, ref List<Brace.Brace> braces)
        {
            List<int> chordKeyNodes = new List<int>();
            for (int i = 0; i <= this.Chord.Elements.Count - 1; i++)
            {
                chordKeyNodes.AddRange(this.Chord.Elements[i].GetCornerNodesIds());
            }

            chordKeyNodes = chordKeyNodes.Distinct().ToList();

            // Runs before the angle step, which reads each brace's EndNodeId and EndNodeOffset.
            CalculateBracesEndNode(model, braces, chordKeyNodes);

            int startElementId = 0;
            int endElementId = 0;
            CalculateStartEndId(model, model.GetShapedElements(this.Chord.ElementsIDs), ref startElementId, ref endElementId);
            // A chord end ID left at 0 means the ends were not found; the braces then keep their
            // current angles and are not sorted.
            if (startElementId == 0 | endElementId == 0) return;

            INode chordStartNode = model.Nodes.GetById(startElementId);
            double[] chordStartOffset = null;

            INode chordEndNode = model.Nodes.GetById(endElementId);
            double[] chordEndOffset = null;
            CalculateStartEndChordOffsets(model, ref chordStartOffset, ref chordEndOffset, chordStartNode.Id, chordEndNode.Id, this.Chord.ElementsIDs);

            var nodesList = new List<int>();

            // Walks the chord from its start node. Each step moves to the single unvisited chord
            // node reachable through a connection element at the current node, and a branch or
            // dead end stops the walk with the nodes visited so far.
            int currentNodeId = chordStartNode.Id;
            while (!(nodesList.Count == chordKeyNodes.Count))
            {
                nodesList.Add(currentNodeId);
                List<int> connectedElements = model.ElementsInNode[currentNodeId].Intersect(ElementIDs).ToList();
                List<int> nc = model.GetCornerNodesByElements(connectedElements).Intersect(chordKeyNodes).Except(nodesList).ToList();
                if (nc.Count == 1)
                    currentNodeId = nc[0];
                else
                {
                    //Something's wrong with one of the nodes, we are not sure if the algorithm is working correctly or try to set the diagonals
                    break;
                }

            }

            // Braces are visited in chord-walk order of their attachment nodes, and each brace is
            // given an angle once.
            bool[] isUsed = new bool[braces.Count];

            for (int i = 0; i <= nodesList.Count - 1; i++)
            {
                List<int> connectedElements = model.ElementsInNode[nodesList[i]].Intersect(ElementIDs).ToList();
                for (int j = 0; j <= braces.Count - 1; j++)
                {
                    if (isUsed[j]) continue;
                    if (!connectedElements.Contains(braces[j].Element.Id)) continue;

                    INode connectionNode = null;
                    double[] connectionNodeOffset = null;
                    // The brace's chord-side node; if several of its corner nodes lie on the
                    // chord, the last one found is used.
                    for (int k = 0; k < braces[j].Element.CornerNodesCount; k++)
                    {
                        if (!chordKeyNodes.Contains(braces[j].Element.NodesIDs[k])) continue;

                        connectionNode = braces[j].Element.Nodes[k];
                        connectionNodeOffset = k == 0 ? braces[j].Element.EndAOffset : braces[j].Element.EndBOffset;
                    }

                    INode braceNode = model.Nodes.GetById(braces[j].EndNodeId);
                    double[] braceNodeOffset = braces[j].EndNodeOffset;

                    // A brace with no far node or no chord-side node keeps its previous angle.
                    if (!(braceNode != null & connectionNode != null)) continue;
                    // Components go through decimal before the angle is taken. The chord axis
                    // points from end to start, and the brace vector from its far end to the
                    // chord.
                    decimal[] chordVector = { (decimal)(chordStartNode.X + chordStartOffset[0] - (chordEndNode.X + chordEndOffset[0])), (decimal)(chordStartNode.Y + chordStartOffset[1] - (chordEndNode.Y + chordEndOffset[1])), (decimal)(chordStartNode.Z + chordStartOffset[2] - (chordEndNode.Z + chordEndOffset[2])) };
                    decimal[] braceVector = { (decimal)(connectionNode.X + connectionNodeOffset[0] - (braceNode.X + braceNodeOffset[0])), (decimal)(connectionNode.Y + connectionNodeOffset[1] - (braceNode.Y + braceNodeOffset[1])), (decimal)(connectionNode.Z + connectionNodeOffset[2] - (braceNode.Z + braceNodeOffset[2])) };
                    braces[j].BraceAngle = (double)Vector.AngleBetweenVectorsInDegrees(chordVector, braceVector);
                    // BraceAngleOriginal keeps the unfolded angle, for example 130, while
                    // BraceAngle is folded below to 50.
                    braces[j].BraceAngleOriginal = (double)Vector.AngleBetweenVectorsInDegrees(chordVector, braceVector);
                    isUsed[j] = true;
                }

                
            }

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                // Folds angles above 90 degrees to their supplement, so angles up to 180 end at 90
                // or below before sorting.
                if (braces[i].BraceAngle > 90) braces[i].BraceAngle = 180 - braces[i].BraceAngle;
            }

            SortBracesByAngles(ref braces);
        }
        
        //Calculates the length of the ellipse arc of the overlapped brace.
        private double CalculateEllipsesLengthAndDrawGraph(Brace.Brace overlappedBrace)
        {
            // Approximates the length of the curve where a brace of radius a meets a chord of
            // radius r at angle alpha. For each degree from 1 to 180 around the brace, it takes
            // the arc position on the chord surface and the offset along the chord, then sums the
            // 179 straight segments between consecutive points.
            List<double[]> values = new List<double[]>();
            double r = this.Chord.Radius;
            double a = overlappedBrace.Radius;
            double alpha = overlappedBrace.BraceAngleInRadians;
            double length = 0.0;

            for (int i = 1; i <= 180; i++)
            {
                double x = a * Math.Sin(i * Math.PI / 180);
                // Asin needs x no larger than r; a brace wider than the chord gives NaN here,
                // which carries into the returned length.
                double alphaNew = Math.Asin(x / r);
                double y = (a * (1 - Math.Cos(i * Math.PI / 180)) / Math.Sin(alpha)) - (r * (1 - Math.Cos(alphaNew)) / Math.Tan(alpha));
                double arcLength = r * alphaNew;
                // The arc position is rounded to 4 decimals before the segment lengths are summed.
                values.Add(new[] { Math.Round(arcLength, 4), y });
            }

            for (int i = 0; i <= values.Count - 2; i++)
            {
                length += Math.Sqrt(Math.Pow(values[i][0] - values[(i + 1)][0], 2) + Math.Pow(values[i][1] - values[(i + 1)][1], 2));
            }

            return length;
        }

        /// <summary>
        /// The calculate overlapping process
        /// </summary>
        public override void CalculateOverlapping(IModel model, List<Brace.Brace> braces, bool isConstantOverlapping, bool useCicrularCalculations)
        {
            try
            {
                // Distinct chord corner nodes, handed to the gap calculation for each brace pair.
                List<int> chordMung1Nodes = new List<int>();
                for (int i = 0; i <= this.Chord.Elements.Count - 1; i++)
                {
                    chordMung1Nodes.AddRange(this.Chord.Elements[i].GetCornerNodesIds());
                }
                chordMung1Nodes = chordMung1Nodes.Distinct().ToList();

                List<int> nodeList = new List<int>();
                int currentNode = this.Chord.ChordStartNodeId;
                while (!(nodeList.Count == chordMung1Nodes.Count))
                {
                    nodeList.Add(currentNode);
                    List<int> connectedElements = model.ElementsInNode[currentNode].Intersect(ElementIDs).ToList();
                    List<int> nc = model.GetCornerNodesByElements(connectedElements).Intersect(chordMung1Nodes).Except(nodeList).ToList();
                    if (nc.Count == 1)
                        currentNode = nc[0];
                    else
                    {
                        //Something's wrong with one of the nodes, we are not sure if the algorithm is working correctly or try to set the diagonals
                        break;
                    }

                }

                // Overlap is a property of neighbouring braces, so fewer than two means nothing to
                // do.
                if (braces.Count < 2) return;

                // Pairs are neighbours in list order, braces[i] with braces[i + 1], which after
                // AnalyzeBraces is the order left by SortBracesByAngles.
                for (int i = 0; i <= braces.Count - 2; i++)
                {
                    // A negative gap means the pair overlaps by that amount; zero or more skips
                    // the pair.
                    double gap = GapsCalculator.CalculateGapBetweenBraces(model, braces[i], braces[i + 1],
                        chordMung1Nodes, this.Chord, JointNodes, ConnectionType);


                    // Folds every angle above 90 to its supplement before the pair is used.
                    for (int j = 0; j <= braces.Count - 1; j++)
                    {
                        if (braces[j].BraceAngle > 90) braces[j].BraceAngle = 180 - braces[j].BraceAngle;
                    }

                    if (gap >= 0) continue; //gap is larger than 0 cant be Overlapping

                    Brace.Brace selectedBrace = null;

                    // Under the constant overlap setting, a pair where exactly one brace is
                    // already flagged selects that brace. When both or neither are flagged, no
                    // brace is selected.
                    if (isConstantOverlapping)
                    {
                        if (braces[i].IsOverlapping != braces[i + 1].IsOverlapping)
                        {
                            if (braces[i].IsOverlapping)
                            {
                                selectedBrace = braces[i];
                            }
                            else if (braces[i + 1].IsOverlapping)
                            {
                                selectedBrace = braces[i + 1];
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    // No selection under the constant setting: only Q and Ov of the two braces are
                    // set, and no brace flag or L value changes.
                    if ((selectedBrace == null) & isConstantOverlapping)
                    {
                        CalculateOverlappingParameters(braces, i, gap);
                    }
                    else
                    {
                        if (selectedBrace == null)
                        {
                            Brace.Brace brace1 = braces[i];
                            Brace.Brace brace2 = braces[i + 1];

                            // Without a selection, the overlapping brace is the one with the
                            // smaller diameter, then the thinner wall, then the larger angle; the
                            // second brace is taken when the angles are equal.
                            if (brace1.Diameter != brace2.Diameter)
                            {
                                selectedBrace = brace1.Diameter > brace2.Diameter ? brace2 : brace1;
                            }
                            else if (brace1.Thickness != brace2.Thickness)
                            {
                                selectedBrace = brace1.Thickness > brace2.Thickness ? brace2 : brace1;
                            }
                            else
                            {
                                selectedBrace = braces[i].BraceAngleInRadians <= braces[i + 1].BraceAngleInRadians ? brace2 : brace1;
                            }
                        }

                        selectedBrace.IsOverlapping = true;

                        var element = braces[i].Element;
                        // If the first brace has no element, the selected brace stays flagged but
                        // the pair gets no Q, Ov or L values.
                        if (element == null) continue;
                        // Compares the plane from GetPlaneNormal for the first brace's element
                        // with the second brace's direction. An angle from 3 to 177 degrees sets
                        // IsOutOfPlaneOverlap, which this loop never clears.
                        double[] planeNormal = GetPlaneNormal(model, element);
                        double[] braceVector = GetBraceVector(braces[i + 1]);
                        double overlappingAngls = Vector.AngleBetweenSurfaceAndLine(planeNormal, braceVector) * 180 / Math.PI;
                        if (overlappingAngls >= 3 && overlappingAngls <= 177)
                        {
                            IsOutOfPlaneOverlap = true;
                        }

                        // x is the overlap measured across the brace; gap is negative here, so x
                        // is positive. Diameter 100, gap -40 and angle 30 degrees give x = 20.
                        double x = -gap * Math.Sin(selectedBrace.BraceAngleInRadians);
                        double l1;

                        // For x below the radius, l1 is the brace circumference minus the arc cut
                        // off. Ratio (50 - 20) / 50 = 0.6, acos 0.927, so l1 = (6.283 - 1.855) *
                        // 50 = 221.4. A ratio of 1 or more in size falls back to the full
                        // circumference.
                        if (x < selectedBrace.Diameter / 2)
                        {
                            l1 = ((2 * Math.PI) - (2 * Math.Acos((selectedBrace.Radius - x) / selectedBrace.Radius))) * (selectedBrace.Diameter / 2);
                            if (Math.Abs((selectedBrace.Radius - x) / selectedBrace.Radius) >= 1) l1 = Math.PI * selectedBrace.Diameter;
                        
                        }
                        else
                        {
                            // From the radius upward the ratio uses the diameter instead, with the
                            // same full-circumference fallback.
                            l1 = Math.Acos((selectedBrace.Diameter - x) / selectedBrace.Radius) * selectedBrace.Diameter;
                            if (Math.Abs((selectedBrace.Diameter - x) / selectedBrace.Radius) >= 1) l1 = Math.PI * selectedBrace.Diameter;
                        }

                        // Circular formulas: L is the full circumference and L1 the value above.
                        // L2 is abs(gap * sin a1 * sin a2 / sin(180 - (a1 + a2))), and it is left
                        // unchanged when that sine is exactly 0.
                        if (useCicrularCalculations)
                        {
                            selectedBrace.L1Formula = l1;
                            selectedBrace.LFormula = Math.PI * selectedBrace.Diameter;
                            double nivo = Math.Sin(Math.PI - (braces[i].BraceAngleInRadians + braces[i + 1].BraceAngleInRadians));
                            if (nivo != 0)
                            {
                                selectedBrace.L2Formula = Math.Abs(gap * ((Math.Sin(braces[i].BraceAngleInRadians) *
                                                                         Math.Sin(braces[i + 1].BraceAngleInRadians)) / nivo));
                            }
                        }
                        else
                        {
                            // Elliptic formulas treat the brace footprint as an ellipse with
                            // semi-axes R / sin(angle) and R, giving e; at 30 degrees with R 50
                            // this is 100 and 50, so e = 0.866. L1 then comes from
                            // IncompleteEllipticIntegralSecondKind with z and e.
                            double rt2 = (selectedBrace.Diameter / 2) / Math.Sin(selectedBrace.BraceAngle * Math.PI / 180);
                            double a = rt2;
                            double bbb = selectedBrace.Diameter / 2;
                            double math1 = Math.Pow((a - bbb), 2) / Math.Pow((a + bbb), 2);
                            double e = Math.Sqrt(1 - Math.Pow(bbb / a, 2));
                            //Calculate arc length according to a small angle value, 1 degree.
                            selectedBrace.LFormula = CalculateEllipsesLengthAndDrawGraph(selectedBrace);
                            // L2 here is abs(gap / (2 tan angle)); LFormula was just set from the
                            // sampled intersection curve.
                            selectedBrace.L2Formula = Math.Abs(gap / (2 * Math.Tan(selectedBrace.BraceAngleInRadians)));
                             double z = Math.Acos((selectedBrace.Radius - x) / selectedBrace.Radius);
                            selectedBrace.L1Formula = CIncompleteEllipticalIntegralOfSecondKind.IncompleteEllipticIntegralSecondKind(z, e);

                        }
                        // Q is stored signed here, but CalculateOverlappingParameters below
                        // overwrites it with the absolute gap for both braces of the pair.
                        selectedBrace.Q = gap;

                        if (selectedBrace.BraceAngle > 90)
                        {
                            // Ov is the overlap as a percentage of the diameter times the sine of
                            // the folded angle: 40 / 100 * sin 30 * 100 = 20.
                            selectedBrace.Ov = Math.Abs(gap) / selectedBrace.Diameter * Math.Sin((180 - selectedBrace.BraceAngle) * Math.PI / 180) * 100;
                        }
                        else
                        {
                            selectedBrace.Ov = Math.Abs(gap) / selectedBrace.Diameter * Math.Sin(selectedBrace.BraceAngle * Math.PI / 180) * 100;
                        }

                        CalculateOverlappingParameters(braces, i, gap);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
                // Errors are logged and reported, and the remaining pairs are not processed.
                Msg.Errors("Overlapping parameters calculations. Connection Id: " + Id + Environment.NewLine + exception.Message, false);
            }
        }



        /// <summary>
        /// Writes Q as the absolute gap and Ov as a percentage for braces[brIndex] and
        /// braces[brIndex + 1]; the caller must keep brIndex below Count - 1.
        /// </summary>
        private void CalculateOverlappingParameters(List<Brace.Brace> braces, int brIndex, double gap)
        {
            Brace.Brace brace = braces[brIndex];
            // A null first brace leaves both braces untouched.
            if (brace == null) return;

            {
                brace.Q = Math.Abs(gap);
                // Angles above 90 use the supplement, whose sine is the same, so Ov does not
                // depend on whether the angle was folded.
                if (braces[brIndex].BraceAngle > 90)
                {
                    brace.Ov = Math.Abs(gap) / brace.Diameter * Math.Sin((180 - braces[brIndex].BraceAngle) * Math.PI / 180) * 100;
                }
                else
                {
                    brace.Ov = Math.Abs(gap) / brace.Diameter * Math.Sin(braces[brIndex].BraceAngle * Math.PI / 180) * 100;
                }
            }

            {
                // The second brace gets the same gap, so both braces of an overlapping pair carry
                // equal Q.
                braces[brIndex + 1].Q = Math.Abs(gap);
                if (braces[brIndex + 1].BraceAngle > 90)
                {
                    braces[brIndex + 1].Ov = Math.Abs(gap) / braces[brIndex + 1].Diameter * Math.Sin((180 - braces[brIndex + 1].BraceAngle) * Math.PI / 180) * 100;
                }
                else
                {
                    braces[brIndex + 1].Ov = Math.Abs(gap) / braces[brIndex + 1].Diameter * Math.Sin(braces[brIndex + 1].BraceAngle * Math.PI / 180) * 100;
                }
            }
        }
      
        /// <summary>
        /// Rebuilds the braces around a chord supplied from outside instead of detecting one.
        /// Braces start with angle 0 and get their real angles in AnalyzeBraces, and IDs that do
        /// not resolve to a shape element are skipped.
        /// </summary>
        public override void RecalculateConnectionParameters(IModel model, IChord chord, List<int> bracesElementsIDs, double chordMaximumAngle)
        {
            UpperBraces.Clear();
            LowerBraces.Clear();
            
            // The chord becomes chord.Clone() cast to the concrete Chord type, so a clone of any
            // other IChord type fails the cast.
            this.Chord = (Chord.Chord)chord.Clone();

            List<IElement> aClasses = new List<IElement>();
            for (int i = 0; i <= ElementIDs.Count - 1; i++)
            {
                if (model.Elements.GetById(ElementIDs[i]) == null) continue;
                aClasses.Add(model.Elements.GetById(ElementIDs[i]));

            }

            List<Brace.Brace> braces = new List<Brace.Brace>();
            for (int j = 0; j <= bracesElementsIDs.Count - 1; j++)
            {
                IShapeElement element = model.Elements.GetById(bracesElementsIDs[j]) as IShapeElement;
                if (element == null) continue;
                braces.Add(new Brace.Brace(element, 0, this));
            }
            // Same order as in detection: sides first, then angles and sorting, then can values,
            // then overlap for both sides.
            SplitBraces(model, braces);
            AnalyzeBraces(model, ref _upperBraces);
            AnalyzeBraces(model, ref _lowerBraces);
            // Can values are refreshed only when the supplied chord is already marked as a can.
            if (this.Chord.IsCan) RecalculateCanParameters(model);

            CalculateOverlapping(model, _upperBraces, IsConstantOverlappingSet, true);
            CalculateOverlapping(model, _lowerBraces, IsConstantOverlappingSet, true);
        }

        /// <summary>
        /// The recalculating parameters with the user lot selection of the chord
        /// </summary>
        private void RecalculateCanParameters(IModel model)
        {
            // Recomputes can data for a chord whose elements are already fixed. This covers the
            // nominal and can wall thickness, the brace meeting points and, when only part of the
            // chord belongs to the can, the can ends and brace effective lengths.
            try
            {
                List<IShapeElement> chordElements = new List<IShapeElement>();
                for (int i = 0; i <= this.Chord.Elements.Count - 1; i++)
                {
                    chordElements.Add(this.Chord.Elements[i]);
                }

                List<int> elementIds = new List<int>();
                for (int i = 0; i <= _elementIds.Count - 1; i++)
                {
                    elementIds.Add(_elementIds[i]);
                }

                List<int> chordEds = new List<int>();
                List<double> thicknesses = new List<double>();
                // Pairs Chord.Elements and Chord.ElementsIDs by index, so both must list the same
                // elements in the same order. Thicknesses are rounded to 6 decimals.
                for (int i = 0; i <= this.Chord.ElementsIDs.Count - 1; i++)
                {
                    var prop = chordElements[i].Property;
                    if (prop?.ShapeA == null) continue;

                    if (prop.ShapeA is FemShapeCircularTubeBase shape1)
                    {
                        chordEds.Add(this.Chord.ElementsIDs[i]);
                        double shape1Thickness = Math.Round(shape1.Thickness, 6);
                        thicknesses.Add(shape1Thickness);
                    }
                }

                // The thinnest chord wall is the nominal thickness and the thickest the can
                // thickness. With no circular tube among the chord elements, Min throws and the
                // catch below reports it.
                this.Chord.NominalThickness = thicknesses.Min();
                this.Chord.CanThickness = thicknesses.Max();

                var braceIntersecPoints = new List<double[]>();

                int chordStartId = 0;
                int chordEndId = 0;
                CalculateStartEndId(model, chordElements, ref chordStartId, ref chordEndId);

                INode startNode = model.Nodes.GetById(chordStartId);
                INode endNode = model.Nodes.GetById(chordEndId);

                var allbraceElements = new List<int>();
                List<Brace.Brace> braces = Braces();
                for (int i = 0; i <= braces.Count - 1; i++)
                {
                    allbraceElements.Add(braces[i].ElementId);

                    double[] startOffset = new double[3];
                    double[] endOffset = new double[3];
                    CalculateStartEndChordOffsets(model, ref startOffset, ref endOffset, chordStartId, chordEndId, this.Chord.ElementsIDs);

                    // Meeting points are found exactly as in AddExtraElementsToChord, one per
                    // brace in Braces() order.
                    double[] pointOfIntersection = null;
                    CFunctionsCurvesAndPoints.LineLineIntersection(ref pointOfIntersection, braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), startNode.GetXyzOffset(startOffset), endNode.GetXyzOffset(endOffset));
                    if (pointOfIntersection == null)//connection is without can
                    {
                        double[] closestPoint1 = null;
                        double[] closestPoint2 = null;
                        CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref closestPoint1, ref closestPoint2, braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset),
                            braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), startNode.GetXyzOffset(startOffset), endNode.GetXyzOffset(endOffset));
                        //check if cross section line from end node A are not closer to the chord
                        List<int> chordCornerNodes = model.GetCornerNodesByElements(this.Chord.ElementsIDs).ToList();
                        pointOfIntersection = chordCornerNodes.IndexOf(braces[i].Element.Nodes[0].Id) == -1 ? closestPoint2 : closestPoint1;
                    }
                    braceIntersecPoints.Add(pointOfIntersection ?? new double[3]);
                }

                List<int> eds = this.Chord.GetCanElementsIDs();
                // A can is recognised when GetCanElementsIDs returns some but not all chord
                // element IDs; the can end nodes are then taken from those elements only.
                if (eds.Count != this.Chord.ElementsIDs.Count && eds.Count > 0)
                {
                    this.Chord.IsCan = true;
                    chordStartId = 0;
                    chordEndId = 0;
                    CalculateStartEndId(model, model.GetShapedElements(eds), ref chordStartId, ref chordEndId);
                    this.Chord.CanStartNodeId = chordStartId;
                    this.Chord.CanEndNodeId = chordEndId;
                    CalculateBracesEffectiveLengths(model, braceIntersecPoints);
                }

                // Runs whether or not a can was recognised.
                UpdateConnectionElementsIds();
            }
            catch (Exception exception)
            {
                // As in AddExtraElementsToChord, failures are logged and shown without being
                // rethrown.
                Logger.Log(exception);
                if (this.Chord.IsCan)
                {
                    Msg.Errors("Can calculations. Connection Id: " + Id + Environment.NewLine + exception.Message, true);
                }
                else
                {
                    Msg.Errors("Check on can calculations. Connection Id: " + Id + Environment.NewLine + exception.Message, true);
                }
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns> The duplicated ConnectionOffset. <see cref="IEntityId"/></returns>
        public override IEntityId Clone()
        {
            // The copy takes Id, Title and Description and a cloned chord; _elementIds and
            // JointNodes are handed to the constructor as they are.
            ConnectionOffset newBasicConnection = new ConnectionOffset(Id, Title, Description, _elementIds, JointNodes)
            {
                Chord = (Chord.Chord)Chord.Clone()
            };

            // Each brace is cloned one by one into the matching side of the copy.
            for (int i = 0; i <= UpperBraces.Count - 1; i++)
            {
                newBasicConnection.UpperBraces.Add((Brace.Brace)UpperBraces[i].Clone());
            }

            for (int i = 0; i <= LowerBraces.Count - 1; i++)
            {
                newBasicConnection.LowerBraces.Add((Brace.Brace)LowerBraces[i].Clone());
            }

            // Overlap flags are copied so the clone reports the same overlap state as the source.
            newBasicConnection.IsConstantOverlappingSet = IsConstantOverlappingSet;
            newBasicConnection.IsOutOfPlaneOverlap = IsOutOfPlaneOverlap;
            return newBasicConnection;
        }

        /// <summary>
        /// Edits the data with the source ID.
        /// </summary>
        /// <param name="sourceEntity"> The source Entity to edit with or store data from.</param>
        public override void Edit(IEntityId sourceEntity)
        {
            // Base data is copied first; the cast throws InvalidCastException when the source is
            // another connection type.
            base.Edit(sourceEntity);
            ConnectionOffset basicConnection = (ConnectionOffset)sourceEntity;

            // The element list is cleared and refilled in place, while joint nodes get a new set
            // built from the source.
            _elementIds.Clear();

            for (int i = 0; i <= basicConnection._elementIds.Count - 1; i++)
            {
                _elementIds.Add(basicConnection._elementIds[i]);
            }

            _jointNodesIds.Clear();
            _jointNodesIds = new HashSet<int>(basicConnection.JointNodes);

            // The chord and each brace come from the source's Clone, replacing the current ones.
            Chord = (Chord.Chord)basicConnection.Chord.Clone();
            UpperBraces.Clear();
            for (int i = 0; i <= basicConnection.UpperBraces.Count - 1; i++)
            {
                UpperBraces.Add((Brace.Brace)basicConnection.UpperBraces[i].Clone());
            }

            LowerBraces.Clear();
            for (int i = 0; i <= basicConnection.LowerBraces.Count - 1; i++)
            {
                LowerBraces.Add((Brace.Brace)basicConnection.LowerBraces[i].Clone());
            }

            IsConstantOverlappingSet = basicConnection.IsConstantOverlappingSet;
            IsOutOfPlaneOverlap = basicConnection.IsOutOfPlaneOverlap;
        }


        /// <summary>
        /// The overridden Save <see cref="Connection.Save"/>.
        /// </summary>
        public override bool Save(System.IO.BinaryWriter binaryWriter)
        {
            // Field order must match LoadData exactly: Id, Title, Description, the constant
            // overlap flag, a false flag, an int 0, the element IDs, an int 0, the chord, upper
            // braces, lower braces, joint nodes and the out-of-plane flag.
            // BinaryWriter.Write(string) throws on a null Title or Description.
            binaryWriter.Write(Id);
            binaryWriter.Write(Title);
            binaryWriter.Write(Description);
            binaryWriter.Write(IsConstantOverlappingSet);
            // LoadData reads this flag into keepElements and the following 0 into automaticMax.
            binaryWriter.Write(false);

            binaryWriter.Write(0);//was automatic allocation
            binaryWriter.WriteIntList(_elementIds);

            // Read back as a count of doubles to skip; writing 0 means none follow.
            binaryWriter.Write(0); //was ChordKeyNodesIDs

            //Save the IChord
            if (Chord == null)
                binaryWriter.Write(false);
            else
            {
                // A true flag precedes the chord's own data so LoadData knows whether to read it.
                binaryWriter.Write(true);
                Chord.Save(binaryWriter);
            }

            //Save the upperBraces
            binaryWriter.Write(UpperBraces.Count);
            // Each brace list is written as its count followed by the braces, the form LoadData
            // reads back.
            for (int i = 0; i <= UpperBraces.Count - 1; i++)
            {
                UpperBraces[i].Save(binaryWriter);
            }

            //Save the _lowerBraces
            binaryWriter.Write(LowerBraces.Count);
            for (int i = 0; i <= LowerBraces.Count - 1; i++)
            {
                LowerBraces[i].Save(binaryWriter);
            }

            // Joint nodes are written as an int list, second to last; LoadData reads them only
            // when the file version is at least 3610.
            binaryWriter.WriteIntList(JointNodes.ToList());
            binaryWriter.Write(IsOutOfPlaneOverlap);

            // Always reports success; failures surface as exceptions from the writer.
            return true;
        }

        /// <summary>
        /// Reads the layout written by Save into this instance. Braces are appended to the current
        /// lists, so it expects a fresh connection.
        /// </summary>
        public override bool LoadData(System.IO.BinaryReader bReader, IModel model)
        {
            Id = bReader.ReadInt32();
            Title = bReader.ReadString();
            Description = bReader.ReadString();
            IsConstantOverlappingSet = bReader.ReadBoolean();
            bool keepElements = bReader.ReadBoolean();


            var automaticMax = bReader.ReadInt32();
            // IDs the model cannot resolve are dropped, so the list may be shorter than what was
            // written.
            _elementIds = model.Elements.GetEntities(bReader.ReadIntList()).Where(e => e != null)
                .Select(e => e.Id).ToList();

            //Load the chord key nodes
            var modelKeyNodes = bReader.ReadInt32();
            // Skips the key-node block: the count read above followed by that many doubles.
            for (int i = 0; i <= modelKeyNodes - 1; i++)
            {
                bReader.ReadDouble();
            }

            //Load the IChord
            var chordExist = bReader.ReadBoolean();
            if (chordExist)
            {
                // The chord is only read when the flag written by Save is true; otherwise the
                // current Chord is kept.
                Chord = new Chord.Chord(new List<IShapeElement>());
                Chord.LoadData(bReader, model);
            }

            //Load the upper braces
            modelKeyNodes = bReader.ReadInt32();
            for (int i = 0; i <= modelKeyNodes - 1; i++)
            {
                Brace.Brace tres = new Brace.Brace();
                tres.LoadData(bReader, model);
                UpperBraces.Add(tres);
            }

            //Load the lower braces
            modelKeyNodes = bReader.ReadInt32();
            for (int i = 0; i <= modelKeyNodes - 1; i++)
            {
                Brace.Brace brace = new Brace.Brace();
                brace.LoadData(bReader, model);
                LowerBraces.Add(brace);
            }

            // Files whose version is at least 3610 carry the joint-node list. Older ones add the
            // integer read into automaticMax to the existing set as a joint node.
            if (ApplicationSession.GetInstance().FileVersion >= 3610)
            {
                _jointNodesIds = new HashSet<int>(bReader.ReadIntList());
            }
            else
            {
                _jointNodesIds.Add(automaticMax);
            }

            IsOutOfPlaneOverlap = bReader.ReadBoolean();

            // Links every loaded brace back to this connection after both lists are filled.
            foreach (Brace.Brace brace in Braces())
            {
                if (brace == null) continue;
                brace.OwnerConnection = this;
            }

            // The result is always true.
            bool presult = true;
            return presult;
        }
        #endregion
    }
}
