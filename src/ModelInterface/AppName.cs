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
        Ansys = 3,
        [Description("Genie")]
        Genie = 4,
        [Description("Ansa")]
        Ansa = 5,
        [Description("FEMSYS")]
        FEMSYS = 6,
        [Description("3DDEC")]
        N3Ddec = 7,
        [Description("C3DD")]
        C3DD = 8
    }
}
