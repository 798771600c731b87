/*
 * Declares a converter holding the chosen length, weight, time, force and stress units, along with
 * a consistency flag and length, time and weight coefficients. It returns force factors to and
 * from newtons, and stress factors to and from Pa.
 */
namespace ModelInterface
{
    /// <summary>
    /// Interface for custom unit converter form.
    /// </summary>
    public interface ICustomUnitConverter
    {
        UnitLengthType Length { get; set; }
        UnitWeightType Weight { get; set; }
        UnitTimeType Time { get; set; }
        UnitForceType Force { get; set; }
        UnitStressType Stress { get; set; }
        bool IsConsistent { get; }
        double LengthCoefficient { get;}
        double TimeCoefficient { get;}
        double WeightCoefficient { get;}

        double GetForceCoefficentToNewton();

        double GetForceCoefficentFromNewton();

        double GetStressCoefficentToPa();

        double GetStressCoefficentFromPa();
    }
}
