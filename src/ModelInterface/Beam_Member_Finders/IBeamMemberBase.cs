/*
 * Declares a parameterless update delegate and the base contract for beam members: start and end
 * node ids, a length factor, text descriptions, a center computed from an IModel, and sorted ids.
 */
using DALTEDOR.Collections.Collections.Entity;
using System.Collections.Generic;

namespace ModelInterface.Beam_Member_Finders
{
  public delegate void BeamMemberUpdatedEventHandler();

  public interface IBeamMemberBase : IEntityIdTitleSelection
  {
    int StartNodeId { get; set; }
    int EndNodeId { get; set; }
    double LengthFactor { get; set; }

    string GetLengthDescription(IModel model);
    string GetIdDescription();
    string GetCmCalculationTypeDescription();
    double[] CalculateCenter(IModel model);
    /// <summary>
    /// Sorts node ids unless the caller passes MeshType.Element, because meshType defaults to
    /// MeshType.Node.
    /// </summary>
    List<int> GetSorted(IModel model, MeshType meshType = MeshType.Node);
  }
}
