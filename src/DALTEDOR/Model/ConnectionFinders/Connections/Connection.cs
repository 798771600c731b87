/*
 * Models a truss-style joint as one chord plus braces sorted into upper and lower lists, along
 * with the ids of the member elements and of the joint nodes. Update re-resolves the chord and
 * brace elements from the model by id and rejects a member set that is no longer one connected
 * group. It then walks each brace outward through collinear beam or bar elements to find the
 * brace's far end node and offset. GetBracesByPlanes groups braces whose planes with the chord
 * agree within a tolerance. Save and LoadData write and read the same field order, so a change to
 * one needs the same change to the other.
 */
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Property;
using System.Collections.Generic;
using Common;
using ModelInterface;
using DALTEDOR.Model.ConnectionFinders.Brace;
using System;
using ModelInterface.ConnectionFinders.Chords;
using ModelInterface.ConnectionFinders.Braces;
using ModelInterface.ConnectionFinders.Connections;
using DALTEDOR.Model.Recognition;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ModelInterface.Node;
using ModelInterface.Material;
using ModelInterface.Elements;
using DALTEDOR.Collections.Collections;
using DALTEDOR.ApplicationLevel;
using Entity.Props;

namespace DALTEDOR.Model.ConnectionFinders.Connections
{
    /// <summary>
    /// Generic over the brace and chord types so that LoadData can create them with
    /// Activator.CreateInstance; each therefore needs a public parameterless constructor.
    /// </summary>
    public class Connection<TBrace,TChord> : BaseConnection, IConnection<TBrace, TChord>

        where TBrace : IBrace
        where TChord : IChord
    {
        #region constructors

        /// <summary>
        /// Joint node ids decide how each brace is oriented: a brace node in this set is treated as
        /// its joint end, and the other node as its free end, in GetBraceVector, GetPlaneNormal and
        /// GetConnectionPlane.
        /// </summary>
        protected HashSet<int> _jointNodesIds = new HashSet<int>();
        /// <summary>
        /// Ids of every member element. Update returns false when this is empty, GetCenterCoord
        /// averages their corner nodes, and the property checks compare neighbouring entries
        /// pairwise.
        /// </summary>
        protected List<int> _elementIds = new List<int>();
        /// <summary>
        /// SplitBraces appends braces here when their outer node is on the reference side of the
        /// chord; Save writes this list before the lower one.
        /// </summary>
        protected List<TBrace> _upperBraces = new List<TBrace>();
        /// <summary>
        /// Braces whose outer node falls on the opposite side of the chord from the reference
        /// brace; Braces() places them after all upper braces.
        /// </summary>
        protected List<TBrace> _lowerBraces = new List<TBrace>();
        /// <summary>
        /// Persisted last by Save; LoadData reads it back only when the session's file update
        /// number is 37 or higher.
        /// </summary>
        public bool IsOutOfPlaneOverlap = false;

        public override bool IsConstantOverlappingSet { get; set; }
        public override ConnectionType ConnectionType => ConnectionType.None;

        /// <summary>
        /// Returns the live set rather than a copy, so callers that change it change this
        /// connection's orientation rules.
        /// </summary>
        public override HashSet<int> JointNodes
        {
            get => _jointNodesIds;
        }

        public override List<int> ElementIDs
        {
            get => _elementIds;
        }

        public TChord Chord { get; set; }

        public override IChord GetChord()
        {
            return Chord;
        }

        public List<TBrace> UpperBraces
        {
            get => _upperBraces;
        }

        /// <summary>
        /// Builds a new list on each call, so adding to or removing from the result leaves the
        /// connection unchanged, but the brace objects are shared.
        /// </summary>
        public override List<IBrace> GetUpperBraces()
        {
            return UpperBraces.Cast<IBrace>().ToList();
        }

        public override void ClearUpperBraces()
        {
            UpperBraces.Clear();
        }

        public List<TBrace> LowerBraces
        {
            get => _lowerBraces;
        }

        public override List<IBrace> GetLowerBraces()
        {
            return LowerBraces.Cast<IBrace>().ToList();
        }

        /// <summary>
        /// Default constructor for Connection.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        /// <param name="elementIDs"></param>
        /// <param name="jointNodes"></param>
        public Connection(int id, string title, string description, List<int> elementIDs, HashSet<int> jointNodes)
            : base(id, title, description)
        {
            // Copies the ids item by item, so later changes to the caller's list do not reach this
            // connection. Null arguments throw here.
            for (int i = 0; i <= elementIDs.Count - 1; i++)
            {
                _elementIds.Add(elementIDs[i]);
            }

            // Replaces the field with a new set built from the argument, so the caller's set stays
            // independent.
            _jointNodesIds = new HashSet<int>(jointNodes);
        }


        /// <summary>
        /// For memento pattern
        /// </summary>
        /// <param name="id"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        public Connection(int id, string title, string description)
            : base(id, title, description)
        {

        }


        /// <summary>
        /// Returns false at the first chord or brace element that can no longer be found. Slots
        /// that were already refreshed before that point stay replaced, so a false result can leave
        /// the connection partly updated.
        /// </summary>
        public override bool Update(IModel model)
        {
            // An empty member list means there is nothing to resolve, so the connection is
            // rejected before any element lookup.
            if (ElementIDs == null || !ElementIDs.Any()) return false;
            if (Chord != null)
            {
                if (Chord.Elements != null)
                {
                    if (!Chord.Elements.Any()) return false;
                    // Indexes ElementsIDs with the same position as Elements, which relies on the
                    // two chord lists being aligned and of equal length.
                    for (int i = 0; i <= Chord.Elements.Count - 1; i++)
                    {
                        IShapeElement tempElement = model.Elements.GetById(Chord.ElementsIDs[i]) as IShapeElement;
                        if (tempElement != null)
                        {
                            Chord.Elements[i] = tempElement;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            // Each brace is re-bound by its stored ElementId, so the element objects it holds
            // always come from the current model after a successful update.
            for (int i = 0; i <= UpperBraces.Count - 1; i++)
            {
                IShapeElement temp = model.Elements.GetById(UpperBraces[i].ElementId) as IShapeElement;
                if (temp != null)
                {
                    UpperBraces[i].Element = temp;
                }
                else
                {
                    return false;
                }
            }

            if (LowerBraces != null)
            {
                for (int i = 0; i <= LowerBraces.Count - 1; i++)
                {
                    var tempe = model.Elements.GetById(LowerBraces[i].ElementId) as IShapeElement;
                    if (tempe != null)
                    {
                        LowerBraces[i].Element = tempe;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Rejects the connection when its member elements fall into more than one connected
            // group. An edit that cuts the joint in two therefore makes Update fail before any end
            // nodes are recalculated.
            if (RecognitionMethods.GetConnectedElementGroups(model, ElementIDs, new HashSet<int>(ElementIDs)).Count > 1) return false;

            // Distinct chord corner node ids let CalculateBracesEndNode tell which end of each
            // brace touches the chord.
            var chordNodes = new List<int>();
            if (Chord?.Elements != null)
            {
                foreach (var element in Chord.Elements)
                {
                    chordNodes.AddRange(element.GetCornerNodesIds());
                }

                chordNodes = chordNodes.Distinct().ToList();
            }

            CalculateBracesEndNode(model, Braces(), chordNodes);

            return true;
        }


        /// <summary>
        /// Groups brace element ids into planes in two passes. The first pass seeds groups from
        /// braces near-perpendicular to the chord and compares plane normals. The second seeds a
        /// group from each brace still left and compares that seed's normal with each remaining
        /// brace's direction. The filtered set is shared by both passes, so each brace joins at
        /// most one group.
        /// </summary>
        public override List<List<int>> GetBracesByPlanes(IModel model, double angleInOnePlane, double maximumChordAngle)
        {
            var bracesPlanes = new List<List<int>>();
            if (Chord == null) return bracesPlanes;
            // In this class CalculateParameters does nothing, so only a derived override can fill
            // the chord's elements here. The check after it guards against the case where nothing
            // was filled.
            if (Chord.Elements.Count == 0)
            {
                CalculateParameters(model, true, maximumChordAngle);
            }

            if (Chord.Elements.Count == 0) return bracesPlanes;

            // Seeds use a BraceAngle strictly between 87 and 93 degrees. If no brace qualifies,
            // the band widens to 60 to 120 degrees.
            var bracesPerpToChord = GetBracesPerpendicularToChord();

            if (bracesPerpToChord.Count == 0)
            {
                bracesPerpToChord = GetBracesWithAngleToChord(60.0);
            }

            var braces = Braces();

            var filtered = new HashSet<int>();
            // The model's full id list is used later to reorder each group into the model's
            // element order and to drop ids the model does not hold.
            var allElements = (model.Elements.GetIds());
            for (int i = 0; i <= bracesPerpToChord.Count - 1; i++)
            {
                TBrace brace = bracesPerpToChord[i];
                IShapeElement bracePerp = brace?.Element;
                if (bracePerp == null) continue;
                // A seed already absorbed into an earlier group is skipped, so it does not start a
                // duplicate group.
                if (filtered.Contains(brace.Element.Id)) continue;
                HashSet<int> sameplane = new HashSet<int>() { brace.Element.Id };
                filtered.Add(brace.Element.Id);
                // The seed's normal is taken from the plane through the chord's ends and the
                // brace's free end; every candidate brace is compared against this one normal.
                double[] n1 = GetPlaneNormal(model, bracePerp);
                foreach (var braceP in braces)
                {
                    var el = braceP.Element;
                    if (el == null) continue;
                    if (!filtered.Contains(el.Id))
                    {
                        double[] n2 = GetPlaneNormal(model, el);
                        double radn = Vector.AngleBetweenVectors(n1, n2);
                        double angn = System.Math.Round(radn * 180.0 / System.Math.PI, 6);
                        // Normals that are nearly parallel or nearly opposite count as the same
                        // plane. With angleInOnePlane = 5, a rounded angle of 3 or 177 degrees
                        // joins the group, while 10 does not.
                        if (angn <= angleInOnePlane || angn >= 180d - angleInOnePlane)
                        {
                            filtered.Add(el.Id);
                            sameplane.Add(el.Id);
                        }
                    }
                }

                // Gives the group in model order rather than in insertion order; a group with no
                // id the model knows is dropped.
                List<int> sp = allElements.Where(sameplane.Contains).ToList();
                if (sp.Count > 0) bracesPlanes.Add(sp);
            }

            // Second pass: braces left over from the first pass start their own groups, so every
            // brace that has an element lands in some group.
            for (int i = 0; i <= braces.Count - 1; i++)
            {
                TBrace brace = braces[i];
                IShapeElement bracePerp = brace?.Element;
                if (bracePerp == null) continue;
                if (filtered.Contains(brace.Element.Id)) continue;
                var sameplane = new HashSet<int>();
                filtered.Add(brace.Element.Id);
                sameplane.Add(brace.Element.Id);
                double[] first = GetPlaneNormal(model, bracePerp);
                foreach (var braceP in braces)
                {
                    if (braceP.Element == null) continue;
                    if (!filtered.Contains(braceP.Element.Id))
                    {
                        // This pass measures each candidate's direction vector against the seed
                        // plane's normal instead of comparing two normals, and rounds the result
                        // to 6 decimals before applying the same tolerance test.
                        double radn = Vector.AngleBetweenSurfaceAndLine(first, GetBraceVector(braceP));
                        double angn = System.Math.Round(radn * 180.0 / System.Math.PI, 6);
                        if (angn <= angleInOnePlane || angn >= 180d - angleInOnePlane)
                        {
                            filtered.Add(braceP.Element.Id);
                            sameplane.Add(braceP.Element.Id);
                        }
                    }
                }

                List<int> sp = allElements.Where(sameplane.Contains).ToList();
                if (sp.Count > 0) bracesPlanes.Add(sp);
            }


            return bracesPlanes;
        }

        /// <summary>
        /// Builds a plane normal from three points: the chord's start and end from GapsCalculator,
        /// each shifted by the first chord element's A or B offset, and one end of the brace. It
        /// prefers the brace end that is not a joint node.
        /// </summary>
        protected double[] GetPlaneNormal(IModel model, IShapeElement firstBrace)
        {
            var startChordNode = GapsCalculator.InitializeChordStartEndNode(model, Chord, out var endChordNode);
            INode startBraceNode;
            double[] startBraceNodeOffset;
            bool startIsFree = false;
            if (!JointNodes.Contains(firstBrace.Nodes[0].Id))
            {
                startBraceNode = firstBrace.Nodes[0];
                startBraceNodeOffset = firstBrace.EndAOffset;
                startIsFree = true;
            }
            else
            {
                startBraceNode = firstBrace.Nodes[1];
                startBraceNodeOffset = firstBrace.EndBOffset;
            }

            double[] n1 = Common.Vector.GetSurfaceNormal(startChordNode.GetXyzOffset(Chord.Elements[0].EndAOffset), endChordNode.GetXyzOffset(Chord.Elements[0].EndBOffset), startBraceNode.GetXyzOffset(startBraceNodeOffset));
            // Collinear points give an infinite or NaN normal. In that case the other brace end is
            // tried once, and the second result is returned even if it is still degenerate.
            if (double.IsInfinity(n1[0]) | double.IsInfinity(n1[1]) | double.IsInfinity(n1[2]) | double.IsNaN(n1[0]) | double.IsNaN(n1[1]) | double.IsNaN(n1[2]))
            {
                if (startIsFree)
                {
                    startBraceNode = firstBrace.Nodes[1];
                    startBraceNodeOffset = firstBrace.EndBOffset;
                }
                else
                {
                    startBraceNode = firstBrace.Nodes[0];
                    startBraceNodeOffset = firstBrace.EndAOffset;
                }

                n1 = Common.Vector.GetSurfaceNormal(startChordNode.GetXyzOffset(Chord.Elements[0].EndAOffset), endChordNode.GetXyzOffset(Chord.Elements[0].EndBOffset), startBraceNode.GetXyzOffset(startBraceNodeOffset));
            }

            return n1;
        }


        /// <summary>
        /// Find braces that are perpendicular to the chord.
        /// </summary>
        /// <returns></returns>
        private List<TBrace> GetBracesPerpendicularToChord()
        {
            // An 87 degree limit keeps braces whose BraceAngle is strictly between 87 and 93
            // degrees.
            return GetBracesWithAngleToChord(87.0);
        }

        /// <summary>
        /// Returns the unit vector from the brace's joint end to its other end, with end offsets
        /// included. For example, a joint end at (0,0,0) and an other end at (3,4,0) gives
        /// (0.6,0.8,0).
        /// </summary>
        protected double[] GetBraceVector(TBrace brace)
        {
            INode nstart;
            INode nend;
            double[] startBraceNodeOffset;
            double[] endBraceNodeOffset;
            // When node 0 is not a joint node, the ends and their offsets are swapped, so the
            // vector always points away from the joint.
            if (JointNodes.Contains(brace.Element.Nodes[0].Id))
            {
                nstart = brace.Element.Nodes[0];
                nend = brace.Element.Nodes[1];
                startBraceNodeOffset = brace.Element.EndAOffset;
                endBraceNodeOffset = brace.Element.EndBOffset;
            }
            else
            {
                nstart = brace.Element.Nodes[1];
                nend = brace.Element.Nodes[0];
                startBraceNodeOffset = brace.Element.EndBOffset;
                endBraceNodeOffset = brace.Element.EndAOffset;

            }

            double[] vv = { nend.X + endBraceNodeOffset[0] - (nstart.X + startBraceNodeOffset[0]),
                            nend.Y + endBraceNodeOffset[1] - (nstart.Y + startBraceNodeOffset[1]),
                            nend.Z + endBraceNodeOffset[2] - (nstart.Z + startBraceNodeOffset[2]) };

            Vector.NormalizeVector(ref vv);
            return vv;
        }


        /// <summary>
        /// Keeps braces whose BraceAngle lies strictly inside the band from minAngleDegrees to 180
        /// minus that value; for 60 this is 60 to 120 exclusive. Upper matches come before lower
        /// ones.
        /// </summary>
        private List<TBrace> GetBracesWithAngleToChord(double minAngleDegrees)
        {
            var upperList = UpperBraces.Where(subjectById => subjectById.BraceAngle > minAngleDegrees && subjectById.BraceAngle < 180d - minAngleDegrees).ToList();
            if (LowerBraces != null)
                upperList.AddRange(LowerBraces.Where(subjectById => subjectById.BraceAngle > minAngleDegrees && subjectById.BraceAngle < 180d - minAngleDegrees));
            return upperList;
        }

        /// <summary>
        /// The order is all upper braces, then all lower braces; GetOverallBraceIndex depends on
        /// this combined order.
        /// </summary>
        public List<TBrace> Braces()
        {
            List<TBrace> allBraces = new List<TBrace>();
            if (UpperBraces != null) allBraces.AddRange(UpperBraces);
            if (LowerBraces != null) allBraces.AddRange(LowerBraces);
            return allBraces;
        }

        public override List<IBrace> GetBraces()
        {
            return Braces().Cast<IBrace>().ToList();
        }


        public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
        {
            Connection<TBrace, TChord> connection = new Connection<TBrace, TChord>(Id, this.Title, base.Description);

            return connection;
        }

        #endregion

        #region public methods


        /// <summary>
        /// Empty here; derived connections supply the real calculation, and GetBracesByPlanes calls
        /// it when the chord has no elements.
        /// </summary>
        public override void CalculateParameters(IModel model, bool calculateCan, double chordMaximumAngle)
        {
        }


        /// <summary>
        /// Sorts braces into UpperBraces or LowerBraces by which side of the chord their outer
        /// nodes lie on. The first outer node found sets the reference side.
        /// </summary>
        private void SplitBraces(IModel model, List<TBrace> braces)
        {
            if (braces.Count == 0) return;
            var chordNodes = new List<int>();
            for (int i = 0; i <= Chord.Elements.Count - 1; i++)
            {
                chordNodes.AddRange(Chord.Elements[i].GetCornerNodesIds());
            }

            chordNodes = chordNodes.Distinct().ToList();
            var outerOffsets = new List<double[]>();
            var outerNodes = new List<INode>();
            var innerOffsets = new List<double[]>();
            var innerNodes = new List<INode>();

            foreach (var brace in braces)
            {
                // Assumes corner node position i matches Nodes[i], with position 0 taking
                // EndAOffset and any other position taking EndBOffset. A brace end that is not a
                // chord corner node counts as outer.
                var ids = brace.Element.GetCornerNodesIds().ToArray();
                for (int i = 0; i < ids.Length; i++)
                {
                    if (!chordNodes.Contains(ids[i]))
                    {
                        outerNodes.Add(brace.Element.Nodes[i]);
                        outerOffsets.Add(i == 0 ? brace.Element.EndAOffset : brace.Element.EndBOffset);
                    }
                    else
                    {
                        innerNodes.Add(brace.Element.Nodes[i]);
                        innerOffsets.Add(i == 0 ? brace.Element.EndAOffset : brace.Element.EndBOffset);
                    }
                }
            }

            if (Chord.Elements.Count == 0) return;
            if (outerNodes.Count == 0) return;
            int startNodeId = 0;
            int endNodeId = 0;
            // Finds the chord chain's two end nodes; the offsets computed next shift them onto the
            // chord's actual line.
            CalculateStartEndId(model, model.GetShapedElements(Chord.ElementsIDs), ref startNodeId, ref endNodeId);

            var startNode = model.Nodes.GetById(startNodeId);
            var endNode = model.Nodes.GetById(endNodeId);
            double[] startChordOffset = null;
            double[] endChordOffset = null;
            CalculateStartEndChordOffsets(model, ref startChordOffset, ref endChordOffset, startNodeId, endNodeId, Chord.ElementsIDs);
            var upper = new List<INode>();
            var lower = new List<INode>();
            upper.Add(outerNodes[0]);
            // The chord vector points from the end node toward the start node, and every outer
            // point is measured from the start node, so all outer points share one reference
            // frame.
            double[] firstChordVector = { startNode.X + startChordOffset[0] - (endNode.X + endChordOffset[0]), startNode.Y + startChordOffset[1] - (endNode.Y + endChordOffset[1]), startNode.Z + startChordOffset[2] - (endNode.Z + endChordOffset[2]) };
            double[] firstBraceVector = { outerNodes[0].X + outerOffsets[0][0] - (startNode.X + startChordOffset[0]), outerNodes[0].Y + outerOffsets[0][1] - (startNode.Y + startChordOffset[1]), outerNodes[0].Z + outerOffsets[0][2] - (startNode.Z + startChordOffset[2]) };
            double firstCross = CFunctionsCurvesAndPoints.GetCrossProduct3D(firstChordVector, firstBraceVector);

            for (int i = 1; i <= outerNodes.Count - 1; i++)
            {
                double[] xBraceVector = { outerNodes[i].X + outerOffsets[i][0] - (startNode.X + startChordOffset[0]), outerNodes[i].Y + outerOffsets[i][1] - (startNode.Y + startChordOffset[1]), outerNodes[i].Z + outerOffsets[i][2] - (startNode.Z + startChordOffset[2]) };
                double crossP = CFunctionsCurvesAndPoints.GetCrossProduct3D(firstChordVector, xBraceVector);
                // A result with the same sign as the first outer node's, or a zero in both, puts
                // the node with the upper braces. A nonzero result against a zero reference
                // divides to an infinity, and that infinity's sign decides the side.
                if (firstCross == 0 && crossP == 0)
                {
                    upper.Add(outerNodes[i]);
                }
                else if (crossP / firstCross >= 0)
                {
                    upper.Add(outerNodes[i]);
                }
                else
                {
                    lower.Add(outerNodes[i]);
                }
            }

            // Several braces can share an outer node, so duplicates are removed before braces are
            // matched back to nodes.
            if (upper.Count > 0)
                upper = upper.Distinct().ToList();
            if (lower.Count > 0)
                lower = lower.Distinct().ToList();

            // Appends to the existing lists without clearing them first. A brace is added once for
            // each upper or lower node that is among its corners.
            for (int j = 0; j <= braces.Count - 1; j++)
            {
                for (int i = 0; i <= upper.Count - 1; i++)
                {
                    if (braces[j].Element.GetCornerNodesIds().Contains(upper[i].Id))
                    {
                        UpperBraces.Add(braces[j]);
                    }
                }

                for (int i = 0; i <= lower.Count - 1; i++)
                {
                    if (braces[j].Element.GetCornerNodesIds().Contains(lower[i].Id))
                    {
                        LowerBraces.Add(braces[j]);
                    }
                }
            }
        }


        /// <summary>
        /// The field order must match LoadData: id, title, description, element ids, overlap flag,
        /// chord presence and chord, upper count and braces, lower count and braces, joint nodes,
        /// out-of-plane flag. It always returns true.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Id);
            binaryWriter.Write(Title);
            binaryWriter.Write(Description);
            binaryWriter.WriteIntList(_elementIds);
            binaryWriter.Write(IsConstantOverlappingSet);
            binaryWriter.Write(Chord != null);
            if (Chord != null)
            {
                Chord.Save(binaryWriter);
            }

            binaryWriter.Write(UpperBraces.Count);
            foreach (var brace in UpperBraces)
            {
                brace.Save(binaryWriter);
            }

            binaryWriter.Write(LowerBraces.Count);
            foreach (var brace in LowerBraces)
            {
                brace.Save(binaryWriter);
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
            // Ids of elements the model no longer holds are dropped on load, so the loaded element
            // list can be shorter than the saved one.
            _elementIds = model.Elements.GetEntities(bReader.ReadIntList()).Where(e => e != null).Select(e => e.Id).ToList();
            IsConstantOverlappingSet = bReader.ReadBoolean();
            bool chordIsNotNull = bReader.ReadBoolean();
            if (chordIsNotNull)
            {
                // The chord is rebuilt only when the saved presence flag is true, which keeps the
                // reader aligned with the optional block written by Save.
                var newChord = Activator.CreateInstance(typeof(TChord)) as IChord;
                newChord.LoadData(bReader, model);
                this.Chord = (TChord)newChord;
            }

            int count = bReader.ReadInt32();
            for (int i = 0; i <= count - 1; i++)
            {
                var newBrace = Activator.CreateInstance(typeof(TBrace)) as IBrace;
                newBrace.LoadData(bReader, model);
                UpperBraces.Add((TBrace)newBrace);
            }

            count = bReader.ReadInt32();
            for (int i = 0; i <= count - 1; i++)
            {
                var newBrace = Activator.CreateInstance(typeof(TBrace)) as IBrace;
                newBrace.LoadData(bReader, model);
                LowerBraces.Add((TBrace)newBrace);
            }

            _jointNodesIds = new HashSet<int>(bReader.ReadIntList());
            // Older files end before this flag. It is read only when the file version number is 37
            // or higher; otherwise the field keeps its default false.
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 37)
            {
                this.IsOutOfPlaneOverlap = bReader.ReadBoolean();
            }

            // Restores each brace's back-reference to this connection; the loaded braces need it
            // because it is not stored per brace.
            foreach (var brace in GetBraces())
            {

                if (brace is null)
                {
                    continue;
                }
                brace.OwnerConnection = this;
            }

            return true;
        }

        /// <summary>
        /// Returns the position in the combined upper-then-lower order of the first brace with the
        /// same ElementId, or -1 if none matches. For example, with two upper braces and one lower
        /// brace, the lower brace gives 2.
        /// </summary>
        public int GetOverallBraceIndex(Brace.Brace brace)
        {
            int overallIndex = -1;
            var braces = Braces();
            for (int i = 0; i < braces.Count; i++)
            {
                if (braces[i].ElementId == brace.ElementId)
                {
                    overallIndex = i;
                    break;
                }
            }

            return overallIndex;
        }

        /// <summary>
        /// Replaces the contents in place, so references already obtained through ElementIDs see
        /// the new ids.
        /// </summary>
        public override void SetConnectionElements(List<int> elements)
        {
            _elementIds.Clear();
            for (int i = 0; i <= elements.Count - 1; i++)
            {
                _elementIds.Add(elements[i]);
            }
        }

        /// <summary>
        /// Plain average of the member elements' corner node coordinates, without end offsets. For
        /// corners (0,0,0), (2,0,0), (2,2,0) and (0,2,0) this gives (1,1,0). With no corner nodes,
        /// each component becomes 0/0, which is NaN.
        /// </summary>
        public override double[] GetCenterCoord(IModel model)
        {
            double[] coordSum = new double[3];
            int[] cornerNodeIds = model.GetCornerNodesByElements(_elementIds).ToArray();
            for (int i = 0; i <= cornerNodeIds.Length - 1; i++)
            {
                INode node = model.Nodes.GetById(cornerNodeIds[i]);
                coordSum[0] += node.X;
                coordSum[1] += node.Y;
                coordSum[2] += node.Z;
            }

            coordSum[0] /= (double)cornerNodeIds.Length;
            coordSum[1] /= (double)cornerNodeIds.Length;
            coordSum[2] /= (double)cornerNodeIds.Length;
            return coordSum;
        }

        /// <summary>
        /// Needs a chord element and at least one upper brace. The plane runs through the first
        /// chord element's two nodes and the first upper brace's end that is not one of those
        /// nodes. The method returns the normal's angles to the X, Y and Z axes.
        /// </summary>
        public override double[] GetRotationAngles()
        {
            var nstart = Chord.Elements[0].Nodes[0];
            var nend = Chord.Elements[0].Nodes[1];

            INode n1;
            double[] off1;
            if ((UpperBraces[0].Element.Nodes[0].Id == nstart.Id) ||
                    (UpperBraces[0].Element.Nodes[0].Id == nend.Id))
            {
                n1 = UpperBraces[0].Element.Nodes[1];
                off1 = UpperBraces[0].Element.EndBOffset;
            }
            else
            {
                n1 = UpperBraces[0].Element.Nodes[0];
                off1 = UpperBraces[0].Element.EndAOffset;
            }

            var surfaceNormal = Common.Vector.GetSurfaceNormal(nstart.GetXyzOffset(Chord.Elements[0].EndAOffset), nend.GetXyzOffset(Chord.Elements[0].EndBOffset), n1.GetXyzOffset(off1));
            // Rounding to 6 decimals removes tiny residue, so an axis lying in the plane gives
            // exactly 90 degrees and the checks below can catch it.
            surfaceNormal[0] = System.Math.Round(surfaceNormal[0], 6);
            surfaceNormal[1] = System.Math.Round(surfaceNormal[1], 6);
            surfaceNormal[2] = System.Math.Round(surfaceNormal[2], 6);
            double xangle = Common.Vector.AngleBetweenVectorsInDegrees(surfaceNormal, new[] { 1.0, 0.0, 0.0 });
            double yangle = Common.Vector.AngleBetweenVectorsInDegrees(surfaceNormal, new[] { 0.0, 1.0, 0.0 });
            double zangle = Common.Vector.AngleBetweenVectorsInDegrees(surfaceNormal, new[] { 0.0, 0.0, 1.0 });

            // An exact 90 degrees is reported as 0. For a normal of (0,0,1), the X and Y angles
            // are 90 and become 0, and Z is 0, so the result is (0,0,0).
            if (xangle == 90.0)
                xangle = 0.0;
            if (yangle == 90.0)
                yangle = 0.0;
            if (zangle == 90.0)
                zangle = 0.0;

            return new[] { xangle, yangle, zangle };
        }


        /// <summary>
        /// Clears and refills the existing set rather than replacing it, so holders of the
        /// JointNodes reference see the change.
        /// </summary>
        public override void SetJointNodes(List<int> jointNodesIds)
        {
            _jointNodesIds.Clear();
            for (int i = 0; i <= jointNodesIds.Count - 1; i++)
            {
                _jointNodesIds.Add(jointNodesIds[i]);
            }
        }


        public override bool IsConnectionProblematic(IModel model, double chordMaximumAngle)
        {
            // Stays true only when every neighbouring pair of member properties matches according
            // to AreSameParameters, which in this class always returns true.
            bool equalals = true;

            List<IElement> elements = model.Elements.GetEntities(_elementIds);
            for (int i = 0; i <= elements.Count - 2; i++)
            {
                if (!AreSameParameters((FemBeamBase)elements[i].Property, (FemBeamBase)elements[i + 1].Property))
                {
                    equalals = false;
                    break;
                }
            }

            // Uniform members are flagged unless there are exactly four elements and as many chord
            // element ids as braces. Four members with two chord ids and two braces pass this
            // check.
            if (equalals && (_elementIds.Count != 4 || Chord.ElementsIDs.Count != Braces().Count))
            {
                return true;
            }

            // With a single chord element, any pair of braces that are nearly parallel is flagged.
            // With chordMaximumAngle = 10, braces 175 degrees apart are flagged, and so are braces
            // 8 degrees apart.
            if (Chord.Elements.Count == 1)
            {
                var allBraces = Braces();
                for (int i = 0; i <= allBraces.Count - 2; i++)
                {
                    var ecc = allBraces[i].Element;
                    if (ecc == null)
                    {
                        continue;
                    }
                    for (int j = i + 1; j <= allBraces.Count - 1; j++)
                    {
                        var ecc2 = allBraces[j].Element;
                        if (ecc2 == null)
                        {
                            continue;
                        }
                        double braceAngle = Vector.AngleBetweenVectorsInDegrees(ecc.GetXAxisWithOffset(), ecc2.GetXAxisWithOffset());
                        if (braceAngle <= chordMaximumAngle || braceAngle >= 180.0 - chordMaximumAngle)
                            return true;
                    }
                }
            }

            // When no rule above applies, the chord's own check gives the result.
            return Chord.IsConnectionProblematic();
        }

        public override bool GetIsConnectionOverlapping()
        {
            return false;
        }

        /// <summary>
        /// True only when upper and lower lists are both non-empty and the same size, all member
        /// properties match pairwise, and there are exactly four elements. The chord must also have
        /// as many element ids as there are braces, and the first upper and first lower braces must
        /// both be within 0.1 of 90 degrees.
        /// </summary>
        public override bool IsCrossConnectionEqualParameters(IModel model, double chordMaximumAngle)
        {
            if (UpperBraces == null || UpperBraces.Count == 0 || LowerBraces == null || LowerBraces.Count == 0)
                return false;
            if (UpperBraces?.Count != LowerBraces?.Count)
                return false;

            List<IElement> elements = model.Elements.GetEntities(_elementIds);
            for (int i = 0; i <= elements.Count - 2; i++)
            {
                if (!AreSameParameters((FemBeamBase)elements[i].Property, (FemBeamBase)elements[i + 1].Property))
                {
                    return false;
                }
            }

            if (_elementIds.Count == 4 && Chord.ElementsIDs.Count == Braces().Count)
            {
                bool anglesEqual = UpperBraces[0].BraceAngle.IsEqual(90, 0.1) &&
                                   LowerBraces[0].BraceAngle.IsEqual(90, 0.1);
                if (anglesEqual)
                {
                    return true;
                }
            }

            return false;
        }

        public override bool SetChordAndBraceElements(List<int> chordElementIds, List<int> braceElementIds)
        {
            return false;
        }

        public override void UpdateBracesTransformedChecks(List<IBrace> braces, List<double> axialForcesTransformed)
        {

        }

        #endregion

        #region protected methods
        /// <summary>
        /// Always true in this class, so every property comparison passes unless a derived class
        /// overrides it.
        /// </summary>
        protected virtual bool AreSameParameters(IProperty prop1, IProperty prop2)
        {
            return true;
        }


        public int[] GetChordElementsIDs()
        {
            // Reads ids from the resolved chord elements, not from ElementsIDs, so it reflects the
            // last Update or load. It returns an empty array when there is no chord.
            return Chord == null ? new int[0] : Chord.Elements.Select(t => t.Id).ToArray();
        }
        public int[] GetBracesElementsIDs()
        {
            // Upper brace element ids come first, then lower ones, matching the order of Braces().
            List<int> bracesElementsIDs = UpperBraces.Select(t => t.Element.Id).ToList();
            bracesElementsIDs.AddRange(LowerBraces.Select(t => t.Element.Id));
            return bracesElementsIDs.ToArray();
        }

        /// <summary>
        /// Sort braces by angles
        /// </summary>
        /// <param name="braces"></param>
        protected void SortBracesByAngles(ref List<TBrace> braces)
        {
            if (braces.Count < 1) return;
            var newSorted = new List<TBrace>();
            var dict = new Dictionary<int, double>();

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                dict.Add(i, braces[i].BraceAngleOriginal);
            }

            dict = dict.OrderBy(p => p.Value).ToDictionary(p => p.Key, p => p.Value);

            foreach (var item in dict)
            {
                newSorted.Add(braces[item.Key]);
            }

            if (newSorted.Count > 1)
            {
                if (newSorted[newSorted.Count - 1].BraceAngle < newSorted[0].BraceAngle)
                {
                    newSorted.Reverse();
                }
            }

            braces = newSorted;
        }


        /// <summary>
        /// Finds a chain's two end nodes as the corner nodes touched by exactly one element of the
        /// chain. For elements (1,2) and (2,3), node 2 is shared, so the start is 1 and the end is
        /// 3. A lone element returns its two nodes. Fewer than two nodes leaves both ids unchanged.
        /// </summary>
        protected void CalculateStartEndId(IModel model, List<IShapeElement> elements, ref int startNodeId, ref int endNodeId)
        {
            var allnodes = new List<int>();
            var elids = new List<int>();

            for (int i = 0; i <= elements.Count - 1; i++)
            {
                allnodes.AddRange(elements[i].GetCornerNodesIds());
                elids.Add(elements[i].Id);
            }

            allnodes = allnodes.Distinct().ToList();

            if (allnodes.Count > 2)
            {
                for (int i = 0; i <= allnodes.Count - 1; i++)
                {
                    if (model.ElementsInNode[allnodes[i]].Intersect(elids).Count() != 1)
                        continue;

                    // Zero is the "not set" value, so callers must pass 0 in both ids; a start
                    // already nonzero makes the first end found become the end id.
                    if (startNodeId == 0)
                    {
                        startNodeId = allnodes[i];
                    }
                    else
                    {
                        endNodeId = allnodes[i];
                        break;
                    }
                }
            }
            else if (allnodes.Count == 2)
            {
                startNodeId = allnodes[0];
                endNodeId = allnodes[1];
            }
        }

        /// <summary>
        /// For each brace, finds where its line meets the chord line, with offsets included. If
        /// either brace end lies farther from that point than the brace is long, the brace is
        /// extended through collinear neighbours. The chain end that is not a chord node is stored
        /// as the brace's EndNodeId, together with its offset.
        /// </summary>
        protected void CalculateBracesEndNode(IModel model, List<TBrace> braces, List<int> allChordNodes)
        {
            if (Chord == null) return;
            int startNodeId = 0;
            int endNodeId = 0;
            CalculateStartEndId(model, Chord.Elements, ref startNodeId, ref endNodeId);

            var startNode = model.Nodes.GetById(startNodeId);
            var endNode = model.Nodes.GetById(endNodeId);
            // A chord without two distinct end nodes cannot define a line, so no brace end node is
            // set.
            if (startNode == null || endNode == null)
                return;

            double[] startChordOffset = null;
            double[] endChordOffset = null;
            CalculateStartEndChordOffsets(model, ref startChordOffset, ref endChordOffset, startNode.Id, endNode.Id, Chord.ElementsIDs);

            for (int i = 0; i <= braces.Count - 1; i++)
            {
                var elFirst = braces[i].Element;
                if (elFirst == null)
                {
                    continue;
                }

                double[] intersect = null;
                Common.CFunctionsCurvesAndPoints.LineLineIntersection(ref intersect, braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), startNode.GetXyzOffset(startChordOffset), endNode.GetXyzOffset(endChordOffset));
                // When the lines do not intersect, the closest points are used. The point on the
                // chord is chosen if the brace's node 0 is not a chord node; otherwise the point
                // on the brace is chosen.
                if (intersect == null)
                {
                    double[] pointOnBrace = new double[3];
                    double[] pointOnChord = new double[3];
                    Common.CFunctionsCurvesAndPoints.ClosestPointsOnTwoLines(ref pointOnBrace, ref pointOnChord, braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), startNode.GetXyzOffset(startChordOffset), endNode.GetXyzOffset(endChordOffset));
                    intersect = allChordNodes.IndexOf(braces[i].Element.Nodes[0].Id) == -1 ? pointOnChord : pointOnBrace;
                }

                // distA is the current chain length. For example, a 2 long brace whose node 0 is 5
                // from the intersection gives distStart 5 > 2, which starts the extension loop.
                double distA = Vector.Length(braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset));
                double distStart = Vector.Length(braces[i].Element.Nodes[0].GetXyzOffset(braces[i].Element.EndAOffset), intersect);
                double distEnd = Vector.Length(braces[i].Element.Nodes[1].GetXyzOffset(braces[i].Element.EndBOffset), intersect);

                List<int> els = new List<int>();
                els.Add(braces[i].Element.Id);
                var filteredEl = els;
                int currentBraceEndId = braces[i].Element.Nodes[0].Id;
                int currentBraceStartId = braces[i].Element.Nodes[1].Id;
                int currentNodeBc = currentBraceEndId;
                // The candidate end node is the brace node that is not on the chord; its offset is
                // picked by its corner position, with position 1 meaning EndB.
                if (allChordNodes.IndexOf(currentBraceEndId) != -1) currentNodeBc = currentBraceStartId;
                var filteredOff = braces[i].Element.EndAOffset;
                if (model.GetCornerNodesByElements(els).ToList().IndexOf(currentNodeBc) == 1) filteredOff = braces[i].Element.EndBOffset;

                while (distStart > distA || distEnd > distA)
                {
                    int countBefore = filteredEl.Count;
                    if (distStart > distA)
                    {
                        // Extends only when exactly one beam or bar element outside the connection
                        // and not yet in the chain meets that node, and its axis is within 3
                        // degrees of the first brace's axis.
                        var nextElIds = FilterOnlyBeamBars(model.ElementsInNode[currentBraceEndId].Except(ElementIDs).Except(filteredEl).ToArray(), model);
                        if (nextElIds.Length == 1)
                        {
                            IShapeElement el3 = model.Elements.GetById(nextElIds[0]) as IShapeElement;
                            if (el3 == null)
                            {
                                continue;
                            }
                            double angle2 = Vector.AngleBetweenVectorsInDegrees(elFirst.GetXAxisWithOffset(), el3.GetXAxisWithOffset());
                            if (angle2 <= 3.0)
                            {
                                var oldNodes = model.GetCornerNodesByElements(filteredEl);
                                filteredEl.Add(nextElIds[0]);
                                var difference = model.GetCornerNodesByElements(nextElIds).Except(oldNodes).ToArray();
                                // The distance is refreshed only when the new element adds exactly
                                // one new node, which is the chain's new far end.
                                if (difference.Length == 1)
                                {
                                    INode nbb = model.Nodes.GetById(difference[0]);
                                    var off = el3.EndAOffset;
                                    if (el3.GetCornerNodesIds().ToList().IndexOf(nbb.Id) == 1) off = el3.EndBOffset;
                                    distStart = Vector.Length(nbb.GetXyzOffset(off), intersect);
                                }
                            }
                        }
                    }

                    if (distEnd > distA)
                    {
                        var nextElIds = FilterOnlyBeamBars(model.ElementsInNode[currentBraceStartId].Except(ElementIDs).Except(filteredEl).ToArray(), model);
                        if (nextElIds.Length == 1)
                        {
                            IShapeElement el3 = model.Elements.GetById(nextElIds[0]) as IShapeElement;
                            if (el3 == null)
                            {
                                continue;
                            }
                            double angle2 = Vector.AngleBetweenVectorsInDegrees(elFirst.GetXAxisWithOffset(), el3.GetXAxisWithOffset());
                            if (angle2 <= 3.0)
                            {
                                var oldNodes = model.GetCornerNodesByElements(filteredEl).ToArray();
                                filteredEl.Add(nextElIds[0]);
                                var difference = model.GetCornerNodesByElements(nextElIds).Except(oldNodes).ToArray();
                                if (difference.Length == 1)
                                {
                                    INode nbb = model.Nodes.GetById(difference[0]);
                                    var off = el3.EndAOffset;
                                    if (el3.GetCornerNodesIds().ToList().IndexOf(nbb.Id) == 1) off = el3.EndBOffset;
                                    distEnd = Vector.Length(nbb.GetXyzOffset(off), intersect);
                                }
                            }
                        }
                    }

                    // The chain's ends and length are recomputed from the whole chain after each
                    // step, so the end and start ids then follow CalculateStartEndId's order
                    // rather than the brace's node order.
                    currentBraceEndId = 0;
                    currentBraceStartId = 0;
                    CalculateStartEndId(model, model.GetShapedElements(filteredEl), ref currentBraceEndId, ref currentBraceStartId);
                    double[] startCh = null;
                    double[] endCh = null;
                    CalculateStartEndChordOffsets(model, ref startCh, ref endCh, currentBraceEndId, currentBraceStartId, filteredEl);
                    currentNodeBc = currentBraceEndId;
                    filteredOff = startCh;
                    if (allChordNodes.Contains(currentBraceEndId))
                    {
                        currentNodeBc = currentBraceStartId;
                        filteredOff = endCh;
                    }

                    distA = Vector.Length(model.Nodes.GetById(currentBraceEndId).GetXyzOffset(startCh), model.Nodes.GetById(currentBraceStartId).GetXyzOffset(endCh));
                    // Stops when an iteration adds no element; this ends the loop when no
                    // collinear neighbour exists even though a distance still exceeds the length.
                    if (countBefore == filteredEl.Count)
                    {
                        break;
                    }
                }

                braces[i].EndNodeId = currentNodeBc;
                braces[i].EndNodeOffset = filteredOff;
            }
        }

        public override void RecalculateConnectionParameters(IModel model, IChord chord, List<int> bracesElementsIDs, double chordMaximumAngle)
        {
        }

        /// <summary>
        /// Keeps the ids of beam or bar elements in their input order, and skips ids the model does
        /// not resolve.
        /// </summary>
        protected int[] FilterOnlyBeamBars(int[] inputElements, IModel model)
        {
            List<int> filtered = new List<int>();
            for (int i = 0; i < inputElements.Length; i++)
            {
                var current = model.Elements.GetById(inputElements[i]);
                if (current == null)
                    continue;
                if (current.Property.Type == FemPropertyType.Beam || current.Property.Type == FemPropertyType.Bar)
                {
                    filtered.Add(inputElements[i]);
                }
            }

            return filtered.ToArray();
        }



        /// <summary>
        /// Always false here; derived connections may report overlap.
        /// </summary>
        public virtual bool HasOverlapping()
        {
            return false;
        }



        /// <summary>
        /// Empties and drops all four lists. Afterwards JointNodes, ElementIDs, UpperBraces and
        /// LowerBraces return null, while Braces() returns an empty list.
        /// </summary>
        public override void Dispose()
        {
            _jointNodesIds?.Clear();
            _jointNodesIds = null;
            _elementIds?.Clear();
            _elementIds = null;
            _upperBraces?.Clear();
            _upperBraces = null;
            _lowerBraces?.Clear();
            _lowerBraces = null;
        }

        /// <summary>
        /// True when every joint node is a corner node of the chord elements. An empty joint set
        /// also passes, because the intersection count of 0 equals the set size of 0.
        /// </summary>
        public override bool IsConnectionApplicable(IModel model)
        {

            if (Chord == null || Chord.Elements.Count == 0)
                return false;
            var chordNodes = model.GetCornerNodesByElements(this.Chord.ElementsIDs).ToList();
            var intersect = chordNodes.Intersect(JointNodes).ToList();
            if (intersect.Count == JointNodes.Count)
                return true;




            return false;
        }

        /// <summary>
        /// Zeroes each brace's percentage array in place, keeping the array lengths.
        /// </summary>
        public override void ClearBracesTypes()
        {
            var braces = Braces();
            for (int i = 0; i < braces.Count; i++)
            {
                for (int j = 0; j < braces[i].BraceTypesPercentage.Length; j++)
                {
                    braces[i].BraceTypesPercentage[j] = 0.0;
                }
            }
        }

        /// <summary>
        /// Returns the first chord element's normalized axis, the normalized direction of the first
        /// brace between its nodes (without offsets), and their cross product. The second vector is
        /// not made orthogonal to the first. The method needs a chord element and at least one
        /// brace.
        /// </summary>
        public Vector[] GetConnectionPlane(IModel model)
        {
            double[] vecX = Chord.Elements[0].GetXAxisWithOffset();
            Vector.NormalizeVector(ref vecX);
            var firstBrace = GetBraces()[0].Element;
            INode startBraceNode;
            double[] startBraceNodeOffset;
            bool startIsFree = false;
            INode endFirstBrace;
            if (!JointNodes.Contains(firstBrace.Nodes[0].Id))
            {
                startBraceNode = firstBrace.Nodes[0];
                startBraceNodeOffset = firstBrace.EndAOffset;
                endFirstBrace = firstBrace.Nodes[1];
                startIsFree = true;
            }
            else
            {
                startBraceNode = firstBrace.Nodes[1];
                startBraceNodeOffset = firstBrace.EndBOffset;
                endFirstBrace = firstBrace.Nodes[0];
            }

            double[] vecBraceP =
                Vector.GetVectorOfTwoPoints(endFirstBrace.Xyz, startBraceNode.Xyz);
            Vector.NormalizeVector(ref vecBraceP);
            double[] internalNormal = CFunctionsCurvesAndPoints.CrossProductVector3D(vecBraceP, vecX);
            return new Vector[]
            {
                new Vector(vecX, false), new Vector(vecBraceP, false), new Vector(internalNormal, false)
            };
        }

        /// <summary>
        /// For each chain end node, takes the one chain element touching it and uses EndA when the
        /// node is that element's first corner, otherwise EndB. A node id of 0, or a node touched
        /// by zero or several chain elements, gives a zero offset.
        /// </summary>
        protected static void CalculateStartEndChordOffsets(IModel model, ref double[] startNodeOFsset, ref double[] endNodeOFfset, int chordStartNodeId, int chordEndNodeId, List<int> elementsChain)
        {
            IShapeElement elem1 = null;
            IShapeElement elem2 = null;
            if (chordStartNodeId != 0)
            {
                var temp = model.ElementsInNode[chordStartNodeId].Intersect(elementsChain).ToArray();
                if (temp.Length == 1)
                {
                    elem1 = model.Elements.GetById(temp[0]) as IShapeElement;
                }
            }

            if (chordEndNodeId != 0)
            {
                var temp = model.ElementsInNode[chordEndNodeId].Intersect(elementsChain).ToArray();
                if (temp.Length == 1)
                {
                    elem2 = model.Elements.GetById(temp[0]) as IShapeElement;
                }
            }

            if (elem1 != null)
            {
                var index = model.Elements.GetById(elem1.Id).GetCornerNodesIds().ToList().IndexOf(chordStartNodeId);
                // If the node is not among the element's corners, the start offset keeps the value
                // passed in, which is null from the callers shown.
                if (index != -1)
                {
                    startNodeOFsset = index == 0 ? elem1.EndAOffset : elem1.EndBOffset;
                }
            }
            else
            {
                startNodeOFsset = new double[3];
            }

            if (elem2 != null)
            {
                var index = model.Elements.GetById(elem2.Id).GetCornerNodesIds().ToList().IndexOf(chordEndNodeId);
                // The same case at the end node returns at once and leaves the end offset as
                // passed.
                if (index == -1)
                    return;
                endNodeOFfset = index == 0 ? elem2.EndAOffset : elem2.EndBOffset;
            }
            else
            {
                endNodeOFfset = new double[3];
            }
        }

        #endregion
    }
}
