using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace AutomatGenerator.Tests
{
    public class AutomatCoreTests
    {
        /// <summary>Symbol k on a board stands for cells[k].</summary>
        static List<Cell> NewCells(int count)
        {
            var cells = new List<Cell> { Support.NewCell(0, Color.White, true) };
            for (int i = 1; i < count; i++) cells.Add(Support.NewCell(i, Color.FromArgb(i * 50, 0, 0)));
            return cells;
        }

        static Cell[] ParseRow(string row, string symbols, List<Cell> cells)
        {
            return row.Select(ch => cells[symbols.IndexOf(ch)]).ToArray();
        }

        static string Render(IEnumerable<Cell[]> grid, string symbols, List<Cell> cells)
        {
            return string.Join(" ", grid.Select(row => new string(row.Select(cell =>
            {
                int k = cells.FindIndex(c => ReferenceEquals(c, cell));
                return k == -1 ? '?' : symbols[k];
            }).ToArray())));
        }

        static AutomatCore Step(AutomatView view, List<Cell[]> grid)
        {
            var core = new AutomatCore { Automat = view };
            core.Grid = grid;
            core.NextGeneration();
            return core;
        }

        /// <summary>
        /// 4 rows by 5 columns, one live cell L in a corner; a dead cell becomes M when exactly one
        /// neighbour is live. Every M across an edge needs the wrap in that direction. Each corner
        /// wraps a different pair of directions, and for Moore a different diagonal wraps on both
        /// axes, so Moore takes all four corners and von Neumann two opposite ones.
        /// </summary>
        [Theory]
        [InlineData(AutomatNeighbourhoodType.Moore, "L.... ..... ..... .....", "LM..M MM..M ..... MM..M")]
        [InlineData(AutomatNeighbourhoodType.Moore, "....L ..... ..... .....", "M..ML M..MM ..... M..MM")]
        [InlineData(AutomatNeighbourhoodType.Moore, "..... ..... ..... L....", "MM..M ..... MM..M LM..M")]
        [InlineData(AutomatNeighbourhoodType.Moore, "..... ..... ..... ....L", "M..MM ..... M..MM M..ML")]
        [InlineData(AutomatNeighbourhoodType.VonNeumann, "L.... ..... ..... .....", "LM..M M.... ..... M....")]
        [InlineData(AutomatNeighbourhoodType.VonNeumann, "..... ..... ..... ....L", "....M ..... ....M M..ML")]
        public void NextGeneration_TwoDimensional_CountsNeighboursAcrossTheEdges(
            AutomatNeighbourhoodType neighbourhood, string board, string expected)
        {
            const string symbols = ".LM";
            List<Cell> cells = NewCells(3);
            var view = new AutomatView
            {
                Cells = cells,
                Rules = new List<Rule> { new TwoDimensionalRule(0, 2, 1, (sbyte)1, 0, cells) },
                Rows = 4,
                Columns = 5,
                Type = AutomatType.TWODIMENSIONAL,
                Neighbourhood = neighbourhood,
            };

            AutomatCore core = Step(view, board.Split(' ').Select(row => ParseRow(row, symbols, cells)).ToList());

            Assert.Equal(expected, Render(core.Grid, symbols, cells));
        }

        /// <summary>
        /// Row "A...B": A changes only if its left neighbour is B (the last column), B only if its
        /// right neighbour is A (column 0).
        /// </summary>
        [Fact]
        public void NextGeneration_OneDimensional_WrapsTheRowEnds()
        {
            const string symbols = ".ABXY";
            List<Cell> cells = NewCells(5);
            var view = new AutomatView
            {
                Cells = cells,
                Rules = new List<Rule>
                {
                    new OneDimensionalRule(1, 3, 2, 0, 0, cells), // A with B left, dead right -> X
                    new OneDimensionalRule(2, 4, 0, 1, 1, cells), // B with dead left, A right -> Y
                },
                Rows = 1,
                Columns = 5,
                Type = AutomatType.ONEDIMENSIONAL,
            };

            AutomatCore core = Step(view, new List<Cell[]> { ParseRow("A...B", symbols, cells) });

            Assert.Equal("A...B X...Y", Render(core.Grid, symbols, cells));
        }
    }
}
