/*
 * Wraps a FEMAP model object to answer questions about its contents: active IDs, entity lists and
 * counts, ID ranges, existence and deletability, and bounding-box extents. Every entity-typed
 * query turns the caller's FemEntityType into a FEMAP data type through
 * Constants.Entity2ZDataType, indexed by the enum's integer value. The only state is the model
 * reference taken by the constructor, so calls can come in any order. Several methods catch any
 * exception and fall back to an empty array, false or true instead of throwing.
 */
using System;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.FemapAPI {
    public class FemapModelInfo : FemapBase {
	    private readonly femap.model _femap;

		public int ActiveViewId {
		    get
		    {
		        int ActiveID;
		        // FEMAP hands back the active view through an out parameter rather than a return
		        // value.
		        _femap.feAppGetActiveView(out ActiveID);
		        return ActiveID;
		    }
		}

		public bool ModelNeedBox => _femap.Info_ModelNeedBox;

		public double GeometryScaleFactor => _femap.Info_GeometryScale;

		public int GetActiveId(FemEntityType type)
		{
			return _femap.get_Info_ActiveID((femap.zDataType)Constants.Entity2ZDataType[(int)type]);
		}

	    public int[] GetEntities(FemEntityType type)
	    {
	        try {
		        // Fills a FEMAP set with every entity of the type, then reads it out as a COM
		        // array.
		        var s = _femap.feSet;
		        s.AddAll((femap.zDataType) Constants.Entity2ZDataType[(int)type]);
	        
		        s.GetArray(out var numEntities, out var oIDs);
		        
		        int[] ids = null;
		        // With no entities the out array is not cast, so callers get an empty array, never
		        // null; any exception also yields an empty array.
		        if (numEntities > 0) {
			        ids = (int[])oIDs;
		        }

		        return ids ?? new int[0];
	        } catch (Exception) {
		        return new int[0];
	        }
	    }

	    public int GetEntityCount(FemEntityType type)
		{
			// For output sets, five sets including the working set give a result of 4.
			var result = _femap.get_Info_Count((femap.zDataType)Constants.Entity2ZDataType[(int)type]);

			if (type == FemEntityType.OutputSet)
			{
				femap.OutputSet os = _femap.feOutputSet;
				// Walks every output set and subtracts one if a set titled
				// "DALTEDOR.WorkOutputSet" exists, so the count leaves out that working set; the
				// loop stops at the first match.
				while(Convert.ToBoolean(os.Next()))
				{
					if (os.title == "DALTEDOR.WorkOutputSet")
					{
						result -= 1;
						break;
					}
				}
				return result;
			}
			else
			{
				return result;
			}
		}

		public bool GetEntityDeletable(FemEntityType type, int id)
		{
			dynamic dynObj = FemapObjectFactory.Create(_femap, (FemEntityType)Constants.Entity2ZDataType[(int)type]);
			// A result of -1 counts as deletable; any other value gives false.
			return dynObj.deletable(id) == -1;
		}

		public bool GetEntityExist(FemEntityType type, int id)
		{
			dynamic dynObj = FemapObjectFactory.Create(_femap, (FemEntityType)Constants.Entity2ZDataType[(int)type]);

			// A null factory result, which happens for types the factory does not map, reports the
			// entity as absent instead of failing.
			return dynObj != null && dynObj.exist(id) == -1;

		}

		public int GetMaxEntityId(FemEntityType type)
		{
			return _femap.get_Info_MaxID((femap.zDataType)Constants.Entity2ZDataType[(int)type]);
		}

		public int GetMinEntityId(FemEntityType type)
		{
			return _femap.get_Info_MinID((femap.zDataType)Constants.Entity2ZDataType[(int)type]);
		}

		public int GetNextEmptyId(FemEntityType type)
		{
			return _femap.get_Info_NextID((femap.zDataType) Constants.Entity2ZDataType[(int)type]);
		}

	    public FemapModelInfo(femap.model femap)
	    {
	        _femap = femap;
	    }

	    public bool IsModelOptimized()
	    {
	        try {
		        var numElems = _femap.get_Info_Count(femap.zDataType.FT_ELEM);
		        var numNodes = _femap.get_Info_Count(femap.zDataType.FT_NODE);
		        var numMats = _femap.get_Info_Count(femap.zDataType.FT_MATL);
		        var numProps = _femap.get_Info_Count(femap.zDataType.FT_PROP);
	            
		        double numEntities = numElems + numNodes + numMats + numProps;
		        // Small models, with fewer than 10000 entities across the four kinds, count as
		        // optimized without checking their IDs.
		        if (numEntities< 10000) {
			        return true;
		        }

		        var maxElemId = _femap.get_Info_MaxID(femap.zDataType.FT_ELEM);
		        var maxNodeId = _femap.get_Info_MaxID(femap.zDataType.FT_NODE);
		        var maxMatId = _femap.get_Info_MaxID(femap.zDataType.FT_MATL);
		        var maxPropId = _femap.get_Info_MaxID(femap.zDataType.FT_PROP);

		        // A ratio near 1 means IDs are densely packed, e.g. 20000 elements with a highest
		        // ID of 25000 gives 1.25, which passes. A kind with zero entities gives an
		        // infinite or NaN ratio, so the check fails.
		        double maxElemRatio = (double)maxElemId/numElems;
		        double maxNodeRatio = (double)maxNodeId/numNodes;
		        double maxMatRatio = (double)maxMatId/numMats;
		        double maxPropRatio = (double)maxPropId/numProps;

		        return (maxElemRatio < 1.5) && (maxNodeRatio < 1.5) &&
		               (maxMatRatio < 1.5) && (maxPropRatio < 1.5);
	        } catch (Exception) {
		        // Errors while querying count as optimized.
		        return true;
	        }
	    }

		public bool GetModelCenter(ref double x, ref double y, ref double z)
		{
		    try {
		        // Index 1 of the size query is the upper extent and index 0 the lower, so a range
		        // from 0 to 10 gives a centre of 5. If a later axis throws, the earlier axes have
		        // already been written.
		        x = (_femap.get_Info_ModelSizeX(1) + _femap.get_Info_ModelSizeX(0))/2.0;
		        y = (_femap.get_Info_ModelSizeY(1) + _femap.get_Info_ModelSizeY(0))/2.0;
		        z = (_femap.get_Info_ModelSizeZ(1) + _femap.get_Info_ModelSizeZ(0))/2.0;
		    } catch (Exception) {
		        return false;
		    }
		    return true;
		}

		public bool GetModelMinMaxCoordinates(ref double[] min, ref double[] max)
		{
		    try {
		        // The arrays are replaced only if all three lower extents are read without error.
		        min = new [] { _femap.get_Info_ModelSizeX(0), _femap.get_Info_ModelSizeY(0), _femap.get_Info_ModelSizeZ(0) };
		        max = new [] { _femap.get_Info_ModelSizeX(1), _femap.get_Info_ModelSizeY(1), _femap.get_Info_ModelSizeZ(1) };
		    } catch (Exception) {
		        return false;
		    }
		    return true;
		}

		public bool CheckIfFemapAccessible() {
			// Reading the view's Active property reaches into FEMAP; if that throws, the exception
			// passes to the caller, so returning true means the call went through.
			var v = _femap.feView;
			var active = v.Active;
			return true;
		}
	}
}
