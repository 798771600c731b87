using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;

namespace DALTEDOR.FemapAPI {
    /// <summary>
    /// FEMAP object factory
    /// </summary>
    class FemapObjectFactory
    {
        /// <summary>
        /// Creates a corresponding object accordingly with type
        /// </summary>
        public static object Create(femap.model femap, FemEntityType type)
	    {
		    // Kinds without a case fall through and return null, so callers must check the result.
		    object result = null;
			switch (type)
			{
				case FemEntityType.feProp:
					result = femap.feProp;
					break;

				case FemEntityType.feAnalysis:
					result = femap.feAnalysisMgr;
					break;
				
				case FemEntityType.feBCSet:                                        
					result = femap.feBCSet;
					break;
				
				case FemEntityType.feCSys:                                         
					result = femap.feCSys;
					break;
				
				case FemEntityType.feCurve:                                        
					result = femap.feCurve;
					break;
				
				case FemEntityType.feElem:                                         
					result = femap.feElem;
					break;
				
				case FemEntityType.feGroup:                                        
					result = femap.feGroup;
					break;
				
				case FemEntityType.feLoadSet:                                      
					result = femap.feLoadSet;
					break;
				
				case FemEntityType.feMatl:                                         
					result = femap.feMatl;
					break;
				
				case FemEntityType.feNode:                                         
					result = femap.feNode;
					break;
				
				// Both output set kinds share the same output set object.
				case FemEntityType.feOutputCsetSetNoOrient:                        
					result = femap.feOutputSet;
					break;
				
				case FemEntityType.feOutputCset:                                   
					result = femap.feOutputSet;
					break;
				
				case FemEntityType.feOutput:                                       
					result = femap.feOutput;
					break;
				
				case FemEntityType.fePoint:                                        
					result = femap.fePoint;
					break;
				
				case FemEntityType.feSurface:                                      
					result = femap.feSurface;
					break;
				
				case FemEntityType.feText:                                         
					result = femap.feText;
					break;
				
				case FemEntityType.feView:                                         
					result = femap.feView;
					break;
				
				case FemEntityType.feSolid:                                        
					result = femap.feSolid;
					break;
				
				case FemEntityType.feVar:                                          
					result = femap.feVar;
					break;

				// feLoad gives the load definition object, not an individual load.
				case FemEntityType.feLoad:                                         
					result = femap.feLoadDefinition;
					break;

				case FemEntityType.feConnection:
					result = femap.feConnection;
					break;

				case FemEntityType.feConnectionProp:
					result = femap.feConnectionProp;
					break;

				case FemEntityType.feBCDefinition:
					result = femap.feBCDefinition;
					break;

				case FemEntityType.feBCEqn:
					result = femap.feBCEqn;
					break;

				case FemEntityType.feBCGeom:
					result = femap.feBCGeom;
					break;

				// feBCG3f gives the contact object rather than a boundary condition object.
				case FemEntityType.feBCG3f:
					result = femap.feContact;
					break;

				// feBCOrient gives the data surface object.
				case FemEntityType.feBCOrient:
					result = femap.feDataSurf;
					break;

				case FemEntityType.feBCNode:
					result = femap.feBCNode;
					break;

				case FemEntityType.feLayup:
					result = femap.feLayup;
					break;

				case FemEntityType.feLayer:
					result = femap.feLayer;
					break;
			}
			return result;
	    }


        /// <summary>
        /// Creates a corresponding object accordingly with type
        /// </summary>
        public static object CreateTitled(femap.model femap, TitledEntityType type) {
		    // Each titled kind is resolved through Create, so it returns the same objects as the
		    // matching FemEntityType; unmapped kinds give null.
		    object result = null;
			switch (type)
			{
				case TitledEntityType.Analysis:
					result = FemapObjectFactory.Create(femap, FemEntityType.feAnalysis);
					break;
				
				case TitledEntityType.BCSet: 
					result = FemapObjectFactory.Create(femap, FemEntityType.feBCSet);
					break;
				
				case TitledEntityType.CSys:	
					result = FemapObjectFactory.Create(femap, FemEntityType.feCSys);
					break;
				
				case TitledEntityType.Group:
					result = FemapObjectFactory.Create(femap, FemEntityType.feGroup);
					break;
				
				case TitledEntityType.LoadSet:
					result = FemapObjectFactory.Create(femap, FemEntityType.feLoadSet);
					break;
				
				case TitledEntityType.Material:
					result = FemapObjectFactory.Create(femap, FemEntityType.feMatl);
					break;
				
				// OutputCset goes through the no-orientation output set kind, which Create maps to
				// the output set object.
				case TitledEntityType.OutputCset:
					result = FemapObjectFactory.Create(femap, FemEntityType.feOutputCsetSetNoOrient);
					break;
				
				// OutputSet maps to feOutput, which Create resolves to the output object, not the
				// output set object.
				case TitledEntityType.OutputSet:
					result = FemapObjectFactory.Create(femap, FemEntityType.feOutput);
					break;
				
				case TitledEntityType.Property:
					result = FemapObjectFactory.Create(femap, FemEntityType.feProp);
					break;
				
				case TitledEntityType.View:
					result = FemapObjectFactory.Create(femap, FemEntityType.feView);
					break;
			}
		    return result;
	    }
    }
}
