using System;

namespace ModelInterface.Beam_Member_Finders
{
    /// <summary>
    /// Class that represent <see cref="IBeamMemberFinderSingle"/> settings.
    /// </summary>
    public interface IBeamMemberFinderSettings : ICloneable
    {
        /// <summary>
        /// Gets or sets the beam member title (or part of).
        /// </summary>
        string BeamMemberTitle { get; set; }

        /// <summary>
        /// Gets or sets includePropertiesInTitle.
        /// </summary>
        bool IncludePropertiesInTitle { get; set; }

        /// <summary>
        /// Gets or sets includeCoordinatesInTitle.
        /// </summary>
        bool IncludeCoordinatesInTitle { get; set; }

        /// <summary>
        /// Copies the values of another settings object into this one.
        /// </summary>
        void Edit(IBeamMemberFinderSettings settings);
    }
}
