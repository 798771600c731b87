/*
 * Describes one compression-only support entry: a node, a direction vector and its source
 * coordinate system, with vector and clone helpers.
 */
using CommonInterfaces;
using DALTEDOR.Model;
using Common;


namespace ModelInterface.CompressionOnlySupport
{
    public interface ICompressionOnlySupportToolItem : ISaveModelItem
    {
        int NodeId { get; set; }
        Vector Direction { get; set; }
        ICoordinateSystem SourceCsys { get; set; }

        Vector[] GetCsys();
        ICompressionOnlySupportToolItem Clone();
    }
}
