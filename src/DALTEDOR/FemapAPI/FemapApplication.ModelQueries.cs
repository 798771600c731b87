using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Geometry;
using Entity.Groups;
using ModelInterface.Fem_Load;
using ModelInterface.Geometry;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapApplication
    {
        /// <summary>
        /// The solid geometry bodies of the model, with their titles.
        /// </summary>
        public List<IFemapGeometryEntity> GetGeometryList()
        {
            var solids = FemapManager.FemapApp.feSolid;
            solids.GetTitleList(0, 0, out int count, out object ids, out object titles);
            if (count == 0)
                return new List<IFemapGeometryEntity>();
            var titleArray = (string[])titles;
            return ((int[])ids).Select((id, i) => (IFemapGeometryEntity)new FemapGeometryEntityEntity(id, titleArray[i] ?? "")).ToList();
        }

        /// <summary>
        /// The group with the ids of its nodes, elements, points, curves and surfaces; null when
        /// there is no such group.
        /// </summary>
        public Group GetSingleGroup(int id)
        {
            if (FemapManager.FemapApp.feGroup.Exist(id) != femap.zReturnCode.FE_OK)
                return null;
            List<int> Entities(FemEntityType type) => EntityReader.GetEntitiesFromGroup(id, type).ToList();
            return new Group(id, EntityReader.GetEntityTitle(TitledEntityType.Group, id) ?? "", Entities(FemEntityType.Node),
                Entities(FemEntityType.Element), Entities(FemEntityType.Point), Entities(FemEntityType.Curve), Entities(FemEntityType.Surface));
        }

        /// <summary>
        /// The body loads of the load set: translational and rotational acceleration, rotational
        /// velocity about the centre of rotation, and the default temperature; null when the set
        /// cannot be read. Its coordinate system comes from GetFemLoadBodyDefinitionCsys.
        /// </summary>
        public FemLoadBodyDefinition GetFemLoadBodyDefinition(int loadSetId)
        {
            try
            {
                var loadSet = FemapManager.FemapApp.feLoadSet;
                if (loadSet.Get(loadSetId) != femap.zReturnCode.FE_OK)
                    return null;
                var acceleration = ((Array)loadSet.vBodyAccel).Cast<double>().ToArray();
                var velocity = ((Array)loadSet.vBodyVelocity).Cast<double>().ToArray();
                var origin = ((Array)loadSet.vBodyOrigin).Cast<double>().ToArray();
                return new FemLoadBodyDefinition(acceleration.Take(3).ToArray(), velocity.Take(3).ToArray(), origin.Take(3).ToArray(),
                    acceleration.Skip(3).Take(3).ToArray(), loadSet.BodyAccelOn, loadSet.BodyVelocityOn, loadSet.BodyDefTempOn, loadSet.BodyDefTemp)
                {
                    Id = loadSetId,
                    Title = loadSet.title
                };
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return null;
            }
        }

        public int GetFemLoadBodyDefinitionCsys(int loadSetId)
        {
            var loadSet = FemapManager.FemapApp.feLoadSet;
            return loadSet.Get(loadSetId) == femap.zReturnCode.FE_OK ? loadSet.BodyLoadCSys : 0;
        }
    }
}
