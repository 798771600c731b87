/*
 * Holds the tuning values for connection finding, namely circular calculation, chord angle, node
 * distance, custom distance and plane angle, together with an optional selection rule. The
 * parameterless constructor sets the defaults, and Clone and Edit copy every setting from one
 * instance to another.
 */
using System;
namespace ModelInterface.ConnectionFinders
{
    public class ConnectionFinderSettings : ICloneable
    {
        public bool UseCircularCalculations { get; set; }
        public double MaximumChordCurvationAngle { get; set; }
        public double MaxNodesDistance { get; set; }
        public bool UseCustomDistance { get; set; }
        public double AngleOnePlane { get; set; }
        public ISelectionRule Selection { get; set; }
        /// <summary>
        /// Defaults: circular calculations on, chord curvature angle 3, node distance 0.1, custom
        /// distance off, one-plane angle 15.
        /// </summary>
        public ConnectionFinderSettings()
        {
            UseCircularCalculations = true;
            MaximumChordCurvationAngle = 3;
            MaxNodesDistance = 0.1;
            UseCustomDistance = false;
            AngleOnePlane = 15;
        }
        /// <summary>
        /// Calls the parameterless constructor first, so every default is set before the selection
        /// is stored.
        /// </summary>
        public ConnectionFinderSettings(ISelectionRule selection)
            : this()
        {
            Selection = selection;
        }
        /// <summary>
        /// Copies through Edit; a null Selection is copied as null.
        /// </summary>
        public object Clone()
        {
            var ret = new ConnectionFinderSettings();
            ret.Edit(this);
            return ret;
        }
        public void Edit(ConnectionFinderSettings settings)
        {
            // The selection is copied through Clone() when it is present, so this instance does
            // not share the source's selection object.
            Selection = settings.Selection?.Clone();
            UseCircularCalculations = settings.UseCircularCalculations;
            MaximumChordCurvationAngle = settings.MaximumChordCurvationAngle;
            MaxNodesDistance = settings.MaxNodesDistance;
            UseCustomDistance = settings.UseCustomDistance;
            AngleOnePlane = settings.AngleOnePlane;
        }
    }
}
