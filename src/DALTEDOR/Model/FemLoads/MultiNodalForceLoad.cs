/*
 * Models a load set of per-node force and moment vectors and mirrors it into the pre-processor
 * through the FemapApplication handler. Three parallel lists hold the data: Forces[i] carries a
 * force array and a moment array for NodeIDs[i], and CSystems is passed alongside them. Creating
 * or updating a set first deletes the set under the current Id, then stores the Id the handler
 * returns, so Id follows the live set. Clone and Edit deep-copy the arrays. Save and LoadData
 * share one binary layout, and whether the trailing load-type integer is read depends on the
 * session's file update number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FemapAPI;
using DALTEDOR.FEM;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.Selection;
using SharedResources.Message;
using SharedResources.Properties;
using ModelInterface;
using ModelInterface.Fem_Load;
using ModelInterface.Unit_System;

namespace DALTEDOR.Model.FemLoads
{
    public class MultiNodalForceLoad : ComplexFemLoad
    {
        /// <summary>
        /// Each entry should hold two arrays of at least three values, force first and moment
        /// second. GetDescriptionTable reads indices 0 to 2 of both, and LoadData rebuilds exactly
        /// this shape.
        /// </summary>
        public List<List<double[]>> Forces;
        public List<int> NodeIDs;
        public List<int> CSystems;
        public MultiNodalForceLoadType LoadType;

        /// <summary>
        /// Files with an update number above this value carry the trailing LoadType integer.
        /// </summary>
        private const int OldNumberWriteToFile = 160;

        public override string EntityTypeDescription => Resources.FemLoad_MultiNodalForce;

        public override EntityType EntityType => EntityType.MultiNodalForce;
        public override DaltedorFemLoadType Type => DaltedorFemLoadType.MultiNodalForce;

        /// <summary>
        /// This constructor leaves NodeIDs, Forces and CSystems null, so they must be filled, as
        /// Clone and LoadData do, before anything reads them.
        /// </summary>
        public MultiNodalForceLoad(IModel model, IRecognitionTools recognitionTools, int id, string title, string description = "" )
            : base(model, id, title, description)
        {
            Selection = new SelectionRule(model, recognitionTools, MeshType.Node);
            // The default title numbers the load after the existing ones: with three entries in
            // model.FemapLoads the title ends in 4.
            if (Title.Length == 0)
            {
                Title = Resources.FemLoad_MultiNodalForce + " " + (model.FemapLoads.Count + 1);
            }
        }

        public MultiNodalForceLoad(IModel model, IRecognitionTools recognitionTools, int id, List<int> nodeIDs, List<List<double[]>> forces, List<int> cSystems, string title,
            string description = "", MultiNodalForceLoadType loadType = MultiNodalForceLoadType.ForceAndMoment)
            : base(model, id, title, description)
        {
            Selection = new SelectionRule(model, recognitionTools, MeshType.Node);
            // The lists are stored as given, not copied, so later changes the caller makes to them
            // show up in this load.
            NodeIDs = nodeIDs;
            CSystems = cSystems;

            if (Title.Length == 0)
            {
                Title = Resources.FemLoad_MultiNodalForce;
            }

            Forces = forces;

            LoadType = loadType;
        }

        public override IEntityId Clone()
        {
            // The clone starts from the short constructor and gets fresh lists, and each double[]
            // is copied as well, so editing the clone's values leaves this instance untouched.
            var clone = new MultiNodalForceLoad(Model, Selection.RecognitionTools, Id, Title, Description)
            {
                NodeIDs = new List<int>(),
                Forces = new List<List<double[]>>(),
                CSystems = new List<int>()
            };

            clone.NodeIDs.AddRange(NodeIDs);
            clone.CSystems.AddRange(CSystems);

            foreach (var rwlist in Forces)
            {
                var newlist = new List<double[]>();
                foreach (var dbl in rwlist)
                {
                    var fc = new double[dbl.Length];
                    dbl.CopyTo(fc, 0);
                    newlist.Add(fc);
                }
                clone.Forces.Add(newlist);
            }

            return clone;
        }

        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);

            // When the new entity is of another type, only the base fields are taken over.
            if (!(newEntity is MultiNodalForceLoad multiNodalForceLoad))
                return;

            // The lists are cleared and refilled in place rather than reassigned, so anyone
            // holding a reference to them sees the new contents. The source arrays are copied, so
            // later edits to newEntity do not carry over.
            NodeIDs.Clear();
            NodeIDs.AddRange(multiNodalForceLoad.NodeIDs);

            CSystems.Clear();
            CSystems.AddRange(multiNodalForceLoad.CSystems);

            Forces.Clear();
            foreach (var rwlist in multiNodalForceLoad.Forces)
            {
                var newlist = new List<double[]>();
                foreach (var dbl in rwlist)
                {
                    var fc = new double[dbl.Length];
                    dbl.CopyTo(fc, 0);
                    newlist.Add(fc);
                }
                Forces.Add(newlist);
            }
        }

        public override bool CreateLoad(bool bringToTop = true)
        {
            try
            {
                var handler = Context.Get().FemApp<FemapApplication>();
            
                // A positive Id means a set already exists in the pre-processor. It is removed
                // first so the new set replaces it instead of adding a second one.
                if (Id > 0)
                    handler.DeleteFemLoad(Id);

                // The handler returns the Id under which the set was stored, and later deletes
                // target that Id.
                Id = handler.PutNodalLoadSet(Id, Title, NodeIDs.ToArray(), Forces, CSystems);

                base.CreateLoad(true);
            }
            catch (Exception)
            {
                // A failure in the delete, the put or the base step is reported to the user and
                // gives a false result.
                Msg.Errors("Force can not be created", false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Follows the same delete-then-put sequence as CreateLoad but writes a displacement load.
        /// Failures are only reported, and the caller gets no result.
        /// </summary>
        public void CreateDisplacementLoad()
        {
            try
            {
                var handler = Context.Get().FemApp<FemapApplication>();

                if (Id > 0)
                    handler.DeleteFemLoad(Id);

                Id = handler.PutDisplacementLoad(Id, Title, NodeIDs.ToArray(), Forces, CSystems);

                base.CreateLoad(true);
            }
            catch (Exception)
            {
                Msg.Errors("Displacement can not be created", false);
            }
        }

        /// <summary>
        /// Forces, NodeIDs and CSystems on this object are replaced, and the arguments go to the
        /// pre-processor.
        /// </summary>
        public void UpdateLoad(List<int> nodeIDs, List<List<double[]>> forces, List<int> csystems)
        {
            Forces = forces;
            NodeIDs = nodeIDs;
            CSystems = csystems;
            var handler = Context.Get().FemApp<FemapApplication>();
            
            // Unlike CreateLoad, the delete runs whatever the value of Id, and nothing here
            // catches handler exceptions, so they reach the caller.
            handler.DeleteFemLoad(Id);

            Id = handler.PutNodalLoadSet(Id, Title, nodeIDs.ToArray(), forces, csystems);
        }
        
        /// <summary>
        /// Displacement counterpart of UpdateLoad, with the same replacement of the three lists and
        /// the same unguarded delete-then-put sequence.
        /// </summary>
        public void UpdateDisplacementLoad(List<int> nodeIDs, List<List<double[]>> forces, List<int> csystems)
        {
            Forces = forces;
            NodeIDs = nodeIDs;
            CSystems = csystems;
            var handler = Context.Get().FemApp<FemapApplication>();

            handler.DeleteFemLoad(Id);

            Id = handler.PutDisplacementLoad(Id, Title, nodeIDs.ToArray(), forces, csystems);
        }

        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            try
            {
                string[] header = new[]
                {
                    "Node ID", "Fx", "Fy", "Fz", "Mx", "My", "Mz"
                };
                
                var table = new CustomDataTable(header.Length)
                {
                    ShowRowHeader = false
                };

                for (int i = 0; i < table.ColumnCount; i++)
                {
                    table.ColumnsHeaders[i].Value = header[i];
                }
                // Builds one row per node, reading the first array of Forces[i] as Fx to Fz and
                // the second as Mx to Mz.
                for (int i = 0; i < NodeIDs.Count; i++)
                {
                    var rIndex = table.AddRow();
                    table.SetCellValue(rIndex, 0, NodeIDs[i]);
                    table.SetCellValue(rIndex, 1, Forces[i][0][0]);
                    table.SetCellValue(rIndex, 2, Forces[i][0][1]);
                    table.SetCellValue(rIndex, 3, Forces[i][0][2]);
                    table.SetCellValue(rIndex, 4, Forces[i][1][0]);
                    table.SetCellValue(rIndex, 5, Forces[i][1][1]);
                    table.SetCellValue(rIndex, 6, Forces[i][1][2]);
                }

                // Borders the last row across all columns, which needs at least one row. Any
                // exception while building the table makes the method return null.
                for (int i = 0; i < table.ColumnCount; i++)
                {
                    table.Rows[table.Rows.Count-1][i].BorderBottom = 8;
                }
                return table;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            Forces = new List<List<double[]>>();
            // Each record is six doubles, force components then moment components, matching what
            // Save writes for a two-array entry. A count of zero or below reads no records.
            var num = bReader.ReadInt32();
            for (var i = 0; i <= num - 1; i++)
            {
                var force = new double[3];
                var moment = new double[3];

                force[0] = bReader.ReadDouble();
                force[1] = bReader.ReadDouble();
                force[2] = bReader.ReadDouble();

                moment[0] = bReader.ReadDouble();
                moment[1] = bReader.ReadDouble();
                moment[2] = bReader.ReadDouble();

                Forces.Add(new List<double[]>() { force, moment });
            }

            // Node IDs and coordinate systems follow as separately counted lists, so their lengths
            // are not checked against the force count.
            var num2 = bReader.ReadInt32();
            NodeIDs = new List<int>();
            for (var i = 0; i <= num2 - 1; i++)
            {
                NodeIDs.Add(bReader.ReadInt32());
            }

            var num3 = bReader.ReadInt32();
            CSystems = new List<int>();
            for (var i = 0; i <= num3 - 1; i++)
            {
                CSystems.Add(bReader.ReadInt32());
            }
            
            // Files at or below the old update number end before the load type, so LoadType keeps
            // its current value for them.
            if (ApplicationSession.GetInstance().UpdateNumberInFile > OldNumberWriteToFile)
            {
                LoadType = (MultiNodalForceLoadType)bReader.ReadInt32();
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Forces.Count);
            // Writes the first three values of every array in each entry, so a two-array entry
            // gives the six doubles LoadData expects. An array shorter than three throws.
            foreach (var forceMomentLst in Forces)
            {
                foreach (var forceMoment in forceMomentLst)
                {
                    for (var i = 0; i <= 2; i++)
                    {
                        binaryWriter.Write(forceMoment[i]);
                    }
                }
            }
            binaryWriter.Write(NodeIDs.Count);
            foreach (var item in NodeIDs)
            {
                binaryWriter.Write(item);
            }
            binaryWriter.Write(CSystems.Count);
            foreach (var item in CSystems)
            {
                binaryWriter.Write(item);
            }

            // Always written, so the file is read back correctly only when the session's update
            // number is above OldNumberWriteToFile.
            binaryWriter.Write((int) LoadType);
            return true;
        }
    }
}
