/*
 * Wraps one plate thickness value as an id/title entity, so the model's thicknesses can be listed
 * and picked like other entities. GetCollectionIdTitle turns the model's thickness list into
 * numbered entities. GetElementsIdsFromModel maps a chosen entity back to the elements whose plate
 * property has that thickness. Edit and Clone copy the four stored fields: id, title, description
 * and thickness.
 */
using System;
using Common;
using ModelInterface;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Entities
{
    public class ThicknessEntity : IEntityIdTitle, IGetElementsFromModel
    {
        public EntityType EntityType => EntityType.ThicknessPlot;
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Formatted with the current culture, whereas GetCollectionIdTitle sets Title with the
        /// invariant culture. IdTitle and EntityTypeIdTitle follow this value, not Title.
        /// </summary>
        public string DefaultTitle => string.Format("{0}", (object) Thickness);
        public string Description { get; set; }

        public double Thickness { get; set; }

        public string EntityTypeDescription => string.Empty;

        public string IdTitle => DefaultTitle;
        public string EntityTypeIdTitle => IdTitle;

        public ThicknessEntity()
        {
            Id = 0;
            // Evaluated while Thickness is still 0, so Title starts as the text of 0. It is not
            // updated when the second constructor later sets Thickness.
            Title = DefaultTitle;
            Description = string.Empty;
            Thickness = 0.0;
        }

        public ThicknessEntity(int id, double thickness) : this()
        {
            Id = id;
            Thickness = thickness;
        }

        public void Edit(IEntityId newEntity)
        {
            // Any other entity type is ignored, leaving this instance unchanged.
            if (!(newEntity is ThicknessEntity thicknessEntity)) return;
            Id = thicknessEntity.Id;
            Title = thicknessEntity.Title;
            Description = thicknessEntity.Description;
            Thickness = thicknessEntity.Thickness;
        }

        public IEntityId Clone()
        {
            ThicknessEntity thicknessEntity = new ThicknessEntity();
            thicknessEntity.Edit(this);
            return thicknessEntity;
        }

        public List<int> GetElementsIdsFromModel(IModel model)
        {
            // First collects the ids of plate properties whose T1 matches Thickness through
            // IsEqual, then asks the model for the elements using those property ids.
            List<int> propIds = model.GetPlateProperties().Where(p => p.T1.IsEqual(Thickness))
                .Select(x => x.Id).ToList();
            return model.GetElementsByProperty(propIds).ToList();
        }

        public static ICollectionIdTitle<ThicknessEntity> GetCollectionIdTitle(IModel model)
        {
            List<double> thicknesses = model.Thicknesses;
            CollectionIdTitle<ThicknessEntity> collectionIdTitle = new CollectionIdTitle<ThicknessEntity>();
            foreach (var thickness in thicknesses)
            {
                // Id is read from FollowingId before each Add. A thickness that appears twice in
                // model.Thicknesses becomes two separate entities, and each Title uses the
                // invariant culture.
                collectionIdTitle.Add(new ThicknessEntity(collectionIdTitle.FollowingId, thickness) { Title = thickness.ToString(CultureInfo.InvariantCulture) });
            }
            return collectionIdTitle;
        }

        public event DisposedEventHandler Disposed;

        public void Dispose()
        {
        }

        public event EntityRemovedEventHandler EntityRemoved;

        public void OnEntityRemoved()
        {
        }

        public event UpdateEventHandler EntityUpdated;

        public void OnEntityUpdated()
        {
        }

        public event TitleUpdatedEventHandler TitleChanged;

        public IdTitleStruct GetIdTitle()
        {
            return new IdTitleStruct(Id, Title);
        }

        public void OnTitleChanged()
        {
        }
    }
}
