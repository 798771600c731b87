/*
 * Reads connectors, connection properties and connection regions from the FEM model. GetConnectors
 * and GetConnector take the property and region collections as arguments. A caller therefore
 * fetches them first with GetConnectionProperties and GetConnectionRegions, and can reuse them
 * across connector reads.
 */
namespace DALTEDOR.FEMInterface
{
    using DALTEDOR.Collections.Collections;
    using ModelInterface.Model;

    public interface IFemContact
    {
        ICollectionIdTitle<IFemConnector> GetConnectors(
            ICollectionIdTitle<IFemConnectionProperties> connectionPropertiesCollection,
            ICollectionIdTitle<IFemConnectionRegion> connectionRegionsCollection);

        ICollectionIdTitle<IFemConnectionProperties> GetConnectionProperties();

        ICollectionIdTitle<IFemConnectionRegion> GetConnectionRegions();

        IFemConnectionProperties GetConnectionProperty(int id);

        IFemConnectionRegion GetConnectionRegion(int id);

        IFemConnector GetConnector(int id,
            ICollectionIdTitle<IFemConnectionProperties> connectionPropertiesCollection,
            ICollectionIdTitle<IFemConnectionRegion> connectionRegionsCollection);
    }
}
