/*
 * Splits line elements picked by a selection rule into beam sections. Each section is a group of
 * connected elements lying at right angles to the X, Y or Z axis whose average coordinate along
 * that axis matches, within CoordinateTolerance. One Custom section collects the remaining line
 * elements. FindAllBeamSections gathers the selected line elements not yet in any section and runs
 * FindBeamSections once per BeamSectionType, each pass appending to the shared BeamSections
 * collection. Lookup methods find sections by element ids, and Edit and Clone copy the settings, a
 * clone of the selection and the sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface.Elements;
using ModelInterface.Node;
using SharedResources.Properties;
using DALTEDOR.Collections.Collections;
using EntityIdTitle = DALTEDOR.Collections.Collections.Entity.EntityIdTitle;
using IEntityId = DALTEDOR.Collections.Collections.Entity.IEntityId;
using EntityId = DALTEDOR.Collections.Collections.Entity.EntityId;
using IMesh = ModelInterface.IMesh;
using ISelectionRule = ModelInterface.ISelectionRule;
using BeamSectionType = ModelInterface.BeamSectionsFinder.BeamSectionType;
using IBeamSection = ModelInterface.BeamSectionsFinder.IBeamSection;
using IBeamSectionsFinder = ModelInterface.BeamSectionsFinder.IBeamSectionsFinder;
using IModel = ModelInterface.IModel;
using MeshType = ModelInterface.MeshType;
using IAnsysTreeNodeAttributes = ModelInterface.IAnsysTreeNodeAttributes;
using SelectionRule = DALTEDOR.Model.Selection.SelectionRule;
using RecognitionMethods = DALTEDOR.Model.Recognition.RecognitionMethods;
using IEntitiesByElementId = ModelInterface.IEntitiesByElementId;

namespace DALTEDOR.Model.GradeBeamFinder
{
    public class BeamSectionsFinder : EntityIdTitle, IBeamSectionsFinder
    {
        #region Properties

        public ISelectionRule Selection { get; set; }
        /// <summary>
        /// Group averages closer than this share one section; DoubleIsEqualComparer uses it in
        /// FindBeamSections.
        /// </summary>
        public double CoordinateTolerance { get; set; } = 0.001;
        public string GradeBeamXDefaultTitle { get; set; }
        public string GradeBeamYDefaultTitle { get; set; }
        public string GradeBeamZDefaultTitle { get; set; }
        public string GradeBeamCustomDefaultTitle { get; set; }
        public ICollectionIdTitle<IBeamSection> BeamSections { get; private set; }

        #endregion

        #region Methods

        #region BeamSection

        public BeamSectionsFinder( int id, string title, string description, ISelectionRule selection )
            : base( id, title, description )
        {
            GradeBeamXDefaultTitle = Resources.BeamSection + " X";
            GradeBeamYDefaultTitle = Resources.BeamSection + " Y";
            GradeBeamZDefaultTitle = Resources.BeamSection + " Z";
            GradeBeamCustomDefaultTitle = Resources.OtherPlanes;
            BeamSections = new CollectionIdTitle<IBeamSection>();
            Selection = selection;
        }

        public void FindAllBeamSections()
        {
            // Elements already in a section are skipped, so a repeated call only adds sections for
            // newly selected elements.
            var existingElements = new HashSet<int>( BeamSections.SelectMany( section => section.ElementIds ) );
            var selectedIDs = Selection.GetEntitiesIDs( MeshType.Element );

            // Selection.Model must implement IMesh; OfType drops every element that is not an
            // ILineElement.
            var selectedElements = ( (IMesh)Selection.Model ).Elements
                .GetEntities( selectedIDs.Where( elementId => !existingElements.Contains( elementId ) ) )
                .OfType<ILineElement>()
                .ToList();

            // Enum.GetValues yields values in order of their underlying numbers. The Custom pass
            // excludes elements already in any section, including those added by X, Y or Z passes
            // run earlier in this loop.
            foreach ( var type in Enum.GetValues( typeof( BeamSectionType ) ) )
            {
                FindBeamSections( (BeamSectionType)type, selectedElements );
            }
        }

        private string GetDefaultTitleByType( BeamSectionType type )
        {
            switch ( type )
            {
                case BeamSectionType.X:
                    return GradeBeamXDefaultTitle;
                case BeamSectionType.Y:
                    return GradeBeamYDefaultTitle;
                case BeamSectionType.Z:
                    return GradeBeamZDefaultTitle;
                default:
                    return GradeBeamCustomDefaultTitle;
            }
        }

        /// <summary>
        /// Returns the node coordinate for X, Y or Z; Custom or any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private double GetCoordinateByType( INode node, BeamSectionType type )
        {
            switch ( type )
            {
                case BeamSectionType.X:
                    return node.X;
                case BeamSectionType.Y:
                    return node.Y;
                case BeamSectionType.Z:
                    return node.Z;
                default:
                    throw new ArgumentOutOfRangeException( nameof( type ), type, null );
            }
        }

        private void FindCustomBeamSections( List<ILineElement> selectedElements )
        {
            // This query is evaluated at the Except call below, before the Custom section is
            // added, so it sees every section present at that moment.
            var sectionsElements = BeamSections.SelectMany( section => section.ElementIds );
            // Only elements flagged IsLineElement that have at least two nodes qualify.
            var selectedElementsIds = selectedElements
                .Where( elem => elem.IsLineElement && elem.Nodes.Count >= 2 )
                .Select( elem => elem.Id );

            var otherElements = selectedElementsIds.Except( sectionsElements ).ToList();

            // With no leftover elements, no Custom section is created rather than an empty one.
            if ( otherElements.Count == 0 ) return;

            var title = GradeBeamCustomDefaultTitle;
            var description = "Contains the line elements which are not located in either of main planes.";
            // A Custom section has no axis, so its coordinate is stored as 0.
            BeamSections.Add( new BeamSection( BeamSections.FollowingId, title, description,
                BeamSectionType.Custom, 0, otherElements ) );
        }

        public void FindBeamSections( BeamSectionType type, List<ILineElement> selectedElements )
        {
            if ( type == BeamSectionType.Custom )
            {
                FindCustomBeamSections( selectedElements );
                return;
            }

            // Tolerance equality for grouping section coordinates; see the comparer's GetHashCode.
            var rangeComparer = new DoubleIsEqualComparer( CoordinateTolerance );
            // X is the fallback axis here; Custom has already returned above.
            var vectorAxis = new double[]{ 1, 0, 0 };
            switch ( type )
            {
                case BeamSectionType.Y:
                    vectorAxis = new double[]{ 0, 1, 0 };
                    break;
                case BeamSectionType.Z:
                    vectorAxis = new double[]{ 0, 0, 1 };
                    break;
            }

            var customPlaneElementIds = new List<int>();
            foreach ( var elem in selectedElements )
            {
                // An element whose local X axis is 90 degrees from the axis, within the 1.001
                // passed to IsEqual, lies in a plane normal to that axis. An element running along
                // Y is at 90 degrees to both X and Z, so it can end up in both an X and a Z
                // section.
                var angle = Vector.AngleBetweenVectorsInDegrees( vectorAxis, elem.GetXAxis() );
                if ( angle.IsEqual( 90d, 1.001 ) )
                {
                    customPlaneElementIds.Add( elem.Id );
                }
            }

            // Partitions the perpendicular element ids into groups of connected elements; each
            // group is a collection of element ids.
            var customPlaneElementGroups = RecognitionMethods.GetConnectedElementGroups( Selection.Model,
                customPlaneElementIds,
                new HashSet<int>( customPlaneElementIds ) );

            // Nothing perpendicular to this axis means no sections for this type.
            if ( customPlaneElementGroups.Count == 0 )
            {
                return;
            }

            // Index (int)type - 1 picks the average coordinate, so X, Y and Z must have the
            // underlying values 1, 2 and 3 to map to 0, 1 and 2. Groups whose averages compare
            // equal within CoordinateTolerance are merged under the first group's value and their
            // element ids concatenated. For example, with tolerance 0.001, averages of 3.0004 and
            // 3.0 form one section keyed 3.0004 when that group comes first.
            var result = customPlaneElementGroups
                .GroupBy( gr => Selection.Model.GetNodesAverageCoordinate( gr, MeshType.Element )[(int)type - 1],
                    rangeComparer )
                .Select( elemsGroup => new
                {
                    AxisValue = elemsGroup.Key,
                    Elements = elemsGroup.SelectMany( e => e ).ToList()
                } )
                .ToList();

            foreach ( var pair in result )
            {
                var key = pair.AxisValue;
                // For example, key 2.5 on type Y gives "<Y default title> (<Y description> =
                // 2.500)"; F3 rounds the coordinate to three decimals.
                var title = string.Format( "{0} ({1} = {2:F3})", GetDefaultTitleByType( type ),
                    type.GetDescription(),
                    key );

                // Each section takes BeamSections.FollowingId at the moment it is added.
                BeamSections.Add( new BeamSection( BeamSections.FollowingId, title, string.Empty, type, key,
                    pair.Elements ) );
            }
        }

        /// <summary>
        /// Returns the sections whose every element id is in the input. A section with no element
        /// ids also matches, since All is true on an empty list.
        /// </summary>
        public IEnumerable<IBeamSection> GetSectionsByElementsIdsAllInSection( int[] elementIds )
        {
            var elementsHash = new HashSet<int>( elementIds );

            return BeamSections
                .Where( s => s.ElementIds.All( id => elementsHash.Contains( id ) ) )
                .ToList();
        }

        /// <summary>
        /// Returns the sections that share at least one element id with the input.
        /// </summary>
        public IEnumerable<IBeamSection> GetSectionsByElementsIdsAnyInSection( int[] elementIds )
        {
            var elementsHash = new HashSet<int>( elementIds );

            return BeamSections
                .Where( s => s.ElementIds.Any( id => elementsHash.Contains( id ) ) )
                .ToList();
        }


        public void Remove( IBeamSection beamSection )
        {
            BeamSections.Remove( beamSection );
        }

        public void Remove( IEnumerable<IBeamSection> beamSections )
        {
            foreach ( IBeamSection beamSection in beamSections )
            {
                Remove( beamSection );
            }
        }

        /// <summary>
        /// Refreshes each section's ids against the given model; see BeamSection.UpdateElementsIds.
        /// </summary>
        public void UpdateElementsIds( IModel model )
        {
            foreach ( var beamSection in BeamSections )
            {
                beamSection.UpdateElementsIds( model );
            }
        }

        #endregion

        #region IEntityId

        /// <summary>
        /// The constructor creates a new BeamSections collection. Edit then replaces the shared
        /// Selection with a clone and fills the collection.
        /// </summary>
        public override IEntityId Clone()
        {
            var result = new BeamSectionsFinder( Id, Title, Description, Selection );
            result.Edit( this );
            return result;
        }

        public override void Edit( IEntityId beamSectionsFinder )
        {
            base.Edit( beamSectionsFinder );
            var beamSectionsAlignment = (IBeamSectionsFinder)beamSectionsFinder;
            // The cast requires the cloned selection to be a SelectionRule; any other Clone result
            // throws InvalidCastException.
            Selection = (SelectionRule)beamSectionsAlignment.Selection.Clone();
            CoordinateTolerance = beamSectionsAlignment.CoordinateTolerance;
            GradeBeamXDefaultTitle = beamSectionsAlignment.GradeBeamXDefaultTitle;
            GradeBeamYDefaultTitle = beamSectionsAlignment.GradeBeamYDefaultTitle;
            GradeBeamZDefaultTitle = beamSectionsAlignment.GradeBeamZDefaultTitle;
            GradeBeamCustomDefaultTitle = beamSectionsAlignment.GradeBeamCustomDefaultTitle;

            // Clearing first makes Edit replace the sections rather than append to them.
            BeamSections.Clear();
            BeamSections.AddRange( beamSectionsAlignment.BeamSections.Clone() );
        }

        /// <summary>
        /// Only the number of sections is exposed as an attribute.
        /// </summary>
        public override Dictionary<string, string> GetAttributes()
        {
            var attrs = new Dictionary<string, string>
            {
                { "BeamSectionsCount", BeamSections.Count.ToString() }
            };

            return attrs;
        }

        /// <summary>
        /// Maps element ids to the Ids of sections containing any of them.
        /// </summary>
        public IEnumerable<int> GetEntitiesByElementId( IEnumerable<int> elementIds )
        {
            return GetSectionsByElementsIdsAnyInSection( elementIds.ToArray() ).Select( m => m.Id );
        }

        #endregion

        #endregion

        private class DoubleIsEqualComparer : IEqualityComparer<double>
        {
            private readonly double _tolerance;

            public DoubleIsEqualComparer( double tolerance )
            {
                _tolerance = tolerance;
            }

            public bool Equals( double x, double y )
            {
                return x.IsEqual( y, _tolerance );
            }

            /// <summary>
            /// Returns the same hash code of the object
            /// </summary>
            /// <param name="obj">Input object</param>
            /// <returns>Same hash code of the object</returns>
            public int GetHashCode( double obj )
            {
                // Values within tolerance can have different hashes, so every value returns 0.
                // That puts them all in one bucket and lets Equals decide with the tolerance.
                return 0;
            }
        }
    }
}
