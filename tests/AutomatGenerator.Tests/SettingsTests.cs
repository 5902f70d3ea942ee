/*
 * Tests drive the options dialog through its named controls and apply the result to a view. Edit
 * snapshots the manager's state, lets the dialog change a deep clone of it, presses OK and hands
 * both states to ChangeStates, whose result each test asserts. Tests that need existing cell types
 * first call Edit with AddTwoCellsAndARule, so their second Edit opens on two cells and one rule.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AutomatGenerator.Tests
{
    /// <summary>
    /// The options dialog driven as a user would, then applied to a view joined to a Manager as
    /// MainForm.ShowSettings does.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own manager and view,
        /// and Dispose releases that view.
        /// </summary>
        readonly Manager _manager = Support.NewManager();
        AutomatView View { get { return _manager.Automat; } }
        Settings _form;

        public void Dispose()
        {
            View.Dispose();
        }

        /// <summary>
        /// Opens the dialog on the view's state, lets the test drive it, presses OK and applies the
        /// result; returns what ChangeStates returns.
        /// </summary>
        bool Edit(Action drive)
        {
            StateWithoutHistory currentState = _manager.GetStateWithoutHistory();
            // The dialog edits this clone while currentState keeps the old values, so ChangeStates
            // can compare the two.
            StateWithoutHistory changingState = currentState.DeepClone();
            using (_form = new Settings(currentState, changingState, null))
            {
                // Show, unlike ShowDialog, returns at once, so drive can set controls on this
                // thread before OK is pressed.
                _form.Show();
                drive();
                Click("buttonOK");
                Assert.Equal(DialogResult.OK, _form.DialogResult);
                // In these tests it returns false when cell types, rules or the automat type
                // changed, and true when only the column count did.
                return View.ChangeStates(currentState, changingState, _form.CellsOrRulesChanged);
            }
        }

        T Find<T>(string name) where T : Control
        {
            return (T)_form.Controls.Find(name, true).Single();
        }

        void Click(string name)
        {
            Find<Button>(name).PerformClick();
        }

        void AddTwoCellsAndARule()
        {
            Click("buttonAddCell");
            Click("buttonAddCell");
            Find<ComboBoxCells>("comboBoxRuleFrom").SelectedIndex = 0;
            Find<ComboBoxCells>("comboBoxRuleNeighbour").SelectedIndex = 1;
            // Count index 4 turns into a neighbour count of 3, as
            // AddedCellTypesAndRuleReachTheView checks.
            Find<ComboBox>("comboBoxRuleCount").SelectedIndex = 4;
            Find<ComboBoxCells>("comboBoxRuleTo").SelectedIndex = 1;
            Click("buttonAddRule");
        }

        [Fact]
        public void AddedCellTypesAndRuleReachTheView()
        {
            ComboBoxCells ruleCells = null;
            Assert.False(Edit(() =>
            {
                AddTwoCellsAndARule();
                ruleCells = Find<ComboBoxCells>("comboBoxRuleFrom");
            }));

            Assert.Equal(2, ruleCells.Items.Count);
            Assert.Equal(new[] { 0, 1 }, View.Cells.Select(cell => cell.Index));
            // The first added type gets Index 0 and becomes the default cell.
            Assert.Same(View.Cells[0], View.DefaultCell);
            Assert.NotEqual(View.Cells[0].Title, View.Cells[1].Title);
            var rule = (TwoDimensionalRule)View.Rules.Single();
            Assert.Same(View.Cells[0], rule.From);
            Assert.Same(View.Cells[1], rule.To);
            Assert.Same(View.Cells[1], rule.NeighbourCell);
            Assert.Equal(3, rule.NeigboursCount);
        }

        [Fact]
        public void RemovingACellTypeRemovesItsRules()
        {
            Edit(AddTwoCellsAndARule);
            Assert.False(Edit(() =>
            {
                // The default type's remove button is disabled, so only type 1 can be removed.
                Assert.False(Find<Button>("buttonRemoveCell0").Enabled);
                Click("buttonRemoveCell1");
            }));

            Assert.Equal(0, View.Cells.Single().Index);
            // The one rule named type 1 as its neighbour and its target, so it goes with it.
            Assert.Empty(View.Rules);
        }

        [Fact]
        public void ChangingColumnsResizesTheBoard()
        {
            Edit(AddTwoCellsAndARule);
            View.Reset();
            Assert.True(Edit(() => Find<NumericUpDown>("numericUpDownColumns").Value = 40));

            Assert.Equal(40, View.Columns);
            // Rows was not changed in the dialog, so the grid keeps its 32 rows while each grows
            // to 40 fields, the new ones holding the default cell.
            Assert.Equal(32, View.Grid.Count);
            Assert.All(View.Grid, row => Assert.Equal(40, row.Length));
            Assert.Same(View.DefaultCell, View.Grid[31][39]);
        }

        [Fact]
        public void SwitchingTheTypeDropsTheOtherKindsRules()
        {
            Edit(AddTwoCellsAndARule);
            // Switching to one dimension drops the two-dimensional rule and leaves a single-row
            // board.
            Assert.False(Edit(() => Find<RadioButton>("radioButtonOneDimensional").Checked = true));

            Assert.Equal(AutomatType.ONEDIMENSIONAL, View.Type);
            Assert.Empty(View.Rules);
            Assert.Equal(1, View.Rows);
            Assert.Single(View.Grid);
        }
    }
}
