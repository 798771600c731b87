/*
 * Checks CustomDataTable through facts that each build a fresh table with the Table helper and
 * then exercise one feature: row and column editing, cloning, sorting, swapping rows into columns,
 * min/max colouring, empty-column filter checks and filling a WinForms DataGridView. No state is
 * shared between facts. The grid fact places the grid on a Form and creates the form's control
 * before FillToGridView runs, then reads the results back from the grid's cells, columns and rows.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common;
using Xunit;

namespace DALTEDOR.Tests
{
    public class CustomDataTableTests
    {
        /// <summary>
        /// Builds a two-column table with one row per tuple. AddRow returns the new row's index,
        /// which addresses the two SetCellValue calls. For example, ("a", 1), ("b", 2) gives row 0
        /// = a, 1 and row 1 = b, 2.
        /// </summary>
        private static CustomDataTable Table(params (string name, double value)[] rows)
        {
            var table = new CustomDataTable(2);
            table.ColumnsHeaders[0].Value = "Name";
            table.ColumnsHeaders[1].Value = "Value";
            // Only the Name column is set to Text. The Value column keeps the constructor's
            // default type, and the colouring fact depends on that column being treated as numbers
            // while Name is left alone.
            table.ColumnsHeaders[0].Type = ResultColumnType.Text;
            foreach (var (name, value) in rows)
            {
                int row = table.AddRow();
                table.SetCellValue(row, 0, name);
                table.SetCellValue(row, 1, value);
            }
            return table;
        }

        [Fact]
        public void RowsAndColumns()
        {
            var table = Table(("a", 1), ("b", 2));
            // The table then has three columns and the new one is written at index 2, so it sits
            // after Name and Value.
            table.AddColumn(1, ResultColumnType.IntegerNumber);
            table.SetCellValue(1, 2, 7);
            Assert.Equal(3, table.ColumnCount);
            Assert.Equal("7", table.Rows[1][2].ValueString);
            // Removing column 0 shifts Value to index 0, so row 1's "2" is now read from [1][0].
            table.RemoveColumnAt(0);
            Assert.Equal("2", table.Rows[1][0].ValueString);
            // Both calls are expected to return true, even though the first index is past the two
            // rows; the table ends with a single row.
            Assert.True(table.DeleteRow(5));
            Assert.True(table.DeleteRow(0));
            Assert.Single(table.Rows);
        }

        [Fact]
        public void CopiedTableKeepsUnsetNumberCellsEmpty()
        {
            var table = Table(("a", 1));
            table.AddColumn(1, ResultColumnType.IntegerNumber);
            table.AddColumn(1, ResultColumnType.RealNumber);
            // The two added number columns were never set. The copy must show them as "" and not
            // as a zero, giving a, 1, "", "".
            var copy = table.Clone();
            Assert.Equal(new[] { "a", "1", "", "" }, copy.Rows[0].Select(c => c.ValueString));
        }

        [Fact]
        public void SortComparesCellTexts()
        {
            var table = Table(("x", 9), ("y", 10), ("z", 2));
            // Compared as text, "10" < "2" < "9", which gives y, z, x; numeric order would have
            // given z, x, y.
            table.SortTable(0, 2, 1, desc: false);
            Assert.Equal(new[] { "y", "z", "x" }, table.Rows.Select(r => r[0].ValueString));
            // This call passes 5, past the three rows, and the test still expects y at the top.
            table.SortTable(0, 5, 1, desc: true);
            Assert.Equal("y", table.Rows[0][0].ValueString);
        }

        [Fact]
        public void SwapTurnsRowsIntoColumns()
        {
            // Each old column becomes a row: its old header (Name, Value) followed by that
            // column's cells. The first header of the result is the label passed in.
            var swapped = Table(("a", 1), ("b", 2)).GetSwappedTable("Field");
            Assert.Equal(new[] { "Field", "1", "2" }, swapped.ColumnsHeaders.Select(h => h.Value));
            Assert.Equal(new[] { "Name", "a", "b" }, swapped.Rows[0].Select(c => c.ValueString));
            Assert.Equal(new[] { "Value", "1", "2" }, swapped.Rows[1].Select(c => c.ValueString));
        }

        [Fact]
        public void ColorTableMarksMinAndMaxOfNumberColumns()
        {
            var table = Table(("a", 5), ("b", -1), ("c", 8));
            // Values 5, -1 and 8: the minimum -1 in row 1 gets MinColor, the maximum 8 in row 2
            // gets RedColor, and 5 gets neither.
            table.ColorTable();
            Assert.Equal(DaltedorColors.TableColors.MinColor, table.Rows[1][1].Color);
            Assert.Equal(DaltedorColors.TableColors.RedColor, table.Rows[2][1].Color);
            Assert.NotEqual(DaltedorColors.TableColors.RedColor, table.Rows[0][1].Color);
            // Name is a Text column, so none of its cells may take the minimum colour.
            Assert.True(table.Rows.All(r => r[0].Color != DaltedorColors.TableColors.MinColor));
        }

        [Fact]
        public void CheckEmptyColumnsDropsFilter()
        {
            // Two Text columns with one filter type each; only column 0 receives a value below.
            var table = new CustomDataTable(2, ResultColumnType.Text,
                new[] { ColumnHeaderFilterType.Text, ColumnHeaderFilterType.Numeric });
            table.SetCellValue(table.AddRow(), 0, "x");
            // Column 1 stays empty in every row, so its filter is expected to be switched off,
            // while column 0's filter stays on.
            table.CheckEmptyColumns();
            Assert.True(table.ColumnsHeaders[0].FilterEnabled);
            Assert.False(table.ColumnsHeaders[1].FilterEnabled);
        }

        [Fact]
        public void FillsAndColoursDataGridView()
        {
            var table = Table(("a", 3), ("b", 1), ("c", 2));
            // The row's bottom border is expected to appear in the grid as a one-pixel divider on
            // row 0.
            table.Rows[0].SetBorder(CustomTableBorderType.Bottom);
            table.Rows[2][0].IsBold = true;
            table.Rows[1][0].Color = Color.Yellow;
            using (var form = new Form())
            using (var grid = new DataGridView { Width = 600 })
            {
                form.Controls.Add(grid);
                form.CreateControl();
                table.FillToGridView(grid);
                Assert.Equal(2, grid.ColumnCount);
                Assert.Equal(3, grid.RowCount);
                Assert.Equal("Value", grid.Columns[1].HeaderText);
                // DataGridView indexes cells as [column, row], so this reads the Value cell of the
                // third row.
                Assert.Equal("2", grid[1, 2].Value);
                Assert.Equal(Color.Yellow, grid[0, 1].Style.BackColor);
                Assert.True(grid[0, 2].Style.Font.Bold);
                Assert.Equal(1, grid.Rows[0].DividerHeight);
                // The numeric Value column is expected to be right-aligned.
                Assert.Equal(DataGridViewContentAlignment.MiddleRight, grid.Columns[1].DefaultCellStyle.Alignment);

                // Displacement leaves the last row out: min and max come from rows 0 and 1 only.
                table.ColorTableByCategory(grid, CategoryResultType.Displacement);
                // With row 2 out of the range, the 3 in row 0 is the maximum and the 1 in row 1 is
                // the minimum.
                Assert.Equal(DaltedorColors.TableColors.RedColor, grid[1, 0].Style.BackColor);
                Assert.Equal(DaltedorColors.TableColors.MinColor, grid[1, 1].Style.BackColor);
                Assert.NotEqual(DaltedorColors.TableColors.MinColor, grid[1, 2].Style.BackColor);
            }
        }
    }
}
