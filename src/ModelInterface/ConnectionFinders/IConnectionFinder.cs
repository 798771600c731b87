using CommonInterfaces;
using DALTEDOR.Collections.Collections;
using ModelInterface.ConnectionFinders.Connections;
using System;
using System.Collections.Generic;
namespace ModelInterface.ConnectionFinders
{
    /// <summary>
    /// Raised by Updated.
    /// </summary>
    public delegate void ConnectionFinderEventHandler();

    /// <summary>
    /// Represents a connection finder.
    /// </summary>
    public interface IConnectionFinder : ICloneable
    {
        /// <summary>
        /// Gets or sets the collection of the connections.
        ///
        ///  Note:
        ///     Setter only adds connections to `Connections`. Setter does not clear existing items in `Connections`.
        /// </summary>
        ICollectionIdTitle<IBaseConnection> Connections { get; set; }

        /// <summary>
        /// Gets the collection of the connections removed after update.
        /// </summary>
        HashSet<IBaseConnection> ConnectionsRemoved { get; }

        /// <summary>
        /// Gets or sets settings of the connection finder.
        /// </summary>
        ConnectionFinderSettings Settings { get; set; }

        /// <summary>
        /// Searches the model for connections and fills Connections.
        /// </summary>
        void FindConnections();

        void Edit(IConnectionFinder connectionFinder);

        event ConnectionFinderEventHandler Updated;

        void OnUpdated();

        /// <summary>
        /// Returns connections whose elements are all in elementIds.
        /// </summary>
        IEnumerable<IBaseConnection> GetConnectionsByElementsIdsAllInConnections(int[] elementIds);

        /// <summary>
        /// Returns connections with at least one element in elementIds.
        /// </summary>
        IEnumerable<IBaseConnection> GetConnectionsByElementsIdsAnyInConnections(int[] elementIds);

        /// <summary>
        /// Problems found while remapping elements are appended to msg.
        /// </summary>
        void UpdateElements(IModel model, ref string msg);
    }
}
