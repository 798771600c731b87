/*
 * Declares a beam section by its direction type, coordinate and element id list, with
 * UpdateElementsIds taking an IModel to refresh those ids.
 */
using DALTEDOR.Collections.Collections.Entity;
using System.Collections.Generic;

namespace ModelInterface.BeamSectionsFinder
{
  public interface IBeamSection : IEntityIdTitle, IGetElementsFromModel
	{
    BeamSectionType Type { get; }
    double Coordinate { get; }
    IList<int> ElementIds { get; }

    void UpdateElementsIds(IModel model);
  }
}
