using DALTEDOR.Collections.Collections;

namespace ModelInterface.Beam_Member_Finders
{
    /// <summary>
    /// Class that represent a part of <see cref="IBeamMemberFinderMultiple"/>: sub-member.
    /// </summary>
    public interface ISubMember : ISave, IBeamMemberBase
    {
        /// <summary>
        /// Copies the values of another sub-member into this one.
        /// </summary>
        void Edit(ISubMember member);

        CmCalculationTypeEnum CmCalculationType { get; set; }

        /// <summary>
        /// Gets or sets a string value which represents the title given by user.
        /// </summary>
        string UserTitle { get; set; }

        /// <summary>
        /// Id of the member this sub-member belongs to.
        /// </summary>
        int ParentId { get; set; }

        /// <summary>
        /// Length given by the user, kept apart from the length calculated from the model.
        /// </summary>
        double UserLength { get; set; }

        /// <summary>
        /// Marks a sub-member changed by the user; RemoveAllNotModifiedMembers keeps only these.
        /// </summary>
        bool Modified { get; set; }

        Node.ILocation StartLocation { get; set; }

        Node.ILocation EndLocation { get; set; }

        /// <summary>
        /// Calculates the centre of the beam member.
        /// </summary>
        double[] CalculateBeamMemberCenter(IModel model);

        double GetValue(IModel model, BeamMemberValueType type);

        /// <summary>
        /// Increments problematicMembersCount when element ids cannot be remapped, so the caller
        /// can total it over many members.
        /// </summary>
        void UpdateElementsIDs(IModel model, ref int problematicMembersCount);

        void UpdateMesh(IModel model, IJointFinder jointFinder);

        bool Equals(object obj);

        bool IsEqual(IModel model, ISubMember obj);

        double CalculateLength(IModel model);

        /// <summary>
        /// Length will be set as number of elements multiply by element length.
        /// </summary>
        /// <param name="length"></param>
        void SetLength(double length);

        /// <summary>
        /// Gets or sets manually define support condition:
        /// </summary>
        MemberSupportType UserSupportType { get; set; }

        /// <summary>
        /// Deflection limit checked against this sub-member.
        /// </summary>
        double AllowableDeflectionLimit { get; set; }

        MemberSupportType GetSupportType(IJointFinder jointFinder);

        string GetSupportTypeDescription(IJointFinder jointFinder);

        bool IsSameOrientationOfElements(IModel model);

        /// <summary>
        /// The two node ids mark the member ends used to read support conditions from the joint
        /// finder.
        /// </summary>
        void CalculateEffectiveLengthFactor(IJointFinder jointFinder, int node1Id, int node2Id);
    }

    /// <summary>
    /// Support state of the two member end nodes.
    /// </summary>
    public enum MemberSupportType
    {
        None = 0,           //None
        BothNotSupported,   //Both nodes are not supported.
        StartNotSupported,  //One node is supported and the second one is not.
        EndNotSupported,    //One node is supported and the second one is not.
        BothSupported,      //Both nodes are supported.
    }
}
