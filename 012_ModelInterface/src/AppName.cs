using System.ComponentModel;

namespace ModelInterface
{
    /// <summary>
    /// Name of application types
    /// </summary>
    public enum AppName
    {
        /// <summary>
        /// Femap application
        /// </summary>
        [Description("Femap")]
        Femap = 1,
        /// <summary>
        /// Nx application
        /// </summary>
        [Description("Simcenter 3D")]
        Nx = 2,
        /// <summary>
        /// Ansys application
        /// </summary>
        [Description("Ansys")]
        Ansys = 3
    }
}
