/*
 * Named entity with an Id and title that carries a DataTable, AltitudeTable, and is serialized to
 * XML under the root element Wind.
 */
using System.Data;
using System.Xml.Serialization;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.FemLoads
{
    [XmlRoot( "Wind" )]
    public class WindAltitude : EntityIdTitle
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it starts the entity with Id 0.
        /// </summary>
        public WindAltitude() : base( 0 )
        {
        }

        public WindAltitude( DataTable altitudeTable, int id, string title ) : base( id, title, "" )
        {
            AltitudeTable = altitudeTable;
        }

        public DataTable AltitudeTable { get; set; }
    }
}
