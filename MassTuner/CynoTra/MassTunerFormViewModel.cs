/*
 * Lets a user read the materials of the active FEM model, spread extra mass over them, and write
 * the new masses and densities back. ReadModel runs on a worker thread behind a progress dialog.
 * It builds a MaterialUpdater and then, on the UI thread, fills one row per material. The
 * distribute commands and per-row edits fill the pending _newMass and _newDensity arrays, which
 * share their index with _updater.Materials and Data. Each change also refreshes the overall
 * totals. Apply sends the arrays to the updater only while the model that was read is still active
 * or can be activated again, and it needs ReadModel to have run first.
 */
using Entities;
using DALTEDOR.Model;
using ModelInterface;
using MassTuner;
using MassTuner.Properties;
using Resources = SharedResources.Properties.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using WPFCommon;
using WPFCommon.Controls.Progress;
using System.Windows.Input;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEM;
using ThicknessPlot;

namespace CynoTra
{
    /// <summary>
    /// Backs the mass tuner window. Every shown number is rounded to _digitsAfterComa places and
    /// written in the invariant culture.
    /// </summary>
    public class MassTunerFormViewModel : WindowViewModel
    {
        private FemModel _model;
        /// <summary>
        /// Resolved from the context on each access, so every call reaches whatever FEM application
        /// the context holds at that moment.
        /// </summary>
        private IFemApplication FemApplication => DALTEDOR.FEM.Context.Get().FemApplication();
        /// <summary>
        /// Id of the model whose data was read. It is set only after a successful read, and
        /// IsSameModel compares it with the active model before Apply writes anything.
        /// </summary>
        private long _activeModelId;

        private bool _isInitialized;
        private string _digitsAfterDotText;
        private Window _parentWindow;
        private string _modelPath;
        private string _massToDistributeText;
        private string _extraMassText;
        private string _overallDeltaMassText;
        private string _overallCurrentMassText;
        private string _overallNewMassText;
        /// <summary>
        /// Pending new mass per material, at the same index as _updater.Materials and Data. Entries
        /// stay 0 until a distribute or edit sets them, and Apply clears them again.
        /// </summary>
        private double[] _newMass;
        private double[] _newDensity;
        private MaterialUpdater _updater;
        /// <summary>
        /// Rounding precision, kept within 0 to 15 by the DigitsAfterDotText setter. This range
        /// also matches what Math.Round accepts for digits.
        /// </summary>
        private int _digitsAfterComa;
        private ObservableCollection<MassTunerDataRowViewModel> _data;

        public Window ParentWindow
        {
            get => _parentWindow;
            set
            {
                _parentWindow = value;
                OnPropertyChanged(nameof(ParentWindow));
            }
        }
        public string ModelPath
        {
            get => _modelPath;
            set
            {
                _modelPath = value;
                OnPropertyChanged(nameof(ModelPath));
            }
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                _isInitialized = value;
                OnPropertyChanged(nameof(IsInitialized));
            }
        }
        /// <summary>
        /// Text bound to the precision box. Empty text is stored but keeps the old precision. Text
        /// that is not a number is dropped and no change is raised. An out-of-range value shows an
        /// error and leaves everything as it was.
        /// </summary>
        public string DigitsAfterDotText
        {
            get => _digitsAfterDotText;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _digitsAfterDotText = value;
                    return;
                }
                if (!int.TryParse(value, out var digits))
                    return;
                         
                if (digits < 0 || digits > 15)
                {
                    MessageBox.Show("Digits After Coma must be in range [0; 15]", Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    _digitsAfterComa = digits;
                    _digitsAfterDotText = value;
                    // A valid value re-rounds every row and the totals. For example, with "3" a
                    // mass of 1234.56789 shows as 1234.568.
                    foreach (MassTunerDataRowViewModel dataRow in Data)
                        dataRow.DigitsAfterDot = _digitsAfterComa ;

                    if (_updater != null)                     
                        OverallCurrentMassText = Math.Round(_updater.GetMassSum(), _digitsAfterComa).ToString(CultureInfo.InvariantCulture);
                    
                    CalculateOverallData();
                    OnPropertyChanged(nameof(DigitsAfterDotText));
                }
            }
        }
                   
        public string MassToDistributeText
        {
            get => _massToDistributeText;
            set
            {
                _massToDistributeText = value;
                OnPropertyChanged(nameof(MassToDistributeText));
            }
        }
        public string ExtraMassText
        {
            get => _extraMassText;
            set
            {
                _extraMassText = value;
                OnPropertyChanged(nameof(ExtraMassText));
            }
        }
        public string OverallDeltaMassText
        {
            get => _overallDeltaMassText;
            set
            {
                _overallDeltaMassText = value;
                OnPropertyChanged(nameof(OverallDeltaMassText));
            }
        }
        public string OverallCurrentMassText
        {
            get => _overallCurrentMassText;
            set
            {
                _overallCurrentMassText = value;
                OnPropertyChanged(nameof(OverallCurrentMassText));
            }
        }
        public string OverallNewMassText
        {
            get => _overallNewMassText;
            set
            {
                _overallNewMassText = value;
                OnPropertyChanged(nameof(OverallNewMassText));
            }
        }
        public ObservableCollection<MassTunerDataRowViewModel> Data
        {
            // Created on first read, so the loops in the setter and elsewhere never see null.
            get => _data ?? (_data = new ObservableCollection<MassTunerDataRowViewModel>());
            set
            {
                _data = value;
                OnPropertyChanged(nameof(Data));
            }
        }

        public ICommand HelpCommand =>
            new RelayCommand(x =>
            {
                HelpRunner.Run("https://vendor.example/software/free-tools/mass-tuner/", "mass_tuner", "");
            });

        public ICommand DownloadDaltedorCommand =>
            new RelayCommand(x =>
            {
                Process.Start(
                    "https://vendor.example/software/verifier/?utm_source=mass_tuner&utm_medium=app_banner&utm_campaign=free_tools_upgrade");
            });

        public ICommand WebsiteCommand =>
            new RelayCommand(x =>
            {
                Process.Start(
                    "https://vendor.example/?utm_source=mass_tuner&utm_medium=app&utm_campaign=freetools");
            });

        /// <summary>
        /// The read runs on a pool thread while ShowDialog blocks the UI thread. The progress
        /// callback's End call in ReadModel closes the dialog.
        /// </summary>
        public ICommand ReadModelCommand =>
            new RelayCommand(obj =>
            {
                var progress = new ProgressWindowWpf(false, false);
                System.Threading.Tasks.Task.Factory
                .StartNew(() =>
                {
                    ReadModel(progress);
                });
                progress.ShowDialog(ParentWindow);
            });

        public ICommand DistributeToAllMaterialsCommand =>
            new RelayCommand(DistributeToAllMaterials);
        public ICommand DistributeToSelectedCommand =>
            new RelayCommand(DistributeToSelectedC);

        public ICommand ApplyCommand =>
            new RelayCommand(Apply);


        /// <summary>
        /// Goes through the setter so the stored setting gets the same range check. No updater
        /// exists yet, so only the text and the precision change.
        /// </summary>
        public MassTunerFormViewModel()
        {
            DigitsAfterDotText = Settings.Default.DigitsAfterComa.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sizes the pending arrays to the material count, so index i lines up with Materials[i]
        /// and the Data row built from it.
        /// </summary>
        private  void FillMasses()
        {
            _newMass = new double[_updater.Materials.Count];
            _newDensity = new double[_updater.Materials.Count];
            FillDataGrid(_updater.Materials);
        }
       
        /// <summary>
        /// Runs on the worker thread started by ReadModelCommand. The catch resets _model and
        /// IsInitialized, and the finally always ends the progress callback.
        /// </summary>
        private void ReadModel(IProgressCallback callBack)
        {
            callBack.Begin("Reading Model");

            try
            {
                var activeModelId = FemApplication.GetActivateModelId();
                ModelPath = FemApplication.GetActiveModelPath() ?? "";
                IsInitialized = true;
                
                _model = new FemModel("");
                // A failed ReadAll returns before the updater and _activeModelId change, so any
                // rows already shown stay as they are.
                if (!_model.ReadAll())
                    return;
                _updater = new MaterialUpdater();
                _updater.ReadData();
                // Filling the bound collection has to happen on the UI thread, so the fill is
                // marshalled through the parent window's dispatcher.
                _parentWindow.Dispatcher.Invoke(FillMasses);
                _activeModelId = activeModelId;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
                IsInitialized = false;
                _model = null;
            }
            finally
            {
                callBack.End();
            }
        }
              
        /// <summary>
        /// Builds the rows in material order, which keeps Data[i] matched to Materials[i]. It then
        /// resets the totals: new mass equals the current mass, and the delta is 0.
        /// </summary>
        private void FillDataGrid(TitledSubjectCollectionList<FemMaterial> material)
        {
            Data.Clear();
            var rows = new List<MassTunerDataRowViewModel>();
            for (int i = 0; i < material.Count(); i++)
            {               
                var row = new MassTunerDataRowViewModel(material[i].ID, material[i].Title, material[i].Mass, material[i].MassDensity, _digitsAfterComa);
                rows.Add(row);
            }

            // Replacing the collection raises a Data change, so the bound grid picks up the new
            // instance.
            Data = new ObservableCollection<MassTunerDataRowViewModel>(rows);
                       
            ExtraMassText = _updater.ExtraMass.ToString(CultureInfo.InvariantCulture);

            OverallCurrentMassText = Math.Round(_updater.GetMassSum(), _digitsAfterComa).ToString(CultureInfo.InvariantCulture);
            OverallNewMassText = OverallCurrentMassText;
            OverallDeltaMassText = "0";
        }
        /// <summary>
        /// Spreads the entered mass over every editable material with non-zero mass. A parse
        /// failure returns, since NumberValidator is given the field caption for its own message.
        /// Zero or below shows an error.
        /// </summary>
        private void DistributeToAllMaterials(object obj)
        {
            double mass = 0;
            if (!NumberValidator.ConvertTextToNumber(MassToDistributeText, ref mass, "Add to Current Total Mass"))
                return;
            if (mass > 0)
            {
                FillNewMassWIthMassToDistribute();
                CalculateOverallData();
            }
            else
            {
                System.Windows.MessageBox.Show("Mass can`t be negative number", Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Does the same as DistributeToAllMaterials, but only over the rows the user has selected.
        /// </summary>
        private void DistributeToSelectedC(object obj)
        {
            double mass = 0;
            if (!NumberValidator.ConvertTextToNumber(MassToDistributeText, ref mass, "Add to Current Total Mass"))
                return;
            if (mass > 0)
            {
                FillNewMassWithMassToDistributeOverSelectedRows();
                CalculateOverallData();
            }
            else
            {
                System.Windows.MessageBox.Show("Mass can`t be negative number", Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Pairs each selected row with its position, so the matching material and the pending
        /// array entries can be reached by index.
        /// </summary>
        private void FillNewMassWithMassToDistributeOverSelectedRows()
        {
            var indexesToDistribute  = Data.Select((item, index) => new {item, index}).Where(x=>x.item.IsSelected).Select(x=>x.index).ToHashSet();
            var selectedRows  = Data.Where(x=>x.IsSelected).ToList();
            var mass = DistributeMass(selectedRows);
            foreach (var rowIndex in indexesToDistribute)
            {
                if (_updater.Materials[rowIndex].Mass == 0)
                    continue;
                // Adds the share to the material's original mass, not to an earlier pending value.
                // So with 30 over 3 materials, a mass of 100 becomes 110 each time the command
                // runs; it does not grow to 120.
                _newMass[rowIndex] = _updater.Materials[rowIndex].Mass + mass;
                Data[rowIndex].NewMass = Math.Round(_newMass[rowIndex], _digitsAfterComa);
                CalculateNewDensity(Data[rowIndex].NewMass, rowIndex);
            }
        } 
        /// <summary>
        /// Returns the share per selected material whose mass is non-zero. It returns 0 after an
        /// error message when no such material is selected, and also when the text does not parse.
        /// </summary>
        private double DistributeMass(List<MassTunerDataRowViewModel> materialIndexes)
        {
            double mass = 0;
            var numberOfMeterialsToDistribute = CheckNotZeroElements(materialIndexes);
            if (numberOfMeterialsToDistribute == 0)
            {
                MessageBox.Show("Please select materials with non zero mass!", Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
                return 0;
            }
            if (double.TryParse(MassToDistributeText, out var massToDistribute))
            {
                mass = massToDistribute / numberOfMeterialsToDistribute;
            }
            return mass;
        }
        /// <summary>
        /// Returns before any model is read. The new total comes from the updater's sum over the
        /// pending array, and the delta is measured against its current sum.
        /// </summary>
        private void CalculateOverallData()
        {
            if (_updater is null)
                return;
            var newMass = _updater.GetNewMassSum(_newMass);            
            OverallNewMassText =Math.Round(newMass, _digitsAfterComa).ToString(CultureInfo.InvariantCulture);
            OverallDeltaMassText = Math.Round((newMass - _updater.GetMassSum()),
                _digitsAfterComa).ToString(CultureInfo.InvariantCulture);           
        }

        /// <summary>
        /// Skips read-only rows and zero-mass materials. So only the rows counted in
        /// DistributeMass() get the share, and the shares add up to the entered mass.
        /// </summary>
        private void FillNewMassWIthMassToDistribute()
        {
            var masstoDistribute = DistributeMass();
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].IsReadOnly)           
                    continue;
                if (_updater.Materials[i].Mass == 0)
                    continue;

                _newMass[i] = _updater.Materials[i].Mass + masstoDistribute;
                Data[i].NewMass = Math.Round(_newMass[i], _digitsAfterComa);
                // Passes in the rounded value shown in the row, so the pending mass that Apply
                // writes is the one the user sees.
                CalculateNewDensity(Data[i].NewMass, i);            
            }
        }
        private void CalculateNewDensity(double newMass, int rowIndex)
        {
            // Density scales in proportion to mass, since the volume stays the same. For example,
            // mass 100 and density 7850 with a new mass of 110 give 110 * 7850 / 100 = 8635. Every
            // caller skips zero-mass materials before calling this, because Mass is the divisor.
            var density = newMass* _updater.Materials[rowIndex].MassDensity/ _updater.Materials[rowIndex].Mass;
            _newDensity[rowIndex] = density;
            _newMass[rowIndex] = newMass;
            Data[rowIndex].NewDensity = Math.Round(density, _digitsAfterComa);
            Data[rowIndex].DeltaMass = Math.Round(_newMass[rowIndex] - _updater.Materials[rowIndex].Mass,
                _digitsAfterComa);
        }
        /// <summary>
        /// Works the inverse of CalculateNewDensity. For example, mass 100 and density 7850 with a
        /// new density of 8635 give 8635 * 100 / 7850 = 110.
        /// </summary>
        private void CalculateNewMass(double newDensity, int rowIndex)
        {
            var newMass = newDensity*_updater.Materials[rowIndex].Mass/_updater.Materials[rowIndex].MassDensity;
            _newMass[rowIndex] = newMass;
            _newDensity[rowIndex] = newDensity;
            Data[rowIndex].NewMass = Math.Round(newMass, _digitsAfterComa);
            Data[rowIndex].DeltaMass = Math.Round(_newMass[rowIndex] - _updater.Materials[rowIndex].Mass,
                _digitsAfterComa);
        }
        /// <summary>
        /// Counts the given material indexes whose mass is non-zero.
        /// </summary>
        private int CheckNotZeroElements(int[] materialIndexes)
        {
            return materialIndexes.Count(index =>
                _updater.Materials[index].Mass != 0);
        }
        /// <summary>
        /// With rows, it counts the materials whose ID matches any row and whose mass is non-zero.
        /// With no rows, it counts every non-zero-mass material.
        /// </summary>
        private int CheckNotZeroElements(List<MassTunerDataRowViewModel> rows = null)
        {
            return rows != null ? _updater.Materials.Where(material =>rows.Any(x=>x.Id == material.ID)).Count(material =>
                    material.Mass != 0) : _updater.Materials.Count(t =>
                    t.Mass != 0);
        }
        private double DistributeMass()
        {
            double mass = 0;
            // Counts only the rows that are not read-only, so locked materials get no share.
            var numberOfMeterialsToDistribute = CheckNotZeroElements(Data.Where(x => !x.IsReadOnly).ToList());

            if (double.TryParse(MassToDistributeText, out var massToDistribute))
            {
                // The count includes every editable material with non-zero mass. For example, 30 over 3
                // such materials adds 10 to each.
                mass = massToDistribute / numberOfMeterialsToDistribute;
            }
            return mass;
        }

        /// <summary>
        /// Writes the pending values and rebuilds the grid from the updated materials. It then
        /// zeroes both arrays so the next distribution starts from the new masses.
        /// </summary>
        private void Apply(object obj)
        {
            if (IsSameModel())
            {               
                _updater.UpdateMassAndDensity(_newMass, _newDensity);
                FillDataGrid(_updater.Materials);
                OverallCurrentMassText = OverallNewMassText;
                Array.Clear(_newMass, 0, _newMass.Length);
                Array.Clear(_newDensity, 0, _newDensity.Length);
            }
            else
            {
                MessageBox.Show("The model from tool read data was closed. Press Refresh button to read data from current active model.", Resources.DraviRenProgram, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// An active id of 0 or below counts as 0. If the ids differ, it tries to activate the
        /// model that was read, and the result of that attempt decides.
        /// </summary>
        private bool IsSameModel()
        {
            long modelId = 0;
            var activeId = FemApplication.GetActivateModelId();
            if (activeId > 0)
            {
                modelId = activeId;
            }

            // The OR stops early, so the activation is tried only when the active model is a
            // different one.
            return modelId == _activeModelId || FemApplication.ActivateModelById(_activeModelId);
        }
               
        /// <summary>
        /// Finds the row's position by Id, then takes the mass from the row and derives the new
        /// density and delta. Nothing changes when no row has that Id.
        /// </summary>
        public void UpdateNewMass(MassTunerDataRowViewModel dataRow)
        {
            int? index = Data.Select((item, index) => new { item, index }).FirstOrDefault(x => x.item.Id == dataRow.Id)?.index;
            // A zero-mass material keeps its values, as on the distribute paths, since its mass
            // is the divisor in CalculateNewDensity.
            if (!index.HasValue || _updater.Materials[index.Value].Mass == 0)
                return;

            CalculateNewDensity(dataRow.NewMass, index.Value);
            CalculateOverallData(); 
        }
        /// <summary>
        /// Finds the row's position by Id, then takes the density from the row and derives the new
        /// mass and delta before refreshing the totals.
        /// </summary>
        public void UpdateNewDensity(MassTunerDataRowViewModel dataRow)
        {
            int? index = Data.Select((item, index) => new { item, index }).FirstOrDefault(x => x.item.Id == dataRow.Id)?.index;
            if (!index.HasValue)
                return;

            CalculateNewMass(dataRow.NewDensity, index.Value);
            CalculateOverallData();
        }     
    }
}
