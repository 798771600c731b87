using Common;
using Entity.Settings;
using Entity.Shapes;
using ModelInterface;
using SharedResources.Properties;

namespace DALTEDOR.Model.FemLoads
{
    /// <summary>
    /// List of data per wave causes
    /// </summary>
    public class WaveSummaryData
    {
        /// <summary>
        /// X steps
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// Angle of the wave
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// Wave direction
        /// </summary>
        public Vector Direction { get; set; }
        /// <summary>
        /// Resultant force of wave acting upon the structure
        /// </summary>
        public double TotalForce { get; set; }
        /// <summary>
        /// Resultant moment around the origin in waveposition either seabed or crest
        /// </summary>
        public double TotalMoment { get; set; }
        /// <summary>
        /// Waveposition either seabed or crest
        /// </summary>
        public Point3D SeabedPoint { get; set; }

        /// <summary>
        /// Title for FEM Load
        /// </summary>
        public string Title => GetTitle();

        /// <summary>
        /// The title is rebuilt from the current values on every read of Title, so changing a
        /// property changes the title too.
        /// </summary>
        private string GetTitle()
        {
            // Moment and force are formatted with the SmallForce category and X with the
            // BeamCoordinate category, so their units and precision follow CategorySettings. Angle
            // always shows two decimals, for example 45 gives 45.00.
            return Resources.Femap_Total + " " + Resources.Moment + " " + CategorySettings.GetNum(TotalMoment, ResultGroup.Forces) +
                   "; " + Resources.Femap_Total + " " + Resources.Force + " " + CategorySettings.GetNum(TotalForce, ResultGroup.Forces) +
                   "; x " + CategorySettings.GetNum(X, ResultGroup.Length) +
                   "; " + $"{Resources.Angle} {Angle:0.00}";
        }
    }

    /// <summary>
    /// Wave coefficient information
    /// </summary>
    public class CoeffData
    {
        /// <summary>
        /// Drag coefficient times area
        /// </summary>
        public double CdeDe { get; set; }
        /// <summary>
        /// Hydrodynamic coefficient times area
        /// </summary>
        public double CmeAe { get; set; }
        /// <summary>
        /// Cross sectional area of structures
        /// </summary>
        public double Area { get; set; }
        /// <summary>
        /// Cross sectional diameter of structures
        /// </summary>
        public double Diameter { get; set; }
    }
}
