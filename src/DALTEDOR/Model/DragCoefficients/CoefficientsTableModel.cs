/*
 * Holds a grid of doubles with row and column header strings; both header lists start empty and
 * the grid starts null.
 */
using System.Collections.Generic;

namespace DALTEDOR.Model.DragCoefficients
{
    public class CoefficientsTableModel
    {
        public List<string> ColumnHeaders { get; set; } = new List<string>();
        public List<string> RowHeaders { get; set; } = new List<string>();
        public double[,] Table { get; set; }
    }
}
