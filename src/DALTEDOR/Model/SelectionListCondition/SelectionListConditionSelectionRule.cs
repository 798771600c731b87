/*
 * Wraps one selection rule as a selection list condition. GetSelections expands the rule into its
 * list form for the requested mesh type. Copies go through Clone and Edit, which clone the stored
 * rule so each condition owns its own. The stream holds a presence flag and then, when the flag is
 * set, the rule's own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ModelInterface;
using ModelInterface.Model;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Selection;
using SharedResources;

namespace DALTEDOR.Model.SelectionListCondition
{
	public class SelectionListConditionSelectionRule : SelectionListCondition
	{
		public override ModelInterface.SelectionListCondition.SelectionListConditionType Type => ModelInterface.SelectionListCondition.SelectionListConditionType.SelectionRule;
		public ISelectionRule Selection { get; set; } 

		/// <summary>
		/// Shows the wrapped rule's title, or an empty string when there is no rule.
		/// </summary>
		public override string Title => Selection?.Title ?? "";

		public SelectionListConditionSelectionRule(IStructuralModel structuralModel, ISelectionRule selection) : base(structuralModel)
		{
			if(selection == null) throw new ArgumentNullException("selection", "selection cannot be null");
			// Keeps a clone, so later changes to the caller's rule do not reach this condition.
			Selection = selection.Clone();
		}

		/// <summary>
		/// Chains to the mesh type constructor, then sets Selection again to a new Element rule
		/// with everything added.
		/// </summary>
		public SelectionListConditionSelectionRule(IStructuralModel structuralModel) : this(structuralModel, MeshType.Element)
		{
			Selection = new SelectionRule(structuralModel, MeshType.Element);
			Selection.AddAll();
		}

		public SelectionListConditionSelectionRule(IStructuralModel structuralModel, MeshType meshType) : base(structuralModel)
		{
			Selection = new SelectionRule(structuralModel, meshType);
			Selection.AddAll();
		}

		public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
		{
			if (Selection == null) return new List<ISelectionRule>();
			// Sets the stored rule's mesh type before expanding it, so the rule keeps the last
			// mesh type that was requested.
			Selection.Type = meshType;
			return Selection.GetList();
		}

		public override void Edit(ISelectionListCondition conditionSource)
		{
			base.Edit(conditionSource);
			// Only a source of this same class has a rule to copy; for any other type only the
			// base part of Edit is applied.
			if(conditionSource is not SelectionListConditionSelectionRule source) return;
			Selection = source.Selection?.Clone();
		}

		public override ISelectionListCondition Clone()
		{
			// The new instance starts with an all-items rule, and Edit then replaces it with a
			// clone of this rule.
			SelectionListConditionSelectionRule newClone = new SelectionListConditionSelectionRule(StructuralModel);
			newClone.Edit(this);
			return newClone;

		}

		public override bool Save(BinaryWriter binaryWriter)
		{
			var hasSelection = Selection != null;
			// The flag tells LoadData whether rule data follows, so a missing rule can be written
			// without writing any rule data.
			binaryWriter.Write(hasSelection);
			if (hasSelection)
			{
				Selection.Save(binaryWriter);
			}
			return true;
		}

		public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
		{
			if(!base.LoadData(binaryReader, structuralModel)) return false;
			// A new Element rule is always created, so after loading Selection is never null, even
			// when the flag is false.
			Selection = new SelectionRule(structuralModel, MeshType.Element);
			var hasSelection = binaryReader.ReadBoolean();
			if (hasSelection)
			{
				Selection.LoadData(binaryReader, structuralModel.Model);
			}
			return true;
		}
	}
}
