/*
 * Holds the title prefix for generated beam member titles and two flags for adding properties and
 * coordinates, with Edit copying values in and Clone making a copy.
 */
using ModelInterface.Beam_Member_Finders;
using System;

namespace DALTEDOR.Model.BeamMember
{
    public class BeamMemberFinderSettings : IBeamMemberFinderSettings, ICloneable
    {
        public string BeamMemberTitle { get; set; }
        public bool IncludePropertiesInTitle { get; set; }
        public bool IncludeCoordinatesInTitle { get; set; }

        public void Edit(IBeamMemberFinderSettings settings)
        {
            BeamMemberTitle = settings.BeamMemberTitle;
            IncludeCoordinatesInTitle = settings.IncludeCoordinatesInTitle;
            IncludePropertiesInTitle = settings.IncludePropertiesInTitle;
        }

        /// <summary>
        /// Defaults: prefix "bm" with both properties and coordinates included.
        /// </summary>
        public BeamMemberFinderSettings()
        {
            BeamMemberTitle = "bm";
            IncludePropertiesInTitle = true;
            IncludeCoordinatesInTitle = true;
        }

        /// <summary>
        /// A shallow copy is enough, since every field is a string or a bool.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
