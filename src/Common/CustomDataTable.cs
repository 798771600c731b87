/*
 * Holds a grid of typed cells arranged in rows under column headers, and moves it out to the
 * clipboard or a WinForms DataGridView. Columns exist as a header list plus one cell per header in
 * each top-level row, so AddColumn, RemoveColumnAt and AddRow change both sides together to keep
 * their counts equal. FillToGridView builds a runtime type whose string properties become the grid
 * columns, then styles cells, dividers and widths from the cell and header data. Coloring marks
 * the smallest and largest value of each numeric column, either on the model cells or on the grid
 * cell styles, and Clone and GetSwappedTable build new tables from copies of the cells.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DataGridViewAutoSizeColumnMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode;
using MoreLinq;
using SharedResources;
using SharedResources.Message;

namespace Common
{
public class CustomDataTable : IDisposable
{
  /// <summary>
  /// Set once Dispose(bool) has run, so a second Dispose call does nothing.
  /// </summary>
  private bool _disposedValue;

  public bool ShowRowHeader { get; set; }

  public bool ShowColumnHeader { get; set; }

  public double RowHeaderWidth { get; set; }

  /// <summary>
  /// Has a private setter so that Clone can swap in copied headers and Dispose can null the list;
  /// ColumnCount and most methods read it, so they fail after disposal.
  /// </summary>
  public List<ColumnHeaderCell> ColumnsHeaders { get; private set; } = new List<ColumnHeaderCell>();

  public ObservableCollection<CustomDataTableRow> Rows { get; } = new ObservableCollection<CustomDataTableRow>();

  /// <summary>
  /// Holds row indexes without duplicates when filled through SetDividerRowIndex; assigning the
  /// list directly bypasses that check.
  /// </summary>
  public List<int> DividerRowIndexes { get; set; } = new List<int>();

  public ICustomDataTableMetadata Metadata { get; set; }

  /// <summary>
  /// Yields an empty string when Metadata is null or its InputSettings is null.
  /// </summary>
  public string MetadataInfo => Metadata?.InputSettings ?? "";

  public int AllRowsCount
  {
    get
    {
      // Each top-level row counts itself plus whatever its own AllRowsCount reports; for example,
      // two rows reporting 3 and 0 give 3+1 + 0+1 = 5.
      return ((IEnumerable<CustomDataTableRow>) Rows).Sum<CustomDataTableRow>((Func<CustomDataTableRow, int>) (row => row.AllRowsCount + 1));
    }
  }

  public int ColumnCount => this.ColumnsHeaders.Count;

  public bool FilteringEnabled { get; set; }

  /// <summary>
  /// Ignores an index that is already present and keeps insertion order otherwise.
  /// </summary>
  public void SetDividerRowIndex(int rowIndex)
  {
    if (this.DividerRowIndexes.Contains(rowIndex))
      return;
    this.DividerRowIndexes.Add(rowIndex);
  }

  /// <summary>
  /// Appends count cells of the given type to the end of every top-level row, then count matching
  /// headers, so the new columns sit after all existing ones; child rows held inside a row are not
  /// extended here.
  /// </summary>
  public void AddColumn(int count, ResultColumnType type)
  {
    foreach (CustomDataTableRow row in (Collection<CustomDataTableRow>) this.Rows)
    {
      for (int index = 1; index <= count; ++index)
        row.Add(BaseCustomDataCell.CreateCell(type));
    }
    for (int index = 1; index <= count; ++index)
      this.ColumnsHeaders.Add(new ColumnHeaderCell()
      {
        Type = type
      });
  }

  /// <summary>
  /// Removes the cell from each top-level row before the header so that cell positions keep lining
  /// up with ColumnsHeaders; the index must be valid for every row or RemoveAt throws.
  /// </summary>
  public void RemoveColumnAt(int index)
  {
    foreach (CustomDataTableRow row in this.Rows)
      row.RemoveAt(index);
    this.ColumnsHeaders.RemoveAt(index);
  }

  /// <summary>
  /// Walks the header count rather than the row's own length, so the row must hold at least
  /// ColumnCount cells.
  /// </summary>
  public void SetColorToRow(int rowIndex, Color color)
  {
    for (int index = 0; index < this.ColumnsHeaders.Count; ++index)
      this.Rows[rowIndex][index].Color = color;
  }

  /// <summary>
  /// An index outside 0..Rows.Count-1 is ignored; the result is true whether or not a row was
  /// removed.
  /// </summary>
  public bool DeleteRow(int rowIndex)
  {
    if (rowIndex <= -1 || rowIndex >= this.Rows.Count)
      return true;
    this.Rows.RemoveAt(rowIndex);
    return true;
  }

  /// <summary>
  /// New cells are always Text cells whatever the header types are, one per current column; the
  /// returned value is the new row's index.
  /// </summary>
  public int AddRow()
  {
    this.Rows.Add(new CustomDataTableRow());
    CustomDataTableRow row = this.Rows[this.Rows.Count - 1];
    for (int index = 0; index < this.ColumnCount; ++index)
      row.Add(BaseCustomDataCell.CreateCell(ResultColumnType.Text));
    return this.Rows.Count - 1;
  }

  public void AddRows(int count)
  {
    for (int index = 0; index < count; ++index)
      this.AddRow();
  }

  /// <summary>
  /// Adds a child row under the given top-level row, filled with ColumnCount plain CustomDataCell
  /// instances (the loop runs from 1 to ColumnCount inclusive), and returns that child row rather
  /// than an index.
  /// </summary>
  public CustomDataTableRow AddRow(int parentRowIndex)
  {
    this.Rows[parentRowIndex].Rows.Add(new CustomDataTableRow());
    CustomDataTableRow row = this.Rows[parentRowIndex].Rows[this.Rows[parentRowIndex].Rows.Count - 1];
    for (int index = 1; index <= this.ColumnCount; ++index)
      row.Add((ICustomDataCell) new CustomDataCell());
    return row;
  }

  /// <summary>
  /// Each SetCellValue overload passes straight through to the row, so the row decides how the
  /// value and optional format functions are stored.
  /// </summary>
  public void SetCellValue(int rowIndex, int columnIndex, string value)
  {
    this.Rows[rowIndex].SetCellValue(columnIndex, value);
  }

  public void SetCellValue(
    int rowIndex,
    int columnIndex,
    int value,
    Func<int, string> formatFunction = null)
  {
    this.Rows[rowIndex].SetCellValue(columnIndex, value, formatFunction);
  }

  public void SetCellValue(
    int rowIndex,
    int columnIndex,
    double value,
    Func<double, string> stringFormatFunction = null,
    Func<double, double> displayUnitsFormatFunction = null)
  {
    this.Rows[rowIndex].SetCellValue(columnIndex, value, stringFormatFunction, displayUnitsFormatFunction);
  }

  public void SetCellValue(
    int rowIndex,
    int columnIndex,
    Bitmap value,
    Func<Bitmap, string> formatFunction = null)
  {
    this.Rows[rowIndex].SetCellValue(columnIndex, value, formatFunction);
  }

  /// <summary>
  /// Sorts the inclusive range startRow..endRow in place by the text of one column; a range with
  /// endRow not greater than startRow, or either bound past the last row, is left untouched.
  /// </summary>
  public void SortTable(int startRow, int endRow, int columnSort, bool desc = true)
  {
    if (startRow >= this.Rows.Count || endRow >= this.Rows.Count || endRow <= startRow)
      return;
    List<CustomDataTableRow> customDataTableRowList1 = new List<CustomDataTableRow>();
    for (int index = startRow; index <= endRow; ++index)
      customDataTableRowList1.Add(this.Rows[index]);
    // Ordering compares ValueString as strings, not numbers, so ascending "10" comes before "9";
    // OrderBy and OrderByDescending are stable, so rows with equal text keep their relative order.
    List<CustomDataTableRow> customDataTableRowList2 = desc ? customDataTableRowList1.OrderByDescending<CustomDataTableRow, string>((Func<CustomDataTableRow, string>) (r => r[columnSort].ValueString)).ToList<CustomDataTableRow>() : customDataTableRowList1.OrderBy<CustomDataTableRow, string>((Func<CustomDataTableRow, string>) (r => r[columnSort].ValueString)).ToList<CustomDataTableRow>();
    int index1 = 0;
    // Writes the sorted rows back into the same positions, which raises replace notifications on
    // the ObservableCollection for each slot.
    for (int index2 = startRow; index2 <= endRow; ++index2)
    {
      this.Rows[index2] = customDataTableRowList2[index1];
      ++index1;
    }
  }

  /// <summary>
  /// Creates columnCount unnamed headers of one type; when filterTypes is given it needs at least
  /// columnCount entries, since entry index-1 feeds column index.
  /// </summary>
  public CustomDataTable(
    int columnCount,
    ResultColumnType type = ResultColumnType.RealNumber,
    ColumnHeaderFilterType[] filterTypes = null)
  {
    this.ShowColumnHeader = true;
    this.RowHeaderWidth = 0.0;
    this.ShowRowHeader = true;
    for (int index = 1; index <= columnCount; ++index)
    {
      ColumnHeaderCell columnHeaderCell = new ColumnHeaderCell()
      {
        Type = type
      };
      if (filterTypes != null)
        columnHeaderCell.FilterType = filterTypes[index - 1];
      this.ColumnsHeaders.Add(columnHeaderCell);
    }
    // Only this constructor turns filtering on, and only when filter types were supplied.
    this.FilteringEnabled = filterTypes != null;
  }

  /// <summary>
  /// Header count follows the title array; filterTypes, when given, must be at least as long as the
  /// titles.
  /// </summary>
  [Obsolete("Use constructor with IEnumerable<ColumnHeaderData> as parameter instead")]
  public CustomDataTable(
    string[] columnHeaderTitles,
    ResultColumnType type = ResultColumnType.RealNumber,
    ColumnHeaderFilterType[] filterTypes = null)
  {
    this.ShowColumnHeader = true;
    this.RowHeaderWidth = 0.0;
    this.ShowRowHeader = false;
    for (int index = 0; index < columnHeaderTitles.Length; ++index)
    {
      string columnHeaderTitle = columnHeaderTitles[index];
      ColumnHeaderCell columnHeaderCell = new ColumnHeaderCell()
      {
        Value = columnHeaderTitle,
        Type = type
      };
      if (filterTypes != null)
        columnHeaderCell.FilterType = filterTypes[index];
      this.ColumnsHeaders.Add(columnHeaderCell);
    }
  }

  /// <summary>
  /// Copies title, tooltip, type and filter type from each entry, so this constructor can mix
  /// column types, unlike the other two.
  /// </summary>
  public CustomDataTable(IEnumerable<ColumnHeaderData> headersData)
  {
    this.ShowColumnHeader = true;
    this.RowHeaderWidth = 0.0;
    this.ShowRowHeader = false;
    foreach (ColumnHeaderData columnHeaderData in headersData)
      this.ColumnsHeaders.Add(new ColumnHeaderCell()
      {
        Value = columnHeaderData.Header,
        Tooltip = columnHeaderData.ToolTip,
        Type = columnHeaderData.Type,
        FilterType = columnHeaderData.FilterType
      });
  }

  public void SetLengthTypeToAllColumnHeaders(
    CustomDataTableHeaderLengthUnitType lengthType)
  {
    foreach (ColumnHeaderCell columnsHeader in this.ColumnsHeaders)
      columnsHeader.LengthType = lengthType;
  }

  /// <summary>
  /// Managed cleanup only: the divider and header lists are cleared and dropped, while Rows is
  /// get-only and can just be emptied.
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
    if (!this._disposedValue)
    {
      if (disposing)
      {
        this.DividerRowIndexes.Clear();
        this.DividerRowIndexes = (List<int>) null;
        this.ColumnsHeaders.Clear();
        this.ColumnsHeaders = (List<ColumnHeaderCell>) null;
        this.Rows.Clear();
      }
      this._disposedValue = true;
    }
  }

  public void Dispose() => this.Dispose(true);

  /// <summary>
  /// Builds tab-separated text with CRLF line ends for the given rows; the header line is included
  /// only when the selection count equals the top-level row count, for example 5 of 5 rows.
  /// </summary>
  public DataObject OnCopyingDataGrid(List<CustomDataTableRow> SelectedRows)
  {
    StringBuilder stringBuilder = new StringBuilder();
    if (SelectedRows.Count == this.Rows.Count)
    {
      for (int index = 0; index < this.ColumnsHeaders.Count; ++index)
      {
        stringBuilder.Append(this.ColumnsHeaders[index].Value.ToString());
        // Tabs go between values only, so a line never ends with a trailing tab.
        if (index < this.ColumnCount - 1)
          stringBuilder.Append("\t");
      }
      stringBuilder.Append("\r\n");
    }
    for (int index1 = 0; index1 < SelectedRows.Count; ++index1)
    {
      for (int index2 = 0; index2 < this.ColumnCount; ++index2)
      {
        // Each selected row must hold at least ColumnCount cells.
        stringBuilder.Append(SelectedRows[index1][index2].ValueString);
        if (index2 < this.ColumnCount - 1)
          stringBuilder.Append("\t");
      }
      stringBuilder.Append("\r\n");
    }
    DataObject dataObject = new DataObject();
    dataObject.SetData(DataFormats.Text, (object) stringBuilder.ToString());
    return dataObject;
  }

  /// <summary>
  /// Same text layout as the overload above, but always includes the header line and every
  /// top-level row; child rows are not written.
  /// </summary>
  public DataObject OnCopyingDataGrid()
  {
    StringBuilder stringBuilder = new StringBuilder();
    for (int index = 0; index < this.ColumnsHeaders.Count; ++index)
    {
      stringBuilder.Append(this.ColumnsHeaders[index].Value.ToString());
      if (index < this.ColumnCount - 1)
        stringBuilder.Append("\t");
    }
    stringBuilder.Append("\r\n");
    for (int index1 = 0; index1 < this.Rows.Count; ++index1)
    {
      for (int index2 = 0; index2 < this.ColumnCount; ++index2)
      {
        stringBuilder.Append(this.Rows[index1][index2].ValueString);
        if (index2 < this.ColumnCount - 1)
          stringBuilder.Append("\t");
      }
      stringBuilder.Append("\r\n");
    }
    DataObject dataObject = new DataObject();
    dataObject.SetData(DataFormats.Text, (object) stringBuilder.ToString());
    return dataObject;
  }

  /// <summary>
  /// Maps Left, Center and Right to the matching middle-row alignment; any other enum value throws.
  /// </summary>
  private DataGridViewContentAlignment ConvertToDataGridViewAlignment(
    ValueAlign align)
  {
    switch (align)
    {
      case ValueAlign.Left:
        return DataGridViewContentAlignment.MiddleLeft;
      case ValueAlign.Center:
        return DataGridViewContentAlignment.MiddleCenter;
      case ValueAlign.Right:
        return DataGridViewContentAlignment.MiddleRight;
      default:
        throw new ArgumentOutOfRangeException(nameof (align), (object) align, (string) null);
    }
  }

  /// <summary>
  /// Rebuilds the grid from scratch by binding a list of runtime-typed objects, one per top-level
  /// row, then applies alignment, fonts, colors, dividers and column widths.
  /// </summary>
  public void FillToGridView(DataGridView dataGridView)
  {
    dataGridView.Columns.Clear();
    Dictionary<string, Type> headerNames = new Dictionary<string, Type>();
    for (int index = 0; index < this.ColumnCount; ++index)
      headerNames.Add(this.ColumnsHeaders[index].Value.ToString(), typeof (string));
    CustomTypeBuilder.CreateNewObject(headerNames);
    Type mytype = CustomTypeBuilder.mytype;
    List<object> objectList = new List<object>();
    // Drops type descriptor associations held for the old data source before it is replaced.
    if (dataGridView.DataSource != null)
      TypeDescriptor.RemoveAssociations(dataGridView.DataSource);
    dataGridView.DataSource = (object) null;
    foreach (CustomDataTableRow row in (Collection<CustomDataTableRow>) this.Rows)
    {
      objectList.Add(Activator.CreateInstance(mytype));
      // Properties are set by position, so the index of each property returned by GetProperties is
      // taken as the column index; cells with a null ValueString leave the property at its
      // default.
      PropertyInfo[] properties = objectList[objectList.Count - 1].GetType().GetProperties();
      for (int index = 0; index < this.ColumnCount; ++index)
      {
        if (row[index].ValueString != null)
          properties[index].SetValue(objectList[objectList.Count - 1], (object) row[index].ValueString, (object[]) null);
      }
    }
    dataGridView.Columns.Clear();
    dataGridView.AutoGenerateColumns = true;
    dataGridView.DataSource = (object) objectList;
    // If auto-generation produced a different column count, styling and width layout are skipped
    // and the grid keeps its default look.
    if (this.ColumnCount != dataGridView.ColumnCount)
      return;
    for (int index = 0; index < this.ColumnCount; ++index)
    {
      DataGridViewContentAlignment viewContentAlignment = this.ColumnsHeaders[index].Type == ResultColumnType.Text ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleRight;
      dataGridView.Columns[index].DefaultCellStyle.Alignment = viewContentAlignment;
    }
    // Column 0 is always left-aligned, even when its header type is numeric.
    if (dataGridView.ColumnCount > 0)
      dataGridView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
    // One bold font instance is shared by every bold cell in the grid.
    Font font = new Font(dataGridView.Font, FontStyle.Bold);
    for (int index1 = 0; index1 < this.Rows.Count; ++index1)
    {
      dataGridView.Rows[index1].Tag = (object) this.Rows[index1].Tag;
      for (int index2 = 0; index2 < this.ColumnCount; ++index2)
      {
        ICustomDataCell customDataCell = this.Rows[index1][index2];
        if (customDataCell.IsBold)
          dataGridView[index2, index1].Style.Font = font;
        if (customDataCell.Color.Name != "0")
        {
          dataGridView.Rows[index1].Cells[index2].Style.BackColor = this.Rows[index1][index2].Color;
        }
        // A border value above 4 on any side turns on a one-pixel divider for the shared edge; top
        // and left borders set the divider of the previous row or column, so row 0 and column 0
        // have no divider above or to the left.
        if (index1 > 0 && customDataCell.BorderTop > 4)
          dataGridView.Rows[index1 - 1].DividerHeight = 1;
        if (index2 > 0 && customDataCell.BorderLeft > 4 && index2 > 0)
          dataGridView.Columns[index2 - 1].DividerWidth = 1;
        if (customDataCell.BorderBottom > 4)
          dataGridView.Rows[index1].DividerHeight = 1;
        if (customDataCell.BorderRight > 4)
          dataGridView.Columns[index2].DividerWidth = 1;
      }
    }
    // The vertical scrollbar width is reserved, so the columns share only the rest of the grid
    // width.
    int num1 = dataGridView.Width - SystemInformation.VerticalScrollBarWidth;
    double[] numArray = new double[this.ColumnCount];
    int num2 = 0;
    for (int index = 0; index < this.ColumnCount; ++index)
    {
      // A non-zero header Width is read as a percentage of the available width; for example, 1000
      // pixels and Width 20 give 200 pixels.
      if (!this.ColumnsHeaders[index].Width.IsZero())
      {
        numArray[index] = (double) num1 * this.ColumnsHeaders[index].Width / 100.0;
        ++num2;
      }
    }
    // Columns without a set width share what is left equally; with 1000 pixels, one column at 200
    // and two unset columns, each unset one gets floor(800 / 2) = 400.
    double num3 = Math.Floor(((double) num1 - numArray.Sum()) / (double) (this.ColumnCount - num2));
    // When the fixed percentages already exceed the available width, auto-size mode is left unset
    // instead of being set to None.
    DataGridViewAutoSizeColumnMode columnMode = numArray.Sum() > (double) num1 ? DataGridViewAutoSizeColumnMode.NotSet : DataGridViewAutoSizeColumnMode.None;
    for (int index = 0; index < dataGridView.Columns.Count; ++index)
    {
      dataGridView.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
      dataGridView.Columns[index].AutoSizeMode = columnMode;
      double num4 = numArray[index].IsZero() ? num3 : numArray[index];
      // Minimum width never drops below 100 pixels, so many narrow columns can make the total
      // wider than the grid.
      dataGridView.Columns[index].MinimumWidth = Math.Max(100, Convert.ToInt32(Math.Floor(num4)));
      dataGridView.Columns[index].Width = Convert.ToInt32(Math.Floor(num4));
      dataGridView.Columns[index].ToolTipText = dataGridView.Columns[index].HeaderText;
    }
    // Sums the widths of visible columns only, since hidden columns take no space on screen.
    int num5 = 0;
    foreach (DataGridViewColumn column in (BaseCollection) dataGridView.Columns)
    {
      if (!column.Visible)
        continue;
      num5 += column.Width;
    }
    // Any width above the available space is taken from the first column; for example, a total of
    // 1100 against 1000 shrinks column 0 by 100.
    int num6 = num5 - num1;
    if (num6 <= 0 || dataGridView.ColumnCount <= 0)
      return;
    dataGridView.Columns[0].Width -= num6;
  }

  /// <summary>
  /// Colors the extreme values on the grid itself rather than on the model cells; by default every
  /// column except the first takes part.
  /// </summary>
  public void ColorTableByCategory(DataGridView dataGridView, CategoryResultType category)
  {
    Func<DataGridViewCell, bool> predicate = (Func<DataGridViewCell, bool>) (cell => cell.ColumnIndex != 0);
    List<DataGridViewCell> list = dataGridView.Rows.Cast<DataGridViewRow>().Select<DataGridViewRow, DataGridViewRow>((Func<DataGridViewRow, DataGridViewRow>) (row => row)).SelectMany<DataGridViewRow, DataGridViewCell>((Func<DataGridViewRow, IEnumerable<DataGridViewCell>>) (row => row.Cells.Cast<DataGridViewCell>())).Where<DataGridViewCell>((Func<DataGridViewCell, bool>) (cell => cell.Value != null)).Select<DataGridViewCell, DataGridViewCell>((Func<DataGridViewCell, DataGridViewCell>) (cell => cell)).ToList<DataGridViewCell>();
    double doubleValue;
    switch (category)
    {
      case CategoryResultType.Stress:
      case CategoryResultType.LineElementForce:
        // For stress and line element force results, columns from index 1 on with no cell that
        // parses as a number are left out of coloring.
        List<int> emptyColumns = new List<int>();
        for (int index1 = 1; index1 < dataGridView.Columns.Count; ++index1)
        {
          int index = index1;
          // The loop variable is copied into index so each lambda captures the current column.
          if (!list.Where<DataGridViewCell>((Func<DataGridViewCell, bool>) (cell => cell.ColumnIndex == index)).Any<DataGridViewCell>((Func<DataGridViewCell, bool>) (cell => double.TryParse(cell.Value.ToString(), out doubleValue))))
            emptyColumns.Add(index1);
        }
        predicate = (Func<DataGridViewCell, bool>) (cell => !emptyColumns.Contains(cell.ColumnIndex) && cell.ColumnIndex != 0);
        break;
      // Displacement results leave out the last grid row; the grid must have at least one row,
      // since the lookup uses Rows.Count - 1.
      case CategoryResultType.Displacement:
        int rowIndex = dataGridView.Rows[dataGridView.Rows.Count - 1].Index;
        predicate = (Func<DataGridViewCell, bool>) (cell => cell.ColumnIndex != 0 && cell.RowIndex != rowIndex);
        break;
    }
    // Minimum values get MinColor and maximum values get RedColor for each column, subject to the
    // chosen filter.
    this.ColorTable(dataGridView, DaltedorColors.TableColors.MinColor, DaltedorColors.TableColors.RedColor, predicate);
  }

  /// <summary>
  /// Colors the model cells of all top-level rows; these colors reach a grid through
  /// FillToGridView.
  /// </summary>
  public void ColorTable() => this.ColorTable((IEnumerable<CustomDataTableRow>) this.Rows);

  private void ColorTable(IEnumerable<CustomDataTableRow> rows)
  {
    // Reuses the input when it is already an array, otherwise materializes it once so each column
    // pass can enumerate the rows again.
    CustomDataTableRow[] array = rows as CustomDataTableRow[] ?? rows.ToArray<CustomDataTableRow>();
    for (int index = 0; index < this.ColumnCount; ++index)
    {
      // Columns whose header type is Text are skipped, but Text cells inside numeric columns are
      // still parsed.
      if (this.ColumnsHeaders[index].Type == ResultColumnType.Text)
        continue;
      List<Tuple<ICustomDataCell, double>> source = new List<Tuple<ICustomDataCell, double>>();
      foreach (CustomDataTableRow customDataTableRow in array)
      {
        ICustomDataCell customDataCell = customDataTableRow[index];
        double num1;
        switch (customDataCell.Type)
        {
          case ResultColumnType.RealNumber:
            // A cell whose runtime class does not match its declared type counts as 0.0.
            num1 = (customDataCell as RealNumberCustomDataCell)?.Value ?? 0.0;
            break;
          case ResultColumnType.IntegerNumber:
            num1 = (customDataCell as IntNumberCustomDataCell)?.Value ?? 0.0;
            break;
          // Text cells take part only when their text parses as a double; others are left out of
          // the min and max search.
          case ResultColumnType.Text:
            double num2;
            if (!double.TryParse(customDataCell.ValueString ?? "", out num2))
              continue;
            num1 = num2;
            break;
          default:
            // Any other cell type throws and stops coloring for the remaining columns.
            throw new ArgumentOutOfRangeException();
        }
        source.Add(new Tuple<ICustomDataCell, double>(customDataCell, num1));
      }
      if (source.Count != 0)
      {
        // Min and max are found first, then only the first cell equal to each is colored; for
        // values 3, 1 and 5 the 1 gets MinColor and the 5 gets RedColor.
        double max = source.Max<Tuple<ICustomDataCell, double>>((Func<Tuple<ICustomDataCell, double>, double>) (s => s.Item2));
        double min = source.Min<Tuple<ICustomDataCell, double>>((Func<Tuple<ICustomDataCell, double>, double>) (s => s.Item2));
        bool flag1 = false;
        bool flag2 = false;
        foreach (Tuple<ICustomDataCell, double> tuple in source)
        {
          ICustomDataCell customDataCell = tuple.Item1;
          double num = tuple.Item2;
          // When every value is equal, the same first cell is marked min and then max, so it ends
          // up with RedColor.
          if (!flag2 && num.IsEqual(min))
          {
            customDataCell.Color = DaltedorColors.TableColors.MinColor;
            flag2 = true;
          }
          if (!flag1 && num.IsEqual(max))
          {
            customDataCell.Color = DaltedorColors.TableColors.RedColor;
            flag1 = true;
          }
          // Stops scanning once both extremes have been marked.
          if (flag1 & flag2)
            break;
        }
      }
    }
  }

  /// <summary>
  /// The range is inclusive; if either bound is past the last row no rows are collected and nothing
  /// is colored.
  /// </summary>
  public void ColorTableByRowRange(int startRowIndex, int endRowIndex)
  {
    List<CustomDataTableRow> rows = new List<CustomDataTableRow>();
    for (int index = startRowIndex; index <= endRowIndex; ++index)
    {
      if (startRowIndex < this.Rows.Count && endRowIndex < this.Rows.Count)
        rows.Add(this.Rows[index]);
    }
    this.ColorTable((IEnumerable<CustomDataTableRow>) rows);
  }

  /// <summary>
  /// Works on displayed cell values: for each grid column, it collects the cells passing the filter
  /// whose value parses as a double, then paints the largest and smallest of them.
  /// </summary>
  private void ColorTable(
    DataGridView dataGridView,
    Color minValues,
    Color maxValues,
    Func<DataGridViewCell, bool> filter)
  {
    try
    {
      // The filter is applied once across all cells, and each column then picks its own cells from
      // that array.
      DataGridViewCell[] dataGridViewCellArray = dataGridView.Rows.Cast<DataGridViewRow>().Select<DataGridViewRow, DataGridViewRow>((Func<DataGridViewRow, DataGridViewRow>) (row => row)).SelectMany<DataGridViewRow, DataGridViewCell>((Func<DataGridViewRow, IEnumerable<DataGridViewCell>>) (row => row.Cells.Cast<DataGridViewCell>())).Where<DataGridViewCell>(filter).Select<DataGridViewCell, DataGridViewCell>((Func<DataGridViewCell, DataGridViewCell>) (cell => cell)).ToArray<DataGridViewCell>();
      foreach (DataGridViewColumn column in (BaseCollection) dataGridView.Columns)
      {
        double doubleValue;
        List<(int RowIndex, double DoubleValue)> list = ((IEnumerable<DataGridViewCell>) dataGridViewCellArray).Where<DataGridViewCell>((Func<DataGridViewCell, bool>) (cell => cell.ColumnIndex == column.Index)).Where<DataGridViewCell>((Func<DataGridViewCell, bool>) (cell => cell.Value != null)).Where<DataGridViewCell>((Func<DataGridViewCell, bool>) (cell => double.TryParse(Convert.ToString(cell.Value.ToString()), out doubleValue))).Select<DataGridViewCell, (int RowIndex, double DoubleValue)>((Func<DataGridViewCell, (int RowIndex, double DoubleValue)>) (cell => (cell.RowIndex, double.Parse(Convert.ToString(cell.Value.ToString()))))).ToList<(int RowIndex, double DoubleValue)>();
        // MaxBy and MinBy from MoreLinq return every tied element; First takes the earliest one,
        // so ties go to the lowest row in that list.
        if (list.Count > 0)
        {
          (int RowIndex, double DoubleValue) eMax = list.MaxBy<(int RowIndex, double DoubleValue), double>((Func<(int RowIndex, double DoubleValue), double>) (cell => cell.DoubleValue)).First();
          (int RowIndex, double DoubleValue) eMin = list.MinBy<(int RowIndex, double DoubleValue), double>((Func<(int RowIndex, double DoubleValue), double>) (cell => cell.DoubleValue)).First();
          dataGridView[column.Index, eMax.RowIndex].Style.BackColor = maxValues;
          // Min is painted after max, so a column with a single value or all-equal values ends up
          // with the minimum color.
          dataGridView[column.Index, eMin.RowIndex].Style.BackColor = minValues;
        }
      }
    }
    catch (Exception ex)
    {
      // Any exception during coloring is reported through the message helper instead of being
      // thrown to the caller.
      Msg.Errors(ex.Message, false);
    }
  }

  /// <summary>
  /// Builds a table with matching column count, then replaces its defaults with copies of the
  /// divider indexes, cloned headers, display flags and cloned rows.
  /// </summary>
  public CustomDataTable Clone()
  {
    CustomDataTable customDataTable1 = new CustomDataTable(this.ColumnCount);
    CustomDataTable customDataTable2 = customDataTable1;
    List<int> dividerRowIndexes = this.DividerRowIndexes;
    List<int> list1;
    if (dividerRowIndexes == null)
    {
      list1 = (List<int>) null;
    }
    else
    {
      List<int> intList = dividerRowIndexes;
      // A null divider list on the source becomes an empty list on the copy, never null.
      list1 = intList != null ? intList.CloneList<int>() : (List<int>) null;
    }
    List<int> intList1 = list1;
    if (intList1 == null)
      intList1 = new List<int>();
    customDataTable2.DividerRowIndexes = intList1;
    CustomDataTable customDataTable3 = customDataTable1;
    List<ColumnHeaderCell> columnsHeaders = this.ColumnsHeaders;
    List<ColumnHeaderCell> list2;
    if (columnsHeaders == null)
    {
      list2 = (List<ColumnHeaderCell>) null;
    }
    else
    {
      // Each header is copied through its own Clone; a result that is not a ColumnHeaderCell
      // becomes null in the list.
      List<ColumnHeaderCell> list3 = ((IEnumerable<ColumnHeaderCell>) columnsHeaders).Select<ColumnHeaderCell, ColumnHeaderCell>((Func<ColumnHeaderCell, ColumnHeaderCell>) (h => h.Clone() as ColumnHeaderCell)).ToList<ColumnHeaderCell>();
      list2 = list3;
    }
    if (list2 == null)
      list2 = new List<ColumnHeaderCell>();
    customDataTable3.ColumnsHeaders = list2;
    customDataTable1.ShowRowHeader = this.ShowRowHeader;
    customDataTable1.RowHeaderWidth = this.RowHeaderWidth;
    customDataTable1.ShowColumnHeader = this.ShowColumnHeader;
    customDataTable1.FilteringEnabled = this.FilteringEnabled;
    CustomDataTable customDataTable4 = customDataTable1;
    for (int index = 0; index < this.Rows.Count; ++index)
    {
      // AddRow supplies a slot of the right size, which is then replaced by a clone of the source
      // row, so the copy keeps the source cells rather than fresh Text cells.
      customDataTable4.AddRow();
      customDataTable4.Rows[customDataTable4.Rows.Count - 1] = this.Rows[index].Clone();
    }
    return customDataTable4;
  }

  /// <summary>
  /// Transposes the table: each top-level row becomes a column and each column becomes a row. Three
  /// columns by two rows give three rows by three columns, with one extra leading column.
  /// </summary>
  public CustomDataTable GetSwappedTable(string firstColumnHeaderText)
  {
    CustomDataTable customDataTable = new CustomDataTable(this.Rows.Count + 1)
    {
      ShowRowHeader = false
    };
    // New column headers come from column 1 of each source row, so the source must have at least
    // two columns.
    for (int index = 0; index < this.Rows.Count; ++index)
      customDataTable.ColumnsHeaders[index + 1].Value = this.Rows[index][1].ValueString;
    for (int index1 = 0; index1 < this.ColumnCount; ++index1)
    {
      customDataTable.AddRow();
      // The leading cell of each new row holds the title of the source column it came from.
      customDataTable.Rows[index1][0] = (ICustomDataCell) new TextCustomDataCell()
      {
        Value = this.ColumnsHeaders[index1].Value
      };
      for (int index2 = 0; index2 < this.Rows.Count; ++index2)
        customDataTable.Rows[index1][index2 + 1] = this.Rows[index2][index1].Clone();
    }
    // The leading column gets the caller's title once all the rows are built.
    customDataTable.ColumnsHeaders[0].Value = firstColumnHeaderText;
    return customDataTable;
  }

  /// <summary>
  /// Turns filtering off for every column whose cells all have a null or empty ValueString; with no
  /// rows at all, every column is reset.
  /// </summary>
  public void CheckEmptyColumns()
  {
    for (int columnIndex = 0; columnIndex < this.ColumnCount; ++columnIndex)
    {
      ColumnHeaderCell columnsHeader = this.ColumnsHeaders[columnIndex];
      bool flag = false;
      foreach (CustomDataTableRow row in (Collection<CustomDataTableRow>) this.Rows)
      {
        // One non-empty cell is enough to keep the column's filter, so the scan stops there.
        if (!string.IsNullOrEmpty(row[columnIndex].ValueString))
        {
          flag = true;
          break;
        }
      }
      if (!flag)
        columnsHeader.FilterType = ColumnHeaderFilterType.None;
    }
  }
}
}
