/*
 * Keeps a set of top-level beam members together with the joint-break flags, length type and
 * inertia choice used to find them, and reads or writes all of it as one binary block. LoadData
 * and Save must keep the same field order: six break flags, a member count, the members, then
 * three trailing fields. On reading, each trailing field is read only if bytes remain in the
 * stream, and otherwise gets a fixed value. Under a demo licence, loading keeps at most five
 * members. UpdateElementsIds maps the element ids of members and sub-members against a model and
 * reports members whose elements do not exist.
 */
#region Using Directives

using ModelInterface;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using System;
using System.IO;
using System.Windows.Forms;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model.Selection;
using SharedResources.Message;
using SharedResources.Properties;
using ModelInterface.Beam_Member_Finders_Obsolete;

#endregion Using Directives

namespace DALTEDOR.Model.BeamMember
{
	/// <summary>
	/// Finder whose selection starts out covering every element of the model, because the
	/// constructor calls AddAll on a rule built for element meshes.
	/// </summary>
	[Obsolete]
    public class BeamMemberFinderObsolete : EntityIdTitle, IBeamMemberFinderObsolete
    {

        public ISelectionRule Selection { get; set; }

		#region Constructors

		public BeamMemberFinderObsolete(IModel model, IRecognitionTools recognitionTools, int nextId)
			: base(nextId)
		{
			this.BeamMembers = new CollectionIdTitleList<IBeamMemberObsolete>();
			BreakOptions = new BeamMemberBreakOptions("Sub Member");

			Selection = new SelectionRule(model, recognitionTools, MeshType.Element);
			Selection.AddAll();
		}

		#endregion Constructors

		#region Properties

		public override EntityType EntityType => EntityType.BeamMemberFinder;

		public DALTEDOR.Collections.Collections.ICollectionIdTitle<IBeamMemberObsolete> BeamMembers { get; private set; }

		private BeamMemberBreakOptions BreakOptions { get; }
		public bool BreakJoint2Dy => BreakOptions.BreakJoint2Dy;
		public bool BreakJoint1D => BreakOptions.BreakJoint1D;
		public bool BreakJoint2Dz => BreakOptions.BreakJoint2Dz;
		public bool BreakPlateJoint => BreakOptions.BreakBeamPlate;
		public bool BreakJoint3D => BreakOptions.BreakJoint3D;
		public bool BreakJointUndefined => BreakOptions.Break2Du;

        public override string EntityTypeDescription => Resources.BeamMemberFinder;
		/// <summary>
		/// Starts as Y for a new finder, but LoadData sets Custom when the stream ends before this
		/// field.
		/// </summary>
		public BeamMemberLengthType LengthType { get; private set; } = BeamMemberLengthType.Y;

		public InertiaToUse InertiaToUse { get; private set; } = InertiaToUse.None;

		#endregion Properties

		#region Methods
		
		/// <summary>
		/// Reads fields in the same order Save writes them and always returns true; a member that
		/// cannot be kept is still read in full so the stream stays aligned for the next one.
		/// </summary>
		public bool LoadData(BinaryReader binaryReader)
		{
			this.BreakOptions.BreakJoint2Dy = binaryReader.ReadBoolean();
			this.BreakOptions.BreakJoint2Dz = binaryReader.ReadBoolean();
			this.BreakOptions.Break2Du = binaryReader.ReadBoolean();
			this.BreakOptions.BreakJoint3D = binaryReader.ReadBoolean();
			this.BreakOptions.BreakBeamPlate = binaryReader.ReadBoolean();
			this.BreakOptions.BreakUserJoints = binaryReader.ReadBoolean();
			int cnt = binaryReader.ReadInt32();

			bool beamMembersCountError = false;

			for (int i = 0; i < cnt; i++)
			{
                BeamMemberObsolete beamMember = new BeamMemberObsolete(0);

                // Loading comes before the licence check so that a discarded member's bytes are
                // consumed; skipping this call would shift every later read.
                beamMember.LoadData(binaryReader);

                if (ApplicationSession.GetInstance().IsDemoLicence)
                {
                    // Under a demo licence, once five members are held, each further member is
                    // dropped; the flag makes the error show only once per load, e.g. eight stored
                    // members give five kept and one message.
                    if (this.BeamMembers.Count >= 5)
                    {
                        if (!beamMembersCountError)
                        {
                            Msg.Errors(Msg.Format(string.Format(Resources.DALTEDOR_NotLicensedCountLimited, Resources.BeamMembers), this.IdTitle), false);
                        }
                        beamMembersCountError = true;
                        continue;
                    }
                }

                // BeamMemberObsolete.LoadData skips the stored parent field, so a member built
                // here keeps the parent id 0 passed by its constructor.
                if (beamMember.ParentId == 0)
                    this.BeamMembers.Add(beamMember);

            }

			if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
			{
				LengthType = (BeamMemberLengthType)binaryReader.ReadInt32();
			}
			else
				LengthType = BeamMemberLengthType.Custom;

			if (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length)
			{
                InertiaToUse = (InertiaToUse)binaryReader.ReadInt32();
			}
			else
				InertiaToUse = InertiaToUse.None;

			// The short-circuit && calls ReadBoolean only when bytes remain; otherwise the flag is
			// false.
			BreakOptions.BreakJoint1D = (binaryReader.BaseStream.Position < binaryReader.BaseStream.Length) && binaryReader.ReadBoolean();

			return true;
		}

		public bool Save(BinaryWriter binaryWriter)
		{
			binaryWriter.Write(this.BreakOptions.BreakJoint2Dy);
			binaryWriter.Write(this.BreakOptions.BreakJoint2Dz);
			binaryWriter.Write(this.BreakOptions.Break2Du);
			binaryWriter.Write(this.BreakOptions.BreakJoint3D);
			binaryWriter.Write(this.BreakOptions.BreakBeamPlate);
			binaryWriter.Write(this.BreakOptions.BreakUserJoints);
			// The count is written before the members, so members with a parent id of 0 are
			// counted first; LoadData relies on this count to know how many members follow.
			int num = 0;
			for (int i = 0; i <= this.BeamMembers.Count - 1; i++)
			{
				if (this.BeamMembers[i].ParentId == 0)
				{
					num++;
				}
			}
			binaryWriter.Write(num);
			for (int j = 0; j <= this.BeamMembers.Count - 1; j++)
			{
				if (this.BeamMembers[j].ParentId == 0)
				{
					this.BeamMembers[j].Save(binaryWriter);
				}
			}
			binaryWriter.Write((int)LengthType);
			binaryWriter.Write((int)InertiaToUse);
			binaryWriter.Write(BreakOptions.BreakJoint1D);
			return true;
		}

		/// <summary>
		/// Both counters are passed by ref, so their totals build up across all members; the error
		/// message reports only the total from top-level members.
		/// </summary>
		public void UpdateElementsIds(IModel model)
		{
			int unidentifiedBeamMembers = 0;
			int parents = 0;

			foreach (var beamMember in BeamMembers)
			{
				beamMember.UpdateElementsIDs(model, ref unidentifiedBeamMembers);

				foreach (var subBeamMember in beamMember.SubMembers)
				{
					subBeamMember.UpdateElementsIDs(model, ref parents);
				}
			}

			if (unidentifiedBeamMembers > 0)
				Msg.Errors($"{EntityTypeIdTitle} contains {unidentifiedBeamMembers.ToString()} beam member(s) that have not existing elements. Please, check Beam Member Finder tool.");
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Returning early on null makes a second Dispose call harmless, since the collection
            // is set to null after it is cleared.
            if (this.BeamMembers == null)
                return;

            this.BeamMembers.Clear();
            this.BeamMembers = null;
        }

        #endregion Methods
    }
}
