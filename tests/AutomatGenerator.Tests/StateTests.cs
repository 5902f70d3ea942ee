/*
 * Tests that State.CheckState accepts or refuses the state of a loaded file. Valid builds a
 * consistent one- or two-dimensional state and lets a case change one thing in it. The Cases
 * dictionary names each such variant, and each theory looks its InlineData string up there, so a
 * name missing from the dictionary throws KeyNotFoundException instead of testing anything.
 * Accepted cases sit exactly on a bound, and refused ones lie one step past it or break a link
 * between fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace AutomatGenerator.Tests
{
    /// <summary>
    /// CheckState guards loading a saved file: each case damages one field of a valid state.
    /// </summary>
    public class StateTests
    {
        // Rows differs from Columns, so a bound checked against the wrong one shows.
        const int Rows = 4, Columns = 5;

        /// <summary>
        /// Cells 0 (default) to 4; the one rule names cells 1 to 3 (2D) or 1 to 4 (1D), so removing
        /// any of those leaves the cells themselves valid.
        /// </summary>
        static State Valid(AutomatType type, Action<State> change = null)
        {
            var cells = new List<Cell> { Support.NewCell(0, Color.White, true) };
            // Each non-default cell gets its own red shade, from 50 to 200.
            for (int i = 1; i <= 4; i++) cells.Add(Support.NewCell(i, Color.FromArgb(i * 50, 0, 0)));
            bool twoD = type == AutomatType.TWODIMENSIONAL;
            // Two-dimensional states use Rows; one-dimensional ones get three rows, so Generation
            // below can be 2.
            int rows = twoD ? Rows : 3;
            var grid = new List<Cell[]>();
            for (int i = 0; i < rows; i++)
            {
                var row = new Cell[Columns];
                // Every field holds the default cell, so the grid names no cell that a case might
                // remove.
                for (int j = 0; j < Columns; j++) row[j] = cells[0];
                grid.Add(row);
            }
            // In 1D, Generation is Grid.Count - 1 = 2, the highest value CheckState accepts. The
            // first 2D history item marks row 3 and column 4, the last valid indices. HistoryIndex
            // 1 lies between 0 and History.Count.
            var state = new State
            {
                Cells = cells,
                Rules = new List<Rule>
                {
                    twoD ? (Rule)new TwoDimensionalRule(1, 2, 3, (sbyte)2, 0, cells)
                         : new OneDimensionalRule(1, 2, 3, 4, 0, cells)
                },
                Type = type,
                Neighbourhood = AutomatNeighbourhoodType.Moore,
                HistoryMaxCount = 200,
                Interval = 100,
                CellSize = 12,
                Rows = rows,
                Columns = Columns,
                Generation = twoD ? 7 : rows - 1,
                SelectedTypeOfCellIndex = 0,
                Changes = new List<ChangeOnGrid>(),
                Grid = grid,
                HistoryIndex = 1,
                History = twoD
                    ? new List<HistoryItem>
                    {
                        new TwoDimensionalHistoryItem { ChangedRows = { 0, Rows - 1 }, ChangedColumns = { 0, Columns - 1 } },
                        new TwoDimensionalHistoryItem { ChangedRows = { 1 }, ChangedColumns = { 2 } },
                    }
                    : new List<HistoryItem>
                    {
                        new OneDimensionalHistoryItem { Row = new byte[] { 1 }, ChangeOnRow = true },
                        new OneDimensionalHistoryItem { Row = new byte[] { 2 }, ChangeOnRow = true },
                    },
            };
            // The change runs on the finished state, so each case alters one thing of an otherwise
            // valid whole.
            if (change != null) change(state);
            return state;
        }

        static State TwoD(Action<State> change = null) { return Valid(AutomatType.TWODIMENSIONAL, change); }
        static State OneD(Action<State> change = null) { return Valid(AutomatType.ONEDIMENSIONAL, change); }

        /// <summary>
        /// The index is the value a case moves across the Rows or Columns bound.
        /// </summary>
        static ChangeOnGrid Change(ChangeType type, ChangeSubType subType, int index)
        {
            return new ChangeOnGrid(type, subType, 0, index);
        }

        /// <summary>
        /// These are factories, not ready states: each lookup builds a new state, so a change made
        /// by one case never reaches another.
        /// </summary>
        static readonly Dictionary<string, Func<State>> Cases = new Dictionary<string, Func<State>>
        {
            // Valid, including every inclusive bound.
            ["valid 1D"] = () => OneD(),
            ["valid 2D"] = () => TwoD(),
            ["no cells and no rules"] = () => TwoD(s => { s.Cells.Clear(); s.Rules.Clear(); s.SelectedTypeOfCellIndex = -1; }),
            ["HistoryMaxCount -1"] = () => TwoD(s => s.HistoryMaxCount = -1),
            ["HistoryMaxCount 500"] = () => TwoD(s => s.HistoryMaxCount = 500),
            ["Interval 0"] = () => TwoD(s => s.Interval = 0),
            ["Interval 1000"] = () => TwoD(s => s.Interval = 1000),
            ["Generation 0"] = () => TwoD(s => s.Generation = 0),
            ["nothing selected"] = () => TwoD(s => s.SelectedTypeOfCellIndex = -1),
            ["last cell selected"] = () => TwoD(s => s.SelectedTypeOfCellIndex = s.Cells.Count - 1),
            ["row change at Rows"] = () => TwoD(s => s.Changes.Add(Change(ChangeType.Row, ChangeSubType.Add, Rows))),
            ["column change at Columns"] = () => TwoD(s => s.Changes.Add(Change(ChangeType.Column, ChangeSubType.Add, Columns))),
            ["HistoryIndex at History.Count"] = () => TwoD(s => s.HistoryIndex = s.History.Count),
            ["HistoryIndex 0"] = () => TwoD(s => s.HistoryIndex = 0),

            // Cells.
            ["two defaults"] = () => TwoD(s => s.Cells[3].IsDefault = true),
            ["duplicate Index"] = () => TwoD(s => s.Cells.Add(Support.NewCell(2, Color.Blue))),
            ["no default"] = () => TwoD(s => s.Cells[0].IsDefault = false),

            // Rules naming a cell that is gone or renumbered.
            ["1D from unknown"] = () => OneD(s => s.Cells.RemoveAt(1)),
            ["1D to unknown"] = () => OneD(s => s.Cells[2].Index = 9),
            ["1D left unknown"] = () => OneD(s => s.Cells.RemoveAt(3)),
            ["1D right unknown"] = () => OneD(s => s.Cells[4].Index = 9),
            ["2D from unknown"] = () => TwoD(s => s.Cells[1].Index = 9),
            ["2D to unknown"] = () => TwoD(s => s.Cells.RemoveAt(2)),
            ["2D neighbour unknown"] = () => TwoD(s => s.Cells.RemoveAt(3)),

            // Bounds.
            ["HistoryMaxCount -2"] = () => TwoD(s => s.HistoryMaxCount = -2),
            ["HistoryMaxCount 501"] = () => TwoD(s => s.HistoryMaxCount = 501),
            ["Interval -1"] = () => TwoD(s => s.Interval = -1),
            ["Interval 1001"] = () => TwoD(s => s.Interval = 1001),
            ["Generation -1"] = () => TwoD(s => s.Generation = -1),
            ["1D Generation = Grid.Count"] = () => OneD(s => s.Generation = s.Grid.Count),
            ["selected -2"] = () => TwoD(s => s.SelectedTypeOfCellIndex = -2),
            ["selected Cells.Count"] = () => TwoD(s => s.SelectedTypeOfCellIndex = s.Cells.Count),

            // Changes.
            ["row change -1"] = () => TwoD(s => s.Changes.Add(Change(ChangeType.Row, ChangeSubType.Remove, -1))),
            ["column change -1"] = () => TwoD(s => s.Changes.Add(Change(ChangeType.Column, ChangeSubType.Cell, -1))),
            // Rows + 1 equals Columns here, so it fails only when checked against Rows.
            ["row change above Rows"] = () => TwoD(s => s.Changes.Add(Change(ChangeType.Row, ChangeSubType.Cell, Rows + 1))),
            ["column change above Columns"] = () => TwoD(s => s.Changes.Add(Change(ChangeType.Column, ChangeSubType.Remove, Columns + 1))),

            // History (State only).
            ["HistoryIndex -1"] = () => TwoD(s => s.HistoryIndex = -1),
            ["HistoryIndex above History.Count"] = () => TwoD(s => s.HistoryIndex = s.History.Count + 1),
            ["changed row at Rows"] = () => TwoD(s => ((TwoDimensionalHistoryItem)s.History[1]).ChangedRows.Add(Rows)),
            ["changed row -1"] = () => TwoD(s => ((TwoDimensionalHistoryItem)s.History[1]).ChangedRows.Add(-1)),
            ["changed column at Columns"] = () => TwoD(s => ((TwoDimensionalHistoryItem)s.History[1]).ChangedColumns.Add(Columns)),
            ["changed column -1"] = () => TwoD(s => ((TwoDimensionalHistoryItem)s.History[1]).ChangedColumns.Add(-1)),
        };

        /// <summary>
        /// These pairs give the bounds: HistoryMaxCount -1 to 500, Interval 0 to 1000,
        /// SelectedTypeOfCellIndex -1 to Cells.Count - 1, HistoryIndex 0 to History.Count. An empty
        /// cell list is accepted together with no rules and index -1.
        /// </summary>
        [Theory]
        [InlineData("valid 1D")]
        [InlineData("valid 2D")]
        [InlineData("no cells and no rules")]
        [InlineData("HistoryMaxCount -1")]
        [InlineData("HistoryMaxCount 500")]
        [InlineData("Interval 0")]
        [InlineData("Interval 1000")]
        [InlineData("Generation 0")]
        [InlineData("nothing selected")]
        [InlineData("last cell selected")]
        [InlineData("row change at Rows")]
        [InlineData("column change at Columns")]
        [InlineData("HistoryIndex at History.Count")]
        [InlineData("HistoryIndex 0")]
        public void CheckState_AcceptsValidStatesAtEveryBound(string name)
        {
            Assert.True(Cases[name]().CheckState());
        }

        /// <summary>
        /// Exactly one default and unique Index values are required: making cell 3 default, adding
        /// a second Index 2, or clearing cell 0's flag each fail.
        /// </summary>
        [Theory]
        [InlineData("two defaults")]
        [InlineData("duplicate Index")]
        [InlineData("no default")]
        public void CheckState_RejectsBadCells(string name)
        {
            Assert.False(Cases[name]().CheckState());
        }

        /// <summary>
        /// Each case removes, or renumbers to 9, one of the cells the rule names (1 to 4 in 1D, 1
        /// to 3 in 2D), so the rule refers to an Index that no cell has.
        /// </summary>
        [Theory]
        [InlineData("1D from unknown")]
        [InlineData("1D to unknown")]
        [InlineData("1D left unknown")]
        [InlineData("1D right unknown")]
        [InlineData("2D from unknown")]
        [InlineData("2D to unknown")]
        [InlineData("2D neighbour unknown")]
        public void CheckState_RejectsRulesNamingAnUnknownCell(string name)
        {
            Assert.False(Cases[name]().CheckState());
        }

        /// <summary>
        /// Each case steps one past an accepted bound: -2 and 501 for HistoryMaxCount, -1 and 1001
        /// for Interval, -1 for Generation, Grid.Count (3) for a 1D Generation, and -2 and
        /// Cells.Count (5) for the selection.
        /// </summary>
        [Theory]
        [InlineData("HistoryMaxCount -2")]
        [InlineData("HistoryMaxCount 501")]
        [InlineData("Interval -1")]
        [InlineData("Interval 1001")]
        [InlineData("Generation -1")]
        [InlineData("1D Generation = Grid.Count")]
        [InlineData("selected -2")]
        [InlineData("selected Cells.Count")]
        public void CheckState_RejectsSettingsOutOfRange(string name)
        {
            Assert.False(Cases[name]().CheckState());
        }

        /// <summary>
        /// Change indices are accepted from 0 up to and including Rows or Columns, so -1 and the
        /// count plus one fail on each side.
        /// </summary>
        [Theory]
        [InlineData("row change -1")]
        [InlineData("column change -1")]
        [InlineData("row change above Rows")]
        [InlineData("column change above Columns")]
        public void CheckState_RejectsChangesOffTheBoard(string name)
        {
            Assert.False(Cases[name]().CheckState());
        }

        /// <summary>
        /// Unlike a Change, a history item's changed row or column must lie below Rows or Columns,
        /// so row 4 or column 5 fails like -1. HistoryIndex may reach History.Count (2) but not 3.
        /// </summary>
        [Theory]
        [InlineData("HistoryIndex -1")]
        [InlineData("HistoryIndex above History.Count")]
        [InlineData("changed row at Rows")]
        [InlineData("changed row -1")]
        [InlineData("changed column at Columns")]
        [InlineData("changed column -1")]
        public void CheckState_RejectsBadHistory(string name)
        {
            Assert.False(Cases[name]().CheckState());
        }
    }
}
