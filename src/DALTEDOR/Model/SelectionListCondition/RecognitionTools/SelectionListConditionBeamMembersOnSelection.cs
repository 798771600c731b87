/*
 * Turns the entities of a recognition selection into one selection rule for each beam member or
 * sub-member found among them. BeamMembersType picks the finder: BeamMembers uses the general
 * finder, and each SubMembersLength value uses the matching per-length finder. The same value is
 * also mapped to the BeamMemberLengthType carried by sub-member conditions. Title, Edit, Clone,
 * Save and LoadData each add BeamMembersType on top of the base class's handling of the selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.SelectionListCondition;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Model;
using ModelInterface.Selection;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.Selection;

namespace DALTEDOR.Model.SelectionListCondition.RecognitionTools
{
    public class SelectionListConditionBeamMembersOnSelection: SelectionListConditionRecognitionToolsOnSelection<IRecognitionSelection>
    {
        /// <summary>
        /// Saved after the base data and read back in the same place, so its position in the stream
        /// must stay in step in Save and LoadData.
        /// </summary>
        public BeamMembersType BeamMembersType { get; set; }
        public override SelectionListConditionType Type => SelectionListConditionType.BeamMembersOnSelection;

        public SelectionListConditionBeamMembersOnSelection(IStructuralModel structuralModel, BeamMembersType beamMembersType) : base(structuralModel)
        {
            BeamMembersType = beamMembersType;
        }

        public SelectionListConditionBeamMembersOnSelection(IStructuralModel structuralModel, BeamMembersType beamMembersType, IRecognitionSelection recognitionSelection) : base(structuralModel, recognitionSelection)
        {
            BeamMembersType = beamMembersType;
        }

        protected override string GetTitle()
        {
            return EnumExtention.GetDescription(BeamMembersType) + " on " + RecognitionSelection.GetSelectedItemsDesctiption;
        }

        
        /// <summary>
        /// Only the three sub-member values have their own length type; BeamMembers and any other
        /// value fall back to Custom.
        /// </summary>
        private BeamMemberLengthType GetBeamMemberLengthType()
        {
            switch (BeamMembersType)
            {
                case BeamMembersType.SubMembersLengthY: return BeamMemberLengthType.Y;
                case BeamMembersType.SubMembersLengthZ: return BeamMemberLengthType.Z;
                case BeamMembersType.SubMembersLengthTorsional: return BeamMemberLengthType.Torsional;
                default: return  BeamMemberLengthType.Custom; 
            }
        }

        public override IEnumerable<ISelectionRule> GetSelections(MeshType meshType)
        {
            // Runs lazily, only when the result is enumerated; a missing selection gives an empty
            // sequence.
            if(RecognitionSelection == null) yield break;

            // Materialised once, so the finder is queried a single time per enumeration.
            ISubMember[] selectedSubMembers = GetBeamMembersOnSelection().ToArray();
            if(!selectedSubMembers.Any()) yield break;

            BeamMemberLengthType lengthType = GetBeamMemberLengthType();

            foreach (ISubMember member in selectedSubMembers)
            {
                var newSelection = new SelectionRule(StructuralModel, meshType);
                // A member with a nonzero ParentId is selected through a sub-member condition that
                // carries the length type; any other member is selected by its own id as a
                // beam-member object.
                if(member.ParentId != 0)
                {
                    var subMemberCondition = new ConditionSubMembers(StructuralModel.Model,ConditionOperation.Add, new[] { member },
                        lengthType);
                    newSelection.AddCondition(subMemberCondition);
                    yield return newSelection;
                    
                }
                else
                {
                    newSelection = new SelectionRule(StructuralModel, meshType);
                    var beamCondition = new ConditionObject(StructuralModel.Model,
                        ConditionOperation.Add, new[] { member.Id }, ConditionObjectType.BeamMembers);
                    newSelection.AddCondition(beamCondition);
                    yield return newSelection;
                    
                }
            }
        }

        private IEnumerable<ISubMember> GetBeamMembersOnSelection()
        {
            if(RecognitionSelection == null) return new List<ISubMember>();
            var selectedEntitiesIds = RecognitionSelection.GetEntities().ToArray();
            ISubMember[] selectedMembers = null;
            // BeamMembers queries the general finder directly; the other values go through a
            // per-length finder.
            if (BeamMembersType == BeamMembersType.BeamMembers)
            {
                selectedMembers = StructuralModel.RecognitionTools.BeamMemberFinder.GetMembersByElementsIdsAnyInMember(selectedEntitiesIds).ToArray();
            }
            else
            {
                IBeamMemberFinderSingle beamMemberFinder = null;
                switch (BeamMembersType)
                {
                    case (BeamMembersType.SubMembersLengthY): beamMemberFinder = StructuralModel.RecognitionTools.BeamMemberFinder.LengthY; break;
                    case (BeamMembersType.SubMembersLengthZ): beamMemberFinder = StructuralModel.RecognitionTools.BeamMemberFinder.LengthZ; break;
                    case (BeamMembersType.SubMembersLengthTorsional): beamMemberFinder = StructuralModel.RecognitionTools.BeamMemberFinder.LengthTorsional; break;
                }

                // A type with no matching per-length finder yields no members instead of failing.
                if(beamMemberFinder == null) return new List<ISubMember>();
                selectedMembers = beamMemberFinder.GetMembersByElementsIdsAnyInMember(selectedEntitiesIds.ToArray()).ToArray();
                if(selectedMembers.Length == 0)
                {
                    return new List<ISubMember>();
                }
            }
            return selectedMembers;
        }


        public override void Edit(ISelectionListCondition conditionSource)
        {
            base.Edit(conditionSource);
            // The base has already copied the selection; the type is copied only when the source
            // is this same class.
            if (!(conditionSource is SelectionListConditionBeamMembersOnSelection source)) return;
            BeamMembersType = source.BeamMembersType;
        }

        public override ISelectionListCondition Clone()
        {
            // The base constructor clones the selection and throws if it is null, so Clone
            // requires a selection to be set.
            return new SelectionListConditionBeamMembersOnSelection(StructuralModel, BeamMembersType, RecognitionSelection);
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.WriteEnum(BeamMembersType);
            return true;
        }

        public override bool LoadData(BinaryReader binaryReader, IStructuralModel structuralModel)
        {
            base.LoadData(binaryReader, structuralModel);
            BeamMembersType = binaryReader.ReadEnum<BeamMembersType>();
            return true;
        }

    }
}
