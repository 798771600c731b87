/*
 * Models a sub-member of a beam member: a run of model elements between a start and an end node,
 * with a parent id, a length factor, an optional user length and a Cm calculation type. The length
 * is the user length when it is nonzero, otherwise the sum of its line elements' lengths, and
 * slenderness builds on that length, the length factor and the section of the one property its
 * elements share. Element ids point into the model's element collection, and UpdateElementsIDs
 * drops those that no longer resolve. Save and LoadData use the same field order, with LoadData
 * reading later fields only when the file version and update number held by ApplicationSession
 * allow it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ModelInterface;
using ModelInterface.Beam_Member_Finders_Obsolete;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using SharedResources.Properties;

namespace DALTEDOR.Model.BeamMember
{
    [Obsolete]
    public class SubMemberObsolete : EntityIdTitle, ISubBeamMemberObsolete
    {
        private int _parentId;
        public List<int> ElementsIds { get; set; }
        public int StartNodeId { get; set; }
        public int EndNodeId { get; set; }

        public virtual int ParentId => _parentId;

        public override EntityType EntityType => EntityType.BeamMember;
        public double LengthFactor { get; set; }

        public string GetLengthDescription(IModel model)
        {
            if (UserLength.IsNotZero()) return UserLength.ToString(CultureInfo.InvariantCulture);
            else return CalculateLength(model).ToString(CultureInfo.InvariantCulture);
        }

        public string GetIdDescription()
        {
            // Parent 0 means no parent, so only the id follows the label; for parent 4 and id 2
            // the label is followed by "=4.2".
            return ParentId != 0 ? Resources.Report_ID + "=" + ParentId + "." + Id : Resources.Report_ID + "=" + Id;
        }
        public string GetCmCalculationTypeDescription()
        {
            return CmCalculationType.ToString();
        }
        public string GetIdTitle()
        {
            return IdTitle;
        }

        public List<int> GetSorted(IModel model, MeshType meshType)
        {
            return new List<int>();
        }

        public double[] CalculateCenter(IModel model)
        {
            var nodeStart = model.Nodes.GetById(StartNodeId);
            var nodeEnd = model.Nodes.GetById(EndNodeId);
            // A missing start or end node yields the origin, a zeroed three-element array, instead
            // of throwing.
            if (nodeStart == null || nodeEnd == null)
            {
                return new double[3];
            }
            return new[] { (nodeEnd.X + nodeStart.X) / 2, (nodeEnd.Y + nodeStart.Y) / 2, (nodeEnd.Z + nodeStart.Z) / 2 };
        }

        public double UserLength { get; protected set; }
        public CmCalculationTypeEnum CmCalculationType { get; protected set; }
    = CmCalculationTypeEnum.A;

        public SubMemberObsolete(int id, int parentId) : base(id)
        {
            _parentId = parentId;
            // The default title uses the parent.id form, so parent 3 and id 5 gives the sub-member
            // label followed by "3.5".
            Title = Resources.SubMember + " " + parentId + "." + id;
            ElementsIds = new List<int>();
            StartNodeId = 0;
            EndNodeId = 0;
        }

        /// <summary>
        /// Backs Clone; the element ids go into a new list, so adding to or removing from the
        /// clone's list leaves the source untouched.
        /// </summary>
        private SubMemberObsolete(ISubBeamMemberObsolete beamMember) : base(beamMember.Id)
        {
            Title = beamMember.Title;
            Description = beamMember.Description;
            StartNodeId = beamMember.StartNodeId;
            EndNodeId = beamMember.EndNodeId;
            _parentId = beamMember.ParentId;
            LengthFactor = beamMember.LengthFactor;
            UserLength = beamMember.UserLength;
            CmCalculationType = beamMember.CmCalculationType;
            ElementsIds = new List<int>();
            foreach (var elementsId in beamMember.ElementsIds)
            {
                ElementsIds.Add(elementsId);
            }
        }

        //return the length, length factor, slenderness or Cm calculation type value, according to the requested type
        public double GetValue(IModel model, BeamMemberValueType type, InertiaToUse inertiaToUse)
        {
            switch (type)
            {
                case BeamMemberValueType.Lenght:
                    return CalculateLength(model);
                case BeamMemberValueType.LengthFactor:
                    return LengthFactor;
                case BeamMemberValueType.Slenderness:
                    return CalculateSlenderness(model, inertiaToUse);
                case BeamMemberValueType.CmType:
                    // The enum's integer value is shifted by one, so a value of 0 is reported as
                    // 1.
                    return ((int)CmCalculationType) + 1;
                default:
                    return 0;
            }
        }

        public void UpdateElementsIDs(IModel model, ref int problematicMembersCount)
        {
            bool isProblematic = false;
            // Walking backwards keeps RemoveAt from shifting the indices still to be visited.
            for (int i = ElementsIds.Count - 1; i >= 0; i--)
            {
                if (model.Elements.GetById(ElementsIds[i]) == null)
                {
                    ElementsIds.RemoveAt(i);
                    isProblematic = true;
                }
            }
            // The counter rises once per member, however many ids were removed.
            if (isProblematic)
                problematicMembersCount++;
        }

        public override IEntityId Clone()
        {
            SubMemberObsolete newSubMember = new SubMemberObsolete(this);
            return newSubMember;
        }

          /// <summary>
          /// After disposal ElementsIds is null, so CalculateLength, Save or another
          /// UpdateElementsIDs call on this instance would throw.
          /// </summary>
          protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ElementsIds != null)
                {
                    ElementsIds.Clear();
                    ElementsIds = null;
                }

            }
        }

        public override bool Equals(object obj)
        {
            ISubBeamMemberObsolete memberBase = obj as ISubBeamMemberObsolete;
            // Only the node pair is compared, in either direction: nodes (1,2) equal nodes (2,1),
            // while ids and element lists are ignored.
            if (memberBase == null) return false;
            else if (StartNodeId == memberBase.StartNodeId && EndNodeId == memberBase.EndNodeId) return true;
            else return (StartNodeId == memberBase.EndNodeId && EndNodeId == memberBase.StartNodeId);

        }

        public double CalculateLengthFactor(IModel model)
        {
            // Always resets the factor to 1, overwriting any value loaded from file or set before.
            LengthFactor = 1;
            return LengthFactor;
        }

        public double CalculateLength(IModel model)
        {
            // A nonzero user length wins over the element sum.
            if (UserLength.IsNotZero()) return UserLength;
            double length = 0;
            foreach (int elementId in ElementsIds)
            {
                var lineElement = model.Elements.GetById(elementId) as ModelInterface.Elements.ILineElement;
                // A single missing or non-line element makes the whole length 0, not a partial
                // sum.
                if (lineElement == null) return 0;
                length += lineElement.Length;
            }
            // Rounded to three decimals: elements of 2.5 and 1.2344 give 3.7344, returned as
            // 3.734.
            return Math.Round(length, 3);
        }

        //find the radius of gyration of the subMember, and divide the effective length by it, to find the slenderness
        private double CalculateSlenderness(IModel model, InertiaToUse inertiaToUse)
        {
            // A result of 0 stands for "no slenderness available" in each early return below.
            if (inertiaToUse == InertiaToUse.None) return 0;
            if (ElementsIds.Count == 0) return 0;
            var element = model.Elements.GetById(ElementsIds[0]);
            if (element == null) return 0;
            int propertyId = element.Property.Id;
            // Every element must share the first element's property; a mixed run or a missing
            // element returns 0.
            for (int i = 1; i <= ElementsIds.Count - 1; i++)
            {
                element = model.Elements.GetById(ElementsIds[i]);
                if (element == null || propertyId != element.Property.Id) return 0;
            }
            var property = model.Properties.GetById(propertyId) as ModelInterface.Property.IShapedProperty;
            if (property?.ShapeA == null) return 0;
            double inertia = property.ShapeA.Iyy;//Iyy
            if (inertiaToUse == InertiaToUse.Izz) inertia = property.ShapeA.Izz;//Izz 
            // The radius of gyration is sqrt(I / A); I = 8 and A = 2 give 2, and with a length of
            // 4 and factor 1 the slenderness is 4 * 1 / 2 = 2.
            double radiusMinimum = Math.Sqrt(inertia / (property.ShapeA.Area));
            // Guards the division below against a zero inertia.
            if (radiusMinimum.IsZero()) return 0;
            double slenderness = CalculateLength(model) * LengthFactor / radiusMinimum;
            return Math.Round(slenderness, 3);
        }
        /// <summary>
        /// Load the Submember Data from file
        /// </summary>
        /// <param name="binaryReader">The reader</param>
        public virtual bool LoadData(System.IO.BinaryReader binaryReader)
        {
            Id = binaryReader.ReadInt32();
            Title = binaryReader.ReadString();
            Description = binaryReader.ReadString();
            StartNodeId = binaryReader.ReadInt32();
            EndNodeId = binaryReader.ReadInt32();
            _parentId = binaryReader.ReadInt32();
            // The ids are count-prefixed and appended to the existing list, so loading into a
            // non-empty list keeps the old ids.
            int numOfElements = binaryReader.ReadInt32();
            for (int i = 0; i < numOfElements; i++)
            {
                this.ElementsIds.Add(binaryReader.ReadInt32());
            }
            // Reads and discards the integer that Save writes as 0 at this position.
            binaryReader.ReadInt32();
            // Files at version 3050 or below carry no length factor, so 1 is used.
            LengthFactor = ApplicationSession.GetInstance().FileVersion > 3050 ? binaryReader.ReadDouble() : 1;
            // The user length is read only when the stream still has data, so a file that ends
            // after the length factor loads with UserLength left unchanged.
            if (ApplicationSession.GetInstance().FileVersion >= 3500 && binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
            {
                UserLength = binaryReader.ReadDouble();
            }
            if (ApplicationSession.GetInstance().UpdateNumberInFile >= 29)
            {
                CmCalculationType = (CmCalculationTypeEnum)binaryReader.ReadInt32();
            }
            return true;
        }

        /// <summary>
        /// Save data to file
        /// </summary>
        /// <param name="binaryWriter">The writer</param>
        public virtual bool Save(System.IO.BinaryWriter binaryWriter)
        {
            binaryWriter.Write(Id);
            binaryWriter.Write(Title);
            binaryWriter.Write(Description);
            binaryWriter.Write(StartNodeId);
            binaryWriter.Write(EndNodeId);
            binaryWriter.Write(ParentId);
            binaryWriter.Write(ElementsIds.Count);
            foreach (int elementId in ElementsIds)
            {
                binaryWriter.Write(elementId);
            }
            // Placeholder kept for the layout; LoadData skips it.
            binaryWriter.Write(0);
            binaryWriter.Write(LengthFactor);
            // Save always writes the factor, user length and Cm type, while LoadData reads each
            // only under its version condition, so the two layouts match only when the session's
            // file version and update number enable all three reads.
            binaryWriter.Write(UserLength);
            binaryWriter.Write((int)CmCalculationType);
            return true;
        }

    }
}
