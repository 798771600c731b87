// Stand-in for the Femap host: output sets, their output vectors (one value an entity), and the
// column access (Results) to them, stored on the active model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace femap
{
    public class OutputSet : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_OUT_CASE;
        public string title { get; set; } = "";
        public zAnalysisType analysis { get; set; }
        public zAnalysisProgram program { get; set; }
        public double value { get; set; }
        internal int study;

        public int Active { get => FemapSession.Model.ActiveIDs.TryGetValue(Kind, out var id) ? id : 0; set => FemapSession.Model.ActiveIDs[Kind] = value; }

        public new zReturnCode Delete(int id)
        {
            FemapSession.Model.Vectors.Remove(id);
            return base.Delete(id);
        }

        public zReturnCode OutputVectors(int setID)
        {
            if (!FemapSession.Sets.TryGetValue(setID, out var r) || !r.TryGetTarget(out var set)) return zReturnCode.FE_FAIL;
            set.Items.UnionWith(FemapSession.Model.VectorsOf(ID).Keys);
            return zReturnCode.FE_OK;
        }

        public zReturnCode OutputVectorsV2(int setID) => OutputVectors(setID);

        public Output Vector(int vectorID)
        {
            var o = new Output { setID = ID };
            return o.Get(vectorID) == zReturnCode.FE_OK ? o : null;
        }
    }

    public class Output : Dispatchable, IOutput
    {
        public int ID { get; set; }
        public int setID { get; set; }
        public string title { get; set; } = "";
        public zDataType location { get; set; } = zDataType.FT_NODE;
        public int hascomponent { get; set; }
        public bool centroidtotal { get; set; }
        internal int[] vcomponent_ = new int[21];
        public dynamic vcomponent { get => vcomponent_; set => vcomponent_ = FemapEntity.Arr<int>((object)value, 21); }
        internal zOutputType category;
        internal bool nonlinear;
        internal SortedDictionary<int, double> values = new SortedDictionary<int, double>();
        /// <summary>X, Y and Z of a vector output, put as their own vectors along with this one.</summary>
        internal SortedDictionary<int, double>[] components;

        public int this[int nVectorIndex] { get => vcomponent_[nVectorIndex]; set { var c = vcomponent_; c[nVectorIndex] = value; vcomponent = c; } }

        internal Output Copy() { var c = (Output)MemberwiseClone(); FemapEntity.Unshare(c); return c; }

        public zReturnCode Get(int entID)
        {
            if (!FemapSession.Model.VectorsOf(setID).TryGetValue(entID, out var o)) return zReturnCode.FE_FAIL;
            var c = o.Copy();
            (ID, title, location, hascomponent, centroidtotal, vcomponent, category, nonlinear, values, components) = (entID, c.title, c.location, c.hascomponent, c.centroidtotal, c.vcomponent, c.category, c.nonlinear, c.values, null);
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetFromSet(int setID, int entID)
        {
            this.setID = setID;
            return Get(entID);
        }

        public zReturnCode Put(int entID)
        {
            if (entID <= 0 || FemapSession.Model.Find<OutputSet>(zDataType.FT_OUT_CASE, setID) == null) return zReturnCode.FE_FAIL;
            ID = entID;
            var vectors = FemapSession.Model.VectorsOf(setID);
            var stored = Copy();
            stored.components = null;
            vectors[entID] = stored;
            for (var k = 0; components != null && k < 3; k++)
                if (this[k] > 0) vectors[this[k]] = new Output { ID = this[k], setID = setID, title = title + " " + "XYZ"[k], location = location, category = category, values = new SortedDictionary<int, double>(components[k]) };
            return zReturnCode.FE_OK;
        }

        public zReturnCode Delete(int ID) => FemapSession.Model.VectorsOf(setID).Remove(ID) ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;

        zReturnCode Init(int set, int vec, string title, zOutputType category, bool nonlinear, zDataType location)
        {
            (setID, ID, this.title, this.category, this.nonlinear, this.location) = (set, vec, title, category, nonlinear, location);
            values = new SortedDictionary<int, double>();
            components = null;
            vcomponent = new int[21];
            return zReturnCode.FE_OK;
        }

        public zReturnCode InitScalarAtNode(int OutputSet, int Vec, string title, zOutputType category, bool nonlinear) => Init(OutputSet, Vec, title, category, nonlinear, zDataType.FT_NODE);
        public zReturnCode InitScalarAtElem(int OutputSet, int Vec, string title, zOutputType category, bool nonlinear) => Init(OutputSet, Vec, title, category, nonlinear, zDataType.FT_ELEM);

        public zReturnCode InitVectorAtNode(int OutputSet, int Vec, int VecX, int VecY, int VecZ, string title, zOutputType category, bool nonlinear)
        {
            Init(OutputSet, Vec, title, category, nonlinear, zDataType.FT_NODE);
            (this[0], this[1], this[2]) = (VecX, VecY, VecZ);
            components = new[] { new SortedDictionary<int, double>(), new SortedDictionary<int, double>(), new SortedDictionary<int, double>() };
            return zReturnCode.FE_OK;
        }

        zReturnCode PutValues(int listcount, object ID, object value)
        {
            var ids = FemapEntity.Arr<int>(ID, listcount);
            var v = FemapEntity.Arr<double>(value, listcount);
            for (var i = 0; i < listcount; i++) values[ids[i]] = v[i];
            return zReturnCode.FE_OK;
        }

        public zReturnCode PutScalarAtNode(int listcount, object ID, object value) => PutValues(listcount, ID, value);
        public zReturnCode PutScalarAtElem(int listcount, object ID, object value) => PutValues(listcount, ID, value);

        /// <summary>Stores X, Y and Z of each node, and their length as this vector's value.</summary>
        public zReturnCode PutVectorAtNode(int listcount, object ID, object x, object y, object z)
        {
            var ids = FemapEntity.Arr<int>(ID, listcount);
            var xyz = new[] { FemapEntity.Arr<double>(x, listcount), FemapEntity.Arr<double>(y, listcount), FemapEntity.Arr<double>(z, listcount) };
            components = components ?? new[] { new SortedDictionary<int, double>(), new SortedDictionary<int, double>(), new SortedDictionary<int, double>() };
            for (var i = 0; i < listcount; i++)
            {
                for (var k = 0; k < 3; k++) components[k][ids[i]] = xyz[k][i];
                values[ids[i]] = Math.Sqrt(xyz.Sum(c => c[i] * c[i]));
            }
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetOutputList(out int listcount, out object ID, out object value)
        {
            listcount = values.Count;
            ID = values.Keys.ToArray();
            value = values.Values.ToArray();
            return zReturnCode.FE_OK;
        }

        public zReturnCode GetOutputListAtID(object ID, object defaultVal, out object value)
        {
            var ids = FemapEntity.Arr<int>(ID, ((Array)ID).Length);
            var d = Convert.ToDouble(defaultVal);
            value = ids.Select(i => values.TryGetValue(i, out var v) ? v : d).ToArray();
            return zReturnCode.FE_OK;
        }
    }

    /// <summary>Column access to output vectors: columns are added, filled or read, then saved.</summary>
    public class Results
    {
        readonly List<Output> columns = new List<Output>();

        int Column(int set, int vec, string title, zOutputType category, bool nonlinear, zDataType location)
        {
            var o = new Output();
            if (location == zDataType.FT_NODE) o.InitScalarAtNode(set, vec, title, category, nonlinear);
            else o.InitScalarAtElem(set, vec, title, category, nonlinear);
            columns.Add(o);
            return columns.Count - 1;
        }

        static Output Stored(int setID, int vectorID) => FemapSession.Model.VectorsOf(setID).TryGetValue(vectorID, out var o) ? o : null;

        /// <summary>
        /// The corner argument is ignored in this stub, so only the vector's own column is added,
        /// unlike Femap, which with corner set also adds columns for the vector's corner output.
        /// </summary>
        public zReturnCode AddColumnV2(int setID, int vectorID, bool corner, out int columnIndex, out object columnIndices)
        {
            var o = new Output();
            columnIndex = -1;
            columnIndices = new int[0];
            if (o.GetFromSet(setID, vectorID) != zReturnCode.FE_OK) return zReturnCode.FE_FAIL;
            columns.Add(o);
            columnIndex = columns.Count - 1;
            columnIndices = new[] { columnIndex };
            return zReturnCode.FE_OK;
        }

        public zReturnCode Populate()
        {
            foreach (var c in columns) c.Get(c.ID);
            return zReturnCode.FE_OK;
        }

        public zReturnCode AddScalarAtNodeColumnV2(int setID, int vectorID, string title, zOutputType category, bool nonlinear, out int columnIndex)
        {
            columnIndex = Column(setID, vectorID, title, category, nonlinear, zDataType.FT_NODE);
            return zReturnCode.FE_OK;
        }

        public zReturnCode AddScalarAtElemColumnV2(int setID, int vectorID, string title, zOutputType category, bool nonlinear, out int columnIndex)
        {
            columnIndex = Column(setID, vectorID, title, category, nonlinear, zDataType.FT_ELEM);
            return zReturnCode.FE_OK;
        }

        /// <summary>Columns for the length and for X, Y and Z.</summary>
        public zReturnCode AddVectorAtNodeColumnsV2(int setID, int vectorID, int x, int y, int z, string title, zOutputType category, bool nonlinear, out object columnIndices)
        {
            columnIndices = new[] { vectorID, x, y, z }.Select((v, k) => Column(setID, v, k == 0 ? title : title + " " + "XYZ"[k - 1], category, nonlinear, zDataType.FT_NODE)).ToArray();
            return zReturnCode.FE_OK;
        }

        /// <summary>A centroid column and one a corner vector id given (-1 for a corner id of 0).</summary>
        public zReturnCode AddElemWithCornerColumnsV2(int setID, int vectorID, int c1, int c2, int c3, int c4, int c5, int c6, int c7, int c8, string title, zOutputType category, bool nonlinear, out object columnIndices)
        {
            columnIndices = new[] { vectorID, c1, c2, c3, c4, c5, c6, c7, c8 }
                .Select((v, k) => v == 0 ? -1 : Column(setID, v, k == 0 ? title : title + " Corner " + k, category, nonlinear, zDataType.FT_ELEM)).ToArray();
            return zReturnCode.FE_OK;
        }

        public zReturnCode AddScalarAtBeamColumnsV2(int setID, int endA, int endB, string title, int positions, zOutputType category, bool nonlinear, bool perElem, out object columnIndices)
        {
            columnIndices = new[] { Column(setID, endA, title + " End A", category, nonlinear, zDataType.FT_ELEM), Column(setID, endB, title + " End B", category, nonlinear, zDataType.FT_ELEM) };
            return zReturnCode.FE_OK;
        }

        zReturnCode Set(int column, int count, object ids, object values) => column >= 0 && column < columns.Count ? columns[column].PutScalarAtNode(count, ids, values) : zReturnCode.FE_FAIL;
        public zReturnCode SetScalarAtNodeColumnV2(int columnIndex, int count, object ids, object values) => Set(columnIndex, count, ids, values);
        public zReturnCode SetScalarAtElemColumnV2(int columnIndex, int count, object ids, object values) => Set(columnIndex, count, ids, values);

        public zReturnCode SetScalarAtBeamColumnsV2(object columnIndices, int count, object ids, object endA, object endB)
        {
            var c = FemapEntity.Arr<int>(columnIndices, 2);
            Set(c[0], count, ids, endA);
            return Set(c[1], count, ids, endB);
        }

        public zReturnCode SetVectorAtNodeColumnsV2(object columnIndices, int count, object ids, object x, object y, object z)
        {
            var c = FemapEntity.Arr<int>(columnIndices, 4);
            var xyz = new[] { FemapEntity.Arr<double>(x, count), FemapEntity.Arr<double>(y, count), FemapEntity.Arr<double>(z, count) };
            for (var k = 0; k < 3; k++) Set(c[k + 1], count, ids, xyz[k]);
            return Set(c[0], count, ids, Enumerable.Range(0, count).Select(i => Math.Sqrt(xyz.Sum(v => v[i] * v[i]))).ToArray());
        }

        zReturnCode GetColumn(int column, out int count, out object ids, out object values)
        {
            count = 0;
            ids = values = null;
            return column >= 0 && column < columns.Count ? columns[column].GetOutputList(out count, out ids, out values) : zReturnCode.FE_FAIL;
        }

        public zReturnCode GetScalarAtNodeColumnV2(int columnIndex, out int count, out object ids, out object values) => GetColumn(columnIndex, out count, out ids, out values);
        public zReturnCode GetScalarAtElemColumnV2(int columnIndex, out int count, out object ids, out object values) => GetColumn(columnIndex, out count, out ids, out values);

        zReturnCode GetSet(int column, int setID, out object values)
        {
            values = null;
            if (column < 0 || column >= columns.Count) return zReturnCode.FE_FAIL;
            return columns[column].GetOutputListAtID(FemapSession.Ids(setID).ToArray(), 0.0, out values);
        }

        public zReturnCode GetScalarAtNodeSetV2(int columnIndex, int setID, out object values) => GetSet(columnIndex, setID, out values);
        public zReturnCode GetScalarAtElemSetV2(int columnIndex, int setID, out object values) => GetSet(columnIndex, setID, out values);

        public zReturnCode Save()
        {
            var r = zReturnCode.FE_OK;
            foreach (var c in columns.Where(c => c.values.Count > 0 || Stored(c.setID, c.ID) == null))
                if (c.Put(c.ID) != zReturnCode.FE_OK) r = zReturnCode.FE_FAIL;
            return r;
        }

        public zReturnCode VectorExistsV2(int setID, int vectorID) => Stored(setID, vectorID) != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;

        public zReturnCode VectorInfoV2(int setID, int vectorID, out zDataType dataType, out int location, out int category, out bool nonlinear, out bool centroid)
        {
            var o = Stored(setID, vectorID);
            dataType = o?.location ?? zDataType.FT_NODE;
            location = (int)dataType;
            category = (int)(o?.category ?? 0);
            nonlinear = o?.nonlinear ?? false;
            centroid = o?.centroidtotal ?? false;
            return o != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        public zReturnCode VectorTitleV2(int setID, int vectorID, out string title)
        {
            title = Stored(setID, vectorID)?.title ?? "";
            return Stored(setID, vectorID) != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }
    }
}
