/*
 * Holds one plate of a buckling panel: its element ids, its corner nodes with their coordinates
 * and angles, its size and direction, its yield stress and thickness, and the factors C1, C2, PsiX
 * and PsiY. The constructor copies the corner lists and normalizes the direction, and Clone
 * rebuilds a member through that constructor and then copies the remaining state. Against a model,
 * UpdateElements drops ids and corner nodes the model no longer has. UpdateParameters and
 * UpdateParametersForLoading then derive yield and thickness from the elements. IsFreeEdge walks
 * the polygon of corner nodes with GetNodesOnLine and isNodeOnLine, and CorrectTitle builds the
 * title from the centre of the corner nodes unless a user title is set.
 */
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Property;
using DALTEDOR.Collections.Enums;
using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;
using Common;
using CommonInterfaces;
using Entity;
using ModelInterface.Elements;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Linq;
using DALTEDOR.Entities.Items;
using SharedResources;
using System.Globalization;

namespace DALTEDOR.Model.PanelFinders
{
    public class PanelMember : EntityIdTitle, IPanelMember
    {
        /// <summary>
        /// Element ids of the plate, kept by reference from the constructor or SetElementsIds and
        /// replaced by UpdateElements. While it is null, the update methods return early.
        /// </summary>
        private int[] _iDs;
        /// <summary>
        /// Width and length are stored already rounded to 4 decimals by their setters, and the
        /// getters round again.
        /// </summary>
        private float _width = 0;
        private float _length = 0;
        /// <summary>
        /// Set through the constructor or the Direction setter, both of which pass it to
        /// Vector.NormalizeVector; null means "not defined" for DirectionDescription and
        /// AreDimensionsSet.
        /// </summary>
        private float[] _direction = new float[3];


        /// <summary>
        /// The constructor fills these lists with copies, so later changes to the caller's lists do
        /// not reach them; Dispose sets both to null.
        /// </summary>
        private List<int> _cornerNodes = new List<int>();
        private List<float> _cornerAngles = new List<float>();

        /// <summary>
        /// Empty means Title falls back to the base title and CorrectTitle may overwrite it.
        /// </summary>
        private string _userTitle = "";
        private float _yieldOriginal = 0;
        /// <summary>
        /// The defaults 1, 1.1, 1 and 1 are all non-zero, so they already pass the factor checks in
        /// AreDimensionsSet.
        /// </summary>
        private float _c1 = 1f;
        private float _c2 = 1.1f;
        private float _psiX = 1;
        private float _psiY = 1;


        #region Public Properties
        public bool IsSameMaterial { get; set; } = true;

        public bool IsSameProperty { get; set; } = true;

        public bool IsUserDefined { get; set; }

        /// <summary>
        /// Assigning the text that Title currently shows is ignored, so copying the displayed title
        /// back does not turn it into a user title.
        /// </summary>
        public string UserTitle
        {
            get { return _userTitle; }
            set
            {
                if (string.Equals(value, Title))
                    return;
                _userTitle = value;
            }
        }

        /// <summary>
        /// A non-empty user title wins. The setter writes only the base title, so while a user
        /// title exists an assignment, such as the one in CorrectTitle, changes nothing that is
        /// shown.
        /// </summary>
        public override string Title
        {
            get
            {
                if (!String.IsNullOrEmpty(UserTitle))
                    return UserTitle;
                else
                    return base.Title;
            }

            set
            {
                base.Title = value;
            }
        }

        /// <summary>
        /// CorrectTitle reads Type from this, so it must be set before that method is called.
        /// </summary>
        public IPanelBuckling ParentSection { get; set; } = null;

        #region Size related

        /// <summary>
        /// Rounded on both set and get, e.g. 1.23456 is stored and returned as 1.2346.
        /// </summary>
        public float Length
        {
            get
            {
                return (float)Math.Round(_length, 4);
            }

            set
            {
                _length = (float)Math.Round(value, 4);
            }
        }

        public float Width
        {
            get
            {
                return (float)Math.Round(_width, 4);
            }

            set
            {
                _width = (float)Math.Round(value, 4);
            }
        }

        #region Corner Angles & Nodes
        /// <summary>
        /// Corner nodes in increasing manner
        /// </summary>
        public List<int> CornerNodes => _cornerNodes;

        /// <summary>
        /// Corner nodes coordinates in increasing manner
        /// </summary>
        public List<double> CornerNodesCoordinates { get; set; } = new List<double>();

        /// <summary>
        /// Corner angles in increasing manner
        /// </summary>
        public List<float> CornerAngles => _cornerAngles; 
        #endregion


        /// <summary>
        /// CornerNodesCoordinates is a flat x, y, z sequence; integer division drops any incomplete
        /// trailing triple, e.g. 7 values give 2 nodes. Each node is built with id 0.
        /// </summary>
        public List<INode> GetVertices()
        {
            List<INode> rst = new List<ModelInterface.Node.INode>();
            int nodesCount = CornerNodesCoordinates.Count/3;
            for(int i =0;i<nodesCount;i++)
            {
                rst.Add(new Node(0, CornerNodesCoordinates[i*3], CornerNodesCoordinates[i * 3+1], CornerNodesCoordinates[i * 3 + 2], 0));
            }
            return rst;

        }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public int[] ElementIDs => _iDs;

        #region Direction

        /// <summary>
        /// The getter returns a fresh array with each component rounded to 2 decimals, e.g.
        /// (0.70711, 0.70711, 0) reads back as (0.71, 0.71, 0); the stored vector keeps full
        /// precision.
        /// </summary>
        public float[] Direction
        {
            get
            {
                if (_direction == null)
                    return null;
                return new float[3]
                {
                    (float) Math.Round(_direction[0], 2),
                    (float) Math.Round(_direction[1], 2),
                    (float) Math.Round(_direction[2], 2)
                };
            }

            // The assigned array is kept and passed to Vector.NormalizeVector by reference.
            set
            {
                _direction = value;
                Vector.NormalizeVector(ref _direction);
            }
        }

        /// <summary>
        /// Built from the rounded Direction getter, so it shows 2 decimals in the current culture.
        /// </summary>
        public string DirectionDescription
        {
            get
            {
                if (_direction == null)
                    return SharedResources.Properties.Resources.PF_NotDefined;
                if (_direction.Length < 2)
                    return SharedResources.Properties.Resources.PF_NotDefined;
                return "(" + Direction[0] + ";" + Direction[1] + ";" + Direction[2] + ")";
            }
        }
        #endregion


        /// <summary>
        /// Returns if the plate has only four corner nodes
        /// </summary>
        public bool IsRectangular
        {
            // Needs exactly four angles, each within 0.01 of 90 or of 270. For example, 90, 270,
            // 90, 90 counts 4 and gives true, while 90, 90, 90, 89.9 counts 3 and gives false.
            get
            {
                if (_cornerAngles == null)
                    return false;
                if (_cornerAngles.Count != 4)
                    return false;
                int num = 0;
                for (int i = 0; i <= _cornerAngles.Count - 1; i++)
                {
                    if (_cornerAngles[i] >= 89.99 && _cornerAngles[i] <= 90.01)
                        num++;
                    if (_cornerAngles[i] >= 269.99 && _cornerAngles[i] <= 270.01)
                        num++;
                }
                return num == _cornerAngles.Count;
            }
        }

        /// <summary>
        /// Return are plate coordinates completely filled 
        /// </summary>
        public bool AreDimensionsSet
        {
            // All of these must hold: a direction with at least two components, width and length
            // passing IsValue and non-zero at 4 decimals, and C1, C2, PsiX and PsiY non-zero.
            get
            {
                if ((_direction == null))
                    return false;

                if (_direction.Length < 2)
                {
                    return false;
                }

                if (!Width.IsValue() || !Length.IsValue()) return false;

                if (Math.Round(Width, 4).IsZero() || (Math.Round(Length, 4).IsZero()))
                    return false;

                if ((C1.IsZero()) || (C2.IsZero()))
                    return false;
                if ((PsiX.IsZero()) || (PsiY.IsZero()))
                    return false;

                return true;
            }
        }
        #endregion

        public override EntityType EntityType => EntityType.Plate;

        #region Thickness

        /// <summary>
        /// float.MinValue marks "not set" for both thickness values; IsUserDefinedThickness and
        /// ThicknessDescription compare against it.
        /// </summary>
        public float OriginalThickness { get; set; } = float.MinValue;

        public float UserDefinedThickness { get; set; } = float.MinValue;

        public float C1
        {
            get { return _c1; }
            set
            {
                _c1 = value;
            }
        }

        public float C2
        {
            get { return _c2; }
            set
            {
                _c2 = value;
            }
        }

        public float Yield
        {
            get
            {
                return _yieldOriginal;
            }
            set
            {
                _yieldOriginal = value;
            }
        }

        /// <summary>
        /// Set to PlateThickness value
        /// </summary>
        /// <param name="isUserDefined">If true - User defined thickness, else - Original thickness, calculated by app method</param>
        /// <param name="value"></param>
        public void SetThickness(bool isUserDefined, float value)
        {
            // A user value equal to the original thickness is reset to the marker, so it does not
            // count as an override. For example, with an original of 12, a user value of 12 leaves
            // GetThickness returning 12 and IsUserDefinedThickness false.
            if (isUserDefined)
            {
                UserDefinedThickness = value;
                if (UserDefinedThickness.IsEqual(OriginalThickness))
                {
                    UserDefinedThickness = float.MinValue;
                }
            }
            else
            {
                // A new original thickness also drops any user override, so the member goes back
                // to the value taken from the model.
                OriginalThickness = value;
                UserDefinedThickness = float.MinValue;
            }
        }
        #endregion

        public void SetElementsIds(int[] ids)
        {
            _iDs = ids;
        }

        /// <summary>
        /// True only while UserDefinedThickness differs from the float.MinValue marker.
        /// </summary>
        public bool IsUserDefinedThickness => !UserDefinedThickness.IsEqual(float.MinValue);

        /// <summary>
        /// The user override wins; otherwise the original thickness is returned, which may still be
        /// float.MinValue if neither was ever set.
        /// </summary>
        public float GetThickness()
        {
            if (IsUserDefinedThickness)
            {
                return UserDefinedThickness;
            }
            return OriginalThickness;
        }

        public float PsiX
        {
            get { return _psiX; }
            set { _psiX = value; }
        }

        public float PsiY
        {
            get { return _psiY; }
            set { _psiY = value; }
        }

        #region Descriptions
        /// <summary>
        /// When the elements share one material the plain value is shown in invariant culture.
        /// Otherwise the minimum label is added in front and the value is formatted in the current
        /// culture.
        /// </summary>
        public string YieldDescription
        {
            get
            {
                if (IsSameMaterial)
                    return Yield.ToString(CultureInfo.InvariantCulture);
                 return SharedResources.Properties.Resources.PF_Min + " = " + Yield;
            }
        }

        /// <summary>
        /// A user override is shown with the original in brackets; otherwise the value is marked as
        /// a minimum when the elements have different properties.
        /// </summary>
        public string ThicknessDescription
        {
            get
            {
                if (UserDefinedThickness != float.MinValue)
                 return UserDefinedThickness.ToString() + " (" + SharedResources.Properties.Resources.PF_Original + ": " + OriginalThickness.ToString() + ")";
                if (IsSameProperty)
                    return OriginalThickness.ToString();
                 return SharedResources.Properties.Resources.PF_Min + " = " + OriginalThickness;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// cornerNodes, coordinates and cornerAngles must be non-null because AddRange rejects
        /// null. The ids and direction arrays are stored by reference, not copied. Length and Width
        /// go through their setters, so they are rounded to 4 decimals here.
        /// </summary>
        public PanelMember(int id, string title, int[] ids, List<int> cornerNodes, List<double> coordinates, List<float> cornerAngles, float length, float width, float[] direction, IPanelBuckling parentSection, string description = "") : base(id, title, description)
        {
            _iDs = ids;
            ParentSection = parentSection;

            _cornerNodes.Clear();
            _cornerNodes.AddRange(cornerNodes);
            CornerNodesCoordinates.Clear();
            CornerNodesCoordinates.AddRange(coordinates);
            _cornerAngles.Clear();
            _cornerAngles.AddRange(cornerAngles);
            Length = length;
            Width = width;

            _direction = direction;
            if (_direction != null)
            {
                Vector.NormalizeVector(ref _direction);
            }
        }

        #region Cloning
        /// <summary>
        /// Title passed here is the shown title, which may be the user title, and the user title is
        /// then copied directly. The clone gets the same element id array, and the thickness
        /// values, factors and flags are copied after construction.
        /// </summary>
        public override IEntityId Clone()
        {
            PanelMember cl = new PanelMember(this.Id, this.Title, this._iDs, this._cornerNodes, this.CornerNodesCoordinates,
                this._cornerAngles, this.Length, this.Width, this._direction, this.ParentSection, this.Description);
            cl.Yield = this.Yield;
            cl.UserDefinedThickness = this.UserDefinedThickness;
            cl.OriginalThickness = this.OriginalThickness;
            cl.C1 = this.C1;
            cl.C2 = this.C2;
            cl.PsiX = this.PsiX;
            cl.PsiY = this.PsiY;
            cl.IsSameMaterial = this.IsSameMaterial;
            cl.IsSameProperty = this.IsSameProperty;
            cl.IsUserDefined = this.IsUserDefined;
            cl._userTitle = this._userTitle;
            return cl;
        } 
        #endregion

        /// <summary>
        /// After disposal the corner lists and ids are null. IsRectangular then returns false, and
        /// UpdateElements and the update methods return at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._iDs = null;
                this._direction = null;
                if (this._cornerAngles != null)
                {
                    this._cornerAngles.Clear();
                    this._cornerAngles = null;
                }
                if (this._cornerNodes != null)
                {
                    this._cornerNodes.Clear();
                    this._cornerNodes = null;
                }
                this.ParentSection = null;
                disposing = false;
            }
        }

        #region Update parameters
        /// <summary>
        /// User-defined members keep their values. With one element, a missing element empties the
        /// id list, and an element without material leaves yield and thickness unchanged. Thickness
        /// is taken from T1 only when the property implements IThickness, otherwise 0.
        /// </summary>
        public void UpdateParameters(IModel model)
        {
            if (IsUserDefined)
                return;
            if (_iDs == null)
                return;

            if (_iDs.Count()  == 1)
            {
                IsSameMaterial = true;
                IsSameProperty = true;
                IElement el = model.Elements.GetById(_iDs[0]);
                if (el == null)
                {
                    _iDs = new int[0];
                    return;
                }
                if (el.Property?.Material == null)
                    return;
                Yield = (float)el.Property.Material.YieldStress;
                OriginalThickness = (float)((el.Property as IThickness)?.T1 ?? 0);
                return;
            }
            // With several elements, each one is compared only with the reference element. A
            // different material lowers the yield to the minimum, looked up in model.Materials,
            // and a different property lowers the thickness. Example: yields 355, 235, 355 give
            // 235, because the third shares the reference material. If no element has a material,
            // or the id array is empty, both values become 0.
            int matid = 0;
            int propid = 0;
            double t1 = 0;
            bool hasReference = false;
            double mat = 0;
            for (int i = 0; i <= _iDs.Length - 1; i++)
            {
                IElement el = model.Elements.GetById(_iDs[i]);
                if (el?.Property?.Material == null)
                    continue;
                IThickness t = el.Property as IThickness;
                double thickness = t?.T1 ?? 0;
                // The first element whose material is known sets the reference ids and the
                // starting values. Elements skipped before it do not take part.
                if (!hasReference)
                {
                    hasReference = true;
                    matid = el.Material.Id;
                    propid = el.Property.Id;
                    mat = el.Property.Material.YieldStress;
                    t1 = thickness;
                    continue;
                }

                if (matid != el.Material.Id)
                {
                    IsSameMaterial = false;
                    mat = Math.Min(Convert.ToDouble(model.Materials.GetById(el.Material.Id).YieldStress), mat);
                }

                if (propid != el.Property.Id)
                {
                    IsSameProperty = false;
                    t1 = Math.Min(thickness, t1);
                }
            }
            Yield = (float)mat;
            OriginalThickness = (float)t1;
        }

        /// <summary>
        /// Element ids missing from the model are dropped, keeping the order of the rest.
        /// problematicPlatesCount rises by one per member if anything was dropped, however many
        /// items that was.
        /// </summary>
        public void UpdateElements(IModel model, ref int problematicPlatesCount)
        {
            if (_iDs == null || _cornerNodes == null)
                return;

            #region Check, if plate elements still in analysis set

            List<int> eltmp = new List<int>();
            for (int i = 0; i < _iDs.Length; i++)
            {
                if (model.Elements.GetById(_iDs[i]) != null)
                {
                    eltmp.Add(_iDs[i]);
                }
            }
            #endregion

            #region Check, if Corner nodes on the plate still in analysis set

            bool nodesRemoved = false;
            // Walks backwards so RemoveAt does not shift indices that are still to be visited.
            for (int i = _cornerNodes.Count-1; i >= 0; i--)
            {
                if (model.Nodes.GetById(_cornerNodes[i]) == null)
                {
                    _cornerNodes.RemoveAt(i);
                    nodesRemoved = true;
                }
            }

            #endregion

            if (_iDs.Length != eltmp.Count
                | nodesRemoved)
                problematicPlatesCount++;
            _iDs = eltmp.ToArray();
            
        }

        /// <summary>
        /// Returns false and changes nothing when the member is user-defined, has no ids, or has
        /// any id missing from existingModelElements. The single-element branch dereferences the
        /// element without a null check, which relies on that earlier check. Otherwise the minimum
        /// rule is the same as in UpdateParameters, and the method returns true.
        /// </summary>
        public bool UpdateParametersForLoading(IModel model, EntitySet existingModelElements)
        {
            if (IsUserDefined)
                return false;
            if (_iDs == null)
                return false;

            // Only if all plate elements are in analysis model
            if (_iDs.Length != existingModelElements.GetCommonIDs(_iDs).Count())
            {
                return false;
            }

            if (_iDs.Count() == 1)
            {
                IsSameMaterial = true;
                IsSameProperty = true;
                IElement el = model.Elements.GetById(_iDs[0]);
                if (el.Property?.Material == null)
                    return false;
                Yield = (float)el.Property.Material.YieldStress;
                OriginalThickness = (float)((el.Property as IThickness)?.T1 ?? 0);
                return true;
            }
            int matid = 0;
            int propid = 0;
            double thickness1 = 0;
            bool hasReference = false;
            double mat = 0;
            for (int i = 0; i <= _iDs.Length - 1; i++)
            {
                IElement el = model.Elements.GetById(_iDs[i]);
                if (el?.Property?.Material == null)
                    continue;
                IThickness t = el.Property as IThickness;
                double thickness = t?.T1 ?? 0;

                if (!hasReference)
                {
                    hasReference = true;
                    matid = el.Material.Id;
                    propid = el.Property.Id;
                    mat = el.Property.Material.YieldStress;
                    thickness1 = thickness;
                    continue;
                }

                if (matid != el.Material.Id)
                {
                    this.IsSameMaterial = false;
                    mat = Math.Min(Convert.ToDouble(model.Materials.GetById(el.Material.Id).YieldStress), mat);
                }

                if (propid != el.Property.Id)
                {
                    IsSameProperty = false;
                    thickness1 = Math.Min(thickness, thickness1);
                }
            }
            Yield = (float)mat;
            OriginalThickness = (float)thickness1;
            return true;
        }

        #endregion

        #region GetCoordinate

        /// <summary>
        /// Averages the corner nodes that the model finds for this member's elements; CorrectTitle
        /// reads the result as X, Y and Z at indices 0, 1 and 2.
        /// </summary>
        public double[] GetCenterCoord(IModel model)
        {
            return model.GetNodesAverageCoordinate(model.GetCornerNodesByElements(_iDs));
        }
        #endregion

        #region IsFreeEdge/IsMissedElements

        /// <summary>
        /// Check is plate has free edge in analysis model.
        /// Plate has free edge if it contains 'free edge line'(called 'free edge' in app) - the line between nodes, which have only 2 
        /// elements of panel property - if this plate element belongs to adjacent panels
        /// </summary>
        /// <returns></returns>
        public bool IsFreeEdge(IModel model)
        {
            // Checks every edge of the corner polygon, consecutive pairs plus the closing edge
            // from the last corner back to the first. It collects the ends and the nodes between
            // them among the corner nodes of the plate's elements. The plate has a free edge as
            // soon as one of those nodes belongs to at most two of the elements that touch those
            // corner nodes.
            if (_cornerNodes.Count<2)
            {
                return false;
            }

            //Fill in list of elements, which are corner node owners
            List<int> elementsOfPlate = new List<int>();
            elementsOfPlate.AddRange(this.ElementIDs);

            //Corner nodes for plate
            int[] cornerNodes = model.GetCornerNodesByElements(elementsOfPlate).ToArray();

            //All elements with this nodes
            elementsOfPlate = new List<int>(model.GetElementsByNodes(cornerNodes));

            //Get all nodes, which are owners of elements
            List<INode> nodes = model.Nodes.GetEntities(cornerNodes);
            
            //All nodes, which lie on lines between corner nodes
            List<INode> nodesOnLines = new List<INode>();
                for (int i = 0; i < _cornerNodes.Count - 1; i++)
                {
                    INode node = model.Nodes.GetById(_cornerNodes[i]);
                    INode nodeNext = model.Nodes.GetById(_cornerNodes[i + 1]);
                    nodesOnLines.AddRange(GetNodesOnLine(nodes, node, nodeNext));
                }
                INode nodenext1 = model.Nodes.GetById(_cornerNodes[0]);
                INode nodenext2 = model.Nodes.GetById(_cornerNodes[_cornerNodes.Count - 1]);
                nodesOnLines.AddRange(GetNodesOnLine(nodes, nodenext1, nodenext2));


            //Check if this nodes belongs only to 1 or 2 elements of panel property
            for (int i = 0; i < nodesOnLines.Count; i++)
            {
                var els = model.ElementsInNode[nodesOnLines[i].Id].IntersectWith(elementsOfPlate).ToList();
                if (els.Count <= 2)
                    return true; 
            }

            return false;


        }

        /// <summary>
        /// True when the model returns fewer elements than there are ids, or fewer nodes than there
        /// are corner nodes.
        /// </summary>
        public bool IsMissedElements(IModel model)
        {
            List<IElement> elementsTmp = model.Elements.GetEntities(ElementIDs);
            if (elementsTmp.Count != ElementIDs.Length)
                return true;
            var nodesTmp = model.Nodes.GetEntities(_cornerNodes);
            List<INode> nodesOnLine = model.Nodes.GetEntities(_cornerNodes);
            if (nodesOnLine.Count != _cornerNodes.Count)
                return true;

            return false;
        }


        /// <summary>
        /// From nodeA tor nodeB on straight line
        /// </summary>
        /// <returns></returns>
        private IEnumerable<INode> GetNodesOnLine(IReadOnlyList<INode> nodes, INode ndA, INode ndB)
        {
            // Both ends are always in the result, and the nodes strictly between them are added.
            // All are then sorted by their dot product with B minus A, which orders them from A to
            // B. Example: A=(0,0,0), B=(2,0,0) and a node at (1,0,0) give keys 0, 4 and 2, so the
            // order is A, node, B.
            List<INode> rst = new List<INode> { ndA, ndB };

            for (int i = 0; i <= nodes.Count - 1; i++)
            {
                if (isNodeOnLine(nodes[i], ndA, ndB))
                { rst.Add(nodes[i]); }
            }
            INode[] arr = rst.ToArray();
            double[] ar2 = new double[arr.Length];
            double x = ndB.X - ndA.X, y = ndB.Y - ndA.Y, z = ndB.Z - ndA.Z;
            for (int i = 0; i <= arr.Length - 1; i++)
            {
                ar2[i] = x * arr[i].X + y * arr[i].Y + z * arr[i].Z;
            }
            Array.Sort(ar2, arr);
            return arr;
        }

        /// <summary>
        /// Checks is node lie on line between 2 given nodes
        /// </summary>

        private bool isNodeOnLine(INode nd, INode ndA, INode ndB)
        {
            // Differences are rounded to 6 decimals, and the same 1e-6 serves as both the distance
            // tolerance and the ratio margin.
            int rndn = 6;
            double Eps = Math.Pow(0.1, rndn);

            double dx1 = Math.Round(nd.X - ndA.X, rndn);
            double dy1 = Math.Round(nd.Y - ndA.Y, rndn);
            double dz1 = Math.Round(nd.Z - ndA.Z, rndn);

            double dx2 = Math.Round(ndB.X - ndA.X, rndn);
            double dy2 = Math.Round(ndB.Y - ndA.Y, rndn);
            double dz2 = Math.Round(ndB.Z - ndA.Z, rndn);

            double xx = 0;

            // Example: A=(0,0,0), B=(4,2,0) and a node at (1,0.5,0) give dx2=4 and a ratio of
            // 1/4=0.25. That lies inside the margin and the distance is 0, so the node counts as
            // on the line.
            if (!dx2.IsZero()) xx = dx1 / dx2;
            else if (!dy2.IsZero()) xx = dy1 / dy2;
            else if (!dz2.IsZero()) xx = dz1 / dz2;
            // The node must lie on the line: its distance from AB, taken from the unrounded
            // coordinates, may be at most 1e-6 of AB's length.
            if (Recognition.RecognitionMethods.PointToLineDistance(ndA, ndB, nd) > Eps * Math.Sqrt(dx2 * dx2 + dy2 * dy2 + dz2 * dz2))
                return false;
            // Accepts only nodes strictly between the two ends, with a margin of 1e-6 on the
            // ratio. The ratio comes from the first non-zero axis of the segment. If both ends
            // coincide the ratio stays 0 and the node is rejected.
            return !(xx < Eps | xx > 1 - Eps);
        }

        #endregion

        #region CorrectTitle
        /// <summary>
        /// Set new title for plate (depends on panel type and  plate placement)
        /// </summary>
        /// <param name="model"></param>
        public void CorrectTitle(IModel model)
        {
            // A user title blocks the rename. The centre is computed before the switch even when
            // the section type matches no case, and in that case the title is left unchanged.
            if (!String.IsNullOrEmpty(_userTitle)) return;

            double[] centerCoord = GetCenterCoord(model);

            string str = SharedResources.Properties.Resources.PF_Plate + " " + Id.ToString();

            // Each section type shows the coordinates that vary across its plane: Y and Z for
            // Frame, X and Z for Longitudinal, X and Y for Deck, and all three for Custom, each
            // rounded to 2 decimals.
            switch (ParentSection.Type)
            {
                case SectionType.Frame:
                    this.Title = str + " (Y = " + Math.Round(centerCoord[1], 2).ToString() + "; Z = " +
                                 Math.Round(centerCoord[2], 2).ToString() + ")";
                    break;
                case SectionType.Longitudinal:
                    this.Title = str + " (X = " + Math.Round(centerCoord[0], 2) + "; Z = " +
                                 Math.Round(centerCoord[2], 2) + ")";
                    break;
                case SectionType.Deck:
                    this.Title = str + " (X = " + Math.Round(centerCoord[0], 2) + "; Y = " +
                                 Math.Round(centerCoord[1], 2) + ")";
                    break;
                case SectionType.Custom:
                    this.Title = str + " (X = " + Math.Round(centerCoord[0], 2) + "; Y = " +
                                 Math.Round(centerCoord[1], 2) + "; Z = " + Math.Round(centerCoord[2], 2) + ")";
                    break;
            }
        } 
        #endregion

        /// <summary>
        /// Copies size, direction, parent, yield, user thickness, factors and the user-defined
        /// flag, but not the original thickness, ids, corner data or titles. The direction comes
        /// through the source's rounding getter and is then passed to NormalizeVector by the
        /// setter, e.g. (0.70711, 0.70711, 0) arrives as (0.71, 0.71, 0) before that step.
        /// </summary>
        public void CopyDimensions(IPanelMember sourceMember)
        {
            Length = sourceMember.Length;
            Width = sourceMember.Width;
            Direction = sourceMember.Direction;
            ParentSection = sourceMember.ParentSection;
            Yield = sourceMember.Yield;
            UserDefinedThickness = sourceMember.UserDefinedThickness;
            C1 = sourceMember.C1;
            C2 = sourceMember.C2;
            PsiX = sourceMember.PsiX;
            PsiY = sourceMember.PsiY;
            IsUserDefined = sourceMember.IsUserDefined;
        }





    }
}
