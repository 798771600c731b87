/*
 * Selects the elements or nodes of chosen sub-members of the beam members found by the recognition
 * tools. Each choice is stored as a pair of beam member id and sub-member id. The length type
 * decides which finder result the pairs are matched against: Y, Z or torsional, while Custom
 * matches against an empty list. Entities, AllSelected and the single-item description rebuild the
 * sub-member list through AllGetSubMembers on every call, so pairs that no longer match anything
 * are dropped without notice. Save and LoadData store the type and the pairs in the same order,
 * and Clone and Edit copy each pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharedResources.Properties;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Selection;

namespace DALTEDOR.Model.Selection
{
    public sealed class ConditionSubMembers : ConditionBase
    {
        public BeamMemberLengthType SubMemberLengthType
        {
            get { return _type; }
        }

        /// <summary>
        /// Selection keys. The model-only constructor leaves this unset until Clone, Edit or
        /// LoadData fills it.
        /// </summary>
        private BeamMemberIdSubMemberId[] _objectIds;
        /// <summary>
        /// Chooses the finder result and the condition Type; Custom is the default.
        /// </summary>
        private BeamMemberLengthType _type = BeamMemberLengthType.Custom;

        public ConditionSubMembers(IModel model) : base(model)
        {
        }

        public ConditionSubMembers(IModel model, ConditionOperation conditionOperation,
            BeamMemberIdSubMemberId[] objectIds, BeamMemberLengthType type) : base(model)
        {
            _objectIds = objectIds;
            _type = type;
            Operation = conditionOperation;
        }

        /// <summary>
        /// Each sub-member's ParentId becomes BeamMemberId and its Id becomes SubMemberId.
        /// </summary>
        public ConditionSubMembers(IModel model, ConditionOperation conditionOperation,
            ISubMember[] subMembers, BeamMemberLengthType type) : this(model, conditionOperation,
            subMembers.Select(sm => new BeamMemberIdSubMemberId
                {BeamMemberId = sm.ParentId, SubMemberId = sm.Id}).ToArray(), type)
        {
        }

        /// <summary>
        /// Compares counts only. For Custom, where no sub-members are available, the result is true
        /// only when no pairs are stored.
        /// </summary>
        public override bool AllSelected(MeshType meshType, IRecognitionTools recognitionTools)
        {
            var members = AllGetSubMembers(recognitionTools);
            return _objectIds.Length == members.Count();
        }

        public IEnumerable<ModelInterface.Beam_Member_Finders.ISubMember> AllGetSubMembers(
            IRecognitionTools recognitionTools)
        {
            // Any value outside the four cases throws ArgumentOutOfRangeException, for example an
            // int read by LoadData that matches no named value.
            switch (_type)
            {
                case BeamMemberLengthType.Y:
                    return recognitionTools.BeamMemberFinder.LengthY.BeamMembers.SelectMany(m => m.SubMembers);
                case BeamMemberLengthType.Z:
                    return recognitionTools.BeamMemberFinder.LengthZ.BeamMembers.SelectMany(m => m.SubMembers);
                case BeamMemberLengthType.Custom:
                    return new List<ModelInterface.Beam_Member_Finders.ISubMember>();
                case BeamMemberLengthType.Torsional:
                    return recognitionTools.BeamMemberFinder.LengthTorsional.BeamMembers.SelectMany(m => m.SubMembers);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public IEnumerable<ModelInterface.Beam_Member_Finders.ISubMember> GetSubMembers(
            IRecognitionTools recognitionTools)
        {
            // A sub-member is kept when some stored pair matches both its parent id and its own
            // id. Results follow the finder's order, not the stored order.
            return AllGetSubMembers(recognitionTools).Where(s =>
                _objectIds.Any(i => i.BeamMemberId == s.ParentId && i.SubMemberId == s.Id));
        }

        public override int[] Entities(MeshType meshType, EntityIndexSelector entitySelector,
            IRecognitionTools recognitionTools)
        {
            // Node ids are made distinct only within each sub-member, so a node shared by two
            // selected sub-members appears twice. Element ids are passed through unchanged.
            return GetSubMembers(recognitionTools).SelectMany(sm =>
                meshType != MeshType.Element
                    ? Model.GetNodesByElements(sm.ElementsIds).Distinct()
                    : (IEnumerable<int>)sm.ElementsIds).ToArray();
        }

        public override string GetDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            // One pair gives that sub-member's title, or an empty string if it is not found. Any
            // other count gives the count and the type text.
            if (_objectIds.Length == 1)
            {
                return skipFirstSign ? GetSingleItemDescription(recognitionTools) : OperationToString + GetSingleItemDescription(recognitionTools);
            }
            if (skipFirstSign)
            {
                return _objectIds.Length.ToString() + " " + GetObjectTypeDescription();
            }
            return OperationToString + _objectIds.Length.ToString() + " " + GetObjectTypeDescription();
        }

        private string GetObjectTypeDescription()
        {
            // The type part is the enum name, such as Y or Torsional.
            return $"{Resources.SubMember} {Resources.Report_Length} {_type}";
        }

        public override string GetItemDescription(bool skipFirstSign, IRecognitionTools recognitionTools)
        {
            return GetDescription(skipFirstSign, recognitionTools);
        }

        public override void Edit(ICondition condition)
        {
            var conditionSubMember = (ConditionSubMembers) condition;
            Operation = conditionSubMember.Operation;
            // Throws InvalidCastException for any other condition type. Each pair is copied with
            // CloneKey, so later changes to one condition's keys do not reach the other.
            _objectIds = new BeamMemberIdSubMemberId[conditionSubMember._objectIds.Length];
            for (int i = 0; i < conditionSubMember._objectIds.Length; i++)
            {
                _objectIds[i] = conditionSubMember._objectIds[i].CloneKey();
            }
            _type = conditionSubMember._type;
        }

        public override object Clone()
        {
            // _type must be copied too, because Type and AllGetSubMembers both depend on it.
            var clone = new ConditionSubMembers(Model)
            {
                _objectIds = new BeamMemberIdSubMemberId[_objectIds.Length],
                Operation = Operation,
                _type = _type
            };

            for (int i = 0; i < _objectIds.Length; i++)
            {
                clone._objectIds[i] = _objectIds[i].CloneKey();
            }
            return clone;
        }

        private string GetSingleItemDescription(IRecognitionTools recognitionTools)
        {
            // Looks up the first pair in the current finder result, so the title reflects the
            // recognition tools passed in.
            ISubMember member =  AllGetSubMembers(recognitionTools).FirstOrDefault(sm => sm.Id == _objectIds[0].SubMemberId && sm.ParentId == _objectIds[0].BeamMemberId);
            return member != null ? member.Title : "";
        }

        /// <summary>
        /// Maps each length type to its own ConditionType, so Type changes whenever _type does.
        /// </summary>
        private ConditionType GetConditionType()
        {
            switch (_type)
            {
                case BeamMemberLengthType.Y:
                    return ConditionType.SubMemberLengthY;
                case BeamMemberLengthType.Z:
                    return ConditionType.SubMemberLengthZ;
                case BeamMemberLengthType.Custom:
                    return ConditionType.SubMemberLengthCustom;
                case BeamMemberLengthType.Torsional:
                    return ConditionType.SubMemberLengthTorsional;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override ConditionType Type
        {
            get { return GetConditionType(); }
        }

        public override bool Editable
        {
            get { return true; }
        }

        public override bool LoadData(BinaryReader binaryReader)
        {
            base.LoadData(binaryReader);
            // Reads in the order Save writes: base data, the type int, the pair count, then the
            // beam member id and sub-member id of each pair.
            _type = (BeamMemberLengthType) binaryReader.ReadInt32();
            var itemsLength = binaryReader.ReadInt32();
            _objectIds = new BeamMemberIdSubMemberId[itemsLength];
            for (int i = 0; i < itemsLength; i++)
            {
                var beamMemberId = binaryReader.ReadInt32();
                var memberSubmemberId = binaryReader.ReadInt32();
                _objectIds[i] = new BeamMemberIdSubMemberId { BeamMemberId = beamMemberId, SubMemberId = memberSubmemberId };
            }
            return true;
        }

        public override bool Save(BinaryWriter binaryWriter)
        {
            base.Save(binaryWriter);
            binaryWriter.Write((int)_type);
            binaryWriter.Write(_objectIds.Length);
            foreach (var item in _objectIds)
            {
                binaryWriter.Write(item.BeamMemberId);
                binaryWriter.Write(item.SubMemberId);
            }
            return true;
        }
    }

    /// <summary>
    /// Key for one selected sub-member. CloneKey and Clone both return a new instance with the same
    /// two ids.
    /// </summary>
    public class BeamMemberIdSubMemberId : ICloneable
    {
        public int BeamMemberId { get; set; }
        public int SubMemberId { get; set; }

        public BeamMemberIdSubMemberId CloneKey()
        {
            return new BeamMemberIdSubMemberId
            {
                BeamMemberId = BeamMemberId,
                SubMemberId = SubMemberId
            };
        }

        public object Clone()
        {
            return CloneKey();
        }
    }
}
