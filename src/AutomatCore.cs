/*
 * Holds a cellular automaton's grid as a list of Cell-array rows and computes each generation by
 * queuing one thread-pool work item per cell to compute. Initialize must run after Automat is set,
 * because the row and column counts come from it. In one-dimensional mode a new row is appended
 * and filled from the last row, using left and right neighbours that wrap around. In
 * two-dimensional mode the rows are copied first, and Grid cells are rewritten from neighbour
 * counts taken in that copy. Each work item decrements a shared counter, and the one that reaches
 * zero sets an event that NextGeneration waits on and then resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace AutomatGenerator
{
    public class AutomatCore
    {
        /// <summary>
        /// Starts unsignaled. The last finishing work item sets it, and NextGeneration resets it
        /// after waiting so the next generation blocks again.
        /// </summary>
        ManualResetEvent _generationCountedSignal = new ManualResetEvent(false);
        /// <summary>
        /// Counts the work items still outstanding for the current generation; each item decrements
        /// it atomically.
        /// </summary>
        int _numberOfTasks;
        /// <summary>
        /// In two-dimensional mode this is the copy of the rows taken before the update; every work
        /// item reads it and NextGeneration returns it. In one-dimensional mode it is null.
        /// </summary>
        List<Cell[]> _oldGrid;
	
        public AutomatView Automat { get; set; }
        public List<Cell[]> Grid { get; set; }

        /// <summary>
        /// Appends Automat.Rows rows of Automat.Columns cells, all null.
        /// </summary>
        public void Initialize()
        {
            this.Grid = new List<Cell[]>(Automat.Rows);
            this.Grid.InitializeGrid(Automat.Rows, Automat.Columns);
        }

        /// <summary>
        /// Needs at least one row, because an empty list gives RemoveRange a negative count, which
        /// it rejects.
        /// </summary>
        public void RemoveRowsExceptFirst()
        {
            Grid.RemoveRange(1, Grid.Count - 1);
        }

        public void ChangeSize(Cell defaultCell)
        {
            Grid = ChangeGridSize(Grid, Automat.Rows, Automat.Columns, defaultCell);
        }

        /// <summary>
        /// grid needs at least one row, because the current width is read from grid[0]. Returns the
        /// same instance when the size is unchanged and a new list otherwise.
        /// </summary>
        public static List<Cell[]> ChangeGridSize(List<Cell[]> grid, int rows, int columns, Cell defaultCell)
        {
            int currentRows = grid.Count;
            int currentColumns = grid[0].Count();
            int newRows = rows;
            int newColumns = columns;
            if (currentRows == newRows && currentColumns == newColumns)
            {
                return grid;
            }
            var result = new List<Cell[]>(newRows);
            result.InitializeGrid(newRows, newColumns);
            // When shrinking in both directions only the top-left block is copied, and every
            // target cell has a source.
            if (newRows <= currentRows && newColumns <= currentColumns)
            {
                for (int i = 0; i < newRows; i++)
                {
                    for (int j = 0; j < newColumns; j++)
                    {
                        result[i][j] = grid[i][j];
                    }
                }
            }
            else
            {
                // Otherwise the overlapping part is copied and the rest is filled with
                // defaultCell. For example, going from 2x3 to 3x2 copies columns 0 and 1 of rows 0
                // and 1 and sets all of row 2 to defaultCell.
                for (int i = 0; i < rows; i++)
                {
                    for (int j = 0; j < columns; j++)
                    {
                        if (i < currentRows && j < currentColumns)
                        {
                            result[i][j] = grid[i][j];
                        }
                        else
                        {
                            result[i][j] = defaultCell;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Two-dimensional mode overwrites every cell. One-dimensional mode first drops every row
        /// after the first and then fills that row.
        /// </summary>
        public void ClearGridByCell(Cell cell)
        {
            if (Automat.Type == AutomatType.TWODIMENSIONAL)
            {
                for (int i = 0; i < Automat.Rows; i++)
                {
                    for (int j = 0; j < Automat.Columns; j++)
                    {
                        Grid[i][j] = cell;
                    }
                }
            }
            else
            {
                RemoveRowsExceptFirst();
                for (int i = 0; i < Automat.Columns; i++)
                {
                    Grid[0][i] = cell;
                }
            }
        }

        /// <summary>
        /// Cells not found in Automat.Cells (matched with ==) become Automat.DefaultCell; null
        /// entries stay null.
        /// </summary>
        public void CheckGridForRemovedCells()
        {
            for (int i = 0; i < Automat.Rows; i++)
            {
                for (int j = 0; j < Automat.Columns; j++)
                {
                    Cell cell = Grid[i][j];
                    if (cell != null && Automat.Cells.FindIndex(currentCell => currentCell == cell) == -1)
                    {
                        Grid[i][j] = Automat.DefaultCell;
                    }
                }
            }
        }

        public void AddRow(Cell[] row)
        {
            Grid.Add(row);
        }

        /// <summary>
        /// Blocks until the last queued item signals. Returns the pre-update copy in
        /// two-dimensional mode and null in one-dimensional mode, where the new generation is the
        /// appended last row of Grid.
        /// </summary>
        public List<Cell[]> NextGeneration()
        {
            if (Automat.Type == AutomatType.ONEDIMENSIONAL)
            {
                NextGenerationOneDimensional();
            }
            else
            {
                NextGenerationTwoDimensional();
            }
            _generationCountedSignal.WaitOne();
            _generationCountedSignal.Reset();
            return _oldGrid;
        }

        void NextGenerationOneDimensional()
        {
            // The new row is appended before any item is queued so the items have somewhere to
            // write; its cells start null.
            this.Grid.AddRow(Automat.Columns);
            _oldGrid = null;
            // The counter has to be set before the first item is queued, so that no item
            // decrements a stale count.
            _numberOfTasks = Automat.Columns;
            for (int i = 0; i < Automat.Columns; i++)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(CountOneDimensionalCell), i);
            }
        }

        void NextGenerationTwoDimensional()
        {
            // Each row array is copied with Array.Clone, so writes to Grid leave _oldGrid
            // unchanged and every cell is judged against the previous generation. The Cell objects
            // themselves are shared between the two.
            _oldGrid = (Grid.Clone() as List<Cell[]>);
            _numberOfTasks = Automat.Rows * Automat.Columns;
            for (int i = 0; i < Automat.Rows; i++)
            {
                for (int j = 0; j < Automat.Columns; j++)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(CountTwoDimensionalCell), new object[] { i, j });
                }
            }
        }

        /// <summary>
        /// Reads row Automat.Rows - 1 and writes row Automat.Rows, so Automat.Rows must still equal
        /// the row count from before the append.
        /// </summary>
        void CountOneDimensionalCell(object threadContext)
        {
            int i = (int)threadContext;
            Cell current = Grid[Automat.Rows - 1][i];
            Cell left = LeftNeighbour(Automat.Rows - 1, i);
            Cell right = RightNeighbour(Automat.Rows - 1, i);

            // The first rule whose centre, left and right indexes all match wins; if none matches,
            // the cell is copied unchanged.
            int ruleIndex = Automat.Rules.FindIndex(item =>
            {
                OneDimensionalRule rule = item as OneDimensionalRule;
                return rule.FromIndex == current.Index
                    && rule.LeftNeighbour == left.Index
                    && rule.RightNeighbour == right.Index;
            });
            if (ruleIndex != -1)
            {
                Grid[Automat.Rows][i] = Automat.Rules[ruleIndex].To;
            }
            else
            {
                Grid[Automat.Rows][i] = current;
            }

            // Only the item that brings the count to zero sets the signal.
            if (Interlocked.Decrement(ref _numberOfTasks) == 0)
            {
                _generationCountedSignal.Set();
            }
        }

        /// <summary>
        /// Wraps around: column 0 takes the last column as its left neighbour, so with 5 columns
        /// that is column 4.
        /// </summary>
        Cell LeftNeighbour(int row, int column)
        {
            if (column - 1 >= 0)
            {
                return Grid[row][column - 1];
            }
            else
            {
                return Grid[row][Automat.Columns - 1];
            }
        }

        /// <summary>
        /// Wraps around: the last column takes column 0 as its right neighbour.
        /// </summary>
        Cell RightNeighbour(int row, int column)
        {
            if (column + 1 < Automat.Columns)
            {
                return Grid[row][column + 1];
            }
            else
            {
                return Grid[row][0];
            }
        }

        void CountTwoDimensionalCell(object threadContext)
        {
            var context = threadContext as Object[];
            int i = (int)context[0];
            int j = (int)context[1];
            // The cell's state and its neighbours are read from _oldGrid and not from Grid, which
            // other items are updating.
            Cell current = _oldGrid[i][j];

            // The first matching rule wins. A NeigboursCount of -1 matches any count; otherwise
            // the number of neighbours equal to NeighbourCell must match it exactly. If no rule
            // matches, Grid keeps its cell, which still holds the old value.
            int ruleIndex = Automat.Rules.FindIndex(item =>
            {
                TwoDimensionalRule rule = item as TwoDimensionalRule;
                return rule.FromIndex == current.Index &&
                    (rule.NeigboursCount == -1 || GetNeighboursCount(_oldGrid, rule.NeighbourCell, i, j) == rule.NeigboursCount);
            });
            if (ruleIndex != -1)
            {
                Grid[i][j] = Automat.Rules[ruleIndex].To;
            }

            if (Interlocked.Decrement(ref _numberOfTasks) == 0)
            {
                _generationCountedSignal.Set();
            }
        }

        /// <summary>
        /// Moore counts eight neighbours; any other setting counts the four of Von Neumann.
        /// </summary>
        int GetNeighboursCount(List<Cell[]> grid, Cell c, int i, int j)
        {
            if (Automat.Neighbourhood == AutomatNeighbourhoodType.Moore)
            {
                return GetMooreNeighboursCount(grid, c, i, j);
            }
            else
            {
                return GetVonNeumannNeighboursCount(grid, c, i, j);
            }
        }

        /// <summary>
        /// Adds the four diagonals to the Von Neumann count, wrapping at every edge, so at (0,0)
        /// the top-left diagonal is (Rows-1, Columns-1). For an interior cell a failed first test
        /// makes the else branch retest the same cell, so each diagonal is counted once and the
        /// result runs from 0 to 8.
        /// </summary>
        sbyte GetMooreNeighboursCount(List<Cell[]> grid, Cell c, int i, int j)
        {
            sbyte count = GetVonNeumannNeighboursCount(grid, c, i, j);
            if ((i > 0) && (j > 0) && grid[i - 1][j - 1] == c)
            {
                count++;
            }
            else if (grid[i == 0 ? Automat.Rows - 1 : i - 1][j == 0 ? Automat.Columns - 1 : j - 1] == c)
            {
                count++;
            }
            if (i > 0 && j + 1 < Automat.Columns && grid[i - 1][j + 1] == c)
            {
                count++;
            }
            else if ((i == 0 || j + 1 == Automat.Columns)
                && grid[i == 0 ? Automat.Rows - 1 : i - 1][j + 1 == Automat.Columns ? 0 : j + 1] == c)
            {
                count++;
            }
            if (i + 1 < Automat.Rows && j > 0 && grid[i + 1][j - 1] == c)
            {
                count++;
            }
            else if (grid[i + 1 == Automat.Rows ? 0 : i + 1][j == 0 ? Automat.Columns - 1 : j - 1] == c)
            {
                count++;
            }
            if (i + 1 < Automat.Rows && j + 1 < Automat.Columns && grid[i + 1][j + 1] == c)
            {
                count++;
            }
            else if (grid[i + 1 == Automat.Rows ? 0 : i + 1][j + 1 == Automat.Columns ? 0 : j + 1] == c)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Checks top, left, right and bottom with wraparound on all sides. On a 4x4 grid, cell
        /// (0,0) uses (3,0) above and (0,3) to the left. The result runs from 0 to 4.
        /// </summary>
        sbyte GetVonNeumannNeighboursCount(List<Cell[]> grid, Cell c, int i, int j)
        {
            sbyte count = 0;
            // Check top.
            if ((i > 0) && grid[i - 1][j] == c || i == 0 && grid[Automat.Rows - 1][j] == c)
            {
                count++;
            }
            // Check left.
            if ((j > 0) && grid[i][j - 1] == c || j == 0 && grid[i][Automat.Columns - 1] == c)
            {
                count++;
            }
            // Check right.
            if ((j + 1 < Automat.Columns) && grid[i][j + 1] == c || j + 1 == Automat.Columns && grid[i][0] == c)
            {
                count++;
            }
            // Check bottom.
            if ((i + 1 < Automat.Rows) && grid[i + 1][j] == c || i + 1 == Automat.Rows && grid[0][j] == c)
            {
                count++;
            }
            return count;
        }
    }
}
