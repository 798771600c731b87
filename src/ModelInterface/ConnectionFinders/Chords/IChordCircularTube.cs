
namespace ModelInterface.ConnectionFinders.Chords
{
    /// <summary>
    /// Represents a circular tube that is used in the <see cref="IConnection"/> as a chord.
    /// </summary>
    public interface IChordCircularTube
    {
        /// <summary>
        /// Gets or sets the value of the tube thickness.
        /// </summary>
        double NominalThickness { get; set; }

        /// <summary>
        /// Gets or sets the the value of the can thickness.
        /// </summary>
        double CanThickness { get; set; }

        /// <summary>
        /// Gets or sets the the value of the diameter of the circular tube.
        /// </summary>
        double Diameter { get; set; }

        /// <summary>
        /// Gets or sets the the value of the diameter of the circular tube.
        /// This value is used (check if the parameters are specified by the user) 
        /// for the element size not divisible by 20.
        /// </summary>
        double NominalDiameter { get; set; }

        /// <summary>
        /// Calculates the value of nominal yield.
        /// </summary>
        double GetNominalYield();

        /// <summary>
        /// Calculates the value of nominal tensile.
        /// </summary>
        double GetNominalTensile();
    }
}
