/*
 * Holds a three-component nodal vector on a node selection, tagged as a force, moment,
 * displacement or rotation, and writes it as a load into the finite-element application the
 * context reports (Femap or NX). A load is built with one of the constructors, sent out by
 * CreateLoad, and can later be resent with a new selection and vector through UpdateLoad. Clone
 * and Edit copy the vector by value, so copies never share the Force array. Save and LoadData use
 * a fixed binary order: vector, type, then selection.
 */
using Common;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FEM;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.Selection;
using System;
using System.Globalization;
using System.IO;


using ModelInterface;
using ModelInterface.Unit_System;

namespace DALTEDOR.Model.FemLoads
{
    public class NodalForceLoad : ComplexFemLoad
    {
        /// <summary>
        /// The x, y and z components, in that order, as GetDescriptionTable labels them; what they
        /// mean depends on ForceType.
        /// </summary>
        public double[] Force = new double[3];
        public NodalForceType ForceType;

        public override string EntityTypeDescription => SharedResources.Properties.Resources.FemLoad_NodalForce;

        public override EntityType EntityType => EntityType.NodalForce;

        public override DaltedorFemLoadType Type => DaltedorFemLoadType.NodeForce;


        /// <summary>
        /// Builds an empty load with a fresh node selection. An empty title becomes the nodal-force
        /// resource name plus the load count plus one, so with 4 existing loads it ends in " 5".
        /// </summary>
        public NodalForceLoad(IModel model, IRecognitionTools recognitionTools, int id, string title,
                              string description = "") : base(model, id, title, description)
        {
            Selection = new SelectionRule(model, recognitionTools, MeshType.Node);

            if (Title.Length == 0)
            {
                Title = SharedResources.Properties.Resources.FemLoad_NodalForce + " " + (model.FemapLoads.Count + 1);
            }
        }

        /// <summary>
        /// Only the first three entries of force are read, so a shorter array throws.
        /// SetDefaultTitle takes forceType as a parameter because ForceType is not assigned until
        /// the end.
        /// </summary>
        public NodalForceLoad(IModel model, int id, ISelectionRule nodes, double[] force, NodalForceType forceType,
                              string title, string description = "") : base(model, id, title, description)
        {
            SetDefaultTitle(model, forceType);

            Selection = nodes.Clone();
            Force[0] = force[0];
            Force[1] = force[1];
            Force[2] = force[2];
            ForceType = forceType;
        }

        public override IEntityId Clone()
        {
            // The constructor makes a new selection, and the initializer then replaces it with a
            // clone of this load's selection.
            var nodeForce = new NodalForceLoad(Model, Selection.RecognitionTools, Id, Title, (string)Description) { Selection = (SelectionRule)Selection.Clone() };
            // Copies the values into the clone's own array rather than sharing the reference.
            Force.CopyTo(nodeForce.Force, 0);
            nodeForce.ForceType = ForceType;

            return nodeForce;
        }

        public override void Edit(IEntityId newEntity)
        {
            // Common fields are updated first; if newEntity is not a NodalForceLoad, the
            // selection, vector and type stay unchanged.
            base.Edit(newEntity);

            var nodeForce = newEntity as NodalForceLoad;
            if (nodeForce == null)
                return;

            Selection     = nodeForce.Selection.Clone();
            nodeForce.Force.CopyTo(Force, 0);
            ForceType = nodeForce.ForceType;
        }

        /// <summary>
        /// Applies only when Title is empty, with a prefix that depends on the type. A type outside
        /// the four cases leaves the title empty.
        /// </summary>
        private void SetDefaultTitle(IModel model, NodalForceType forceType)
        {
            if (Title.Length == 0)
            {
                switch (forceType)
                {
                    case NodalForceType.Displacement:
                        Title = SharedResources.Properties.Resources.Displacement + " " + (model.FemapLoads.Count + 1);
                        break;

                    case NodalForceType.Force:
                        Title = SharedResources.Properties.Resources.Force + " " + (model.FemapLoads.Count + 1);
                        break;

                    case NodalForceType.Moment:
                        Title = SharedResources.Properties.Resources.Moment + " " + (model.FemapLoads.Count + 1);
                        break;

                    case NodalForceType.Rotation:
                        Title = SharedResources.Properties.Resources.Rotation + " " + (model.FemapLoads.Count + 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Any application type other than Femap or NX returns false and writes nothing.
        /// </summary>
        public override bool CreateLoad(bool bringToTop = true)
        {
            switch (Context.Get().AppType)
            {
                case AppName.Femap:
                    return CreateLoadFemap(bringToTop);
                case AppName.Nx:
                    return CreateLoadSimcenter(bringToTop);
            }

            return false;
        }

        private bool CreateLoadFemap(bool bringToTop = true)
        {
            try
            {
                // Node IDs are resolved from the selection before the application is contacted, so
                // a selection error goes to the catch block.
                int[] nodes = Selection.GetEntitiesIDs(MeshType.Node);

                var femap = Context.Get().FemApp<FemapAPI.FemapApplication>();

                // Delete referenced load if exists:
                if (Id > 0)
                    femap.DeleteFemLoad(Id);

                // Id is replaced by the ID Femap returns, so later deletes and updates target this
                // load set. A nonpositive Id skips the delete above, because nothing has been
                // created yet.
                Id = femap.PutNodalLoadSet(Id, Title, nodes, Force, (FEMInterface.Enums.ForceType)ForceType);

                // Runs only after the load set has been written; an exception here also ends in
                // the catch, even though Id has already changed.
                base.CreateLoad(true);
            }
            catch (Exception)
            {
                // Any exception shows a generic creation error and returns false, without
                // rethrowing.
                SharedResources.Message.Msg.Errors(string.Format(SharedResources.Properties.Resources.CreateObjectFailed, SharedResources.Properties.Resources.FemLoad), false);
                return false;
            }

            return true;
        }

        private bool CreateLoadSimcenter(bool bringToTop = true)
        {
            try
            {
                int[] nodes = Selection.GetEntitiesIDs(MeshType.Node);

                var app = Context.Get().FemApp<NxAPI.NxApplication>();
                // NX uses separate calls for each type. Displacement and rotation share one
                // six-component call, with the unused triple set to zero. Unlike the Femap path,
                // Id is passed in but not updated from the result. A type outside these cases
                // writes nothing but still reaches base.CreateLoad and returns true.
                switch (ForceType)
                {
                    case NodalForceType.Force:
                        app.PutConstantForceLoad(new NxAPI.IdTitle
                            { Id = Id, Title = Title }, Title,
                            Force[0], Force[1], Force[2], nodes);
                        break;

                    case NodalForceType.Moment:
                        app.PutConstantMomentLoad(new NxAPI.IdTitle
                                { Id = Id, Title = Title }, Title, Force[0], Force[1],
                            Force[2], nodes);
                        break;

                    case NodalForceType.Displacement:
                        app.PutDisplacementRotationNodalLoad(new NxAPI.IdTitle
                            { Id = Id, Title = Title }, Title, Force[0], Force[1], Force[2], 0.0, 0.0, 0.0, nodes);

                        break;

                    case NodalForceType.Rotation:
                        app.PutDisplacementRotationNodalLoad(new NxAPI.IdTitle
                            { Id = Id, Title = Title }, Title, 0.0, 0.0, 0.0, Force[0], Force[1], Force[2], nodes);
                        break;
                }

                base.CreateLoad(true);
            }
            catch (Exception)
            {
                SharedResources.Message.Msg.Errors(string.Format(SharedResources.Properties.Resources.CreateObjectFailed, SharedResources.Properties.Resources.FemLoad), false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the selection and vector, keeps ForceType, and resends the load. NX is used
        /// when FemApplication() is an NxApplication and Femap otherwise. This method has no
        /// try/catch, so application failures reach the caller.
        /// </summary>
        public void UpdateLoad(ISelectionRule nodes, double[] forces)
        {
            Selection = (SelectionRule)nodes.Clone();
            Force[0] = forces[0];
            Force[1] = forces[1];
            Force[2] = forces[2];

            int[] nds = Selection.GetEntitiesIDs(MeshType.Node);

            var nx = Context.Get().FemApplication() as NxAPI.NxApplication;
            if (nx != null)
            {
                switch (ForceType)
                {
                    case NodalForceType.Force:
                        nx.PutConstantForceLoad(new NxAPI.IdTitle
                            { Id = Id, Title = Title }, Title,
                            Force[0], Force[1], Force[2], nds);
                        break;

                    case NodalForceType.Moment:
                        nx.PutConstantMomentLoad(new NxAPI.IdTitle
                                { Id = Id, Title = Title }, Title, Force[0], Force[1],
                            Force[2], nds);
                        break;

                    case NodalForceType.Displacement:
                        nx.PutDisplacementRotationNodalLoad(new NxAPI.IdTitle
                            { Id = Id, Title = Title }, Title, Force[0], Force[1], Force[2], 0.0, 0.0, 0.0, nds);

                        break;

                    case NodalForceType.Rotation:
                        nx.PutDisplacementRotationNodalLoad(new NxAPI.IdTitle
                            { Id = Id, Title = Title }, Title, 0.0, 0.0, 0.0, Force[0], Force[1], Force[2], nds);
                        break;
                }
            }
            else
            {
                var femap = Context.Get().FemApp<FemapAPI.FemapApplication>();

                // Femap has the old set removed and rewritten under the same Id, and the ID it
                // returns is not stored.
                femap.DeleteFemLoad(Id);
                femap.PutNodalLoadSet(Id, Title, nds, Force, (FEMInterface.Enums.ForceType)ForceType);
            }
        }

        /// <summary>
        /// Builds a two-column label/value table with six rows: the load type, ForceType's name,
        /// the selection count and the three components. Cells go into columns 0 and 1, so
        /// InfoTitles is expected to hold at least two titles. Any exception makes the method
        /// return null.
        /// </summary>
        public override CustomDataTable GetDescriptionTable(IUnitConverterSystem unitConverterSystem = null)
        {
            try
            {
                var table = new CustomDataTable(InfoTitles.Length) { ShowRowHeader = false };
                for (int i = 0; i < table.ColumnCount; i++)
                {
                    table.ColumnsHeaders[i].Value = InfoTitles[i];
                }

                var letter = GetLetter();
                var units = GetUnits();

                // The component labels join GetLetter and GetUnits; for a force this gives rows
                // such as "Fx" followed by the unit description.
                string[] rowHeaders = {
                    SharedResources.Properties.Resources.FemLoadType,
                    SharedResources.Properties.Resources.Report_Type,
                    SharedResources.Properties.Resources.Report_Selection,
                    $@"{letter}x {units}",
                    $@"{letter}y {units}",
                    $@"{letter}z {units}"
                };

                string[] values =
                {
                    EntityTypeDescription,
                    ForceType.ToString(),
                    Selection.CountDescription,
                    Convert.ToString(Force[0], CultureInfo.InvariantCulture),
                    Force[1].ToString(CultureInfo.InvariantCulture),
                    Force[2].ToString(CultureInfo.InvariantCulture)
                };

                for (int i = 0; i < rowHeaders.Length; i++)
                {
                    table.AddRow();
                    table.SetCellValue(table.Rows.Count - 1, 0, rowHeaders[i]);
                    table.SetCellValue(table.Rows.Count - 1, 1, values[i]);
                }

                // Only the last row gets this bottom border, which marks the end of the block.
                table.Rows[table.Rows.Count - 1][0].BorderBottom = 8;
                table.Rows[table.Rows.Count - 1][1].BorderBottom = 8;

                return table;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A type outside the four cases yields a blank letter, so the labels start with a space.
        /// </summary>
        private char GetLetter()
        {
            char letter = ' ';
            switch (ForceType)
            {
                case NodalForceType.Force:
                    letter = 'F';
                    break;
                case NodalForceType.Moment:
                    letter = 'M';
                    break;
                case NodalForceType.Displacement:
                    letter = 'D';
                    break;
                case NodalForceType.Rotation:
                    letter = 'R';
                    break;
            }

            return letter;
        }

        /// <summary>
        /// The unit text is null when no unit system is set, because of the null-conditional call.
        /// Rotation always uses fixed degree text, and an unlisted type returns an empty string.
        /// </summary>
        private string GetUnits()
        {
            switch (ForceType)
            {
                case NodalForceType.Force:
                    return Model.ProjectSettings.UnitSystem?.GetUnitsDescription(ResultGroup.Forces, false);
                case NodalForceType.Moment:
                    return Model.ProjectSettings.UnitSystem?.GetUnitsDescription(ResultGroup.Moments, false);
                case NodalForceType.Displacement:
                    return Model.ProjectSettings.UnitSystem?.GetUnitsDescription(ResultGroup.Displacements, false);
                case NodalForceType.Rotation:
                    return "[Degrees]";
            }

            return "";
        }

        /// <summary>
        /// Reads in the exact order Save writes: three doubles, an Int32 type, then the selection.
        /// The selection is cleared first so that nodes from before the load do not mix with the
        /// stored ones. A truncated stream throws instead of returning false.
        /// </summary>
        public override bool LoadData(BinaryReader bReader, IModel model)
        {
            Selection.Clear();

            Force[0] = bReader.ReadDouble();
            Force[1] = bReader.ReadDouble();
            Force[2] = bReader.ReadDouble();
            // The stored integer is cast without a range check, so an unknown value becomes a
            // ForceType outside the named cases.
            ForceType = (NodalForceType)bReader.ReadInt32();

            Selection.LoadData(bReader, model);

            return true;
        }

        /// <summary>
        /// Writes the three components, the type as an Int32 and then the selection. Changing this
        /// order breaks LoadData for files already saved.
        /// </summary>
        public override bool Save(BinaryWriter binaryWriter)
        {
            for (int i = 0; i <= 2; i++)
            {
                binaryWriter.Write(Force[i]);
            }

            binaryWriter.Write((int)ForceType);

            Selection.Save(binaryWriter);

            return true;
        }
    }
}
