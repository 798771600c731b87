using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Entities;
using System.Linq;
using MassTuner;
using System.Windows.Input;

namespace CynoTra
{
    public class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            var rd = Application.Current.Resources.MergedDictionaries.FirstOrDefault();

            if (rd == null)
            {
                var generic = new ResourceDictionary { Source = new Uri("/WPFCommon;component/generic.xaml", UriKind.RelativeOrAbsolute) };
                Application.Current.Resources.MergedDictionaries.Add(generic);
            }

            FrameworkElement.StyleProperty.OverrideMetadata(typeof(Window),
                new FrameworkPropertyMetadata { DefaultValue = Application.Current.FindResource(typeof(Window)) });
            base.OnStartup(e);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.StartupUri = new System.Uri("MassTunerForm.xaml", System.UriKind.Relative);
        }
        
        
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
    
    /// <summary>
    /// MassTunerForm
    /// </summary>
    public class MassTunerForm : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {        
        public MassTunerFormViewModel _vm;
        internal System.Windows.Controls.DataGrid MassDataGrid;
        private bool _contentLoaded;

        public MassTunerForm()
        {
            this.InitializeComponent();
            _vm = new MassTunerFormViewModel();
            DataContext = _vm;
            _vm.ParentWindow = this;
            _vm.RequestClose += VmOnRequestClose;
        }
        
        private void VmOnRequestClose(object sender, EventArgs e)
        {
            Close();
        }
        
        private void MassDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var tb = e.EditingElement as TextBox;
            if (tb != null)
            {
                double v = 0;
                string text = tb.Text;
                var col = e.Column;
                var result = NumberValidator.IsNumberPositive(text, ref v, col.Header.ToString());
                if (!result) return;
                
                var clmvm = e.Row.DataContext as MassTunerDataRowViewModel;
                if (clmvm != null)
                {
                    if (col.DisplayIndex == 3)
                    {
                        clmvm.NewMass = v;
                        _vm.UpdateNewMass(clmvm);
                    }
                    else if (col.DisplayIndex == 4)
                    {
                        clmvm.NewDensity = v;
                        _vm.UpdateNewDensity(clmvm);
                    }
                }
            }
        }
        
        private void MassDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoColumn();
                e.Handled = true; // Prevent default paste behavior
            }
        }
        
        private void MassDataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                var dataGridCell = fe.Parent as DataGridCell;
                if (dataGridCell != null)
                {
                    var row = dataGridCell.DataContext as MassTunerDataRowViewModel;
                    if (row != null)
                    {
                        if (row.IsReadOnly)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void PasteDataIntoColumn()
        {
            if (MassDataGrid.SelectedCells.Count == 0)
            {
                MessageBox.Show("Please select a starting cell to paste data.");
                return;
            }

            // Get clipboard data
            string clipboardData = Clipboard.GetText();
            if (string.IsNullOrEmpty(clipboardData))
            {
                MessageBox.Show("Clipboard is empty.");
                return;
            }

            if (clipboardData.Contains('\t'))
            {
                MessageBox.Show("You are copying two or more columns from Excel. Please select data from single column.");
                return;
            }

            // Split clipboard into rows
            var rows = clipboardData.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Identify starting cell
            var startCell = MassDataGrid.SelectedCells.First();
            int startRowIndex = MassDataGrid.Items.IndexOf(startCell.Item);
            string columnHeader = startCell.Column.Header?.ToString();

            if (columnHeader != "New Mass" && columnHeader != "New Density")
            {
                MessageBox.Show("Pasting is allowed only into 'New Mass' or 'New Density' columns.");
                return;
            }

            // Dynamically get the column binding path
            var columnPath = GetColumnBindingPath(startCell.Column);
            if (string.IsNullOrEmpty(columnPath))
            {
                MessageBox.Show("Unable to determine the binding path for the selected column.");
                return;
            }

            // Paste data into the column, skipping read-only cells
            int currentRowIndex = startRowIndex;
            foreach (var row in rows)
            {
                double dv = 0;
                var result = NumberValidator.ConvertTextToNumber(row, ref dv);
                if (!result)
                {
                    currentRowIndex++;
                    continue;
                }
                if (currentRowIndex >= MassDataGrid.Items.Count) break;

                var currentRow = MassDataGrid.Items[currentRowIndex] as MassTunerDataRowViewModel;
            
                // Skip read-only rows
                while (currentRow?.IsReadOnly == true)
                {
                    currentRowIndex++;
                    if (currentRowIndex >= MassDataGrid.Items.Count) { currentRow = null; break; }
                    currentRow = MassDataGrid.Items[currentRowIndex] as MassTunerDataRowViewModel;
                }

                if (currentRow != null)
                {
                    var props = currentRow.GetType().GetProperty(columnPath);
                    if (props != null && props.CanWrite)
                    {
                        props.SetValue(currentRow, Convert.ChangeType(row, props.PropertyType));

                        switch (columnHeader)
                        {
                            case "New Mass":
                                _vm.UpdateNewMass(currentRow);
                                break;
                            case "New Density":
                                _vm.UpdateNewDensity(currentRow);
                                break;
                        }
                    }
                }

                currentRowIndex++;
            }

            // Refresh DataGrid to reflect changes
            MassDataGrid.Items.Refresh();
        }

        private string GetColumnBindingPath(DataGridColumn column)
        {
            // Case 1: Standard DataGridBoundColumn
            if (column is DataGridBoundColumn boundColumn && boundColumn.Binding is Binding binding)
            {
                return binding.Path.Path; // Return binding path (e.g., "NewMass")
            }

            // Case 2: DataGridTemplateColumn
            if (column is DataGridTemplateColumn templateColumn)
            {
                var content = templateColumn.GetCellContent(MassDataGrid.SelectedCells.First().Item);
                if (content is FrameworkElement element)
                {
                    var expression = element.GetBindingExpression(TextBox.TextProperty);
                    return expression?.ParentBinding?.Path.Path; // Return binding path (e.g., "NewMass")
                }
            }

            return null; // Couldn't determine binding path
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/MassTuner;component/masstunerform.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MassTunerForm.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
            this.MassDataGrid = ((System.Windows.Controls.DataGrid)(target));
            this.MassDataGrid.KeyDown += MassDataGrid_KeyDown;
            this.MassDataGrid.PreviewMouseDoubleClick += MassDataGrid_PreviewMouseDoubleClick;
            this.MassDataGrid.CellEditEnding += MassDataGrid_CellEditEnding;
            this.MassDataGrid.SelectedCellsChanged += MassDataGridSelectedCellsChanged;
            return;
            case 2:
            
            #line 87 "..\..\MassTunerForm.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.ButtonBase_OnClick);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            PasteDataIntoColumn();
        }
        
        private void MassDataGridSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            
            if (dataGrid?.ItemsSource == null) return;
            
            foreach (var item in dataGrid.ItemsSource)
            {
                var item2 = item as MassTunerDataRowViewModel;
                if (item2 != null)
                {
                    item2.IsSelected = false;
                }
            }
            
            foreach (var selectedCell in dataGrid.SelectedCells)
            {
                var item2 = selectedCell.Item as MassTunerDataRowViewModel;
                if (item2 != null)
                {
                    item2.IsSelected = true;
                }
            }
        }
    }
    
    
}
