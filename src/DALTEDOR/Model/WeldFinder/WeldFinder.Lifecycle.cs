/*
 * Maintains cached hot-spot data for a weld finder's welds, and copies or disposes its state.
 * CalculateAll fills two caches. One is an angle array indexed by element id. The other is a set
 * of (element, corner) pairs that count as having hot-spot stress. ClearAll drops both caches and
 * the solid welds' face maps; it runs after element ids are repaired, on every change to the weld
 * collection, and on dispose. Clone builds a new instance and fills it through Edit, which matches
 * the two finders' welds by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Events;
using DALTEDOR.Collections.Collections.Entity;
using Common;
using Entity.Elements;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Weld_Finder;
using SharedResources.Message;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        /// <summary>
        /// Each weld repairs its own element and node ids and increments the shared counter by ref.
        /// A not-welded property pair is flagged when either id no longer resolves or either
        /// property is not a plate.
        /// </summary>
        public void UpdateElementsIds(IModel model, ref string msg)
        {
            var weldsUpdated = 0;
            foreach (var weld in Welds)
            {
                weld.UpdateElementsIDs(model, ref weldsUpdated);
            }

            // When welds were updated, msg is overwritten. The not-welded notice below is appended
            // to whatever msg then holds, including a value the caller passed in.
            if (weldsUpdated > 0)
            {
                msg = $"{weldsUpdated} weld(s) contain not existing elements or nodes and were updated. Please, check Weld Finder tool.";
                Msg.Errors($"{weldsUpdated} weld(s) contain not existing elements or nodes and were updated. Please, check Weld Finder tool.", false);
            }

            var nonWeldedErrors = false;
            foreach (var notWeldedPropertyPair in WeldFinderSettings.NotWeldedPropertyPairs)
            {
                var property1 = model.Properties.GetById(notWeldedPropertyPair.Key);
                var property2 = model.Properties.GetById(notWeldedPropertyPair.Value);
                if (property1 == null || property2 == null)
                {
                    nonWeldedErrors = true;
                    continue;
                }

                if (property1.Type != FemPropertyType.Plate || property2.Type != FemPropertyType.Plate)
                {
                    nonWeldedErrors = true;
                }
            }

            if (nonWeldedErrors)
            {
                msg += "\nNot Welded properties contain not existing properties and were updated. Please, check Weld Finder tool.";
                Msg.Errors("Not Welded properties contain not existing properties and were updated. Please, check Weld Finder tool.", false);
            }

            // The caches were built from the ids before repair, so they are dropped and must be
            // recomputed.
            ClearAll();
        }

        private void CalculateAll(IModel model)
        {
            IFaceElement element = null;
            // The array is sized to model.Elements.FollowingId so element.Id indexes it directly.
            // Entries left at double.MaxValue belong to elements that received no angle.
            _anglesByElements = Enumerable.Repeat(double.MaxValue, model.Elements.FollowingId).ToArray();
            _elementsHotSpotExist = new HashSet<HotSpotElementPointData>();
            foreach (var weld in Welds)
            {
                // Copying the list means that adding the tip elements does not change the weld's
                // own ElementsIds.
                var elementIds = new List<int>(weld.ElementsIds);
                elementIds.AddRange(weld.WeldTipsElements);
                for (var i = 0; i < elementIds.Count; i++)
                {
                    // Ids that do not resolve, or that resolve to elements other than face
                    // elements, are skipped.
                    element = model.Elements.GetById(elementIds[i]) as IFaceElement;
                    if (element == null)
                    {
                        continue;
                    }

                    var corners = new List<int>();
                    // Point indices 0 to 7 are probed, and only those the element reports as
                    // existing are treated as corners.
                    for (var j = 0; j < 8; j++)
                    {
                        if (element.PointExist(j))
                        {
                            corners.Add(j);
                        }
                    }

                    var weldDirection = weld.GetWeldDirection(model, element); 
                    // A zero-length direction gives the element no angle and no hot-spot entries
                    // from this weld.
                    if (weldDirection.Length == 0)
                    {
                        continue;
                    }

                    var sxDirection = element.GetStressXDirection();
                    Common.Vector.NormalizeVector(ref sxDirection);
                    var angleInRad = Common.Vector.GetRotationalAngleInRadians(weldDirection, sxDirection, element.GetNormal());
                    // If an element belongs to several welds, the angle from the last weld
                    // processed is the one kept.
                    _anglesByElements[element.Id] = angleInRad;
                    var parts = weld.WeldParts.Where(x => x.ElementIds.Any(id => id == element.Id));
                    foreach (var part in parts)
                    {
                        // cornersStress starts with every corner and loses each corner where this
                        // part yields stress points. What remains are the corners that are
                        // missing.
                        var cornersStress = new HashSet<int>(corners);
                        foreach (var corner in corners)
                        {
                            var hotSpotData = new HotSpotElementPointData(element.Id, corner);
                            var nodes = part.GetHotSpotStressPoints(element, corner, model);
                            if (nodes != null && nodes.Any())
                            {
                                _elementsHotSpotExist.Add(hotSpotData);
                                cornersStress.Remove(corner);
                            }
                        }

                        // A part is skipped unless at least one corner matched. For example, with
                        // corners {0,1,2,3} and stress points only at 1, the loop below handles
                        // {0,2,3}; with no match at all, nothing is added.
                        if (cornersStress.Count == corners.Count)
                        {
                            continue;
                        }

                        foreach (var missingCorner in cornersStress)
                        {
                            var hotSpotData = new HotSpotElementPointData(element.Id, missingCorner);
                            // For a solid weld, a missing corner is added only if one of the
                            // weld's faces on this element has a node that maps to that corner.
                            // For every other weld type, each missing corner is added.
                            if (element != null && weld is WeldSolid solidWeld)
                            {
                                var faces = solidWeld.GetFaces(model, element.Id);
                                foreach (var face in faces)
                                {
                                    var cornersFaceNodes = element.FaceNodeIds(face);
                                    foreach (var node in cornersFaceNodes)
                                    {
                                         var cornerFace = element.GetTopPointOfInterestIndexByNode(node); 
                                        if (cornerFace == missingCorner)
                                        {
                                            _elementsHotSpotExist.Add(hotSpotData);
                                            // The break leaves only the node loop, so later faces
                                            // are still checked. Because the cache is a HashSet,
                                            // adding the same pair again has no effect.
                                            break; // Exit the loop once we find a matching node
                                        }
                                    }
                                }
                            }
                            else
                            {                                
                                 _elementsHotSpotExist.Add(hotSpotData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caches are nulled rather than emptied, so the cached data must be rebuilt before it
        /// is used again.
        /// </summary>
        public void ClearAll()
        {
            _anglesByElements = null;
            _elementsHotSpotExist = null;
            foreach (var weld in Welds.OfType<WeldSolid>())
            {
                weld.ClearFacesToElementMap();
            }
        }

        /// <summary>
        /// Any change to the weld collection invalidates the cached angles and hot spots.
        /// </summary>
        private void WeldsCollectionChanged(object obj, NotifyCollectionChangedEventArgs collection)
        {
            ClearAll();
        }

        public override IEntityId Clone()
        {
            // The constructor needs the settings' selection; everything else, including the
            // settings themselves, is copied by Edit.
            var weldFinder = new WeldFinder(Id, Title, Description, WeldFinderSettings.Selection);
            weldFinder.Edit(this);
            return weldFinder;
        }

        public override void Edit(IEntityId weldFinder)
        {
            // A direct cast, so an argument that is not an IWeldFinder throws instead of returning
            // null.
            var source = (IWeldFinder)weldFinder;
            Id = source.Id;
            Title = source.Title;
            Description = source.Description;
            // The settings are cloned so that the two finders do not share one settings object.
            WeldFinderSettings = source.WeldFinderSettings.Clone();
            // All three id sets are computed before Welds changes. For example, if this finder has
            // {1,2,3} and the source has {2,3,4}, welds {2,3} are edited, {1} is removed and {4}
            // is added.
            var weldsToUpdate = source.Welds.GetIds().Intersect(Welds.GetIds()).ToArray();
            var weldsToRemove = Welds.GetIds().Except(source.Welds.GetIds()).ToArray();
            var weldsToAdd = source.Welds.GetIds().Except(Welds.GetIds()).ToArray();
            foreach (var weldId in weldsToUpdate)
            {
                var realSourceWeld = source.Welds.GetById(weldId);
                // A null source weld leads to a lookup of id 0.
                var realTargetWeld = Welds.GetById(realSourceWeld?.Id ?? 0);
                if (realTargetWeld == null)
                {
                    continue;
                }

                realTargetWeld.Edit(realSourceWeld);
            }

            Welds.RemoveRange(weldsToRemove);
            // New welds are cloned so that this finder never holds the source's weld instances.
            Welds.AddRange(source.Welds.GetEntities(weldsToAdd).Select(weldPart => weldPart.CloneDirectType()).ToArray());
            // The exception element ids and the removed welds are replaced outright with the
            // source's, not merged.
            WeldExceptionElementIds.Clear();

            foreach (var weldExceptionElementId in source.WeldExceptionElementIds)
            {
                WeldExceptionElementIds.Add(weldExceptionElementId);
            }

            WeldsRemoved.Clear();
            WeldsRemoved.AddRange(source.WeldsRemoved);
        }

        public override void Dispose()
        {
            // The settings are released first; the welds are still needed by ClearAll below.
            WeldFinderSettings = null;

            if (Welds != null)
            {
                // ClearAll reads the welds, so it runs while they are still set. Unsubscribing
                // first keeps Clear from raising the collection-changed handler.
                ClearAll();
                Welds.CollectionChanged -= WeldsCollectionChanged;
                Welds.Clear();
                Welds = null;
            }

            if (WeldsRemoved != null)
            {
                WeldsRemoved.Clear();
                WeldsRemoved = null;
            }
        }

        public override Dictionary<string, string> GetAttributes()
        {
            // Only the weld count is reported as an attribute.
            var elementDictionary = new Dictionary<string, string>
            {
                { "WeldsCount", Welds.Count.ToString() },
            };
            return elementDictionary;
        }

        public IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds)
        {
            // The ids are materialized once; the returned sequence maps each matching weld to its
            // id lazily.
            var weldsByElementOrTip = GetWeldsByElementsIdsAnyInWeld(elementIds.ToArray());
            return weldsByElementOrTip.Select(m => m.Id);
        }
    }
}
