/*
 * Row model for a mass-tuning grid. It stores current mass and density, plus user-entered new
 * mass, new density and delta mass, all at full precision. Each is read back rounded to
 * _digitsAfterDot decimals. The text properties show zero as an empty string and other values in
 * invariant format, and accept input only when it parses to a positive number. Changing the digit
 * count raises change notifications for every rounded value so bound views redraw. A row whose
 * rounded current mass is zero is read-only and disabled.
 */
using System;
using System.Globalization;
using WPFCommon;
using WPFCommon.Behaviors;

namespace MassTuner
{
    public class MassTunerDataRowViewModel : IdTitleViewModel, ISelectable
    {
        /// <summary>
        /// Uses the rounded CurrentMass, so a stored 0.004 with 2 digits reads as 0 and the row
        /// becomes read-only.
        /// </summary>
        public bool IsReadOnly => CurrentMass == 0;

        public bool IsEnabled => !IsReadOnly;
        
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        
        public int DigitsAfterDot
        {
            get { return _digitsAfterDot; }
            // Only the displayed precision changes, not the stored values. Every dependent value
            // and its text is re-announced so bindings re-read it.
            set
            {
                _digitsAfterDot = value;
                OnPropertyChanged(nameof(CurrentMass));
                OnPropertyChanged(nameof(CurrentDensity));
                OnPropertyChanged(nameof(NewMass));
                OnPropertyChanged(nameof(NewMassText));
                OnPropertyChanged(nameof(NewDensity));
                OnPropertyChanged(nameof(NewDensityText));
                OnPropertyChanged(nameof(DeltaMass));
                OnPropertyChanged(nameof(DeltaMassText));
            }
        }

        public double CurrentMass
        {
            // Math.Round throws for digit counts outside 0 to 15, so _digitsAfterDot must stay in
            // that range. Example: 12.3456 with 2 digits reads 12.35.
            get { return Math.Round(_currentMass, _digitsAfterDot); }
            set
            {
                _currentMass = value;
                OnPropertyChanged(nameof(CurrentMass));
            }
        }

        public double CurrentDensity
        {
            get { return Math.Round(_currentDensity,_digitsAfterDot); }
            set
            {
                _currentDensity = value;
                OnPropertyChanged(nameof(CurrentDensity));
            }
        }
        
        public double NewMass
        {
            get { return Math.Round(_newMass, _digitsAfterDot); }
            set
            {
                _newMass = value;
                OnPropertyChanged(nameof(NewMass));
                OnPropertyChanged(nameof(NewMassText));
            }
        }

        public string NewMassText
        {
            get
            {
                var retStr = "";
                // A zero value shows as a blank cell; 3.5 renders as "3.5" in any culture.
                retStr = NewMass == 0 ? "" : NewMass.ToString(CultureInfo.InvariantCulture);
                return retStr;
            }
            set
            {
                double newMass;
                // Reads the InvariantCulture format the getter writes first, then falls back to
                // the current culture for text typed in the local format.
                var success = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out newMass)
                              || double.TryParse(value, out newMass);
                if (!success) return;
                // The negated comparison also rejects NaN. Zero, negative and unparseable input
                // leave the previous value in place.
                if (!(newMass > 0)) return;
                NewMass = newMass;
                OnPropertyChanged(nameof(NewMassText));
            }
        }
        
        
        public double NewDensity
        {
            get { return Math.Round(_newDensity, _digitsAfterDot); }
            set
            {
                _newDensity = value;
                OnPropertyChanged(nameof(NewDensity));
                OnPropertyChanged(nameof(NewDensityText));
            }
        }

        public string NewDensityText
        {
            get
            {
                var retStr = "";
                retStr =  NewDensity == 0 ? "" : NewDensity.ToString(CultureInfo.InvariantCulture);
                return retStr;
            }
            set
            {
                double newDensity;
                // Same order as NewMassText: invariant format first, then the current culture.
                var success = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out newDensity)
                              || double.TryParse(value, out newDensity);
                if (!success) return;
                if (!(newDensity > 0)) return;
                NewDensity = newDensity;
                OnPropertyChanged(nameof(NewDensityText));
            }
        }        

        public double DeltaMass
        {
            get { return Math.Round(_deltaMass, _digitsAfterDot); }
            set
            {
                _deltaMass = value;
                OnPropertyChanged(nameof(DeltaMass));
                OnPropertyChanged(nameof(DeltaMassText));
            }
        }

        public string DeltaMassText
        {
            get
            {
                var retStr = "";
                retStr =  DeltaMass == 0 ? "" : DeltaMass.ToString(CultureInfo.InvariantCulture);
                return retStr;
            }
            set
            {
                double deltaMass;
                // Parses with the current culture only, unlike the two setters above.
                var success = double.TryParse(value, out deltaMass);
                if (!success) return;
                if (!(deltaMass > 0)) return;
                DeltaMass = deltaMass;
                OnPropertyChanged(nameof(DeltaMassText));
            }
        }

        /// <summary>
        /// Leaves every value at zero and the digit count at 0, so the row starts read-only.
        /// </summary>
        public MassTunerDataRowViewModel(int id, string title) : base(id, title)
        {
        }
        
        public MassTunerDataRowViewModel(int id, string title, double currentMass, double currentDensity, int digitsAfterDot) : base(id, title)
        {
            CurrentMass = currentMass;
            CurrentDensity = currentDensity;
            // Assigned to the field rather than the property, so no batch of notifications fires
            // during construction.
            _digitsAfterDot = digitsAfterDot;
        }
        
        /// <summary>
        /// These hold unrounded values; rounding happens only in the getters.
        /// </summary>
        private double _currentMass, _currentDensity;
        private double _newMass, _newDensity;
        private double _deltaMass;
        private bool _isSelected;
        private int _digitsAfterDot;
    }
}
