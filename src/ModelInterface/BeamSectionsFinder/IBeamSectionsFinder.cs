/*
 * Declares a finder that holds a selection rule, a coordinate tolerance, default titles and a
 * collection of beam sections. Its methods find sections, remove one or many, refresh element ids
 * from an IModel, and map arrays of element ids back to sections.
 */
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using System.Collections.Generic;

namespace ModelInterface.BeamSectionsFinder
{
  public interface IBeamSectionsFinder : IEntityIdTitle, IAnsysTreeNodeAttributes
	{
		ISelectionRule Selection { get; set; }
    double CoordinateTolerance { get; set; }

    /// <summary>
    /// There is one default title for each BeamSectionType member: X, Y, Z and Custom.
    /// </summary>
    string GradeBeamXDefaultTitle { get; set; }
    string GradeBeamYDefaultTitle { get; set; }
    string GradeBeamZDefaultTitle { get; set; }
    string GradeBeamCustomDefaultTitle { get; set; }

    ICollectionIdTitle<IBeamSection> BeamSections { get; }

    #region Section Ids of Elements

    IEnumerable<IBeamSection> GetSectionsByElementsIdsAllInSection(int[] elementIds);
    IEnumerable<IBeamSection> GetSectionsByElementsIdsAnyInSection(int[] elementIds);

    #endregion


    #region Elements Finding

    void FindAllBeamSections();

    void Remove(IBeamSection beamSection);
    void Remove(IEnumerable<IBeamSection> beamSections);

    #endregion


    void UpdateElementsIds(IModel model);
	}
}
