/*
 * Holds a fixed-size grid of Fraction values, each cell filled with its own new Fraction; the
 * indexer reads and replaces cells.
 */
namespace Common
{
    /// <summary>
    /// A rectangular matrix of fractions; every cell starts at 0.
    /// </summary>
    public class FractionsMatrix
    {
        private readonly Fraction[,] _cells;

        public FractionsMatrix(int rows, int cols)
        {
            _cells = new Fraction[rows, cols];
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    _cells[i, j] = new Fraction();
        }

        /// <summary>
        /// Rows and Cols read the array's dimensions, so they always match the constructor's sizes.
        /// </summary>
        public int Rows => _cells.GetLength(0);

        public int Cols => _cells.GetLength(1);

        public Fraction this[int row, int col]
        {
            get => _cells[row, col];
            set => _cells[row, col] = value;
        }
    }
}
