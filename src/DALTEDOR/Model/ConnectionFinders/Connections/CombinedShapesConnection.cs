/*
 * Splits the shape elements of one connection into a chord and the braces attached to it, then
 * sorts the braces into upper and lower sides and measures each brace's angle to the chord.
 * CalculateParameters picks chord candidates by in-plane cross-section size and passes them to
 * GetChordsAndBraces. GetChordsAndBraces grows a chord from a candidate, separates braces by their
 * angle to it, and then calls SplitBraces, AnalyzeBraces and the chord's own CalculateParameters
 * in that order. All steps read and write the Chord, UpperBraces, LowerBraces, _elementIds and
 * JointNodes state inherited from Connection. Save and LoadData write and read the same fields in
 * one fixed order that must stay in step.
 */
namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    using Collections.Collections.Entity;
    using ModelInterface;
    using ModelInterface.ConnectionFinders.Braces;
    using ModelInterface.ConnectionFinders.Connections;
    using ModelInterface.Elements;
    using ModelInterface.Node;
    using ModelInterface.Property;
    using System.IO;
    using DALTEDOR.Model.ConnectionFinders.Brace;
    using DALTEDOR.ApplicationLevel;
    using DALTEDOR.Model.ConnectionFinders.Chord;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using ModelInterface.Shape;
    using ModelInterface.ConnectionFinders.Chords;
    using global::Entity.Props;

    /// <summary>
    /// Class of welding detail "in line" type.
    /// </summary>
    public class CombinedShapesConnection : Connection<BaseBrace, BaseChord>
    {
        public override ConnectionType ConnectionType => ConnectionType.CombinedShapes;

        public CombinedShapesConnection(int id, string title, string description, List<int> elementIDs, HashSet<int> jointNodes) :
            base(id, title, description, elementIDs, jointNodes)
        {
        }
        
        /// <summary>
        /// Creates a connection with no elements, joint nodes, chord or braces; these are filled
        /// later, for example by Edit or LoadData.
        /// </summary>
        public CombinedShapesConnection(int id, string title, string description) : base(id, title, description)
        {
        }

        /// <summary>
        /// The chord and each brace are cloned one at a time, in list order, while element ids and
        /// joint nodes go to the constructor as they are.
        /// </summary>
        public override IEntityId Clone()
        {
            var newEntity = new CombinedShapesConnection(Id, Title, Description, _elementIds, JointNodes)
            {
                Chord = Chord?.CloneDirectT(),
            };

            for (int i = 0; i < UpperBraces.Count; i++)
            {
                newEntity.UpperBraces.Add((BaseBrace)UpperBraces[i].Clone());
            }

            for (int i = 0; i < LowerBraces.Count; i++)
            {
                newEntity.LowerBraces.Add((BaseBrace)LowerBraces[i].Clone());
            }

            newEntity.IsConstantOverlappingSet = IsConstantOverlappingSet;
            newEntity.IsOutOfPlaneOverlap = IsOutOfPlaneOverlap;

            return newEntity;
        }

        /// <summary>
        /// Replaces this connection's content with the source's, reusing the existing element-id
        /// and brace lists. The cast throws InvalidCastException when the source is another
        /// connection type, so callers must pass a CombinedShapesConnection.
        /// </summary>
        public override void Edit(IEntityId sourceEntity)
        {
            base.Edit(sourceEntity);

            var s = (CombinedShapesConnection)sourceEntity;
            _elementIds.Clear();
            for (int i = 0; i <= s._elementIds.Count - 1; i++)
            {
                _elementIds.Add(s._elementIds[i]);
            }

            // The old joint-node set is emptied and then replaced by a fresh set built from the
            // source's joint nodes.
            _jointNodesIds.Clear();
            _jointNodesIds = new HashSet<int>(s.JointNodes);

            Chord = (BaseChord)s.Chord?.Clone();

            UpperBraces.Clear();
            for (int i = 0; i <= s.UpperBraces.Count - 1; i++)
            {
                UpperBraces.Add((BaseBrace)s.UpperBraces[i].Clone());
            }

            LowerBraces.Clear();
            for (int i = 0; i <= s.LowerBraces.Count - 1; i++)
            {
                LowerBraces.Add((BaseBrace)s.LowerBraces[i].Clone());
            }

            IsConstantOverlappingSet = s.IsConstantOverlappingSet;
            IsOutOfPlaneOverlap = s.IsOutOfPlaneOverlap;
        }

        /// <summary>
        /// Finds the largest section among the connection's elements, collects every element of
        /// that size as a chord candidate, and passes the candidates on to GetChordsAndBraces.
        /// _elementIds must hold at least one id, because the first id is read directly.
        /// </summary>
        public override void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle)
        {
            // Once any upper brace exists, the method returns without recomputing, so UpperBraces
            // must be cleared to force a new calculation.
            if (UpperBraces.Count > 0)
                return;

            Chord = null;
            UpperBraces.Clear();
            LowerBraces.Clear();

            // Starting at double.MinValue makes the first element always set maxb; maxwhb only
            // changes when a later element ties that width.
            double maxb = double.MinValue;
            double maxwhb = double.MinValue;

            List<IShapeElement> allElements = new List<IShapeElement>();
            bool isHeightMax = false;
            // The first element's Y axis is the fallback plane normal. It is null when that
            // element is not an IShapeElement, and then no element is treated as flipped.
            double[] planeNormal = (model.Elements.GetById(_elementIds[0])
                    as IShapeElement)?.YAxis;
            // Distinct corner nodes of all elements; with three or more, the plane normal comes
            // from the first three of them instead.
            var uniqueElements = model.Elements.GetEntities(_elementIds)
                    .SelectMany(e => e.GetCornerNodes())
                    .Distinct()
                    .ToArray();
            if (uniqueElements.Length > 2)
            {
                planeNormal = Vector.GetSurfaceNormal(uniqueElements[0].Xyz,
                        uniqueElements[1].Xyz,
                        uniqueElements[2].Xyz);
            }

            for (int i = 0; i <= _elementIds.Count - 1; i++)
            {
                var se = model.Elements.GetById(_elementIds[i]) as IShapeElement;
                if (se == null)
                {
                    continue;
                }

                // Within 45 to 135 degrees of the plane normal, the element's Y axis lies closer
                // to the plane, so height and width trade roles. At 0 degrees b is the Width; at
                // 90 degrees b is the Height.
                bool isIBeamFlip = false;
                if (planeNormal != null)
                {
                    var kapa = Vector.AngleBetweenVectorsInDegrees(planeNormal, se.YAxis);
                    if ((kapa >= 45.0) &&
                            (kapa <= 135.0))
                    {
                        isIBeamFlip = true;
                    }
                }
                IShapedProperty prop = se.Property;
                // A missing property counts as size 0 in both directions.
                double b = (isIBeamFlip ? prop?.Height : prop?.Width) ?? 0;
                double whb = (isIBeamFlip ? prop?.Width : prop?.Height) ?? 0;

                // The running maxima depend on element order: a later wider element updates
                // maxb and clears isHeightMax, which a later equal-width, taller element can set.
                if (b > maxb)
                {
                    maxb = b;
                    isHeightMax = false;
                }
                else if (b.IsEqual(maxb, 1e-10))
                {
                    if (whb > maxwhb)
                    {
                        maxwhb = whb;
                        isHeightMax = true;
                    }
                }

                allElements.Add(se);
            }

            // No element resolved to an IShapeElement, so no chord or braces are built.
            if (allElements.Count == 0)
                return;

            // Runs backwards, so the candidates end up in reverse order of allElements. Example:
            // widths 200, 200 with heights 100, 150. The first sets maxb 200; the second ties,
            // sets maxwhb 150 and isHeightMax. Only the 200 by 150 element becomes a candidate.
            List<IShapeElement> chordElements = new List<IShapeElement>();
            for (int i = allElements.Count - 1; i >= 0; i--)
            {
                var prop = allElements[i].Property;

                bool isIBeamFlip = false;
                if (planeNormal != null)
                {
                    var kapa = Vector.AngleBetweenVectorsInDegrees(planeNormal, allElements[i].YAxis);
                    if (kapa >= 45.0 &&
                            kapa <= 135.0)
                    {
                        isIBeamFlip = true;
                    }
                }

                double b = (isIBeamFlip ? prop?.Height : prop?.Width) ?? 0;
                double whb = (isIBeamFlip ? prop?.Width : prop?.Height) ?? 0;

                // When height decided the maximum, a candidate must match both maxima; otherwise
                // matching the maximum width alone is enough.
                if (isHeightMax)
                {
                    if (whb.IsEqual(maxwhb, 1e-10) && b.IsEqual(maxb, 1e-10))
                    {
                        chordElements.Add(allElements[i]);
                    }
                }
                else
                {//isWidthMax
                    if (b.IsEqual(maxb, 1e-10))
                    {
                        chordElements.Add(allElements[i]);
                    }
                }

            }

            GetChordsAndBraces(model, chordElements, allElements, calculateCan, chordMaximumAngle);
        }

        /// <summary>
        /// Each pass takes an unchecked candidate and finds the single connection element joining
        /// it to a joint node. That element starts the chord, and every other element is measured
        /// against the chord direction. The loop stops once the chord holds two or more elements or
        /// the pass count reaches the candidate count. The last pass's braces and chord are kept
        /// and turned into brace and chord objects.
        /// </summary>
        private void GetChordsAndBraces(IModel model, List<IShapeElement> chordElements, List<IShapeElement> allElements, bool calculateCan, double chordMaximumAngle)
        {
            List<IShapeElement> chord = new List<IShapeElement>();

            int startChordIndex = 0;
            // Indexed by candidate position; it is sized by allElements, which holds at least as
            // many entries.
            var checkedElements = new bool[allElements.Count];
            List<IShapeElement> braces = new List<IShapeElement>();
            List<double> bracesAngles = new List<double>();
            // startChordIndex only counts passes. The search below always scans every unchecked
            // candidate from the start, so this bounds the loop at one pass per candidate.
            while (startChordIndex != chordElements.Count & chord.Count < 2)
            {
                List<double> angs = new List<double>();
                double[] offA1 = null;
                double[] offA2 = null;
                INode node = null;
                INode nodeSpecial = null;
                IShapeElement startElement = null;

                for (int i = 0; i <= chordElements.Count - 1; i++)
                {
                    if (nodeSpecial != null)
                        break;
                    if (checkedElements[i])
                        continue;
                    for (int j = 0; j < chordElements[i].CornerNodesCount; j++)
                    {
                        for (int k = 0; k < JointNodes.Count; k++)
                        {
                            if (nodeSpecial != null)
                                break;

                            int kInd = JointNodes.ElementAt(k);
                            // A corner node that is itself the joint node cannot define a
                            // direction to it, so it is skipped.
                            if (chordElements[i].NodesIDs[j] == kInd)
                                continue;

                            var inter = _elementIds.Intersect(
                                model.ElementsInNode[chordElements[i].NodesIDs[j]]
                                    .Intersect(model.ElementsInNode[kInd])).ToList();
                            // Only an element shared by exactly one connection element at both the
                            // candidate's node and the joint node gives an unambiguous start
                            // element.
                            if (inter.Count != 1)
                                continue;

                            node = model.Nodes.GetById(kInd);
                            nodeSpecial = chordElements[i].Nodes[j];
                            // The offset of the end opposite node j goes with the joint node, and
                            // the offset of end j goes with the candidate's node. The direction
                            // built from them then includes the end offsets.
                            if (j == 0)
                            {
                                offA1 = chordElements[i].EndBOffset;
                                offA2 = chordElements[i].EndAOffset;
                            }
                            else
                            {
                                offA1 = chordElements[i].EndAOffset;
                                offA2 = chordElements[i].EndBOffset;
                            }

                            // Marking the candidate makes a later pass try a different one.
                            checkedElements[i] = true;
                            startElement = model.Elements.GetById(inter[0]) as IShapeElement;
                            break;
                        }
                    }
                }

                // No start element was found, so this pass counts and the loop tries again.
                if (startElement == null)
                {
                    startChordIndex++;
                    continue;
                }

                // angs and el are filled together, so their indices match; the start element
                // itself is excluded by id.
                List<IShapeElement> el = new List<IShapeElement>();
                for (int i = 0; i <= allElements.Count - 1; i++)
                {
                    if (allElements[i].Id == startElement.Id)
                        continue;

                    if (nodeSpecial != null)
                    {
                        // Chord direction from the candidate's node to the joint node, both with
                        // end offsets applied.
                        double[] dif = new double[3] { node.X + offA1[0] - (nodeSpecial.X + offA2[0]),
                            node.Y + offA1[1] - (nodeSpecial.Y + offA2[1]),
                            node.Z + offA1[2] - (nodeSpecial.Z + offA2[2])};
                        double[] el1 = allElements[i].GetXAxisWithOffset();
                        angs.Add(Vector.AngleBetweenVectorsInDegrees(dif, el1));
                    }

                    el.Add(allElements[i]);
                }

                braces.Clear();
                bracesAngles.Clear();

                chord.Clear();
                chord.Add(startElement);

                // A brace needs an angle strictly between chordMaximumAngle and 180 minus it. With
                // chordMaximumAngle 20, an element at 45 degrees is a brace; one at 170 joins the
                // chord if its section matches the start element. Otherwise it joins only on the
                // last pass. The FemBeamBase casts throw when a property is of another type.
                for (int i = 0; i <= angs.Count - 1; i++)
                {
                    if (angs[i] > chordMaximumAngle & angs[i] < 180 - chordMaximumAngle)
                    {
                        braces.Add(el[i]);
                        bracesAngles.Add(angs[i]);
                    }
                    else
                    if (AreSameParameters((FemBeamBase)startElement.Property,
                            (FemBeamBase)el[i].Property))
                    {
                        chord.Add(el[i]);
                    }
                    else
                    {
                        if ((startChordIndex + 1) == chordElements.Count)
                        {
                            chord.Add(el[i]);
                        }
                    }
                }

                //jointNodes in chord?
                var chordNodes = model.GetCornerNodesByElements(chord.Select(t => t.Id));
                // Every joint node must be a corner node of the chord. Example: joint nodes {5, 9}
                // and chord nodes {5, 7} intersect in one node, not two, so the chord falls back
                // to the start element and the loop may try another pass.
                if (chordNodes.Intersect(JointNodes).ToList().Count != JointNodes.Count)
                {
                    chord.Clear();
                    chord.Add(startElement);
                }

                startChordIndex++;
            }

            // Empty only when no pass found a start element.
            if (chord.Count == 0)
                return;

            // Braces whose section type is missing or not one of the three cases are skipped, so
            // bs can be shorter than braces; bracesAngles still follows the braces list.
            var bs = new List<BaseBrace>();
            for (int i = 0; i <= braces.Count - 1; i++)
            {
                switch(braces[i].Property?.ShapeA?.DaltedorSectionType)
                {
                    case DaltedorShapeType.RectangularTube:
                        bs.Add(new BraceCircularTube(braces[i], bracesAngles[i], this));
                        break;
                    case DaltedorShapeType.CircleTube:
                        bs.Add(new BraceRectangularTube(braces[i], bracesAngles[i], this));
                        break;
                    case DaltedorShapeType.Ibeam:
                        bs.Add(new BraceIBeam(braces[i], bracesAngles[i], this));
                        break;
                }
            }

            //Chord
            switch(chord[0].Property?.ShapeA?.DaltedorSectionType)
            {
                case DaltedorShapeType.RectangularTube:
                    Chord = new ChordCircularTube(chord);
                    break;
                case DaltedorShapeType.CircleTube:
                    Chord = new ChordRectangularTube(chord);
                    break;
                case DaltedorShapeType.Ibeam:
                    Chord = new ChordIBeam(chord);
                    break;
            }

            if (Chord == null)
                return;

            // SplitBraces fills UpperBraces and LowerBraces. The fields are passed by reference so
            // that SortBracesByAngles inside AnalyzeBraces can replace the lists.
            SplitBraces(model, bs);
            //Chord calculations.
            AnalyzeBraces(model, ref _upperBraces);
            AnalyzeBraces(model, ref _lowerBraces);
            Chord.CalculateParameters(model);
            
            // Each brace that implements ISize gets its height and width from the section, swapped
            // by the same 45 to 135 degree rule against that brace's own plane normal.
            for (int i = 0; i < bs.Count; i++)
            {
                var e = bs[i].Element;
                if (e == null)
                    continue;

                var brWh = bs[i] as ISize;
                if (brWh == null)
                    continue;

                double[] pn = GetPlaneNormal(model, e);
                double[] abs = e.YAxis;
                var bsp = bs[i].Element.Property;
                double kapa = Vector.AngleBetweenVectorsInDegrees(pn, abs);
                if (bsp == null)
                    continue;

                if (kapa >= 45.0 && kapa <= 135.0)
                {
                    brWh.Height = bsp.ShapeA.Ydistance;
                    brWh.Width = bsp.ShapeA.Zdistance;
                }
                else
                {
                    brWh.Height = bsp.ShapeA.Zdistance;
                    brWh.Width = bsp.ShapeA.Ydistance;
                }
            }

            //local CS
            IShapeElement firstElement = bs.Count > 0 ? bs[0].Element : null;
            // With no braces the plane normal stays the zero vector, and the chord's size below is
            // computed against it.
            double[] planeNormal = new double[3];
            if (firstElement != null)
            {
                planeNormal = GetPlaneNormal(model, firstElement);
            }

            var chordOne = Chord.Elements[0];
            double[] chordAxis = new double[3];
            if (chordOne != null)
            {
                chordAxis = chordOne.YAxis;
            }

            // The chord's height and width come from its first element only, using the same
            // orientation rule as the braces.
            var prt = Chord.Elements[0].Property;
            if (prt != null && Chord is ISize wh)
            {
                double kapa = Vector.AngleBetweenVectorsInDegrees(planeNormal, chordAxis);
                if (kapa >= 45.0 && kapa <= 135.0)
                {
                    //Flipped
                    wh.Height = prt.ShapeA.Ydistance;
                    wh.Width = prt.ShapeA.Zdistance;
                }
                else
                {
                    //Standard orientation
                    wh.Height = prt.ShapeA.Zdistance;
                    wh.Width = prt.ShapeA.Ydistance;
                }
            }
        }

        /// <summary>
        /// Collects brace corner nodes that are not chord nodes as far ends, with their end
        /// offsets. Each far end is then placed above or below the chord axis by comparing its
        /// GetCrossProduct3D value with that of the first far end. A brace goes to UpperBraces or
        /// LowerBraces when its corner nodes include an above or below node.
        /// </summary>
        private void SplitBraces(IModel model, List<BaseBrace> braces)
        {
            if (braces.Count == 0)
                return;
            List<int> chordNodesIDs = new List<int>();
            for (int i = 0; i <= Chord.Elements.Count - 1; i++)
            {
                chordNodesIDs.AddRange(Chord.Elements[i].GetCornerNodesIds());
            }
            chordNodesIDs = chordNodesIDs.Distinct().ToList();

            List<double[]> offsets1 = new List<double[]>();
            List<INode> finalNodes1 = new List<INode>();
            List<double[]> offsets2 = new List<double[]>();
            List<INode> finalNodes2 = new List<INode>();

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                for (int j = 0; j < braces[i].Element.CornerNodesCount; j++)
                {
                    if (!chordNodesIDs.Contains(braces[i].Element.NodesIDs[j]))
                    {
                        finalNodes1.Add(braces[i].Element.Nodes[j]);
                        // Corner index 0 takes the end-A offset and any other index the end-B
                        // offset, matching the node taken from the same index.
                        offsets1.Add(j == 0 ? braces[i].Element.EndAOffset : braces[i].Element.EndBOffset);
                    }
                    else
                    {
                        finalNodes2.Add(braces[i].Element.Nodes[j]);
                        offsets2.Add(j == 0 ? braces[i].Element.EndAOffset : braces[i].Element.EndBOffset);
                    }
                }
            }
            if (Chord.Elements.Count == 0)
                return;

            if (finalNodes1.Count == 0)
                return;//this connection is not matching with its brace

            int startInd = 0;
            int endInd = 0;
            CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startInd, ref endInd);

            INode startN = model.Nodes.GetById(startInd);
            INode endN = model.Nodes.GetById(endInd);
            double[] offA1 = null;
            double[] offA2 = null;
            GapsCalculator.CalculateStartEndChordOffsets(model, ref offA1, ref offA2, startInd, endInd, Chord.ElementsIDs);

            // The first far end defines the above side, so above and below are relative to it.
            List<INode> above = new List<INode>();
            List<INode> below = new List<INode>();
            above.Add(finalNodes1[0]);
            // Chord axis from the offset end node to the offset start node; vec2 runs from the
            // offset start node to the first far end.
            double[] vec1 = new double[3] { startN.X + offA1[0] - (endN.X + offA2[0]),
                            startN.Y + offA1[1] - (endN.Y + offA2[1]),
                            startN.Z + offA1[2] - (endN.Z + offA2[2])};
            double[] vec2 = new double[3] { finalNodes1[0].X + offsets1[0][0] - (startN.X + offA1[0]),
                            finalNodes1[0].Y + offsets1[0][1] - (startN.Y + offA1[1]),
                            finalNodes1[0].Z + offsets1[0][2] - (startN.Z + offA1[2])};

            double crossProduct1 = CFunctionsCurvesAndPoints.GetCrossProduct3D(vec1, vec2);
            for (int i = 1; i <= finalNodes1.Count - 1; i++)
            {
                double[] vec3 = new double[3] { finalNodes1[i].X + offsets1[i][0] - (startN.X + offA1[0]),
                            finalNodes1[i].Y + offsets1[i][1] - (startN.Y + offA1[1]),
                            finalNodes1[i].Z + offsets1[i][2] - (startN.Z + offA1[2])};
                double crossProduct2 = CFunctionsCurvesAndPoints.GetCrossProduct3D(vec1, vec3);
                // When both values are zero, the node counts as above. Otherwise a non-negative
                // ratio means the same sign. Example: 4 and -2 give -0.5, so that node goes below.
                if (crossProduct1.IsZero(1e-10) & crossProduct2.IsZero(1e-10))
                {
                    above.Add(finalNodes1[i]);
                }
                else
                if ((crossProduct2 / crossProduct1) >= 0)
                    above.Add(finalNodes1[i]);
                else
                    below.Add(finalNodes1[i]);
            }

            // A node shared by several braces appears several times; Distinct keeps one of each.
            if (above.Count > 0)
                above = above.Distinct().ToList();
            if (below.Count > 0)
                below = below.Distinct().ToList();

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                for (int j = 0; j <= above.Count - 1; j++)
                {
                    if (braces[i].Element.GetCornerNodesIds().Contains(above[j].Id))
                    {
                        UpperBraces.Add(braces[i]);
                    }
                }
                for (int j = 0; j <= below.Count - 1; j++)
                {
                    if (braces[i].Element.GetCornerNodesIds().Contains(below[j].Id))
                    {
                        LowerBraces.Add(braces[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Orders the chord nodes from the chord's start node, then visits them in that order. Each
        /// brace attached at a node gets its angle between the chord axis and the brace axis, both
        /// with end offsets. Every angle is then folded into 0 to 90 degrees, and the list is
        /// sorted by angle.
        /// </summary>
        private void AnalyzeBraces(IModel model, ref List<BaseBrace> braces)
        {
            List<int> chordNodesIDs = new List<int>();
            for (int i = 0; i <= Chord.Elements.Count - 1; i++)
            {
                chordNodesIDs.AddRange(Chord.Elements[i].GetCornerNodesIds());
            }
            chordNodesIDs = chordNodesIDs.Distinct().ToList();

            //sort braces
            //1. get node on brace in the corner of the chord
            CalculateBracesEndNode(model, braces, chordNodesIDs);

            //OverlappingOffsets
            int startInd = 0;
            int endInd = 0;
            CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startInd, ref endInd);
            // Zero serves as the not-found result here; returning leaves the brace angles unset
            // and the list unsorted.
            if (startInd == 0 | endInd == 0)
                return;

            INode startN = model.Nodes.GetById(startInd);
            double[] offA1 = null;
            INode endN = model.Nodes.GetById(endInd);
            double[] offA2 = null;
            GapsCalculator.CalculateStartEndChordOffsets(model, ref offA1, ref offA2, startN.Id, endN.Id, Chord.ElementsIDs);

            //sorting nodes
            List<int> ss = new List<int>();
            int v = startN.Id;
            // Walks along the chord: from each node it moves to the only unvisited chord node
            // shared through connection elements. It stops at a branch, a dead end, or once every
            // chord node is visited. Example: chord nodes 1-2-3 starting at 1 give 1, 2, 3.
            while (ss.Count != chordNodesIDs.Count)
            {
                ss.Add(v);

                var els = model.ElementsInNode[v].Intersect(_elementIds).ToList();
                var g = model.GetCornerNodesByElements(els).Intersect(chordNodesIDs).Except(ss).ToList();
                if (g.Count == 1)
                    v = g[0];
                else
                    break;
            }

            //sort braces
            bool[] bs = new bool[braces.Count];
            // all of the chordside nodes in connection
            for (int i = 0; i <= ss.Count - 1; i++)
            {
                var els = model.ElementsInNode[ss[i]].Intersect(_elementIds).ToList();
                for (int j = 0; j <= braces.Count - 1; j++)
                {
                    if (bs[j])
                        continue;
                    if (!els.Contains(braces[j].Element.Id))
                        continue;

                    //get angle between braces
                    INode startBrace = null;
                    double[] offBr1 = null;
                    // When several corner nodes lie on the chord, the last one wins.
                    for (int k = 0; k < braces[j].Element.CornerNodesCount; k++)
                    {
                        if (!chordNodesIDs.Contains(braces[j].Element.NodesIDs[k]))
                            continue;

                        startBrace = braces[j].Element.Nodes[k];
                        offBr1 = k == 0 ? braces[j].Element.EndAOffset : braces[j].Element.EndBOffset;
                    }

                    // The brace's far end comes from its recorded EndNodeId and EndNodeOffset; a
                    // brace without either end is left unmeasured.
                    INode endBrace = model.Nodes.GetById(braces[j].EndNodeId);
                    double[] offBr2 = braces[j].EndNodeOffset;
                    if (endBrace == null || startBrace == null)
                        continue;

                    // The conversion to decimal throws OverflowException for NaN or values outside
                    // the decimal range.
                    decimal[] vec1 = new decimal[3]{(decimal)(startN.X + offA1[0] - (endN.X + offA2[0])),
                            (decimal)(startN.Y + offA1[1] - (endN.Y + offA2[1])),
                            (decimal)(startN.Z + offA1[2] - (endN.Z + offA2[2])) };
                    decimal[] vec2 = new decimal[3]{(decimal)(startBrace.X + offBr1[0] - (endBrace.X + offBr2[0])),
                            (decimal)(startBrace.Y + offBr1[1] - (endBrace.Y + offBr2[1])),
                            (decimal)(startBrace.Z + offBr1[2] - (endBrace.Z + offBr2[2])) };

                    braces[j].BraceAngle = (double)Vector.AngleBetweenVectorsInDegrees(vec1, vec2);
                    // BraceAngleOriginal keeps the unfolded angle, while BraceAngle is folded
                    // below. Example: 120 degrees stays 120 in BraceAngleOriginal and becomes 60
                    // in BraceAngle.
                    braces[j].BraceAngleOriginal = (double)Vector.AngleBetweenVectorsInDegrees(vec1, vec2);
                    bs[j] = true;
                }
            }

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                if (braces[i].BraceAngle > 90.0)
                    braces[i].BraceAngle = 180.0 - braces[i].BraceAngle;
            }

            //sort braces by its angle
            SortBracesByAngles(ref braces);
        }

        /// <summary>
        /// Two properties match when both are ILineProperty and their height and width each agree
        /// within 1e-10; any other property type gives false.
        /// </summary>
        protected override bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            var p1 = prop1 as ILineProperty;
            var p2 = prop2 as ILineProperty;

            if (p1 == null || p2 == null)
                return false;

            return (p1.Height.IsEqual(p2.Height, 1e-10) &
                p1.Width.IsEqual(p2.Width, 1e-10));
        }

        /// <summary>
        /// The write order must match LoadData exactly. Each chord and brace type is written before
        /// its data so the loader can create the right subclass. BinaryWriter.Write throws on a
        /// null Title or Description.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Id);
            binaryWriter.Write(Title);
            binaryWriter.Write(Description);
            binaryWriter.WriteIntList(_elementIds);
            binaryWriter.Write(IsConstantOverlappingSet);
            // A presence flag comes first, so a missing chord costs one byte and is skipped on
            // load.
            if (Chord == null)
            {
                binaryWriter.Write(false);
            }
            else
            {
                binaryWriter.Write(true);
                binaryWriter.Write((int)Chord.Type);
                Chord.Save(binaryWriter);
            }

            binaryWriter.Write(UpperBraces.Count);
            foreach (var b in UpperBraces)
            {
                binaryWriter.Write((int)b.Type);
                b.Save(binaryWriter);
            }

            binaryWriter.Write(LowerBraces.Count);
            foreach (var b in LowerBraces)
            {
                binaryWriter.Write((int)b.Type);
                b.Save(binaryWriter);
            }

            binaryWriter.WriteIntList(JointNodes.ToList());

            binaryWriter.Write(IsOutOfPlaneOverlap);
            return true;
        }

        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            Id = bReader.ReadInt32();
            Title = bReader.ReadString();
            Description = bReader.ReadString();

            // Ids of elements no longer in the model are dropped while loading.
            _elementIds = model.Elements.GetEntities(bReader.ReadIntList())
                .Where(e => e != null)
                .Select(e => e.Id)
                .ToList();

            IsConstantOverlappingSet = bReader.ReadBoolean();

            bool isChord = bReader.ReadBoolean();
            if (isChord)
            {
                var type = (ChordElementType)bReader.ReadInt32();
                var ch = DALTEDOR.Model.ConnectionFinders.Chord.Chord.Create(type);
                ch.LoadData(bReader, model);

                Chord = ch;
            }
            // Upper braces are read first and lower braces second, each block preceded by its
            // count, as Save writes them.
            int n1 = bReader.ReadInt32();
            for (int i = 0; i <= n1 - 1; i++)
            {
                var type = (BraceElementType)bReader.ReadInt32();
                var br = Brace.Create(type);
                br.LoadData(bReader, model);

                UpperBraces.Add(br);
            }
            n1 = bReader.ReadInt32();
            for (int i = 0; i <= n1 - 1; i++)
            {
                var type = (BraceElementType)bReader.ReadInt32();
                var br = Brace.Create(type);
                br.LoadData(bReader, model);

                LowerBraces.Add(br);
            }

            _jointNodesIds = new HashSet<int>(bReader.ReadIntList());

            // The out-of-plane flag is read only when the session's file update number is at least
            // 37; otherwise the current value is kept.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 37)
            {
                IsOutOfPlaneOverlap = bReader.ReadBoolean();
            }

            // Braces created by the factory are linked back to this connection as their owner.
            foreach (var b in GetBraces())
            {
                if (b == null)
                    continue;
                b.OwnerConnection = this;
            }
            
            bool x = true;
            return x;
        }
    }
}
