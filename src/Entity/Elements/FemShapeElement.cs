/*
 * Extends the line element with beam end releases, end offsets and an orientation vector, and
 * derives a local axis frame from them. The constructor splits flat release and offset arrays into
 * an end A half and an end B half. ZAxis and YAxis are computed from the node axis and Orientation
 * on first read and then cached. GetCoordinateSystem caches a frame built from them. Edit copies
 * each array so that a clone does not share them with its source.
 */
using System;
using System.Linq;
using Common;
using Entity.Shapes;
using ModelInterface.Elements;
using ModelInterface.Material;
using ModelInterface.Property;

namespace Entity.Elements
{
    [Serializable]
    public class FemShapeElement : FemLineElement, IShapeElement, CommonInterfaces.IEditable
    {
        private bool[] _releaseEndA;
        private bool[] _releaseEndB;
        private double[] _yAxis;
        private double[] _zAxis;

        /// <summary>
        /// Shared all-false array returned for any end without releases. Because every such element
        /// returns this same instance, writing into it would affect all of them.
        /// </summary>
        private static readonly bool[] NoReleases = new bool[6];
        public bool[] EndARelease => _releaseEndA ?? NoReleases;
        public bool[] EndBRelease => _releaseEndB ?? NoReleases;
        public new IShapedProperty Property { get => base.Property as IShapedProperty; set => base.Property = value; }
        public double[] EndAOffset { get; private set; }
        public double[] EndBOffset { get; private set; }

        #region IShapeElement
        public Vector[] GetCsys()
        {
            var csys = new Vector[3];

            // The first axis includes the end offsets, while YAxis and ZAxis are derived from the
            // node-to-node axis without them.
            csys[0] = new Vector(GetXAxisWithOffset(), true);
            csys[1] = new Vector(YAxis, false);
            csys[2] = new Vector(ZAxis, false);

            return csys;
        }

        public FemShapeElement(int id, int index, ModelInterface.ElementTopology topology, ModelInterface.Property.IProperty femProperty, double orientX, double orientY, double orientZ, ModelInterface.Node.INode orientNode, ModelInterface.Node.INode[] nodes, int[] beamBarReleases, double[] offsets) : base(id, index, topology, femProperty, nodes)
        {
            SetLineElementInfo(orientX, orientY, orientZ, orientNode);
            _releaseEndA = new bool[6];
            // The first half of beamBarReleases fills end A; with 12 values, indices 0 to 5 do.
            // The length/2.0 − 1 bound means a 7-value array fills only indices 0 to 2.
            for (var i = 0; i <= beamBarReleases.Length / 2.0 - 1; i++)
            {
                _releaseEndA[i] = Convert.ToBoolean(beamBarReleases[i]);
            }
            // An all-false end is stored as null, and EndARelease then returns NoReleases.
            if (_releaseEndA.All(r => !r)) _releaseEndA = null;
            _releaseEndB = new bool[6];
            // The second half fills end B; with 12 values, indices 6 to 11 map to slots 0 to 5.
            for (var i = (int)(beamBarReleases.Length / 2.0); i <= beamBarReleases.Length - 1; i++)
            {
                _releaseEndB[(int)(i - beamBarReleases.Length / 2.0)] = Convert.ToBoolean(beamBarReleases[i]);
            }
            if (_releaseEndB.All(r => !r))
                _releaseEndB = null;
            EndAOffset = new double[3];
            // Offsets are split the same way: six values give end A offsets[0..2] and end B
            // offsets[3..5].
            for (var i = 0; i <= offsets.Length / 2.0 - 1; i++)
            {
                EndAOffset[i] = offsets[i];
            }
            EndBOffset = new double[3];
            for (var i = (int)(offsets.Length / 2.0); i <= offsets.Length - 1; i++)
            {
                EndBOffset[(int)(i - offsets.Length / 2.0)] = offsets[i];
            }
        }

        private void SetLineElementInfo(double orientX, double orientY, double orientZ, ModelInterface.Node.INode orientNode)
        {
            // A nonzero explicit vector takes priority. Otherwise the direction from the first
            // node to orientNode is used, and with neither available a zero vector is stored.
            if (orientX.IsNotZero() || orientY.IsNotZero() || orientZ.IsNotZero())
            {
                Orientation = new[] { orientX, orientY, orientZ };
            }
            else
            {
                if (orientNode != null && Nodes.Any())
                {
                    Orientation = new[]
                    {
                        orientNode.X - Nodes[0].X, orientNode.Y - Nodes[0].Y, orientNode.Z - Nodes[0].Z
                    };
                }
                else
                {
                    Orientation = new double[3];
                }
            }
        }

        public double[] YAxis
        {
            get
            {
                // Computed once from ZAxis crossed with the node axis, then cached. Later changes
                // to Orientation or to the nodes do not update it.
                if (_yAxis == null)
                {
                    var xAxis = new Vector(GetXAxis(), true);
                    var y = Vector.CrossProductVector3D(ZAxis, xAxis.Xyz);
                    _yAxis = new Vector(y, true).Xyz;
                }
                return _yAxis;
            }
        }

        public double[] ZAxis
        {
            get
            {
                // The node axis crossed with Orientation, cached on first read. A zero
                // Orientation, or one parallel to the node axis, gives a zero cross product.
                if (_zAxis == null)
                {
                    var xAxis = new Vector(GetXAxis(), true);
                    var z = Vector.CrossProductVector3D(xAxis.Xyz, Orientation);
                    _zAxis = new Vector(z, true).Xyz;
                }
                return _zAxis;
            }
        }

        /// <summary>
        /// Same as GetXAxis, but with each end shifted by its offset. Nodes (0,0,0) and (10,0,0),
        /// with end A offset (1,0,0) and end B offset (0,0,2), give (9,0,2). Errors are logged and
        /// null is returned.
        /// </summary>
        public double[] GetXAxisWithOffset()
        {
            var xAxis = new double[3];
            try
            {
                xAxis[0] = Nodes[1].X + EndBOffset[0] - (Nodes[0].X + EndAOffset[0]);
                xAxis[1] = Nodes[1].Y + EndBOffset[1] - (Nodes[0].Y + EndAOffset[1]);
                xAxis[2] = Nodes[1].Z + EndBOffset[2] - (Nodes[0].Z + EndAOffset[2]);
                return xAxis;
            }
            catch (Exception e)
            {
                DALTEDOR.ApplicationLevel.Logger.Log(e);
                return null;
            }
        }

        public double[] Orientation { get; set; }

        public override DALTEDOR.Collections.Collections.Entity.IEntityId Clone()
        {
            // Zero orientation, no nodes, and all-zero releases and offsets give a blank element
            // with null releases, which Edit then overwrites.
            var cloned = new FemShapeElement(Id, Index, Topology, Property, default, default, default, null, new ModelInterface.Node.INode[] { }, new int[6], new double[6]);
            cloned.Edit(this);
            return cloned;
        }
        #endregion

        void CommonInterfaces.IEditable.Edit(CommonInterfaces.IEditable source)
        {
            Edit(source as FemShapeElement);
        }

        public void Edit(FemShapeElement source)
        {
            if (source == null) return;
            base.Edit(source);
            // ToArray makes new arrays, so the clone and the source do not share them; a null
            // array stays null.
            Orientation = source.Orientation?.ToArray();
            EndAOffset = source.EndAOffset?.ToArray();
            EndBOffset = source.EndBOffset?.ToArray();
            _releaseEndA = source._releaseEndA?.ToArray();
            _releaseEndB = source._releaseEndB?.ToArray();
        }

        protected override ModelInterface.Elements.IElementCoordinateSystem GetCoordinateSystem()
        {
            // Built once from the un-offset node axis and the cached YAxis and ZAxis, then reused.
            if (_coordinateSystem == null)
            {
                _coordinateSystem = new ElementCoordinateSystem(GetXAxis(), YAxis, ZAxis);
            }

            return _coordinateSystem;
        }
    }
}
