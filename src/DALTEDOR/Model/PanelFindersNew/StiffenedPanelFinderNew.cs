/*
 * Holds the section planes a stiffened-panel finder cuts along, together with the default title
 * text for each section type, and works out where such planes lie from plate elements that are
 * flat and normal to a global axis. Sections are added at a coordinate for Frame, Longitudinal and
 * Deck types or from a selection for Custom sections, and each title is built from the per-type
 * default title, an optional id and an axis label. GetSectionCoordinates scans the plate elements
 * and keeps the elements in the recognition set. It groups them by coordinate within the settings
 * tolerance, counts each group and returns the coordinates of the groups that are large enough, in
 * ascending order. GetPanelCoordinate tests X, then Y, then Z, and takes the first axis on which
 * nearly all of the given plates share one coordinate.
 */
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Enums;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : DALTEDOR.Collections.Collections.Entity.EntityIdTitle, IStiffenedPanelFinder
    {
        public IPanelFinderSettings PanelFinderSettings { get; set; }
        public Dictionary<Tuple<int, SectionType>, int> OldToNewSectionIds { get; set; }
        /// <summary>
        /// Re-read through PanelFinderSettings on every access, so these follow any replacement of
        /// the settings object and need it to be non-null.
        /// </summary>
        private IRecognitionTools RecognitionTools => PanelFinderSettings.Selection.RecognitionTools;
        private IModel Model => PanelFinderSettings.Selection.Model;
        /// <summary>
        /// 0.002 multiplied by the unit system's coefficient for converting from millimetres,
        /// giving a small length in model units.
        /// </summary>
        private double MinToleranceForDummyPanels => Model.ProjectSettings.UnitSystem.GetLengthConvertionCoefficientFrom(UnitLengthType.Millimeter) * 0.002;

        private PlatesModifiedEventHandler _platesModifiedEvent;
        private bool _disposedValue;
        public override EntityType EntityType => EntityType.NewPanelFinder;
        /// <summary>
        /// Uses the enum's numeric value as the array index, and returns an empty string for values
        /// at or beyond the array length.
        /// </summary>
        public string GetSectionDefaultTitle(SectionType sectionType)
        {
            return (int)sectionType >= _sectionDefaultTitles.Length ? "" : _sectionDefaultTitles[(int)sectionType];
        }

        /// <summary>
        /// Out-of-range types are silently ignored rather than growing the array.
        /// </summary>
        public void SetSectionDefaultTitle(SectionType sectionType, string value)
        {
            if ((int)sectionType < _sectionDefaultTitles.Length) _sectionDefaultTitles[(int)sectionType] = value;
        }
        /// <summary>
        /// These four properties read and write fixed slots 0 to 3 of the same array used by
        /// Get/SetSectionDefaultTitle, so both routes change the same titles.
        /// </summary>
        public string SectionXDefaultTitle
        {
            get { return _sectionDefaultTitles[0]; }
            set { _sectionDefaultTitles[0] = value; }
        }

        public string SectionYDefaultTitle
        {
            get { return _sectionDefaultTitles[1]; }
            set { _sectionDefaultTitles[1] = value; }
        }

        public string SectionZDefaultTitle
        {
            get { return _sectionDefaultTitles[2]; }
            set { _sectionDefaultTitles[2] = value; }
        }

        public string SectionCustomDefaultTitle
        {
            get { return _sectionDefaultTitles[3]; }
            set { _sectionDefaultTitles[3] = value; }
        }
        /// <summary>
        /// Supplies the axis label placed inside the parentheses of generated titles, and yields an
        /// empty label for unknown types.
        /// </summary>
        private string GetAxisDescription(SectionType sectionType) => sectionType switch
        {
            SectionType.Frame => SharedResources.Properties.Resources.X,
            SectionType.Longitudinal => SharedResources.Properties.Resources.Y,
            SectionType.Deck => SharedResources.Properties.Resources.Z,
            SectionType.Custom => SharedResources.Properties.Resources.Custom,
            _ => "",
        };
        /// <summary>
        /// Per-instance and mutable; it is filled from the resource strings when the object is
        /// created, so later edits affect only titles generated after them.
        /// </summary>
        private string[] _sectionDefaultTitles = new[] { SharedResources.Properties.Resources.PF_SectionX, SharedResources.Properties.Resources.PF_SectionY, SharedResources.Properties.Resources.PF_SectionZ, SharedResources.Properties.Resources.PF_SectionCustom };

        /// <summary>
        /// FollowingId on this collection supplies the id for the next added section.
        /// </summary>
        public DALTEDOR.Collections.Collections.ICollectionIdTitle<IPanelFinderSection> Sections { get; set; } = new DALTEDOR.Collections.Collections.CollectionIdTitle<IPanelFinderSection>();
        /// <summary>
        /// Passes 0 as the base entity id and wraps the given selection in a fresh settings object,
        /// which the Model and RecognitionTools properties depend on.
        /// </summary>
        public StiffenedPanelFinder(ISelectionRule selection) : base(0)
        {
            PanelFinderSettings = new PanelFinderSettings(selection);
        }

        /// <summary>
        /// The coordinate is ignored for Custom sections and the selection is ignored for the three
        /// axis types, while any other type adds nothing and returns false.
        /// </summary>
        public bool AddSectionByType(double coord, SectionType sectionType, ISelectionRule customSectionItems)
        {

            switch (sectionType)
            {
                case SectionType.Frame:
                case SectionType.Longitudinal:
                case SectionType.Deck:
                    return AddSectionByCoordinate(sectionType, coord);
                case SectionType.Custom:
                    return AddSectionCustom(customSectionItems);
            }
            return false;
        }

        /// <summary>
        /// Returns a new list, so changing it does not change Sections.
        /// </summary>
        public List<IPanelFinderSection> GetSectionsByType(SectionType sectionType)
        {
            return Sections.Where(section => section.Type == sectionType).ToList();
        }

        /// <summary>
        /// Rejects a section of the same type whose coordinate matches within 1e-10, and returns
        /// false without adding it.
        /// </summary>
        public bool AddSectionByCoordinate(SectionType type, double coord)
        {
            if (Sections.Any(t => t.Coordinate.IsEqual(coord, 1e-10) && t.Type == type))
                return false;
            // FollowingId is read here and again in the constructor call before Add, so the id
            // shown in the title matches the new section's id. With ids visible and FollowingId 5
            // the text reads " 5 ", and otherwise it is a single space.
            var id = PanelFinderSettings.IsIdVisible ? $" {Sections.FollowingId} " : " ";
            string title = $"{GetSectionDefaultTitle(type)}{id}({GetAxisDescription(type)} = {coord.Round(2)})";
            Sections.Add(new PanelFinderSection(Sections.FollowingId, title, coord,null,false,type,""));
            return true;
        }
        /// <summary>
        /// Same duplicate check and title as AddSectionByCoordinate, but the given selection is
        /// stored with the section.
        /// </summary>
        public bool AddSectionByCoordAndSelection(SectionType type, double coord, ISelectionRule selection)
        {
            if (Sections.Any(t => t.Coordinate.IsEqual(coord, 1e-10) && t.Type == type))
                return false;
            var id = PanelFinderSettings.IsIdVisible ? $" {Sections.FollowingId} " : " ";
            string title = $"{GetSectionDefaultTitle(type)}{id}({GetAxisDescription(type)} = {coord.Round(2)})";
            Sections.Add(new PanelFinderSection(Sections.FollowingId, title, coord,selection,false,type,""));
            return true;
        }
        /// <summary>
        /// Has no duplicate check and always returns true, storing coordinate 0. The selection must
        /// be non-null because its Title is read for the section title.
        /// </summary>
        public bool AddSectionCustom(ISelectionRule selection)
        {
            var id = PanelFinderSettings.IsIdVisible ? $" {Sections.FollowingId} " : " ";
            string title = GetSectionDefaultTitle(SectionType.Custom) + id + "(" + selection.Title + ")";
            Sections.Add(new PanelFinderSection(Sections.FollowingId, title, 0, selection,true,SectionType.Custom,""));
            return true;
        }

        /// <summary>
        /// Collects the ids of plane-topology elements among all model elements, narrowed to the
        /// selection items when UseSelection is set. The HashSet removes any repeated ids.
        /// </summary>
        private HashSet<int> GetElementsRecognitionSet()
        {
            var meshElements = Model.GetElementsByTopology(DaltedorElementTopology.Plane, Model.Elements.GetIds()).ToList();
            meshElements.AddRange(Model.GetElementsByTopology(DaltedorElementTopology.Plane, (Model.Elements.GetIds())));
            var ids = PanelFinderSettings.UseSelection ? PanelFinderSettings.Selection.Items().Intersect(meshElements) : meshElements;
            return new HashSet<int>(ids);
        }
        /// <summary>
        /// Returns three lists indexed X, Y, Z, and at most one of them is filled. The axes are
        /// tried in order X, Y, Z and the first that passes GetCoordinate wins, so an element set
        /// that qualified on both X and Y would report only X.
        /// </summary>
        private List<double>[] GetPanelCoordinate(IModel model, IFaceElement[] plateElems, HashSet<int> selectionSet)
        {
            List<double>[] coords = new List<double>[3];
            coords[0] = new List<double>();
            coords[1] = new List<double>();
            coords[2] = new List<double>();

            Tuple<bool, List<double>> resX = GetCoordinate(Axis.X, plateElems);
            if (resX.Item1)
            {
                coords[0].AddRange(resX.Item2);
                return coords;
            }
            Tuple<bool, List<double>> resY = GetCoordinate(Axis.Y, plateElems);
            if (resY.Item1)
            {
                coords[1].AddRange(resY.Item2);
                return coords;
            }
            Tuple<bool, List<double>> resZ = GetCoordinate(Axis.Z, plateElems);
            if (resZ.Item1)
            {
                coords[2].AddRange(resZ.Item2);
                return coords;
            }

            return coords;
        }

        /// <summary>
        /// The axis value doubles as the index into node coordinates, so X, Y and Z must map to 0,
        /// 1 and 2.
        /// </summary>
        private Tuple<bool, List<double>> GetCoordinate(Axis axis, IFaceElement[] plateElems)
        {
            double[] axisPlaneNormal = new double[3];
            switch (axis)
            {
                case Axis.X:
                    axisPlaneNormal = new double[3] { 1, 0, 0 };
                    break;
                case Axis.Y:
                    axisPlaneNormal = new double[3] { 0, 1, 0 };
                    break;
                case Axis.Z:
                    axisPlaneNormal = new double[3] { 0, 0, 1 };
                    break;
                default:
                    return new Tuple<bool, List<double>>(false, new List<double>());
            }
            
            // An element qualifies when its coordinate along the axis is constant within tolerance
            // and its normal is within 1 degree of parallel or antiparallel to that axis.
            var sameCoordinateElems = plateElems.Where(e =>
            {
                if (!e.IsCoordinateConstant(axis, PanelFinderSettings.CoordinateTolerance)) return false;
                double angle = Vector.AngleBetweenVectorsInDegrees(e.GetNormal(), axisPlaneNormal);
                if (angle > 1 && angle < 179) return false;
                return true;
            }).ToArray();

            double percentageOfSameCoordinateElems = 0;
            // If no element qualifies, the percentage stays 0, which also avoids dividing by zero
            // for an empty array.
            if (sameCoordinateElems.Any()) percentageOfSameCoordinateElems = (double)sameCoordinateElems.Length / (double)plateElems.Length * 100;
            // The share must be strictly above 95 percent. With 20 plates, 19 qualifying gives
            // exactly 95, which is rejected, so all 20 must qualify; with 100 plates, 96 suffice.
            if (percentageOfSameCoordinateElems <= 95) return new Tuple<bool, List<double>>(false, new List<double>());

            // Takes the distinct node coordinates along the axis; their spread must not exceed the
            // tolerance, and their average is returned as a one-item list.
            var coords = sameCoordinateElems.SelectMany(p => p.Nodes.Select(n => n.Location.Xyz[(int)axis])).Distinct().ToArray();
            double distance = double.MaxValue;
            if (coords.Length == 1) distance = 0;
            else if (coords.Any()) distance = Math.Abs(coords.Max() - coords.Min());

            if (distance > PanelFinderSettings.CoordinateTolerance) return new Tuple<bool, List<double>>(false, new List<double>());
            return new Tuple<bool, List<double>>(true, coords.Average().GetList());
        }

        /// <summary>
        /// Applies the same flatness and normal test as GetSectionCoordinates. It adds the first
        /// node's coordinate to listCoords only if no entry lies strictly within the tolerance of
        /// it, and returns true for any qualifying element, even when its coordinate was already
        /// listed.
        /// </summary>
        private bool CheckSameCoordinate(SectionType sectionType, IFaceElement elem, double[] sectionPlane, List<double> listCoords)
        {
            if (elem.IsCoordinateConstant((Axis)sectionType, PanelFinderSettings.CoordinateTolerance))
            {
                double[] normal = elem.GetNormal();
                var angleBetweenVectors = Vector.AngleBetweenVectorsInDegrees(normal, sectionPlane);
                if (angleBetweenVectors > 1 && angleBetweenVectors < 179) return false;

                bool isCoordinateExist = false;
                for (int i = 0; i <= listCoords.Count - 1; i++)
                {
                    if (listCoords[i] > elem.Nodes[0].Xyz[(int)sectionType] - PanelFinderSettings.CoordinateTolerance &&
                        listCoords[i] < elem.Nodes[0].Xyz[(int)sectionType] + PanelFinderSettings.CoordinateTolerance)
                    {
                        isCoordinateExist = true;
                        break;
                    }
                }

                if (!isCoordinateExist)
                {
                    listCoords.Add(elem.Nodes[0].Xyz[(int)sectionType]);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// countByCoordinate must be empty on entry, because its entries are kept index-parallel to
        /// the coordinates list. On return it is cleared and refilled with the counts matching the
        /// returned coordinates.
        /// </summary>
        public List<double> GetSectionCoordinates(IModel model, SectionType sectionType,
            ref List<int> countByCoordinate)
        {
            int[] plateElements = GetOnlyPlateElementsIDs(model);

            List<double> coordinates = new List<double>();

            var elementsRecognitionSet = GetElementsRecognitionSet();

            // Frame and any type other than Longitudinal or Deck test against the X normal.
            double[] sectionPlane = new double[3] { 1, 0, 0 };
            if (sectionType == SectionType.Longitudinal) sectionPlane = new double[3] { 0, 1, 0 };
            if (sectionType == SectionType.Deck) sectionPlane = new double[3] { 0, 0, 1 };

            foreach (int id in plateElements)
            {
                // Ids that do not resolve to a face element are skipped.
                if (!(model.Elements.GetById(id) is IFaceElement elem)) continue;


                if (!elementsRecognitionSet.Contains(elem.Id)) continue;
                if (elem.IsCoordinateConstant((Axis)sectionType, PanelFinderSettings.CoordinateTolerance))
                {
                    double[] normal = elem.GetNormal();
                    var angleBetweenVectors = Vector.AngleBetweenVectorsInDegrees(normal, sectionPlane);
                    // Only normals within 1 degree of the section axis, in either direction, are
                    // counted.
                    if (angleBetweenVectors > 1 && angleBetweenVectors < 179) continue;

                    bool isCoordinateExist = false;
                    int cordExistsIndex = 0;
                    // The first element seen at a coordinate becomes that group's representative,
                    // and later elements whose first node lies strictly within the tolerance join
                    // it. With a tolerance of 0.01 and elements at 5.000, 5.004 and 7.2, the
                    // result is coordinates [5.000, 7.2] with counts [2, 1].
                    for (int i = 0; i <= coordinates.Count - 1; i++)
                    {
                        if (coordinates[i] > elem.Nodes[0].Xyz[(int)sectionType] - PanelFinderSettings.CoordinateTolerance &&
                            coordinates[i] < elem.Nodes[0].Xyz[(int)sectionType] + PanelFinderSettings.CoordinateTolerance)
                        {
                            cordExistsIndex = i;
                            isCoordinateExist = true;
                            break;
                        }
                    }

                    if (!isCoordinateExist)
                    {
                        coordinates.Add(elem.Nodes[0].Xyz[(int)sectionType]);
                        countByCoordinate.Add(1);
                    }
                    else
                    {
                        countByCoordinate[cordExistsIndex]++;
                    }
                }
            }
            var coordinatesCountSorted = new List<KeyValuePair<double, int>>();
            for (int i = 0; i <= coordinates.Count - 1; i++)
            {
                // Drops groups with fewer elements than MinimumSectionElementsCount. In the
                // example above a minimum of 2 leaves only 5.000.
                if (countByCoordinate[i] >= PanelFinderSettings.MinimumSectionElementsCount)
                {
                    coordinatesCountSorted.Add(new KeyValuePair<double, int>(coordinates[i], countByCoordinate[i]));
                }
            }

            // Ordering by coordinate and rebuilding both lists from this order keeps the returned
            // coordinates and the caller's counts aligned and ascending.
            var coordinatesCountFilteredSorted = coordinatesCountSorted.OrderBy(item => item.Key).ToList();
            coordinates.Clear();
            countByCoordinate.Clear();
            for (int i = 0; i <= coordinatesCountFilteredSorted.Count - 1; i++)
            {
                coordinates.Add(coordinatesCountFilteredSorted[i].Key);
                countByCoordinate.Add(coordinatesCountFilteredSorted[i].Value);
            }
            return coordinates;
        }
    }
}
