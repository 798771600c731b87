/*
 * Selects the entities that belong to a set of named groups, each held as an id and title pair.
 * Each group is asked from the FEM application for its entities of the requested mesh type, and
 * the results are merged without duplicates. Descriptions give the single group's title or the
 * group count with the application's group wording. Groups are matched by title when the
 * application type is Nx and by id otherwise, both in Equals and in GetCheckedItems. The groups
 * are stored after the base data as a count followed by id and title pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;
using SharedResources.Properties;
using Context = DALTEDOR.FEM.Context;
using IModel = ModelInterface.IModel;

namespace DALTEDOR.Model.Selection
{
    public class ConditionGroup : ConditionBase
    {
        /// <summary>
        /// Replaced only by the constructor, Edit and LoadData; the first two clone each entry.
        /// </summary>
        public IEntityIdTitle[] Groups { get; private set; }

        public override bool IdBased { get { return true; } }

        public override bool Editable { get { return true; } }

        public override ModelInterface.Selection.ConditionType Type { get { return ModelInterface.Selection.ConditionType.GroupsNew; } }

        public ConditionGroup(IModel model) : base(model) { }

        public ConditionGroup(IModel model, ModelInterface.Selection.ConditionOperation operation, IEntityIdTitle[] groups) : base(model)
        {
            SetOperation(operation);
            // The copy keeps the same length and positions; null entries are left null rather than
            // removed.
            Groups = new IEntityIdTitle[groups.Length];
            for (int i = 0; i < groups.Length; ++i)
            {
                if (groups[i] == null)
                    continue;
                Groups[i] = groups[i].Clone() as IEntityIdTitle;
            }
        }

        private void SetOperation(ModelInterface.Selection.ConditionOperation operation)
        {
            Operation = operation;
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            if (Groups.Length == 1)
            {
                if (skipFirstSign)
                    return GetSingleItemDescription();
                else
                    return OperationToString + GetSingleItemDescription();
            }
            else
            {
                // Several groups give their count and the group wording, e.g. 3 groups give "3 "
                // plus the title, prefixed by the operation text unless skipFirstSign is set.
                return skipFirstSign ? Groups.Length + " " + Context.Get().GetGroupsTitle() : OperationToString + Groups.Length + " " + Context.Get().GetGroupsTitle();
            }
        }

        /// <summary>
        /// Produces the same text as GetDescription for both the single and the multiple case.
        /// </summary>
        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            if (Groups.Length == 1)
            {
                if (skipFirstSign)
                    return GetSingleItemDescription();
                else
                    return OperationToString + GetSingleItemDescription();
            }
            else
            {
                if (skipFirstSign)
                    return Groups.Length + " " + Context.Get().GetGroupsTitle();
                else
                    return OperationToString + Groups.Length + " " + Context.Get().GetGroupsTitle();
            }
        }

        private string GetSingleItemDescription()
        {
            try
            {
                // Looks the first group up in the FEM application; if it is not found,
                // ObjectNotFound is formatted with the singular group title. Any exception yields
                // an empty string, so building a description never throws from here.
                var group = Context.Get().FemApplication().GetGroup(Groups[0]);
                return group == null ? String.Format(Resources.ObjectNotFound, Context.Get().GetSingleGroupTitle()) : Context.Get().GetSingleGroupTitle() + " '" + group.IdTitle + "'";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            return false;
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector, IRecognitionTools recognitionTools)
        {
            List<int> list = new List<int>();
            foreach (var group in Groups)
            {
                // Fetches entity ids for one group at a time in the requested mesh type; empty
                // results add nothing.
                var addlist = Context.Get().FemApplication().GetEntitiesFromGroup(group, meshType);
                if (addlist.Length > 0)
                {
                    list.AddRange(addlist);
                }
            }
            // Removes ids that belong to more than one group; groups holding [1,2] and [2,3] give
            // [1,2,3].
            return list.Distinct().ToArray();
        }

        public override object Clone()
        {
            // Goes through the constructor, so every group entry is cloned rather than shared.
            var cond = new ConditionGroup(Model, Operation, Groups);
            return cond;
        }

        public override void Edit(ModelInterface.ICondition condition)
        {
            ConditionGroup cond = (ConditionGroup)condition;
            Operation = cond.Operation;
            Groups = new IEntityIdTitle[cond.Groups.Length];
            for (int i = 0; i < cond.Groups.Length; ++i)
            {
                if (cond.Groups[i] == null)
                    continue;
                Groups[i] = cond.Groups[i].Clone() as IEntityIdTitle;
            }
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // Reads mirror Save: an Int32 count, then for each group an Int32 id and a
            // length-prefixed string title. The third EntityIdTitle argument is set to an empty
            // string.
            int groupNumber = binaryReader.ReadInt32();
            Groups = new IEntityIdTitle[groupNumber];
            for (int i = 0; i < groupNumber; ++i)
            {
                int id = binaryReader.ReadInt32();
                string title = binaryReader.ReadString();
                Groups[i] = new EntityIdTitle(id, title, "");
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write(Groups.Length);
            foreach (var group in Groups)
            {
                binaryWriter.Write(group.Id);
                binaryWriter.Write(group.Title);
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            // The base comparison must pass before the cast and the group comparison run.
            if (!base.Equals(obj)) return false;
            ConditionGroup cond = (ConditionGroup)obj;
            if (Groups.Length != cond?.Groups.Length) return false;
            // Counts distinct titles (Nx) or ids (other applications) of this condition that are
            // missing from the other's; for equal lengths, [A,B] against [B,A] gives 0 and counts
            // as equal.
            var difGroups = Context.Get().AppType == AppName.Nx
                          ? Groups.Select(g => g.Title).Except(cond.Groups.Select(g => g.Title)).ToArray().Length
                          : Groups.Select(g => g.Id).Except(cond.Groups.Select(g => g.Id)).ToArray().Length;
            return difGroups == 0;
        }

        /// <summary>
        /// Groups are resolved through the FEM application on each Entities call, so nothing is
        /// refreshed here.
        /// </summary>
        public override void Update()
        {
        }

        public bool[] GetCheckedItems(List<IEntityIdTitle> groups)
        {
            // Returns one flag per entry of the given list, set where the entry matches any stored
            // group under IsSameGroup; list [G1,G2,G3] with stored [G2] gives [false,true,false].
            // Positions come from groups.IndexOf.
            var result = new bool[groups.Count];
            var selectedGroups =
                groups.Where(g => Groups.Any(IsSameGroup(g)))
                    .Select(group => groups.IndexOf(group))
                    .Where(index => index > -1);
            foreach (var pickedGroupIndex in selectedGroups)
                result[pickedGroupIndex] = true;
            return result;
        }

        private static Func<IEntityIdTitle, bool> IsSameGroup(IEntityIdTitle g)
        {
            // The application type is read each time a predicate is built, so matching follows the
            // current context.
            if (Context.Get().AppType == AppName.Nx)
                return i => i.Title == g.Title;
            return i => i.Id == g.Id;
        }
    }
}
