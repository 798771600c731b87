/*
 * A titled list of element Ids tagged with an axis type and a coordinate along that axis. Edit
 * copies another IBeamSection's values into this one, and Clone relies on Edit so the copy gets
 * its own ElementIds list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedResources.Properties;
using IElement = ModelInterface.Elements.IElement;
using IModel = ModelInterface.IModel;
using IMesh = ModelInterface.IMesh;
using BeamSectionType = ModelInterface.BeamSectionsFinder.BeamSectionType;
using EntityIdTitle = DALTEDOR.Collections.Collections.Entity.EntityIdTitle;
using IEntityId = DALTEDOR.Collections.Collections.Entity.IEntityId;
using IBeamSection = ModelInterface.BeamSectionsFinder.IBeamSection;
using IGetElementsFromModel = ModelInterface.IGetElementsFromModel;

namespace DALTEDOR.Model.GradeBeamFinder
{
    public class BeamSection : EntityIdTitle, IBeamSection
    {
        public BeamSectionType Type { get; private set; }

        public double Coordinate { get; private set; }

        public IList<int> ElementIds { get; private set; }

        public override string EntityTypeDescription => Resources.BeamSection;


        public BeamSection( int id, string title, string description, BeamSectionType type, double coordinate,
            IList<int> elemIds )
            : base( id, title, description )
        {
            Type = type;
            Coordinate = coordinate;
            ElementIds = elemIds;
        }


        /// <summary>
        /// The model must also implement IMesh for this cast. ElementIds becomes the Ids of the
        /// elements that GetEntities returns for the stored ids.
        /// </summary>
        public void UpdateElementsIds( IModel model )
        {
            ElementIds = ( (IMesh)model ).Elements
                .GetEntities( ElementIds )
                .Select( element => element.Id )
                .ToList();
        }


        public override void Edit( IEntityId beamSectionsFinder )
        {
            base.Edit( beamSectionsFinder );
            var sectionRegion = (IBeamSection)beamSectionsFinder;
            Type = sectionRegion.Type;
            Coordinate = sectionRegion.Coordinate;
            // Copies into a new list, so later changes to the source's list don't reach this
            // section; Clone depends on this.
            ElementIds = new List<int>( sectionRegion.ElementIds );
        }

        public override IEntityId Clone()
        {
            var result = new BeamSection( Id, Title, Description, Type, Coordinate, ElementIds );
            result.Edit( this );
            return result;
        }


        /// <summary>
        /// The model is not used here. The result is a copy of ElementIds, so callers can change it
        /// without touching the section.
        /// </summary>
        public List<int> GetElementsIdsFromModel( IModel model )
        {
            return ElementIds.ToList();
        }
    }
}
