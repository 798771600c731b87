/*
 * Recognizes beam joints at the nodes of a finite element model and stores them as complex joints
 * keyed by node id. Each joint lists its line elements with a joint type for each element.
 * FindAllJoints first builds three cached pieces of state: the selected element set, the map of
 * beams bonded to plates, and the degrees of freedom of constrained nodes. It then classifies
 * every node with GetJointType and turns each hit into element types through GetElementJointType.
 * The classification helpers read that cached state, so it must exist before GetJointType runs.
 * The rest of the class edits, queries, copies and plots the stored joints, and Update removes
 * joints whose node or elements are gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Entities.Items;
using DALTEDOR.Model.Plotter;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Constraint;
using ModelInterface.Elements;
using ModelInterface.Joint_Finder;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;
using DALTEDOR.FEM;

using Common;
using SharedResources.Message;
using System.Windows.Forms;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.Model.Joints
{

    /// <summary>
    /// JointFinder is a class to recognize all beam joints in model.
    /// </summary>
    public class JointFinder : IJointFinder, IAnsysTreeNodeAttributes, ICloneable, IEntitiesByElementId
    {
        private IModel _model;
        private IRecognitionTools _recognitionTools;

        /// <summary>
        /// Each access returns a new array, so a caller that changes the returned vector cannot
        /// alter later axis tests.
        /// </summary>
        private static double[] GlobalAxisX { get { return new double[] { 1, 0, 0 }; } }
        private static double[] GlobalAxisY { get { return new double[] { 0, 1, 0 }; } }
        private static double[] GlobalAxisZ { get { return new double[] { 0, 0, 1 }; } }
        private EntitySet _elementSet;
        private ISelectionRule _selection;
        /// <summary>
        /// Compared directly with the raw result of Vector.AngleBetweenSurfaceAndLine, which this
        /// class elsewhere converts to degrees with *180/π; by that conversion, 0.174 is about 9.97
        /// degrees.
        /// </summary>
        private const double AngleFor2DRecognition = 0.174;
        /// <summary>
        /// Holds recognition results for one FindAllJoints run, indexed by node id. It is allocated
        /// at the start of the run and set back to null at the end.
        /// </summary>
        private IComplexJoint[] _parallelJoints;
        private bool _isModified;

        /// <summary>
        /// Reports true if the finder's own flag is set or if any stored joint reports a change.
        /// Setting false therefore clears only the finder's flag, and a modified joint still makes
        /// this true.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return _isModified ||
                       Joints.Values.Any(joint => joint.IsModified());
            }
            set
            {
                _isModified = value;
            }
        }

        /// <summary>
        /// Angle tolerance to differ 2d and 3d joints. Based on it program recognize if 2 joints are parallel or not
        /// </summary>
        public double AngleTolerance { get; set; }

        /// <summary>
        /// IDs of all elements used by Joint Finder
        /// </summary>
        /// <returns></returns>
        public int[] GetRecognitionElementsIds()
        {
            // With no selection rule, or a rule with no conditions, every element id in the model
            // counts as a recognition element.
            if (Selection == null || Selection.Conditions.Count == 0)
                return _model.Elements.GetIds();
            return Selection.Items();
        }

        /// <summary>
        /// Element selection rule.
        /// Only elements, that conforms this rule will be used to recognize joints
        /// </summary>
        public ISelectionRule Selection
        {
            get
            {
                return _selection;
            }
            // Changing the rule disposes and drops the cached element set, so the next ElementSet
            // access rebuilds it from the new rule.
            set
            {
                _selection = value;
                _elementSet?.Dispose();
                _elementSet = null;
            }
        }

        /// <summary>
        /// Lazily built view of the selected elements; every membership test used during
        /// recognition goes through it.
        /// </summary>
        private EntitySet ElementSet
        {
            get
            {
                InitializeElementSet();
                return _elementSet;
            }
        }

        public bool JointWereFound { get; set; }

        /// <summary>
        /// Nodes of joints that existed before recognition started; they are not recognized again
        /// </summary>
        private readonly HashSet<int> _collectionToCheckOnExistance = new();

        /// <summary>
        /// Maps a beam element id to the plate type (Plate3D, Plate2Dy, Plate2Dz or Plate2Du) found
        /// for it by GetFixedBeamElements. Beams with no plate along both of their end nodes are
        /// absent.
        /// </summary>
        private Dictionary<int, ElementJointType> _fixedBeamElements = new();

        public Dictionary<int, IComplexJoint> Joints { get; } = new();

        public bool UseConstraints { get; set; } = true;

        /// <summary>
        /// Node id to constrained degrees of freedom, refreshed by GetConstraintsNodesIds. It stays
        /// empty when UseConstraints is false.
        /// </summary>
        private Dictionary<int, DegreeOfFreedom> _constraintNodes = new();

        /// <summary>
        /// The default tolerance is 3 degrees, and the default rule selects all elements. Clone and
        /// Edit replace both.
        /// </summary>
        public JointFinder(IModel model, IRecognitionTools recognitionTools)
        {
            _recognitionTools = recognitionTools;
            AngleTolerance = 3;
            _model = model;
            _selection = new SelectionRule(model, recognitionTools, MeshType.Element);
            _selection.AddAll();
        }

        /// <summary>
        /// Checks joint recognition on all nodes that is included in <see cref="Selection"/>
        /// </summary>       
        public int FindAllJoints()
        {
            // Nodes that already have a joint are remembered here, so this run does not rebuild
            // them. User edits to those joints are kept.
            _collectionToCheckOnExistance.Clear();
            foreach (var id in Joints.Keys)
            {
                _collectionToCheckOnExistance.Add(id);
            }

            // The result array is indexed by node id, so every node id must be below FollowingId.
            _parallelJoints = new IComplexJoint[_model.Nodes.FollowingId];
            // The element set, the plate-fixed beam map and the constraint map must all be ready
            // before any node is classified, because GetJointType reads all three.
            InitializeElementSet();
            GetFixedBeamElements();
            _constraintNodes = GetConstraintsNodesIds();

            // Each node is classified on its own; the result is put into its own slot in
            // _parallelJoints and merged into Joints only after the loop.
            foreach (var node in _model.Nodes)
            {
                FindSingleJointParallel(node);
            }

            var parallelJointsList = _parallelJoints.Where(joint => joint != null).ToList();
            foreach (var joint in parallelJointsList)
            {
                if (!Joints.ContainsKey(joint.NodeId))
                    Joints.Add(joint.NodeId, joint);
                else
                    Logger.Log($"{joint.NodeId} Exist");
            }

            _parallelJoints = null;
            JointWereFound = true;
            // The return value counts only the new joints from this run, not the joints that
            // existed before it.
            var res = parallelJointsList.Count;
            return res;
        }

        private void InitializeElementSet()
        {
            // The cached set stays in use until the Selection setter or Edit drops it.
            if (_elementSet != null) return;
            var elementIds = _selection.Items();
            // For an empty selection the set is sized 0. Otherwise it is sized by the largest id:
            // for example, ids {4, 9, 2} give a set built with max 9.
            var maxId = elementIds.Length == 0 ? 0 : elementIds.Max();
            _elementSet = new EntitySet(maxId, elementIds);
        }

        /// <summary>
        /// Decides the joint kind of one node from the selected elements at it. The checks run in
        /// this order: midside node, single free or constrained beam end, three-dimensional spread,
        /// exactly two beams, then a mix of beams and plates. The first test that matches decides
        /// the result.
        /// </summary>
        private JointType GetJointType(int nodeId)
        {
            //All element in node
            var allElementInNode = GetAllElementsInNode(_model, nodeId);

            //node that obviously isn't joint
            if (allElementInNode.Count == 1)
            {
                // A lone element that does not have the node as a corner makes the node a midside
                // node, so there is no joint to find.
                if (IsMidsideNode(nodeId, allElementInNode[0]))
                {
                    return JointType.None;
                }
            }


            List<ILineElement> lineElements = new List<ILineElement>();
            var allNodes = new List<INode>();
            var plateElements = new List<IFaceElement>();
            foreach (int elementId in allElementInNode)
            {
                IElement elem = _model.Elements.GetById(elementId);

                //Only element in selection
                if (!IsElementsInSelection(elem.Id)) continue;

                if (elem is IFaceElement faceElement)
                    plateElements.Add(faceElement);

                if (elem is not ILineElement lineElem) continue;


                lineElements.Add(lineElem);
                // The corner nodes of all beams at the node are collected without duplicates. They
                // are the geometry that Is3DJoint uses to test whether the beams span more than
                // one plane.
                foreach (var node in elem.GetCornerNodes().Where(node => !allNodes.Contains(node)))
                {
                    allNodes.Add(node);
                }
            }


            // A free beam end becomes Free, but a constrained beam end is left without a joint.
            if (IsOneBeamOnlyConnectedToNode(allElementInNode, lineElements))
            {
                // Example: a cantilever tip with no constraint gives Free, while the same end with
                // a support gives None.
                return _constraintNodes.ContainsKey(nodeId) ? JointType.None : JointType.Free;
            }

            // The 3D test runs before the two-beam test, so two constrained beams that leave a
            // plane are reported as Joint3D.
            if (Is3DJoint(nodeId, lineElements, plateElements, allNodes))
            {
                return JointType.Joint3D;
            }
            else if (IsOnlyBeamsConnectedToNode(lineElements, allElementInNode))
            {
                JointType type;
                // Constraints are checked on the first beam and then on the second. The first
                // result that is not None wins, before any geometric test.
                type = GetJointTypeFromConstraint(nodeId, lineElements[0]);
                if (type != JointType.None)
                    return type;
                type = GetJointTypeFromConstraint(nodeId, lineElements[1]);
                if (type != JointType.None)
                    return type;
                // Two collinear beams with different properties form a 1D joint. If they share a
                // property and run straight on, the node needs no joint; otherwise they meet at an
                // angle and form a 2D joint.
                if (Is1DJoint(lineElements[0].Id, lineElements[1].Id))
                {
                    return JointType.Joint1D;
                }
                return Are2BeamsStraight(lineElements[0], lineElements[1]) ? JointType.None : JointType.Joint2D;
            }
            else
            {
                if (lineElements.Count == 2)
                {
                    // A node is a plate joint when one beam lies along a plate and the other does
                    // not.
                    if (IsOneBeamFixedByPlatesSecondFree(lineElements))
                    {
                        return JointType.PlateJoint;
                    }

                    foreach (var p in plateElements.Where(p => p != null))
                    {
                        // A beam whose axis is within the tolerance of a plate normal, on either
                        // side, stands perpendicular to that plate. For example, 1.5° or 178.5°
                        // with a tolerance of 3 both count.
                        double angle = Vector.AngleBetweenVectorsInDegrees(p.GetNormal(), lineElements[0].GetXAxis());
                        if (angle < AngleTolerance | angle > 180 - AngleTolerance)
                        {
                            return JointType.PlateJoint;
                        }

                        angle = Vector.AngleBetweenVectorsInDegrees(p.GetNormal(), lineElements[1].GetXAxis());
                        if (angle < AngleTolerance | angle > 180 - AngleTolerance)
                        {
                            return JointType.PlateJoint;
                        }
                    }
                }

                if (lineElements.Count > 1)
                {
                    // A node fixed in all directions with two or more beams is treated as Joint3D
                    // without any geometric check.
                    if (IsNodeConstraintInAllDirections(nodeId))
                    {
                        return JointType.Joint3D;
                    }
                    for (int i = 1; i < lineElements.Count; i++)
                    {
                        // Every beam is compared with the first one. One deviation beyond the
                        // tolerance is enough for Joint2D; if all beams are parallel, the node
                        // falls through to None.
                        if (Vector.AngleBetweenVectorsInDegrees(CalculateDirection(lineElements[0]), CalculateDirection(lineElements[i])) > AngleTolerance)
                        {
                            return JointType.Joint2D;
                        }
                    }
                }
            }

            return JointType.None;
        }
        /// <summary>
        /// Counts the global translations that are constrained at the node and that do not lie
        /// along the beam. One such direction gives Joint2D and two or more give Joint3D. Example:
        /// a beam along X on a node with Tx, Ty and Tz fixed skips Tx, counts Ty and Tz, and so
        /// returns Joint3D. Line elements that are not shape elements always give None.
        /// </summary>
        private JointType GetJointTypeFromConstraint(int nodeId, ILineElement lineElement)
        {
            if (!_constraintNodes.ContainsKey(nodeId)) return JointType.None;
            ModelInterface.Constraint.DegreeOfFreedom dof = _constraintNodes[nodeId];
            if (lineElement is IShapeElement)
            {
                var beamDirection = lineElement.GetXAxis();
                var res = new[]
                {
                    dof.Tx & !Are2BeamsStraight(beamDirection, GlobalAxisX),
                    dof.Ty & !Are2BeamsStraight(beamDirection, GlobalAxisY),
                    dof.Tz & !Are2BeamsStraight(beamDirection, GlobalAxisZ)
                };
                if (res.Count(a => a) == 1) return JointType.Joint2D;
                if (res.Count(a => a) > 1) return JointType.Joint3D;

            }

            return JointType.None;
        }

        private bool Are2BeamsStraight(ILineElement element1, ILineElement element2)
        {
            return Are2BeamsStraight(CalculateDirection(element1), CalculateDirection(element2));
        }

        /// <summary>
        /// True when the vectors are parallel or opposite within AngleTolerance. With a tolerance
        /// of 3, an angle of 2° or 178.5° counts as straight, and 10° does not.
        /// </summary>
        private bool Are2BeamsStraight(double[] vector1, double[] vector2)
        {
            double angle = Vector.AngleBetweenVectorsInDegrees(vector1, vector2);
            return angle < AngleTolerance | angle > 180 - AngleTolerance;
        }



        /// <summary>
        /// Both counts must be 2, so the two elements at the node are exactly the two selected line
        /// elements and there are no plates.
        /// </summary>
        private static bool IsOnlyBeamsConnectedToNode(List<ILineElement> lineElements, List<int> allElementsOnNode)
        {
            return lineElements.Count == 2 & allElementsOnNode.Count == 2;
        }

        private bool IsNodeConstraintInAllDirections(int nodeId)
        {
            // A node counts only when its degree-of-freedom record reports IsFixed; a partly
            // constrained node does not.
            return _constraintNodes.ContainsKey(nodeId) && _constraintNodes[nodeId].IsFixed;
        }

        private static bool IsOneBeamOnlyConnectedToNode(List<int> allElementsOnNode, List<ILineElement> lineElements)
        {
            return allElementsOnNode.Count == 1 & lineElements.Count == 1;
        }

        /// <summary>
        /// True when exactly one of the first two beams is in the plate-fixed map. It is false when
        /// both or neither are in it.
        /// </summary>
        private bool IsOneBeamFixedByPlatesSecondFree(List<ILineElement> lineElements)
        {
            return !_fixedBeamElements.ContainsKey(lineElements[0].Id) & _fixedBeamElements.ContainsKey(lineElements[1].Id) ||
                   !_fixedBeamElements.ContainsKey(lineElements[1].Id) & _fixedBeamElements.ContainsKey(lineElements[0].Id);
        }

        private bool IsMidsideNode(int nodeId, int elementId)
        {
            var elem = _model.Elements.GetById(elementId);
            // A missing element compares as null, which is not true, so the node is not treated as
            // midside.
            return elem?.GetCornerNodesIds().All(nid => nid != nodeId) == true;
        }

        /// <summary>
        /// Turns the node's joint kind into the type stored for one element. Only the 2D and plate
        /// cases depend on the element or on the surrounding plates; every other kind maps one to
        /// one.
        /// </summary>
        private ElementJointType GetElementJointType(IModel model, IShapeElement elem, int nodeId, JointType nodeJointType)
        {
            switch (nodeJointType)
            {
                case JointType.None:
                    return ElementJointType.None;
                case JointType.Joint1D:
                    return ElementJointType.Joint1D;
                case JointType.Joint2D:
                    return GetJoint2DType(model, elem, nodeId);
                case JointType.Joint3D:
                    return ElementJointType.Joint3D;
                case JointType.PlateJoint:
                    return GetBeamPlateJointType(nodeId);
                case JointType.UserDefined:
                    return ElementJointType.UserDefined;
                case JointType.Free:
                    return ElementJointType.Free;
                default:
                    return GetJoint2DType(model, elem, nodeId);
            }
        }

        /// <summary>
        /// Repeats the element scan of GetJointType for a plate-joint node. When only one beam is
        /// plate-fixed, both elements get that beam's stored plate type. Otherwise BeamPlate is
        /// returned if a beam stands perpendicular to a plate within the tolerance, and None is
        /// returned if neither case holds.
        /// </summary>
        private ElementJointType GetBeamPlateJointType(int nodeId)
        {
            var allElementInNode = GetAllElementsInNode(_model, nodeId);
            var lineElements = new List<ILineElement>();
            var plateElements = new List<IFaceElement>();

            foreach (int elementId in allElementInNode)
            {
                IElement elem = _model.Elements.GetById(elementId);

                //Only element in selection
                if (!IsElementsInSelection(elem.Id)) continue;

                if (elem is IFaceElement faceElement)
                    plateElements.Add(faceElement);

                if (elem is ILineElement lineElem)
                    lineElements.Add(lineElem);
            }


            if (lineElements.Count == 2)
            {
                if (!_fixedBeamElements.ContainsKey(lineElements[0].Id) & _fixedBeamElements.ContainsKey(lineElements[1].Id))
                {
                    return _fixedBeamElements[lineElements[1].Id];
                }

                if (!_fixedBeamElements.ContainsKey(lineElements[1].Id) & _fixedBeamElements.ContainsKey(lineElements[0].Id))
                {
                    return _fixedBeamElements[lineElements[0].Id];
                }

                foreach (var p in plateElements)
                {
                    if (p != null)
                    {
                        double angle = Vector.AngleBetweenVectorsInDegrees(p.GetNormal(), lineElements[0].GetXAxis());
                        if (angle < AngleTolerance | angle > 180 - AngleTolerance) return ElementJointType.BeamPlate;

                        angle = Vector.AngleBetweenVectorsInDegrees(p.GetNormal(), lineElements[1].GetXAxis());
                        if (angle < AngleTolerance | angle > 180 - AngleTolerance) return ElementJointType.BeamPlate;
                    }
                }
            }

            return ElementJointType.None;
        }

        /// <summary>
        /// Finds which local plane of the element the joint acts in. A spring gets no joint at all.
        /// Another non-parallel beam lying in the element's x-y plane gives Joint2Dy, and one lying
        /// in its x-z plane gives Joint2Dz. Failing that, a constrained global translation lying in
        /// one of those planes decides the same way. Otherwise the result is Joint2Du.
        /// </summary>
        private ElementJointType GetJoint2DType(IModel model, IShapeElement elem, int nodeId)
        {
            if (elem.Property.Type == FemPropertyType.SpringDamper | elem.Property.Type == FemPropertyType.DofSpring) return ElementJointType.None;

            //get all elemnts in node
            List<int> allElementInNode = GetAllElementsInNode(model, nodeId);
            var lineElements = new List<ILineElement>();
            var allNodes = new List<INode>();
            foreach (int elementId in allElementInNode)
            {
                IElement elem1 = model.Elements.GetById(elementId);
                if (!IsLineElement(elem1.Property.Type)) continue;
                //Only element in selection
                if (!IsElementsInSelection(elem1.Id)) continue;

                if (elem1 is not ILineElement lineElem) continue;

                lineElements.Add(lineElem);
                foreach (var node in elem1.GetCornerNodes().Where(node => !allNodes.Contains(node)))
                {
                    allNodes.Add(node);
                }
            }

            //get all directions of elements

            foreach (var item in lineElements)
            {
                // Beams parallel to this element, and the element itself, cannot define a plane
                // with it, so they are skipped.
                if (Vector.IsSameDirections(((ILineElement)elem).GetXAxis(), item.GetXAxis(), AngleTolerance) || item.Id == elem.Id) continue;
                //Get Surface normal
                var xA = elem.Nodes[0].Xyz;
                var xB = elem.Nodes[1].Xyz;

                // The plane is spanned by the element's end nodes and a point offset from the
                // first node along its local Y axis. Its normal is compared against the other
                // beam's axis.
                var yAxisNormal = Vector.GetSurfaceNormal(xA, xB, Vector.GetPointFormPointAndVector(xA, elem.YAxis));
                var angle = Vector.AngleBetweenSurfaceAndLine(yAxisNormal, item.GetXAxis());
                // The first beam lying in the Y plane wins. When one beam lies in both planes, the
                // Y check is reached first, so the result is Joint2Dy.
                if (angle < AngleFor2DRecognition)
                {
                    return ElementJointType.Joint2Dy;
                }

                var zAxisNormal = Vector.GetSurfaceNormal(xA, xB, Vector.GetPointFormPointAndVector(xA, elem.ZAxis));
                if (Vector.AngleBetweenSurfaceAndLine(zAxisNormal, item.GetXAxis()) < AngleFor2DRecognition)
                {
                    return ElementJointType.Joint2Dz;
                }
            }

            var normalY = Vector.GetSurfaceNormal(elem.Nodes[0].Xyz, elem.Nodes[1].Xyz, Vector.GetPointFormPointAndVector(elem.Nodes[0].Xyz, elem.YAxis));
            var normalZ = Vector.GetSurfaceNormal(elem.Nodes[0].Xyz, elem.Nodes[1].Xyz, Vector.GetPointFormPointAndVector(elem.Nodes[0].Xyz, elem.ZAxis));

            // With no beam-based answer, constraints decide. A constrained global translation that
            // lies in the element's Y plane gives Joint2Dy, and one in its Z plane gives Joint2Dz.
            // The Y plane is checked first.
            if (_constraintNodes.ContainsKey(nodeId))
            {
                DegreeOfFreedom dof = _constraintNodes[nodeId];
                if (
                    (dof.Tx && Vector.AngleBetweenSurfaceAndLine(normalY, GlobalAxisX) < AngleFor2DRecognition) ||
                    (dof.Ty && Vector.AngleBetweenSurfaceAndLine(normalY, GlobalAxisY) < AngleFor2DRecognition) ||
                    (dof.Tz && Vector.AngleBetweenSurfaceAndLine(normalY, GlobalAxisZ) < AngleFor2DRecognition)
                     )
                    return ElementJointType.Joint2Dy;

                if ((dof.Tx && Vector.AngleBetweenSurfaceAndLine(normalZ, GlobalAxisX) < AngleFor2DRecognition) ||
                    (dof.Ty && Vector.AngleBetweenSurfaceAndLine(normalZ, GlobalAxisY) < AngleFor2DRecognition) ||
                    (dof.Tz && Vector.AngleBetweenSurfaceAndLine(normalZ, GlobalAxisZ) < AngleFor2DRecognition)
                    )
                    return ElementJointType.Joint2Dz;
            }
            return ElementJointType.Joint2Du;
        }

        /// <summary>
        /// Returns true when the geometry at the node spans more than one plane. A reference plane
        /// is built from three non-collinear neighbour nodes. The node is 3D if any other
        /// neighbour, any edge of a plate at the node, or any constrained global translation lies
        /// outside that plane by more than AngleTolerance.
        /// </summary>
        private bool Is3DJoint(int nodeId, List<ILineElement> lineElements, List<IFaceElement> plateElements, List<INode> neighboursNodes)
        {
            // Two beams or fewer, with no constraint, can never leave a single plane, so they are
            // rejected early.
            if (lineElements.Count <= 2 & !_constraintNodes.ContainsKey(nodeId)) return false;
            if (neighboursNodes.Count < 2) return false;
            var node1 = neighboursNodes[0];
            var node2 = neighboursNodes[1];
            INode node3 = null;
            var node3Found = false;
            // The search starts from the third node and takes the first one not collinear with the
            // first two. If every neighbour lies on one line, no plane exists and the node is not
            // 3D.
            for (int i = 2; i < neighboursNodes.Count; i++)
            {
                node3 = neighboursNodes[i];
                if (Vector.IsSameDirections(CalculateDirection(node1, node2), CalculateDirection(node2, node3), AngleTolerance)) continue;

                node3Found = true;
                break;
            }

            if (!node3Found) return false;

            //surface normal
            var surfaceNormal = Vector.GetSurfaceNormal(node1.Xyz, node2.Xyz, node3.Xyz);

            var currentNode = _model.Nodes.GetById(nodeId);

            for (int i = 2; i < neighboursNodes.Count; i++)
            {
                // The offset runs from the joint node to each neighbour. An angle to the plane
                // within the tolerance (near 0 or near 180 degrees) means the neighbour lies in
                // the plane, and the loop moves on.
                var angle = Vector.AngleBetweenSurfaceAndLine(surfaceNormal, new[]
                                                                                    {
                                                                                        neighboursNodes[i].X - currentNode.X,
                                                                                        neighboursNodes[i].Y - currentNode.Y,
                                                                                        neighboursNodes[i].Z - currentNode.Z
                                                                                    });
                var grad = angle * 180 / Math.PI;
                if (grad < AngleTolerance | grad > 180 - AngleTolerance) continue;
                return true;
            }

            foreach (var p in plateElements)
            {


                // Two edges of each plate are tested against the reference plane: the edge from
                // the first to the second node, and a second edge from the third to the fourth
                // node, or the second to the third for triangles. Two edges are needed because a
                // plate can share one edge direction with the plane while still leaving it.
                var pBeam1 = p.Nodes[0];
                var pBeam2 = p.Nodes[1];
                var angle = Vector.AngleBetweenSurfaceAndLine(surfaceNormal,
                                                              new[]
                {
                    pBeam1.X - pBeam2.X,
                    pBeam1.Y - pBeam2.Y,
                    pBeam1.Z - pBeam2.Z,
                });
                var grad = angle * 180 / Math.PI;
                if (grad > AngleTolerance & grad < 180 - AngleTolerance)
                    return true;



                var pBeam3 = p.Topology == ElementTopology.TriPlate | p.Topology == ElementTopology.TriPlate6
                                 ? p.Nodes[1]
                                 : p.Nodes[2];
                var pBeam4 = p.Topology == ElementTopology.TriPlate | p.Topology == ElementTopology.TriPlate6
                                 ? p.Nodes[2]
                                 : p.Nodes[3];

                angle = Vector.AngleBetweenSurfaceAndLine(surfaceNormal,
                                                          new[]
                {
                    pBeam3.X - pBeam4.X,
                    pBeam3.Y - pBeam4.Y,
                    pBeam3.Z - pBeam4.Z,
                });
                grad = angle * 180 / Math.PI;
                if (grad > AngleTolerance & grad < 180 - AngleTolerance)
                    return true;
            }

            // The last check uses the constraints: a constrained global translation that points
            // out of the reference plane makes the joint 3D.
            if (!_constraintNodes.ContainsKey(nodeId)) return false;
            DegreeOfFreedom dof = _constraintNodes[nodeId];
            var plains = new[]
                             {
                                 dof.Tx & IsVectorOutOfPlane(surfaceNormal, GlobalAxisX),
                                 dof.Ty & IsVectorOutOfPlane(surfaceNormal, GlobalAxisY),
                                 dof.Tz & IsVectorOutOfPlane(surfaceNormal, GlobalAxisZ),
                             };
            return plains.Any(a => a);
        }

        /// <summary>
        /// True when the vector is more than AngleTolerance out of the plane and not within that
        /// tolerance of 180 degrees. For example, with a tolerance of 3, a vector at 45° is out of
        /// plane and one at 1° is not.
        /// </summary>
        private bool IsVectorOutOfPlane(double[] surfaceNormal, double[] vector)
        {
            double angle = Vector.AngleBetweenSurfaceAndLine(surfaceNormal, vector);
            double grad = angle * 180 / Math.PI;
            if (grad > AngleTolerance & grad < 180 - AngleTolerance) return true;
            return false;
        }

        private bool Is1DJoint(int elem1Id, int elem2Id)
        {
            IElement elem1 = _model.Elements.GetById(elem1Id);
            IElement elem2 = _model.Elements.GetById(elem2Id);

            if (elem1 == null | elem2 == null) return false;//not created yet
            // A 1D joint needs two collinear elements with different property ids, such as a
            // change of cross-section along a straight member.
            return elem1.Property.Id != elem2.Property.Id &&
                   (Vector.IsSameDirections(CalculateDirection(elem1), CalculateDirection(elem2), AngleTolerance));
        }

        /// <summary>
        /// Builds the joint for one node into its slot in _parallelJoints. Element ids and types
        /// are added in pairs, so their positions match. Only selected shape elements with a line
        /// property are included. An exception is logged and leaves that node without a joint.
        /// </summary>
        private void FindSingleJointParallel(INode node)
        {
            try
            {
                var jointType = GetJointType(node.Id);
                // Classification runs before the existence check, so nodes that already have a
                // joint are still classified but are not stored again.
                if (jointType == JointType.None) return;//not a joint

                if (IsJointExistRecognition(node.Id)) return;

                List<int> allElementInNode = _model.ElementsInNode[node.Id];
                List<ElementJointType> types = new List<ElementJointType>();
                var elementsIds = new List<int>();
                foreach (int elementId in allElementInNode)
                {
                    if (_model.Elements.GetById(elementId) is not IShapeElement elem) continue;
                    if (!IsLineElement(elem.Property.Type)) continue;
                    if (!IsElementsInSelection(elem.Id)) continue;

                    ElementJointType elementJointType = GetElementJointType(_model, elem, node.Id, jointType);
                    types.Add(elementJointType);
                    elementsIds.Add(elem.Id);
                }

                var joint = new ComplexJoint(node.Id, elementsIds, types, false) { Location = new Location(node.Xyz) };
                _parallelJoints[joint.NodeId] = joint;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Finds line elements that are bonded with quad plates
        /// </summary>
        private void GetFixedBeamElements()
        {
            // Rebuilds the plate-fixed beam map from scratch for the selected line elements, so
            // entries from earlier runs or edits are discarded.
            var idsSet = ElementSet.GetIds();

            _fixedBeamElements = new Dictionary<int, ElementJointType>();
            foreach (var id in idsSet)
            {
                IElement elem = _model.Elements.GetById(id);
                if (elem == null) continue;
                if (!IsLineElement(elem.Property.Type)) continue;

                if (elem is not IShapeElement shapeElement) continue;

                List<int> elementIdsList1 = _model.ElementsInNode[elem.Nodes[0].Id];
                List<int> elementIdsList2 = _model.ElementsInNode[elem.Nodes[1].Id];

                // Elements found at both end nodes of the beam share the beam's whole span. Only
                // plane elements among them count as plates bonding the beam.
                var elementIds = elementIdsList1.Intersect(elementIdsList2).ToArray();

                bool matchY = false, matchZ = false;
                bool matchX = false;
                foreach (var elementId2 in elementIds)
                {
                    IElement elem2 = _model.Elements.GetById(elementId2);
                    if (elem2.DaltedorTopology != DaltedorElementTopology.Plane) continue;

                    // Springs skip the axis tests, so any plate along a spring leads to Plate2Du.
                    if (elem.Property.Type != FemPropertyType.SpringDamper & elem.Property.Type != FemPropertyType.DofSpring)
                    {
                        if (IsBeamConstrainedWithPlate(shapeElement.YAxis, elem2)) matchY = true;
                        if (IsBeamConstrainedWithPlate(shapeElement.ZAxis, elem2)) matchZ = true;
                    }

                    // The match flags build up across plates. matchX is set when the plates
                    // checked so far have matched neither local axis.
                    if (!matchY & !matchZ)
                        matchX = true;
                }

                // Example: a beam on a plate edge in the global XY plane, with local Y in that
                // plane and local Z along global Z. Only the Y axis lies in the plate, so the beam
                // is stored as Plate2Dy; if both axes matched it would be Plate3D.
                if (matchY & matchZ)
                {
                    _fixedBeamElements.Add(elem.Id, ElementJointType.Plate3D);
                }
                else
                {
                    // Both flags true is handled above, so at most one of these two adds runs.
                    // Plate2Du is added only when neither local axis matched.
                    if (matchY) _fixedBeamElements.Add(elem.Id, ElementJointType.Plate2Dy);
                    if (matchZ) _fixedBeamElements.Add(elem.Id, ElementJointType.Plate2Dz);
                    if (matchX && !_fixedBeamElements.ContainsKey(elem.Id))
                        _fixedBeamElements.Add(elem.Id, ElementJointType.Plate2Du);
                }
            }
        }

        /// <summary>
        /// Check if plate is bonded with element
        /// </summary>      
        private bool IsBeamConstrainedWithPlate(double[] beamAxis, IElement plateElement)
        {
            // The plate normal comes from its first three nodes, so an element with fewer than
            // three nodes cannot bond a beam.
            if (plateElement.Nodes.Count < 3) return false;
            var plateNormal = Vector.GetSurfaceNormal(plateElement.Nodes[0].Xyz, plateElement.Nodes[1].Xyz, plateElement.Nodes[2].Xyz);
            var angle = Vector.AngleBetweenSurfaceAndLine(plateNormal, beamAxis) * 180 / Math.PI;
            // The && binds after the |, so the test reads (angle < tolerance or angle > 180 −
            // tolerance) and angle ≤ 180. It accepts a beam axis lying in the plate's plane, the
            // same in-plane test Is3DJoint uses.
            return angle < AngleTolerance | angle > 180 - AngleTolerance && angle <= 180;
        }

        /// <summary>
        /// Nodes that are recognized as 2D or 3D joints
        /// </summary>
        public List<int> GetOriginal2Dand3DJoints()
        {
            // The constraint map is refreshed here, while the element set and the plate-fixed beam
            // map are used as they stand. Classification runs for every node without storing any
            // joints.
            var nodes = new List<int>();
            _constraintNodes = GetConstraintsNodesIds();
            foreach (var node in _model.Nodes)
            {
                var jType = GetJointType(node.Id);
                if (jType == JointType.Joint2D | jType == JointType.Joint3D) nodes.Add(node.Id);
            }
            return nodes;
        }

        /// <summary>
        /// recognises constraints nodes
        /// </summary>       
        private Dictionary<int, DegreeOfFreedom> GetConstraintsNodesIds()
        {
            // When UseConstraints is off, an empty map makes every constraint-based rule in the
            // class behave as if the node were free.
            return UseConstraints ? _model.GetConstraintsNodesDofs() : new Dictionary<int, DegreeOfFreedom>();
        }

        private List<int> GetAllElementsInNode(IModel model, int nodeId)
        {
            var list = model.ElementsInNode[nodeId];
            // Only elements in the selected set count, so unselected elements at a node have no
            // effect on classification.
            return list.Where(elementId => ElementSet.Contains(elementId)).ToList();
        }

        private bool IsElementsInSelection(int elementId)
        {
            return ElementSet.Contains(elementId);
        }

        /// <summary>
        /// Returns the element's unit direction from its second node to its first, with the sign
        /// chosen so that the first component that is not zero (beyond 1E-10) is positive. Example:
        /// nodes giving (−2, 0, 0) have length 2. The x component is negative, so the length
        /// becomes −2 and the result is (1, 0, 0). Oppositely numbered elements therefore get the
        /// same direction. Coincident nodes give a length of 0, and the division then produces NaN.
        /// </summary>
        private static double[] CalculateDirection(IElement elem)
        {
            var direction = new[]
                                {
                                    Convert.ToDouble(elem.Nodes[0].X - elem.Nodes[1].X),
                                    Convert.ToDouble(elem.Nodes[0].Y - elem.Nodes[1].Y),
                                    Convert.ToDouble(elem.Nodes[0].Z - elem.Nodes[1].Z)
                                };
            var length = Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]);
            const double accuracy = 1E-10;
            if (direction[0].IsNotZero(accuracy))
            {
                if (direction[0] < 0) length = -length;
            }
            else if (direction[1].IsNotZero(accuracy))
            {
                if (direction[1] < 0) length = -length;
            }
            else
            {
                if (direction[2] < 0) length = -length;
            }
            direction[0] /= length;
            direction[1] /= length;
            direction[2] /= length;
            return direction;
        }

        /// <summary>
        /// Uses the same sign-normalized unit direction as the element overload, computed here
        /// between two nodes.
        /// </summary>
        private static double[] CalculateDirection(INode node1, INode node2)
        {
            var direction = new[]
                                {
                                    node1.X - node2.X,
                                    node1.Y - node2.Y,
                                    node1.Z - node2.Z
                                };
            var length = Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]);
            const double accuracy = 1E-10;
            if (direction[0].IsNotZero(accuracy))
            {
                if (direction[0] < 0) length = -length;
            }
            else if (direction[1].IsNotZero(accuracy))
            {
                if (direction[1] < 0) length = -length;
            }
            else
            {
                if (direction[2] < 0) length = -length;
            }
            direction[0] /= length;
            direction[1] /= length;
            direction[2] /= length;
            return direction;
        }

        /// <summary>
        /// Bars, beams and both spring kinds count as line elements, so springs also take part in
        /// joint recognition.
        /// </summary>
        private static bool IsLineElement(FemPropertyType propertyType)
        {
            return propertyType == FemPropertyType.Bar | propertyType == FemPropertyType.Beam |
                   propertyType == FemPropertyType.DofSpring | propertyType == FemPropertyType.SpringDamper;
        }


        /// <summary>
        /// Update all joints and removes nodes if they doesn't exist 
        /// </summary>
        public void Update(ref string msg)
        {
            // Nothing happens until a recognition has run. After that, each joint is
            // re-synchronized with the model, and joints left with no elements or no node are
            // dropped. Removals are collected first, because Joints cannot be changed while it is
            // being enumerated.
            try
            {
                if (JointWereFound)
                {
                    var nodesToRemove = new List<int>();
                    foreach (var item in Joints)
                    {
                        var joint = item.Value;
                        joint.Update(_model);
                        if (joint.Elements.Count == 0 || _model.Nodes.GetById(joint.NodeId) == null)
                        {
                            nodesToRemove.Add(joint.NodeId);
                        }
                    }

                    foreach (var nodeId in nodesToRemove)
                    {
                        Joints.Remove(nodeId);
                    }

                    if (nodesToRemove.Count > 0)
                    {
                        // msg is written only when joints were removed; otherwise the caller's
                        // string stays unchanged.
                        string str = $"{nodesToRemove.Count} not existing joint(s) were removed. Please, check Joint Finder Tool";
                        msg = str;
                        Msg.Errors(str, false);
                    }

                    // The plate-fixed beam map is rebuilt against the current model, because edits
                    // may have added or removed plates and beams.
                    GetFixedBeamElements();
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
                Msg.Errors(e.Message, false);
            }
        }

        /// <summary>
        /// Writes one coloured text layer for each selected joint type. A single-type joint whose
        /// elements are all selected gets one node label. Other joints get one label for each
        /// selected element of that type, placed halfway between the node and the element centre.
        /// </summary>
        public void PlotJoints(List<int> selectedElementsIds, IEnumerable<ElementJointType> selectedJointTypes, bool showElementId, bool bringToFront)
        {
            try
            {
                Context.Get().FemApplication().DeleteText();

                // An empty selection gives a set sized 0, and no joint can then pass the
                // all-elements-selected check.
                int maxId = selectedElementsIds.Count > 0 ? selectedElementsIds.Max() : 0;
                EntitySet elementSet = new EntitySet(maxId, selectedElementsIds.ToArray());

                int[] recognitionElements = GetRecognitionElementsIds();

                // For Ansys the recognition elements are not added to a group.
                if (Context.Get().AppType != AppName.Ansys)
                    Context.Get().FemApplication().AddEntitiesToGroup(MeshType.Element, recognitionElements, true);

                foreach (ElementJointType type in selectedJointTypes)
                {
                    List<string> posStr = new List<string>();
                    List<double> pos = new List<double>();
                    foreach (var joint in this.Joints.Values)
                    {
                        var jointElements = joint.GetElementIds();
                        var node = _model.Nodes.GetById(joint.NodeId);
                        if (node == null) continue;

                        var jointType = joint.IsSingleType() ? joint.GetSingleType() : ElementJointType.None;

                        // A single-type joint whose elements are not all selected goes to the
                        // per-element branch, the same as a mixed joint.
                        if (joint.IsSingleType() & elementSet.GetCommonIDs(jointElements).Count == jointElements.Length)
                        {
                            if (type == jointType)
                            {
                                posStr.Add(joint.GetSingleTypeDescription() +
                                           (showElementId ? " [n" + node.Id + "]" : ""));
                                pos.AddRange(node.Xyz);
                            }
                        }
                        else
                        {
                            foreach (var joint2 in joint.Elements)
                            {
                                if (elementSet.Contains(joint2.Id) & type == joint2.Type)
                                {
                                    var element = _model.Elements.GetById(joint2.Id);
                                    if (element == null) continue;
                                    posStr.Add(joint2.GetTypeDescription() +
                                               (showElementId ? " [e" + element.Id + "]" : ""));
                                    // Example: with the node at (0, 0, 0) and the element centre
                                    // at (2, 0, 0), the label goes at (1, 0, 0), so labels of
                                    // different elements at one node do not overlap.
                                    var elementLocation = GetAverageLocation(node.Xyz, element.Center.Xyz);
                                    pos.AddRange(elementLocation);
                                }
                            }
                        }


                    }

                    DALTEDOR.FEMInterface.Enums.FemColor backG = JointPlotter.GetBackgroundColor(type);

                    Context.Get().FemApplication().PutMultipleTextByColor(posStr.ToArray(), pos.ToArray(), backG);
                }

                Context.Get().FemApplication().BringToTop(bringToFront);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Node ids are written in red as "n&lt;id&gt;" and element ids in blue as "e&lt;id&gt;" at
        /// the element centres. A fully selected mixed joint gets its node label once, and only if
        /// it has an element of a chosen type. A fully selected single-type joint gets its node
        /// label if its type is chosen. A partly selected joint gets element labels only.
        /// </summary>
        public void PlotEntityIds(List<int> selectedElementsIds, IEnumerable<ElementJointType> selectedTypes, bool bringToFront)
        {
            try
            {
                Context.Get().FemApplication().DeleteText();

                int maxId = selectedElementsIds.Count > 0 ? selectedElementsIds.Max() : 0;
                EntitySet elementSet = new EntitySet(maxId, selectedElementsIds.ToArray());
                // The joint types are stored as their integer values, so a joint type can be
                // looked up in the set like an element id.
                EntitySet typesSet = new EntitySet(12, selectedTypes.Cast<int>().ToArray());
                List<string> jointPosStr = new List<string>();
                List<double> jointPos = new List<double>();
                List<string> elemPosStr = new List<string>();
                List<double> elemPos = new List<double>();

                foreach (var joint in this.Joints.Values)
                {
                    var jointElements = joint.GetElementIds();
                    if (elementSet.GetCommonIDs(jointElements).Count == jointElements.Length)
                    {
                        var node = _model.Nodes.GetById(joint.NodeId);
                        if (node == null) continue;

                        if (!joint.IsSingleType())
                        {
                            bool wasIdAdded = false;
                            foreach (var joint2 in joint.Elements)
                            {
                                if (elementSet.Contains(joint2.Id) & typesSet.Contains((int)joint2.Type))
                                {
                                    var element = _model.Elements.GetById(joint2.Id);
                                    if (element == null) continue;

                                    elemPosStr.Add(string.Format("e{0}", element.Id));
                                    elemPos.AddRange(element.Center.Xyz);

                                    if (!wasIdAdded)
                                    {
                                        jointPosStr.Add(string.Format("n{0}", joint.NodeId));
                                        jointPos.AddRange(node.Xyz);
                                        wasIdAdded = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (typesSet.Contains((int)joint.GetSingleType()))
                            {
                                jointPosStr.Add(string.Format("n{0}", joint.NodeId));
                                jointPos.AddRange(node.Xyz);
                            }
                        }
                    }
                    else
                    {
                        foreach (var joint2 in joint.Elements)
                        {
                            if (elementSet.Contains(joint2.Id) && typesSet.Contains((int)joint2.Type))
                            {
                                var element = _model.Elements.GetById(joint2.Id);
                                if (element == null) continue;
                                elemPosStr.Add(string.Format("e{0}", element.Id));
                                elemPos.AddRange(element.Center.Xyz);
                            }
                        }
                    }


                }

                Context.Get().FemApplication().PutMultipleTextByColor(jointPosStr.ToArray(), jointPos.ToArray(), DALTEDOR.FEMInterface.Enums.FemColor.Red);
                Context.Get().FemApplication().PutMultipleTextByColor(elemPosStr.ToArray(), elemPos.ToArray(), DALTEDOR.FEMInterface.Enums.FemColor.Blue);

                Context.Get().FemApplication().BringToTop(bringToFront);
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Remove all founded joints
        /// </summary>
        public void RemoveAll()
        {
            // Setting the flag marks the finder as changed even when there were no joints to
            // remove.
            Joints.Clear();
            IsModified = true;
        }

        /// <summary>
        /// Remove all founded joints except modified by user
        /// </summary>
        public void RemoveExceptModified()
        {
            // The list is materialized first, because Remove changes Joints, which this query
            // reads.
            var removeJoints = Joints.Values.Where(joint => !joint.IsModified()).ToList();
            Remove(removeJoints);
            IsModified = true;
        }

        public void Remove(IEnumerable<IComplexJoint> selectedJoints)
        {
            foreach (var joint in selectedJoints)
            {
                Joints.Remove(joint.NodeId);
            }
            IsModified = true;
        }

        /// <summary>
        /// selectedElements maps a node id to the element ids to change at that joint. The new type
        /// is flagged as Modified so that RemoveExceptModified keeps it. Nodes without a joint are
        /// ignored.
        /// </summary>
        public void SetType(Dictionary<int, HashSet<int>> selectedElements, ElementJointType type)
        {

            try
            {
                foreach (var joint in this.Joints.Values)
                {
                    if (!selectedElements.ContainsKey(joint.NodeId)) continue;
                    var elementsOfThisJoints = selectedElements[joint.NodeId];
                    //Go through all joint elements
                    foreach (var elementJoint in joint.Elements.Where(elementJoint => elementsOfThisJoints.Contains(elementJoint.Id)))
                    {
                        elementJoint.Type = type;
                        elementJoint.Modified = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public bool IsJointExist(int nodeId)
        {
            return Joints.ContainsKey(nodeId);
        }

        /// <summary>
        /// Builds a single joint on demand, preparing only the cached state that is missing. Unlike
        /// FindAllJoints, every shape element at the node is included, whatever its property type
        /// or selection. Returns false, and changes nothing, when the node already has a joint.
        /// </summary>
        public bool AddJoint(int nodeId, bool userDefined)
        {
            if (IsJointExist(nodeId)) return false;

            var elementsInNode = _model.ElementsInNode[nodeId];
            List<ElementJointType> types = new List<ElementJointType>();

            if (_fixedBeamElements == null || _fixedBeamElements.Count == 0)
                GetFixedBeamElements();

            InitializeElementSet();

            // An empty map is fetched again, so a model without constraints repeats this query on
            // every call.
            if (_constraintNodes.Count == 0)
                _constraintNodes = GetConstraintsNodesIds();

            var jointType = GetJointType(nodeId);

            var elementsIds = new List<int>();
            foreach (int elementId in elementsInNode)
            {
                if (_model.Elements.GetById(elementId) is not IShapeElement elem) continue;
                ElementJointType elementJointType = GetElementJointType(_model, elem, nodeId, jointType);
                types.Add(elementJointType);
                elementsIds.Add(elementId);
            }

            Joints.Add(nodeId, new ComplexJoint(nodeId, elementsIds, types, userDefined));
            IsModified = true;
            return true;
        }

        /// <summary>
        /// An existing joint at the same node is kept, and the new one is ignored without notice.
        /// </summary>
        public void AddJoint(IComplexJoint joint)
        {
            if (IsJointExist(joint.NodeId)) return;
            Joints.Add(joint.NodeId, joint);
            IsModified = true;
        }

        /// <summary>
        /// Get complex joint by node id
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public IComplexJoint GetJointByNodeId(int nodeId)
        {
            return Joints.ContainsKey(nodeId) ? Joints[nodeId] : null;
        }

        /// <summary>
        /// Gets all nodes with or contains <paramref name="type"/> joint
        /// </summary>       
        public IList<int> GetNodesIdsByJointType(ElementJointType type)
        {
            var list = new List<int>();
            foreach (var joint in Joints.Values)
            {
                // A single-type joint is matched by its type; any other joint is matched when one
                // of its elements has the type.
                if (joint.IsSingleType() & (joint.GetSingleType() == type))
                {
                    list.Add(joint.NodeId);
                }
                else
                {
                    if (joint.Elements.Any(elementJoint => elementJoint.Type == type))
                    {
                        list.Add(joint.NodeId);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Gets all elements with or contains <paramref name="type"/> joint
        /// </summary>       
        public IList<int> GetElementsIdsByJointType(ElementJointType type)
        {
            // A beam shared by two joint nodes would appear twice, so duplicates are removed
            // before returning.
            var list = new List<int>();
            foreach (IComplexJoint joint in Joints.Values)
            {
                if (joint.IsSingleType() & (joint.GetSingleType() == type))
                {
                    list.AddRange(joint.GetElementIds());
                }
                else
                {
                    list.AddRange(
                        from jointElements in joint.Elements where jointElements.Type == type select jointElements.Id);
                }
            }
            IList<int> result = list.Distinct().ToList();
            return result;
        }

        /// <summary>
        /// Copies another finder's settings and state. Joints are deep-cloned, and the plate-fixed
        /// beam map is copied entry by entry, so later edits to either finder do not affect the
        /// other. A source that is not a JointFinder leaves this one unchanged.
        /// </summary>
        public void Edit(IJointFinder source)
        {
            var temp = source as JointFinder;
            if (temp == null) return;
            _recognitionTools = temp._recognitionTools;
            AngleTolerance = temp.AngleTolerance;
            UseConstraints = temp.UseConstraints;
            JointWereFound = temp.JointWereFound;
            _model = temp._model;
            // The selection is cloned so later changes to the source rule do not affect this
            // finder; the cached element set is dropped and rebuilt from it.
            Selection = temp.Selection.Clone();

            Joints.Clear();
            foreach (var joint in temp.Joints)
            {
                Joints.Add(joint.Key, (IComplexJoint)joint.Value.Clone());
            }

            _fixedBeamElements?.Clear();
            _fixedBeamElements = new Dictionary<int, ElementJointType>();
            if (temp._fixedBeamElements != null)
            {
                foreach (var item in temp._fixedBeamElements)
                {
                    _fixedBeamElements.Add(item.Key, item.Value);
                }
            }

            // The modified state is copied last; it also reflects changes made on the source's own
            // joints.
            IsModified = temp.IsModified;
        }

        object ICloneable.Clone()
        {
            //Excplicit implementation need to using DeepCopy method that return other type
            return Clone();
        }

        /// <summary>
        /// The constructor's default select-all rule is replaced by Edit, which copies the
        /// selection, settings and joints from this finder.
        /// </summary>
        public IJointFinder Clone()
        {
            var result = new JointFinder(_model, _recognitionTools);
            result.Edit(this);
            return result;
        }

        /// <summary>
        /// Find joint, that contains elements
        /// </summary>      
        public IComplexJoint FindJointByElementId(int elementId)
        {
            // Joints are searched in dictionary order, and the first one holding the element is
            // returned. A beam with joints at both ends therefore yields only one of them.
            foreach (IComplexJoint joint in Joints.Values)
            {
                var eId = joint.GetElementIds();
                if (eId.Length == 0) continue;
                if (eId.Contains(elementId))
                    return joint;
            }
            return null;
        }


        /// <summary>
        /// Adding joins from other modle
        /// </summary>
        /// <param name="model">Model to copy joint</param>
        public void Import(IModel model)
        {
            //Find all nodes with JointType
            foreach (var node in model.Nodes)
            {
                // Nodes of the other model carry a joint type. Nodes without one, and node ids
                // that already have a joint here, are skipped.
                if (node.JointType == JointType.None)
                {
                    continue;
                }

                //if node already exist
                if (IsJointExist(node.Id))
                {
                    continue;
                }

                // The joint type comes from the other model's node but elements are taken from
                // this model's node with the same id; only shape elements are kept, so ids and
                // types stay aligned.
                var elementsInNode = _model.ElementsInNode[node.Id];
                List<ElementJointType> types = new List<ElementJointType>();
                var elementsIds = new List<int>();
                JointType jointType = node.JointType;
                foreach (int elementId in elementsInNode)
                {
                    if (_model.Elements.GetById(elementId) is not IShapeElement elem) continue;
                    ElementJointType elementJointType = GetElementJointType(_model, elem, node.Id, jointType);
                    types.Add(elementJointType);
                    elementsIds.Add(elementId);
                }

                Joints.Add(node.Id, new ComplexJoint(node.Id, elementsIds, types, false));
            }
        }

        /// <summary>
        /// All nodes, with given joints(2D or 3D)
        /// </summary>
        public int[] GetAllJointsNodes()
        {
            // Node ids come from the Joints keys, so every stored joint is included, whatever its
            // type.
            return Joints.Keys.ToArray();
        }





        /// <summary>
        /// Returns location average based on two locations.
        /// Used to calculate position of text near joint
        /// </summary>      
        private static double[] GetAverageLocation(double[] location1, double[] location2)
        {
            double[] center =
            {
                (location1[0]+location2[0])/2,
                (location1[1]+location2[1])/2,
                (location1[2]+location2[2])/2,
            };
            return center;
        }

        /// <summary>
        /// Reads the snapshot taken at the start of FindAllJoints, not the live Joints dictionary.
        /// </summary>
        private bool IsJointExistRecognition(int nodeId)
        {
            return _collectionToCheckOnExistance.Contains(nodeId);
        }

        /// <summary>
        /// An element is broken only when it is in the plate-fixed map and the break option for its
        /// plate type is on. For example, Plate2Dz needs BreakJoint2Dz, and an element missing from
        /// the map is never broken.
        /// </summary>
        public bool IsElementFixed(int id, BeamMemberBreakOptions options)
        {
            if (_fixedBeamElements == null) GetFixedBeamElements();
            if (_fixedBeamElements != null && !_fixedBeamElements.ContainsKey(id)) return false;
            if (_fixedBeamElements != null)
            {
                ElementJointType type = _fixedBeamElements[id];
                if (type == ElementJointType.Plate2Dy & options.BreakJoint2Dy) return true;
                if (type == ElementJointType.Plate2Dz & options.BreakJoint2Dz) return true;
                if (type == ElementJointType.Plate2Du & options.Break2Du) return true;
                if (type == ElementJointType.Plate3D & options.BreakJoint3D) return true;
            }

            return false;
        }

        public List<int> GetElementsIdsFromJoints(IEnumerable<IComplexJoint> joints)
        {
            var elementsIds = new List<int>();
            foreach (var item in joints)
            {
                elementsIds.AddRange(item.GetElementIds());
            }
            return elementsIds.Distinct().ToList();
        }

        /// <summary>
        /// Collects the distinct element joint types across the given joints, in order of first
        /// appearance.
        /// </summary>
        public List<ElementJointType> GetTypesFromJoints(IEnumerable<IComplexJoint> joints)
        {
            var types = new List<ElementJointType>();
            foreach (var item in joints)
            {
                types.AddRange(item.Elements.Select(elementJoint => elementJoint.Type));
            }
            var res = types.Distinct().ToList();
            return res;
        }

        /// <summary>
        /// The only attribute reported is the number of stored joints.
        /// </summary>
        public Dictionary<string, string> GetAttributes()
        {
            var res = new Dictionary<string, string>
                          {
                              {"JointsCount",this.Joints.Count.ToString() }
                          };
            return res;
        }

        /// <summary>
        /// Finds all joints that any of with elements are in selected ids
        /// </summary>      
        /// <param name="elementIds">Array of selected elements ids</param>
        public Dictionary<int, IComplexJoint> GetJointsByElementIdsAnyInJoint(int[] elementIds)
        {
            // A joint is included when at least one of its elements is in the given ids; the
            // result keeps the node-id keys of Joints.
            var elementsHash = new HashSet<int>(elementIds);
            var joints = new Dictionary<int, IComplexJoint>();
            foreach (var joint in Joints)
            {
                if (joint.Value.GetElementIds().Any(id => elementsHash.Contains(id)))
                {
                    joints.Add(joint.Key, joint.Value);
                }
            }
            return joints;
        }

        /// <summary>
        /// Returns the node ids of the joints that touch any of the given elements.
        /// </summary>
        public IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds)
        {
            return GetJointsByElementIdsAnyInJoint(elementIds.ToArray()).Select(m => m.Key);
        }
    }

}
