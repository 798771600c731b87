/*
 * Maps an entity kind to the FEMAP model object that handles entities of that kind, so callers can
 * use one object to query or edit any entity type. Create holds the mapping from FemEntityType,
 * and CreateTitled translates the smaller TitledEntityType set into FemEntityType values and
 * delegates to Create. Both return a plain object, which callers such as the model-info queries
 * use through dynamic dispatch. A kind that neither switch lists gives null.
 */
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
		    // Stays null for any enum value without a case, so callers must check before using it.
		    object result = null;
			// Each case reads a property of the model, so the object returned belongs to the model
			// passed in.
			switch (type)
			{
				case FemEntityType.Prop:
					result = femap.feProp;
					break;

				case FemEntityType.Analysis:
					result = femap.feAnalysisMgr;
					break;
				
				case FemEntityType.ConstraintSet:                                        
					result = femap.feBCSet;
					break;
				
				case FemEntityType.CoordinateSystem:                                         
					result = femap.feCSys;
					break;
				
				case FemEntityType.Curve:                                        
					result = femap.feCurve;
					break;
				
				case FemEntityType.Element:                                         
					result = femap.feElem;
					break;
				
				case FemEntityType.Group:                                        
					result = femap.feGroup;
					break;
				
				case FemEntityType.LoadSet:                                      
					result = femap.feLoadSet;
					break;
				
				case FemEntityType.Material:                                         
					result = femap.feMatl;
					break;
				
				case FemEntityType.Node:                                         
					result = femap.feNode;
					break;
				
				case FemEntityType.OutputSet:                        
					// Output sets and output vectors map to two different objects, feOutputSet and
					// feOutput.
					result = femap.feOutputSet;
					break;
				
				case FemEntityType.OutputVector:                                       
					result = femap.feOutput;
					break;
				
				case FemEntityType.Point:                                        
					result = femap.fePoint;
					break;
				
				case FemEntityType.Surface:                                      
					result = femap.feSurface;
					break;
				
				case FemEntityType.Text:                                         
					result = femap.feText;
					break;
				
				case FemEntityType.View:                                         
					result = femap.feView;
					break;
				
				case FemEntityType.Solid:                                        
					result = femap.feSolid;
					break;
				
				case FemEntityType.Variable:                                          
					result = femap.feVar;
					break;

				case FemEntityType.LoadDefinition:                                         
					result = femap.feLoadDefinition;
					break;

				case FemEntityType.Connection:
					result = femap.feConnection;
					break;

				case FemEntityType.ConnectionProperty:
					result = femap.feConnectionProp;
					break;

				case FemEntityType.ConstraintDefinition:
					result = femap.feBCDefinition;
					break;

				case FemEntityType.ConstraintEquation:
					result = femap.feBCEqn;
					break;

				case FemEntityType.ConstraintGeometry:
					result = femap.feBCGeom;
					break;

				case FemEntityType.Contact:
					result = femap.feContact;
					break;

				case FemEntityType.DataSurface:
					result = femap.feDataSurf;
					break;

				case FemEntityType.NodalContraint:
					// NodalContraint is spelled this way in the enum, and it maps to the nodal
					// constraint object.
					result = femap.feBCNode;
					break;

				case FemEntityType.Layup:
					result = femap.feLayup;
					break;

				case FemEntityType.Layer:
					result = femap.feLayer;
					break;
			}
			// The result is typed as object because the FEMAP entity objects share no common type
			// here.
			return result;
	    }


        /// <summary>
        /// Creates a corresponding object accordingly with type
        /// </summary>
        public static object CreateTitled(femap.model femap, TitledEntityType type) {
		    // Only these ten titled kinds are handled; any other value returns null.
		    object result = null;
			switch (type)
			{
				case TitledEntityType.Analysis:
					// Each titled kind is sent to the FemEntityType of the same name, so both
					// switches stay in step.
					result = FemapObjectFactory.Create(femap, FemEntityType.Analysis);
					break;
				
				case TitledEntityType.ConstraintSet: 
					result = FemapObjectFactory.Create(femap, FemEntityType.ConstraintSet);
					break;
				
				case TitledEntityType.CoordinateSystem:	
					result = FemapObjectFactory.Create(femap, FemEntityType.CoordinateSystem);
					break;
				
				case TitledEntityType.Group:
					result = FemapObjectFactory.Create(femap, FemEntityType.Group);
					break;
				
				case TitledEntityType.LoadSet:
					result = FemapObjectFactory.Create(femap, FemEntityType.LoadSet);
					break;
				
				case TitledEntityType.Material:
					result = FemapObjectFactory.Create(femap, FemEntityType.Material);
					break;
				
				// OutputSet goes through the no-orientation output set kind, which Create maps to
				// the output set object.
				case TitledEntityType.OutputSet:
					result = FemapObjectFactory.Create(femap, FemEntityType.OutputSet);
					break;
				
				// OutputVectorData maps to feOutput, which Create resolves to the output object, not the
				// output set object.
				case TitledEntityType.OutputVectorData:
					result = FemapObjectFactory.Create(femap, FemEntityType.OutputVector);
					break;
				
				case TitledEntityType.Prop:
					result = FemapObjectFactory.Create(femap, FemEntityType.Prop);
					break;
				
				case TitledEntityType.View:
					result = FemapObjectFactory.Create(femap, FemEntityType.View);
					break;
			}
		    // Passes on whatever Create returns, including null.
		    return result;
	    }
    }
}
