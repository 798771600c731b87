/*
 * Reads beam stresses, nodal load data and property records from a FEMAP model through the shared
 * _femap object. The two stress methods reuse one feBeamCalculator, evaluate each element at both
 * ends (Position 0 and 1), and reduce the results to one signed value per element with the largest
 * magnitude. The load methods walk a load set with NextLoadDef, then NextLoad, inspecting each
 * load's runtime type. The property methods read feProp records, build entities through Create,
 * attach a material, and on any exception report the failing ID and throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using femap;
using DALTEDOR.Collections.Collections;
using ModelInterface.Material;
using Entity;
using ModelInterface;
using ModelInterface.Property;
using SharedResources.Properties;

namespace DALTEDOR.FemapAPI
{
    public partial class FemapEntityReader : FemapBase
    {
        /// <summary>
        /// Returns one shear stress per element, in the order of elementIds, taken from the s3 and
        /// s5 arrays of CalculateStress at both element ends.
        /// </summary>
        public List<double> CalculateBeamStresses(int outputSetId, List<int> elementIds)
        {
            try
            {
                BeamCalculator calculator = _femap.feBeamCalculator;
                // The calculator is shared, so this setting persists for every element in the
                // loop.
                calculator.MeshFactor = 1;
                List<double> result = new List<double>();
                foreach (var Id in elementIds)
                { 
                    calculator.Element = Id;
                    calculator.Position = 0;
                    int dummy;
                    object s1, s2, s3, s4, s5, s6;
                    calculator.CalculateStress(-outputSetId, zBeamCalculatorStressComponent.FBMC_SC_ZSHEAR, out dummy, out s1, out s2, out s3, out s4, out s5, out s6);
                    double[] posStress1 = (double[])s3;
                    double[] negStress1 = (double[])s5;
                    // Keeps the sign of whichever first entry has the larger magnitude. A tie goes
                    // to negStress1, because the comparison is strict; for example, s3[0] = -5 and
                    // s5[0] = 3 give -5.
                    double stress1 = System.Math.Abs(posStress1[0]) > System.Math.Abs(negStress1[0]) ? posStress1[0] : negStress1[0];
                    calculator.Position = 1;
                    s1 = null; s2 = null; s3 = null; s4 = null; s5 = null; s6 = null;
                    calculator.CalculateStress(-outputSetId, zBeamCalculatorStressComponent.FBMC_SC_ZSHEAR, out dummy, out s1, out s2, out s3, out s4, out s5, out s6);
                    double[] posStress2 = (double[])s3;
                    double[] negStress2 = (double[])s5;
                    double stress2 = System.Math.Abs(posStress2[0]) > System.Math.Abs(negStress2[0]) ? posStress2[0] : negStress2[0];
                    // The element's value is the end with the larger magnitude. On a tie, stress2
                    // wins.
                    result.Add(System.Math.Abs(stress1) > System.Math.Abs(stress2) ? stress1 : stress2);
                }
                return result;
            }
            catch (Exception )
            {
                return new List<double>();
            }
        }

        /// <summary>
        /// Combines axial stresses linearly across output sets, weighting each by its factor. The
        /// loop runs over factors.Count, so outputSetIds needs at least that many entries. Here min
        /// accumulates the end at Position 0 and max the end at Position 1.
        /// </summary>
        public List<double> CalculateLoadSetBeamStresses(List<int> outputSetIds, List<double> factors, List<int> elementIds)
        {
            try
            {
                BeamCalculator calculator = _femap.feBeamCalculator;
                calculator.MeshFactor = 1;
                List<double> result = new List<double>();
                foreach (var Id in elementIds)
                {
                    double[] min = null, max = null;
                    for (var i=0;i<factors.Count;i++)
                    {
                        var outputSetId = outputSetIds[i];
                        calculator.Element = Id;
                        calculator.Position = 0;
                        int dummy;
                        object s1, s2, s3, s4, s5, s6;
                        calculator.CalculateStress(-outputSetId, zBeamCalculatorStressComponent.FBMC_SC_AXIAL, out dummy, out s1, out s2, out s3, out s4, out s5, out s6);
                        // The accumulator is sized once, from the count returned by the first
                        // output set. Later sets add into the same array, so their stress arrays
                        // must not be longer than that first length.
                        if (min==null)
                            min=new double[dummy];
                        double[] stress1 = (double[])s2;
                        for (int xx= 0;xx < stress1.Length;xx++)
                        {
                            // Example with factors [1.0, 0.5]: end-0 stresses [10, -4] from the
                            // first set and [2, 6] from the second give min = [11, -1].
                            min[xx] += stress1[xx] * factors[i];
                        }

                        calculator.Position = 1;
                        s1 = null; s2 = null; s3 = null; s4 = null; s5 = null; s6 = null;
                        calculator.CalculateStress(-outputSetId, zBeamCalculatorStressComponent.FBMC_SC_AXIAL, out dummy, out s1, out s2, out s3, out s4, out s5, out s6);
                        if (max == null)
                            max = new double[dummy];
                        double[] stress2 = (double[])s2;
                        for (int xx = 0; xx < stress2.Length; xx++)
                        {
                            max[xx] += stress2[xx] * factors[i];
                        }
                    }

                    // If factors is empty, both arrays stay null and the element gets 0.
                    if (max!=null && min!=null)
                    {
                        if (max.Length > 0 && min.Length > 0) 
                        { 
                            // The extremes of both ends go to AbsoluteMax, and the result is
                            // narrowed to float. For example, max = [3, -8] and min = [5, 1] give
                            // -8.
                            var list=new List<double>() { max.Min(), max.Max(), min.Min(), min.Max() }; 
                            result.Add((float)AbsoluteMax(list));
                        }
                        else
                            result.Add(0);
                    }
                    else
                        result.Add(0);
                }
                return result;
            }
            catch (Exception )
            {
                return new List<double>();
            }
        }

        /// <summary>
        /// Returns the signed entry with the largest magnitude. It starts from 0, so an all-zero
        /// list gives 0, and the earlier entry wins a tie: [4, -4] gives 4.
        /// </summary>
        private static double AbsoluteMax( List<double> mList)
        {
            if (mList.Count == 0)
                return 0;
            double max = 0;
            foreach (var l in mList)
            {
                if (System.Math.Abs(l) > System.Math.Abs(max))
                    max = l;
            }
            return max;
        }

        /// <summary>
        /// Returns true only if the load set has no body acceleration, velocity or default
        /// temperature, no geometric or temperature loads, at least one mesh load, and every mesh
        /// load under a nodal force or moment definition. Loads of any other type are ignored.
        /// </summary>
        public bool IsNodalForceFemLoad(int femLoadId)
        {
            LoadSet femapLoadSet = _femap.feLoadSet;
            femapLoadSet.Get(femLoadId);
            if (femapLoadSet.BodyAccelOn) return false;
            if (femapLoadSet.BodyVelocityOn) return false;
            if (femapLoadSet.BodyDefTempOn) return false;
            object RawDefinition;
            bool result = false;
            // This loop continues while the return code converts to true, whereas
            // GetNodalForceInfo compares the code against FE_OK.
            while (Convert.ToBoolean(femapLoadSet.NextLoadDef(out RawDefinition)))
            {
                LoadDefinition def = (LoadDefinition)RawDefinition;
                object RawLoad;
                while (def.NextLoad(out RawLoad) == zReturnCode.FE_OK)
                {
                    if (RawLoad is LoadGeom) return false;
                    if (RawLoad is LoadETemp) return false;
                    if (RawLoad is LoadNTemp) return false;

                    if (RawLoad is LoadMesh)
                    {
                        if (def.loadType != zLoadType.FLT_NFORCE && def.loadType != zLoadType.FLT_NMOMENT) return false;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Produces parallel lists with one entry per mesh load: nodesIds[i] is the node and
        /// forces[i] is {force, moment}. Only the array matching the definition type is filled. A
        /// node carrying both a force and a moment therefore appears twice.
        /// </summary>
        public void GetNodalForceInfo(int femLoadId, out string title, out List<int> nodesIds, out List<List<double[]>> forces)
        {
            nodesIds = new List<int>();
            forces= new List<List<double[]>>();
            LoadSet femapLoadSet = _femap.feLoadSet;
            femapLoadSet.Get(femLoadId);
            title = femapLoadSet.title;
            object RawDefinition;
            while (femapLoadSet.NextLoadDef(out RawDefinition) == zReturnCode.FE_OK)
            {
                LoadDefinition def = (LoadDefinition)RawDefinition;
                object RawLoad;
                while (def.NextLoad(out RawLoad) == zReturnCode.FE_OK)
                {
                    // Loads that are not mesh loads are skipped. A mesh load under any other
                    // definition type is still added, with both arrays zero.
                    if (!(RawLoad is LoadMesh loadMesh)) continue;
                    double[] force = new double[3];
                    double[] moment = new double[3];
                    if (def.loadType == zLoadType.FLT_NFORCE)
                    {
                        force[0] = loadMesh.get_load(0);
                        force[1] = loadMesh.get_load(1);
                        force[2] = loadMesh.get_load(2);
                    }
                    if (def.loadType == zLoadType.FLT_NMOMENT)
                    {
                        moment[0] = loadMesh.get_load(0);
                        moment[1] = loadMesh.get_load(1);
                        moment[2] = loadMesh.get_load(2);
                    }
                    forces.Add(new List<double[]>() { force, moment });
                    nodesIds.Add(loadMesh.meshID);
                }
            }
        }

        /// <summary>
        /// Returns null if the record cannot be read or Create yields null. A missing material, or
        /// a rigid element type, gets an empty material with ID 0.
        /// </summary>
        public IProperty GetProperty(int id, ICollectionId<IMaterial> materials )
        {
                var emptyMaterial = new Material(0, Resources.Empty, new double[0]);

            try
            {
                Prop femapProperty = _femap.feProp;
                if (femapProperty.Get(id) != zReturnCode.FE_OK) return null;
                ElementType type = (ElementType)femapProperty.type;
                object RawData = femapProperty.vflagI;
                double[] outline =(double[])femapProperty.outline;

                IMaterial material = materials.GetById(femapProperty.matlID);
                if (material == null || type == ElementType.LRigid) material = emptyMaterial;
                // Because entity is dynamic, the Material and Color assignments bind at runtime to
                // whatever type Create returns.
                dynamic entity = Create(id, type, femapProperty.title,  (double[])femapProperty.vpval, (int[])RawData, outline, femapProperty.layupID, femapProperty.refCS);
                if (entity == null) return null;
    
                entity.Material = material;
                entity.Color =  femapProperty.color;
                return entity;
            }
            catch (Exception )
            {
                OnErrorMessage(string.Format(Resources.ObjectFailedToRead, Resources.Prop + " ID = " + id));
                throw new Exception(Resources.PropertiesFailedToRead);
            }
        }

        /// <summary>
        /// Reads every property ID returned by the GetProperties overload. Records that fail to
        /// load or that Create rejects are skipped without notice.
        /// </summary>
        public List<IProperty> GetProperties(ICollectionId<IMaterial> materials )
        {
            if (!GetProperties(out int[] ids, out string[] titles))
                throw new Exception(Resources.PropertiesFailedToRead)
;
            // One empty-material instance is shared by every property in this call that lacks a
            // material.
            var emptyMaterial = new Material(0, Resources.Empty, new double[0]);


            // Declared outside the try so the catch can name the property being read when the
            // failure happened.
            int id = 0;
            try
            {
                List<IProperty> props = new List<IProperty>();
                Prop femapProperty = _femap.feProp;
                foreach (var rid in ids)
                {
                    id = rid;
                    if (femapProperty.Get(rid) != zReturnCode.FE_OK) continue;
                    ElementType type = (ElementType)femapProperty.type;
                    object RawData = femapProperty.vflagI;
                    double[] outline = (double[])femapProperty.outline;

                    dynamic entity = Create(rid, type, femapProperty.title, (double[])femapProperty.vpval, (int[])RawData, outline, femapProperty.layupID, femapProperty.refCS);
                    if (entity == null) continue;

                    IMaterial material = materials.GetById(femapProperty.matlID);
                    if (material == null || type == ElementType.LRigid) material = emptyMaterial;

                    entity.Material = material;
                    entity.Color = femapProperty.color;
            
                    props.Add(entity);
                }
                return props;
            }
            catch (Exception )
            {
                OnErrorMessage(string.Format(Resources.ObjectFailedToRead, Resources.Prop + " ID = " + id));
                throw new Exception(Resources.PropertiesFailedToRead);
            }
        }
    }
}
