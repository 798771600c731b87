/*
 * Holds a list of selection conditions and an optional limiting selection, and builds a six-column
 * report table of the elements in them. Each row gives a selection's title, its limited and total
 * element counts, its centre of gravity and its mass. A closing overall row covers the union of
 * all selections, but only when there are more than one. The FEM application computes mass and
 * centre of gravity from element ids, and the values are formatted through CategorySettings.
 * Clone, Edit and Save copy or write the selection list.
 */
using Common;
using Entity.Settings;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FEM;
using DALTEDOR.Model.Selection;
using DALTEDOR.Model.SelectionListCondition;
using SharedResources.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DALTEDOR.Model
{
    public class MassAndCogTable : EntityIdTitle, ISave
    {
        private List<ISelectionListCondition> _selections = new List<ISelectionListCondition>();

        public List<ISelectionListCondition> Selections {
            get => _selections;
            set => _selections = value;
        }

        public ISelectionRule LimitingSelection { get; set; }

        public override EntityType EntityType => EntityType.MassAndCog;

        public MassAndCogTable(int id, string title, string description = "") : base(id, title, description) { }

        /// <summary>
        /// On failure, returns null and sets errMessage to a resource text; errMessage is untouched
        /// on success.
        /// </summary>
        public CustomDataTable GetTable(ref string errMessage)
        {
            // This check also guarantees that Selections[0] below exists.
            if (_selections.Count == 0)
            {
                errMessage = Resources.Check_SelectionsAreNotDefined;
                return null;
            }

            // With no limiting selection the null check passes, and every row is then computed
            // from the whole of its selection.
            if (LimitingSelection?.Items().Length == 0)
            {
                errMessage = Resources.LimitingSelectionContains0Entities;
                return null;
            }

            var tab = new CustomDataTable(6) { ShowRowHeader = false };
            tab.ColumnsHeaders[0].Value = Resources.Report_Selection;
            tab.ColumnsHeaders[0].Width = 20;
            tab.ColumnsHeaders[0].Type = ResultColumnType.Text;
            tab.ColumnsHeaders[0].Align = ValueAlign.Left;
            tab.ColumnsHeaders[1].Value = Resources.Report_ElementCount;
            tab.ColumnsHeaders[1].Width = 10;
            tab.ColumnsHeaders[1].Type = ResultColumnType.IntegerNumber;
            tab.ColumnsHeaders[2].Value = Resources.Report_COGX;
            tab.ColumnsHeaders[2].Width = 10;
            tab.ColumnsHeaders[2].Type = ResultColumnType.RealNumber;
            tab.ColumnsHeaders[3].Value = Resources.Report_COGY;
            tab.ColumnsHeaders[3].Width = 10;
            tab.ColumnsHeaders[3].Type = ResultColumnType.RealNumber;
            tab.ColumnsHeaders[4].Value = Resources.Report_COGZ;
            tab.ColumnsHeaders[4].Width = 10;
            tab.ColumnsHeaders[4].Type = ResultColumnType.RealNumber;
            tab.ColumnsHeaders[5].Value = Resources.Report_Mass;
            tab.ColumnsHeaders[5].Width = 10;
            tab.ColumnsHeaders[5].Type = ResultColumnType.RealNumber;

            // Both converters use ResultGroup.None: the first formats a value as text, the second
            // gives the numeric display value for the same cell.
            Func<double, string> convertDouble = (d) => { return CategorySettings.GetNum(d, ResultGroup.None); };
            Func<double, double> convertDouble2 = (s) => CategorySettings.GetDisplayNum(s, ResultGroup.None);

            var structuralModel = Selections[0].StructuralModel;
            var overallSelection = new SelectionRule(structuralModel, MeshType.Element);
            // Stays null when there is no limiting selection, which makes the ?? fallbacks below
            // use the full selection set.
            var limitNodes = LimitingSelection?.Items();
            var sels = Selections.GetSelections(MeshType.Element).ToList();
            for (var i = 0; i < sels.Count; i++)
            {
                // A hash set drops duplicate ids and makes the membership test in the filter below
                // fast.
                var set = new HashSet<int>(sels[i].Items());
                // Keeps limiting items that belong to this selection, in the limiting selection's
                // order; for example, a 5-element selection with 3 of them in the limiting
                // selection gives 3 ids, shown as "3/5".
                var limitedSet = limitNodes?.Where(set.Contains).ToArray() ?? set.ToArray();
                var massCog = Context.Get().FemApplication().CalculateMassAndCog(limitedSet);
                tab.AddRow();
                var newSel = new SelectionRule(structuralModel, MeshType.Element);
                // The header cell carries a new element selection built from this selection's
                // elements.
                newSel.AddCondition(new ConditionObject(structuralModel.Model, ConditionOperation.Add, sels[i].Items(MeshType.Element), ConditionObjectType.Elements), true);
                tab.Rows[i].HeaderCell.Value = newSel;
                tab.SetCellValue(i, 0, sels[i].Title);
                tab.SetCellValue(i, 1, limitedSet.Length + "/" + set.Count);
                tab.SetCellValue(i, 2, massCog.Cog.X, convertDouble, convertDouble2);
                tab.SetCellValue(i, 3, massCog.Cog.Y, convertDouble, convertDouble2);
                tab.SetCellValue(i, 4, massCog.Cog.Z, convertDouble, convertDouble2);
                tab.SetCellValue(i, 5, massCog.TotalMass, convertDouble, convertDouble2);
                // Collecting every selection's conditions into one rule lets the overall row be
                // computed from their union.
                foreach (var condition in sels[i].Conditions)
                    overallSelection.AddCondition(condition, true);
            }

            if (sels.Count > 1)
            {
                // Elements shared by several selections are counted once here, so the overall
                // count can be lower than the sum of the rows.
                var set = new HashSet<int>(overallSelection.Items());
                var limitedSet = limitNodes?.Where(set.Contains).ToArray() ?? set.ToArray();
                var massCog = Context.Get().FemApplication().CalculateMassAndCog(limitedSet);
                var i = tab.AddRow();
                tab.SetCellValue(i, 0, Resources.Classification_Overall);
                tab.SetCellValue(i, 1, limitedSet.Length + "/" + set.Count);
                tab.SetCellValue(i, 2, massCog.Cog.X, convertDouble, convertDouble2);
                tab.SetCellValue(i, 3, massCog.Cog.Y, convertDouble, convertDouble2);
                tab.SetCellValue(i, 4, massCog.Cog.Z, convertDouble, convertDouble2);
                tab.SetCellValue(i, 5, massCog.TotalMass, convertDouble, convertDouble2);
            }
            
            return tab;
        }

        public override IEntityId Clone()
        {
            // The new list holds the same condition objects as this one, while the limiting
            // selection is cloned.
            var entity = new MassAndCogTable(Id, Title, Description) { _selections = new List<ISelectionListCondition>() };
            entity._selections.AddRange(Selections);
            entity.LimitingSelection = LimitingSelection?.Clone();
            return entity;
        }

        public bool Save(BinaryWriter binaryWriter)
        {
            // Only the selection conditions are written.
            binaryWriter.WriteConditions(_selections);
            return true;
        }

        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);
            if (!(newEntity is MassAndCogTable table)) return;
            // The existing list is cleared and refilled in place, so other holders of this list
            // see the new contents; the limiting selection is taken by reference, not cloned.
            Selections.Clear();
            Selections.AddRange(table.Selections);
            LimitingSelection = table.LimitingSelection;
        }

        public bool LoadData(BinaryReader binaryReader)
        {
            // Always throws; data for this type is not read through this method.
            throw new System.InvalidOperationException("Please use restore from DALTEDORFile25");
        }
    }
}
