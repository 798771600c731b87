/*
 * Says whether coefficients are taken from the model or from stored values.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum CoefficientSource
    {
        [Description("From Model")]
        Model,

        [Description("Stored")]
        Stored
    }
}
