// Stand-in for the Femap host: load sets, load definitions and their loads, constraint sets,
// constraint definitions and their constraints, stored on the active model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace femap
{
    /// <summary>
    /// Keeps load sets, load definitions, loads, constraint sets, constraint definitions and
    /// constraints on FemapSession.Model, so every object reads and writes the active model's
    /// lists. The Next calls filter those lists again on each call and move a cursor kept on the
    /// object; the Reset calls set that cursor back. AddArray splits its flat arrays into one
    /// stored load or constraint per entity, and when no definition is set it finds or makes one
    /// through For.
    /// </summary>
    public class LoadSet : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_LOAD_DIR;
        public string title { get; set; } = "";
        public bool BodyAccelOn { get; set; }
        public bool BodyVelocityOn { get; set; }
        public bool BodyDefTempOn { get; set; }
        public double BodyDefTemp { get; set; }
        public int BodyLoadCSys { get; set; }
        public bool IsCombination { get; set; }
        internal double[] vBodyAccel_ = new double[6];
        public dynamic vBodyAccel { get => vBodyAccel_; set => vBodyAccel_ = Arr<double>((object)value, 6); }
        internal double[] vBodyVelocity_ = new double[6];
        public dynamic vBodyVelocity { get => vBodyVelocity_; set => vBodyVelocity_ = Arr<double>((object)value, 6); }
        internal double[] vBodyOrigin_ = new double[3];
        public dynamic vBodyOrigin { get => vBodyOrigin_; set => vBodyOrigin_ = Arr<double>((object)value, 3); }
        internal double[] combinationFactors = new double[0];
        internal int[] combinationSets = new int[0];
        int cursorDef, cursorLoad;
        zDataType cursorType = zDataType.FT_SURF_LOAD;
        zLoadType? cursorLoadType;

        public int Active { get => FemapSession.Model.ActiveIDs.TryGetValue(Kind, out var id) ? id : 0; set => FemapSession.Model.ActiveIDs[Kind] = value; }
        public double this[int index] { get => vBodyAccel_[index]; set { var a = vBodyAccel_; a[index] = value; vBodyAccel = a; } }

        public zReturnCode NextLoadDef(out object loadDefinition)
        {
            var def = FemapSession.Model.All<LoadDefinition>(zDataType.FT_LOAD_DEFINITION).FirstOrDefault(d => d.setID == ID && d.ID > cursorDef);
            cursorDef = def?.ID ?? cursorDef;
            loadDefinition = def?.Copy();
            return def != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        public zReturnCode ResetNextLoad(zDataType dataType, bool allTypes, zLoadType loadType, bool meshLoads, bool geomLoads)
        {
            cursorType = dataType;
            cursorLoadType = allTypes ? (zLoadType?)null : loadType;
            cursorLoad = 0;
            return zReturnCode.FE_OK;
        }

        public zReturnCode NextLoad(out object load)
        {
            var loads = FemapSession.Model.Loads.Where(l => l.setID == ID && l.DataType == cursorType && (cursorLoadType == null || l.LoadType == cursorLoadType)).ToList();
            load = cursorLoad < loads.Count ? loads[cursorLoad++].Copy() : null;
            return load != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        public zReturnCode PutCombination(double scale, int count, object factors, object setIDs)
        {
            combinationFactors = Arr<double>(factors, count).Select(f => f * scale).ToArray();
            combinationSets = Arr<int>(setIDs, count);
            IsCombination = true;
            return zReturnCode.FE_OK;
        }
    }

    public class LoadDefinition : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_LOAD_DEFINITION;
        public int setID { get; set; }
        public string title { get; set; } = "";
        public zDataType dataType { get; set; } = zDataType.FT_SURF_LOAD;
        public zLoadType loadType { get; set; }
        int cursorLoad;

        public zReturnCode NextLoad(out object load)
        {
            var loads = FemapSession.Model.Loads.Where(l => l.LoadDefinitionID == ID && l.setID == setID).ToList();
            load = cursorLoad < loads.Count ? loads[cursorLoad++].Copy() : null;
            return load != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        /// <summary>The definition in the set that loads of this kind go to; one is made when none exists.</summary>
        internal static int For(int setID, zDataType dataType, zLoadType loadType, string title = null)
        {
            var model = FemapSession.Model;
            var def = model.All<LoadDefinition>(zDataType.FT_LOAD_DEFINITION).FirstOrDefault(d => d.setID == setID && d.dataType == dataType && d.loadType == loadType && (title == null || d.title == title));
            if (def != null) return def.ID;
            def = new LoadDefinition { setID = setID, dataType = dataType, loadType = loadType, title = title ?? loadType.ToString() };
            def.Put(def.NextEmptyID());
            return def.ID;
        }
    }

    public class LoadMesh : FemapLoad
    {
        public int ID { get; set; }
        public int meshID { get; set; }
        public zLoadType type { get; set; }
        public int subtype { get; set; }
        public zColor color { get; set; }
        public int layer { get; set; }
        public int CSys { get; set; }
        public double phase { get; set; }
        internal double[] vload_ = new double[5];
        public dynamic vload { get => vload_; set => vload_ = Arr<double>((object)value, 5); }
        internal double[] vfluxdir_ = new double[3];
        public dynamic vfluxdir { get => vfluxdir_; set => vfluxdir_ = Arr<double>((object)value, 3); }
        internal bool[] dof = { true, true, true };
        public bool XOn { get => dof[0]; set => dof[0] = value; }
        public bool YOn { get => dof[1]; set => dof[1] = value; }
        public bool ZOn { get => dof[2]; set => dof[2] = value; }
        public bool this[int index] { get => dof[index]; set => dof[index] = value; }
        internal override zDataType DataType => zDataType.FT_SURF_LOAD;
        internal override zLoadType LoadType => type;
        internal override int Target => meshID;
        internal override void Scale(double f) => vload = vload_.Select(v => v * f).ToArray();
        public double get_load(int index) => vload_[index];

        /// <summary>Puts one load a given entity: three dof flags and five values an entity.</summary>
        public zReturnCode AddArray(int count, bool overwrite, bool useSetIDs, bool expand, object ids, object dof, object values, object functions)
        {
            var model = FemapSession.Model;
            if (LoadDefinitionID == 0) LoadDefinitionID = LoadDefinition.For(setID, DataType, type);
            var entities = Arr<int>(ids, count);
            var flags = Arr<int>(dof, count * 3);
            var v = Arr<double>(values, count * 5);
            for (var i = 0; i < count; i++)
            {
                if (overwrite) model.Loads.RemoveAll(l => l is LoadMesh m && m.setID == setID && m.type == type && m.meshID == entities[i]);
                var load = (LoadMesh)Copy();
                load.ID = model.Loads.Count + 1;
                load.meshID = entities[i];
                load.dof = new[] { flags[i * 3] != 0, flags[i * 3 + 1] != 0, flags[i * 3 + 2] != 0 };
                load.vload = v.Skip(i * 5).Take(5).ToArray();
                model.Loads.Add(load);
            }
            return zReturnCode.FE_OK;
        }
    }

    public class LoadGeom : FemapLoad
    {
        public int ID { get; set; }
        public int geomID { get; set; }
        public zDataType geomTYPE { get; set; }
        public zLoadType type { get; set; }
        public double phase { get; set; }
        internal double[] vload_ = new double[5];
        public dynamic vload { get => vload_; set => vload_ = Arr<double>((object)value, 5); }
        internal override zDataType DataType => zDataType.FT_GEOM_LOAD;
        internal override zLoadType LoadType => type;
        internal override int Target => geomID;
        internal override void Scale(double f) => vload = vload_.Select(v => v * f).ToArray();
    }

    public class LoadNTemp : FemapLoad
    {
        public int ID { get; set; }
        public double temp { get; set; }
        internal override zDataType DataType => zDataType.FT_NTHERM_LOAD;
        internal override zLoadType LoadType => zLoadType.FLT_NTEMPERATURE;
        internal override int Target => ID;
        internal override void Scale(double f) => temp *= f;
    }

    public class LoadETemp : FemapLoad
    {
        public int ID { get; set; }
        public double temp { get; set; }
        public double gradient { get; set; }
        internal override zDataType DataType => zDataType.FT_ETHERM_LOAD;
        internal override zLoadType LoadType => zLoadType.FLT_ETEMPERATURE;
        internal override int Target => ID;
        internal override void Scale(double f) { temp *= f; gradient *= f; }
    }

    public class LoadBolt : FemapLoad
    {
        public int ID { get; set; }
        public double preload { get; set; }
        internal override zDataType DataType => zDataType.FT_SURF_LOAD;
        internal override zLoadType LoadType => zLoadType.FLT_EBOLTPRELOAD;
        internal override int Target => ID;
        internal override void Scale(double f) => preload *= f;
    }

    public class BCSet : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_BC_DIR;
        public string title { get; set; } = "";
        int cursorBC;
        zDataType cursorType = zDataType.FT_BCO;

        public new zReturnCode Delete(int id)
        {
            FemapSession.Model.BCs.RemoveAll(b => b.setID == id);
            foreach (var d in FemapSession.Model.All<BCDefinition>(zDataType.FT_BC_DEFINITION).Where(d => d.setID == id).ToList()) d.Delete(d.ID);
            return base.Delete(id);
        }

        public zReturnCode ResetNextBC(zDataType dataType, bool nodes, bool geometry)
        {
            cursorType = dataType;
            cursorBC = 0;
            return zReturnCode.FE_OK;
        }

        public zReturnCode NextBC(out object bc)
        {
            var bcs = FemapSession.Model.BCs.Where(b => b.setID == ID && b.DataType == cursorType).ToList();
            bc = cursorBC < bcs.Count ? bcs[cursorBC++].Copy() : null;
            return bc != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }
    }

    public class BCDefinition : FemapEntity
    {
        internal override zDataType Kind => zDataType.FT_BC_DEFINITION;
        public int setID { get; set; }
        public string title { get; set; } = "";
        public zDataType dataType { get; set; } = zDataType.FT_BCO;
        public zDataType OnType { get; set; } = zDataType.FT_NODE;
        int cursorBC;

        public zReturnCode NextBC(out object bc)
        {
            var bcs = FemapSession.Model.BCs.Where(b => b.BCDefinitionID == ID && b.setID == setID).ToList();
            bc = cursorBC < bcs.Count ? bcs[cursorBC++].Copy() : null;
            return bc != null ? zReturnCode.FE_OK : zReturnCode.FE_FAIL;
        }

        /// <summary>The definition in the set that nodal constraints go to; one is made when none exists.</summary>
        internal static int For(int setID, string title = null)
        {
            var def = FemapSession.Model.All<BCDefinition>(zDataType.FT_BC_DEFINITION).FirstOrDefault(d => d.setID == setID && (title == null || d.title == title));
            if (def != null) return def.ID;
            def = new BCDefinition { setID = setID, title = title ?? "Constraint" };
            def.Put(def.NextEmptyID());
            return def.ID;
        }
    }

    public class BCNode : FemapBC
    {
        public int ID { get; set; }
        internal override zDataType DataType => zDataType.FT_BCO;

        /// <summary>Constrains the given nodes, six dof flags a node.</summary>
        public zReturnCode AddArray(int count, bool overwrite, object ids, object dof)
        {
            var model = FemapSession.Model;
            if (BCDefinitionID == 0) BCDefinitionID = BCDefinition.For(setID);
            var nodes = Arr<int>(ids, count);
            var flags = Arr<int>(dof, count * 6);
            for (var i = 0; i < count; i++)
            {
                if (overwrite) model.BCs.RemoveAll(b => b is BCNode n && n.setID == setID && n.ID == nodes[i]);
                model.BCs.Add(new BCNode { setID = setID, BCDefinitionID = BCDefinitionID, ID = nodes[i], vdof = flags.Skip(i * 6).Take(6).ToArray() });
            }
            return zReturnCode.FE_OK;
        }
    }

    public class BCGeom : FemapBC
    {
        public int ID { get; set; }
        public int geomID { get; set; }
        public zDataType geomTYPE { get; set; }
        internal override zDataType DataType => zDataType.FT_BCO_GEOM;
    }
}
