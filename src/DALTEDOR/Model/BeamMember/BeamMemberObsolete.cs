/*
 * Holds a beam member: its end node ids, its element ids, its sub-members and its length and Cm
 * settings. The member can be cloned in depth, compared by its end nodes, and read or written in
 * binary. Later fields are read only when the session's file version or update number says they
 * are present. Save always writes them all.
 */
#region Using Directives

using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using ModelInterface;
using ModelInterface.Beam_Member_Finders_Obsolete;
using DALTEDOR.Model.BeamMember;
using ModelInterface.Elements;
using System.Collections.Generic;
using System;
using System.IO;
using DALTEDOR.ApplicationLevel;
using SharedResources.Properties;

#endregion Using Directives

namespace DALTEDOR.Model.BeamMember
{
	[Obsolete]
	public class BeamMemberObsolete : SubMemberObsolete, IBeamMemberObsolete
	{

		/// <summary>
		/// Holds the sub-members. LoadData fills it, Clone copies it in depth, and Dispose empties
		/// it and sets it to null.
		/// </summary>
		public DALTEDOR.Collections.Collections.ICollectionIdTitleNoEvents<ISubBeamMemberObsolete> SubMembers { get; private set; } = new CollectionIdTitleNoEvents<ISubBeamMemberObsolete>();

		public override EntityType EntityType => EntityType.BeamMember;

		#region Constructors

		public BeamMemberObsolete(int id)
			: base(id, 0)
		{
			// Builds the default title from a resource prefix and the id, e.g. id 4 gives the
			// prefix followed by " 4".
			Title = Resources.BeamMemberType + " " + Convert.ToString(id);
		}

		#endregion Constructors

		#region Private Constructors

		/// <summary>
		/// Makes a deep copy: the element ids go into a new list and each sub-member is cloned, so
		/// changing the copy does not change the source.
		/// </summary>
		private BeamMemberObsolete(IBeamMemberObsolete beamMember)
            : base(beamMember.Id, beamMember.ParentId)
        {
			this.Title = beamMember.Title;
			this.Description = beamMember.Description;
			StartNodeId = beamMember.StartNodeId;
			EndNodeId = beamMember.EndNodeId;
			LengthFactor = beamMember.LengthFactor;
			UserLength = beamMember.UserLength;
			CmCalculationType = beamMember.CmCalculationType;
			ElementsIds = new List<int>();
			foreach (int a in beamMember.ElementsIds)
				this.ElementsIds.Add(a);

            foreach (var member in beamMember.SubMembers)
            {
                this.SubMembers.Add((ISubBeamMemberObsolete)member.Clone());
            }
        }

		#endregion Private Constructors

		#region Methods

		public override IEntityId Clone()
		{
			BeamMemberObsolete clonedObject = new BeamMemberObsolete(this);
			return clonedObject;
		}

		protected override void Dispose(bool disposing)
		{
			// Does nothing when called from a finalizer; sub-members are disposed before the
			// collection is cleared and set to null.
			if (!disposing)
                return;

			if (this.ElementsIds != null)
			{
				this.ElementsIds.Clear();
				this.ElementsIds = null;
			}

			if (SubMembers != null)
			{
				foreach (ISubBeamMemberObsolete b in SubMembers)
				{
					b.Dispose();
				}

				this.SubMembers.Clear();
				this.SubMembers = null;
			}
		}

		/// <summary>
		/// Compares only the end nodes and ignores direction, so a member from node 3 to node 7
		/// equals one from 7 to 3; any object that is not an IBeamMemberObsolete is unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			IBeamMemberObsolete subS = obj as IBeamMemberObsolete;

			if (subS == null)
				return false;

            if (this.StartNodeId == subS.StartNodeId && this.EndNodeId == subS.EndNodeId)
				return true;

			return this.StartNodeId == subS.EndNodeId && this.EndNodeId == subS.StartNodeId;
		}

		public override bool LoadData(BinaryReader binaryReader)
		{
			// Id is read first because each sub-member built below takes base.Id as its parent id.
			this.Id = binaryReader.ReadInt32();
			this.Title = binaryReader.ReadString();
			this.Description = binaryReader.ReadString();
			this.StartNodeId = binaryReader.ReadInt32();
			this.EndNodeId = binaryReader.ReadInt32();
			// Skips the stored parent id.
			binaryReader.ReadInt32();

			int num = binaryReader.ReadInt32();
			for (int index = 0; index < num; index++)
				this.ElementsIds.Add(binaryReader.ReadInt32());
            
			int num2 = binaryReader.ReadInt32();
			for (int i = 0; i < num2; i++)
			{
				SubMemberObsolete subMember = new SubMemberObsolete(this.SubMembers.FollowingId, base.Id);
                
                subMember.LoadData(binaryReader);
				// After loading, the sub-member's Id is set to the collection's FollowingId,
				// replacing any id read from the stream.
				subMember.Id = SubMembers.FollowingId;
				this.SubMembers.Add(subMember);
			}

			// Files up to version 3050 have no length factor and use 1; UserLength also needs
			// version 3500 or later and unread bytes, and CmCalculationType needs update number 29
			// or higher.
			LengthFactor = ApplicationSession.GetInstance().FileVersion > 3050 ? binaryReader.ReadDouble() : 1;
            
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

		public override bool Save(BinaryWriter binaryWriter)
		{
			binaryWriter.Write(this.Id);
			binaryWriter.Write(this.Title);
			binaryWriter.Write(this.Description);
			binaryWriter.Write(this.StartNodeId);
			binaryWriter.Write(this.EndNodeId);
			binaryWriter.Write(this.ParentId);
			binaryWriter.Write(this.ElementsIds.Count);

			foreach (int id in this.ElementsIds)
				binaryWriter.Write(id);

			binaryWriter.Write(this.SubMembers.Count);

            foreach (ISubBeamMemberObsolete b in this.SubMembers)
            {
                b.Save(binaryWriter);
            }

			// Writes these three fields every time, so reading them back depends on the session's
			// version values matching the file being read.
			binaryWriter.Write(LengthFactor);
			binaryWriter.Write(UserLength);
            binaryWriter.Write((int) CmCalculationType);
			return true;
		}

		#endregion Methods
	}
}
