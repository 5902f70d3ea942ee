/*
 * Tests run the board through a Manager joined as Support.NewManager joins it. SetUpBlinker and
 * SetUpRule90 install cell types and rules with Support.Apply, and Support.RunTo advances the
 * timer to a generation. Picture turns the grid into text, so the results of running, undo and
 * redo, saving, loading, export and settings changes are compared as strings. Each test gets its
 * own manager, view and temporary file, which Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AutomatGenerator.Tests
{
    /// <summary>
    /// The board's jobs, with the view joined to a Manager as MainForm joins them.
    /// </summary>
    public class ViewTests : IDisposable
    {
        readonly Manager _manager = Support.NewManager();
        readonly AutomatView _view;
        /// <summary>
        /// These cell types are handed to Apply: Index 0 is the default and Index 1 the live cell
        /// in both automats.
        /// </summary>
        readonly List<Cell> _cells = new List<Cell> { Support.NewCell(0, Color.White, true), Support.NewCell(1, Color.Black) };
        /// <summary>
        /// GetTempFileName creates the file, and saves and exports overwrite it.
        /// </summary>
        readonly string _file = Path.GetTempFileName();

        public ViewTests()
        {
            _view = _manager.Automat;
        }

        public void Dispose()
        {
            File.Delete(_file);
            _view.Dispose();
        }

        /// <summary>
        /// These are read from the view's own list, so they are whatever cells the view holds after
        /// Apply.
        /// </summary>
        Cell Dead { get { return _view.Cells[0]; } }
        Cell Alive { get { return _view.Cells[1]; } }

        /// <summary>
        /// Game of Life on a 5 x 5 board holding a horizontal blinker.
        /// </summary>
        void SetUpBlinker()
        {
            var rules = new List<Rule>
            {
                new TwoDimensionalRule(1, 1, 1, 2, 0, _cells),
                new TwoDimensionalRule(1, 1, 1, 3, 1, _cells),
                new TwoDimensionalRule(1, 0, 1, -1, 2, _cells),
                new TwoDimensionalRule(0, 1, 1, 3, 3, _cells)
            };
            // A 10 ms interval keeps RunTo short.
            Support.Apply(_manager, _cells, rules, state => { state.Rows = 5; state.Columns = 5; state.Interval = 10; });
            _view.Reset();
            // Three live fields in the middle row, columns 1 to 3, form the horizontal blinker.
            for (int j = 1; j <= 3; j++) _view.Grid[2][j] = Alive;
        }

        string Picture()
        {
            // Rows are joined by '|', with '#' for Index 1, '.' for any other cell and '?' for a
            // null field. The blinker's start reads .....|.....|.###.|.....|.....
            return string.Join("|", _view.Grid.Select(row => new string(row.Select(c => c == null ? '?' : c.Index == 1 ? '#' : '.').ToArray())));
        }

        [Fact]
        public void TwoDimensionalRunFlipsTheBlinker()
        {
            SetUpBlinker();
            Support.RunTo(_view, 1);
            Assert.Equal(".....|..#..|..#..|..#..|.....", Picture());
            Support.RunTo(_view, 2);
            // The blinker has period 2, so generation 2 matches the start.
            Assert.Equal(".....|.....|.###.|.....|.....", Picture());
        }

        /// <summary>
        /// Rule 90 (left XOR right) from one live cell on 7 columns; from the fourth row on the edges
        /// wrap.
        /// </summary>
        void SetUpRule90()
        {
            var rules = new List<Rule>();
            // There is one rule per from, left and right value, eight in all, numbered 0 to 7 by
            // rules.Count. The target is left XOR right whatever from is; for example, left 1 and
            // right 0 give the live cell.
            for (int from = 0; from < 2; from++)
                for (int left = 0; left < 2; left++)
                    for (int right = 0; right < 2; right++)
                        rules.Add(new OneDimensionalRule(from, left ^ right, left, right, rules.Count, _cells));
            Support.Apply(_manager, _cells, rules, state => { state.Type = AutomatType.ONEDIMENSIONAL; state.Columns = 7; state.Interval = 10; });
            // One live cell sits in the middle of the first row, column 3 of 0 to 6.
            _view.Grid[0][3] = Alive;
        }

        [Fact]
        public void OneDimensionalRunAddsARowEachGeneration()
        {
            SetUpRule90();
            Support.RunTo(_view, 4);
            // Row 3 shows the wrap: for column 0 of row 2 (.#...#.), the left neighbour is column
            // 6 (dead) and the right is column 1 (live), so it lives. Generation 4 gives five
            // rows, the start row plus one per generation.
            Assert.Equal("...#...|..#.#..|.#...#.|#.#.#.#|#.....#", Picture());
            Assert.Equal(5, _view.Rows);
        }

        [Fact]
        public void UndoRedoToStartAndToEndBringBackTwoDimensionalGrids()
        {
            SetUpBlinker();
            string start = Picture();
            Support.RunTo(_view, 1);
            string first = Picture();
            Support.RunTo(_view, 2);

            _manager.Undo();
            Assert.Equal(first, Picture());
            Assert.Equal(1, _view.Generation);
            _manager.ToStart();
            Assert.Equal(start, Picture());
            Assert.Equal(0, _view.Generation);
            _manager.Redo();
            Assert.Equal(first, Picture());
            _manager.ToEnd();
            // ToEnd returns to generation 2, whose picture equals the start because of the period
            // of 2.
            Assert.Equal(start, Picture());
            Assert.Equal(2, _view.Generation);
            Assert.False(_manager.History.CanRedo);
        }

        [Fact]
        public void UndoRedoToStartAndToEndBringBackOneDimensionalRows()
        {
            SetUpRule90();
            Support.RunTo(_view, 3);

            // In one dimension Undo drops the last row and Redo appends it again, while ToStart
            // leaves just the first row.
            _manager.Undo();
            Assert.Equal("...#...|..#.#..|.#...#.", Picture());
            Assert.Equal(2, _view.Generation);
            _manager.Redo();
            Assert.Equal("...#...|..#.#..|.#...#.|#.#.#.#", Picture());
            _manager.ToStart();
            Assert.Equal("...#...", Picture());
            Assert.Equal(1, _view.Rows);
            _manager.ToEnd();
            Assert.Equal("...#...|..#.#..|.#...#.|#.#.#.#", Picture());
            Assert.Equal(3, _view.Generation);
        }

        /// <summary>
        /// The left button paints the current cell, the right one the default cell, each edit
        /// raising StateChanged.
        /// </summary>
        [Fact]
        public void MouseButtonsPaintTheCurrentAndTheDefaultCell()
        {
            // No Reset is called here, and the test expects the unpainted field Grid[0][1] to stay
            // null.
            var view = new PaintableView();
            var manager = new Manager { Automat = view };
            view.History = manager.History;
            Support.Apply(manager, _cells, new List<Rule>());
            view.CurrentCell = view.Cells[1];
            int changes = 0;
            view.StateChanged += (sender, e) => changes++;

            // The export test shows 5 fields making 60 pixels, 12 per field, which fits (30, 15)
            // hitting column 2 of row 1 and (5, 5) the first field. An x of 1000 lies past the
            // board and changes nothing, leaving two StateChanged events.
            view.Press(MouseButtons.Left, 30, 15);
            view.Press(MouseButtons.Right, 5, 5);
            view.Press(MouseButtons.Left, 1000, 5);

            Assert.Same(view.Cells[1], view.Grid[1][2]);
            Assert.Same(view.Cells[0], view.Grid[0][0]);
            Assert.Null(view.Grid[0][1]);
            Assert.Equal(2, changes);
        }

        class PaintableView : AutomatView
        {
            public void Press(MouseButtons button, int x, int y)
            {
                OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
            }
        }

        [Fact]
        public void SaveThenOpenGivesBackTheSameState()
        {
            SetUpBlinker();
            Support.RunTo(_view, 1);
            // A null field checks that undefined fields survive the save and the load.
            _view.Grid[0][0] = null;
            // The 1 passed here comes back as the selected index on loading.
            Assert.True(_manager.SaveAutomatToFile(_file, 1));

            Manager other = Support.NewManager();
            int selected = -1;
            Assert.True(other.LoadAutomatFromFile(_file, ref selected));

            Assert.Equal(1, selected);
            Assert.True(_manager.GetState(1) == other.GetState(1));
            Assert.Equal(AutomatView.SerializeGrid(_view.Grid, 5, 5), AutomatView.SerializeGrid(other.Automat.Grid, 5, 5));
            Assert.Null(other.Automat.Grid[0][0]);
            Assert.Same(other.Automat.Cells[0], other.Automat.DefaultCell);
            // The loaded rule refers to the loaded cell object itself.
            Assert.Same(other.Automat.Cells[1], ((TwoDimensionalRule)other.Automat.Rules[0]).NeighbourCell);

            // One field painted otherwise makes another state.
            other.Automat.Grid[0][0] = other.Automat.Cells[1];
            Assert.False(_manager.GetState(1) == other.GetState(1));
        }

        [Fact]
        public void ADamagedFileIsRefusedAndLeavesTheBoard()
        {
            SetUpBlinker();
            Assert.True(_manager.SaveAutomatToFile(_file, 1));
            // 5000 is above the Interval bound of 1000 that StateTests shows CheckState keeping,
            // so the load is refused.
            File.WriteAllText(_file, File.ReadAllText(_file).Replace("<Interval>10</Interval>", "<Interval>5000</Interval>"));

            Manager other = Support.NewManager();
            int selected = -1;
            Assert.False(other.LoadAutomatFromFile(_file, ref selected));
            // Truncated XML is refused as well.
            File.WriteAllText(_file, "<State><Cells>");
            Assert.False(other.LoadAutomatFromFile(_file, ref selected));

            // Neither failed load changes the selected index or fills the still-empty board.
            Assert.Equal(-1, selected);
            Assert.True(other.Automat.IsEmpty);
            Assert.Empty(other.Automat.Cells);
        }

        [Theory]
        [InlineData(MainForm.ImageFormat.Png)]
        [InlineData(MainForm.ImageFormat.Jpeg)]
        public void BitmapExportHasTheBoardsSize(MainForm.ImageFormat format)
        {
            SetUpBlinker();
            Assert.True(_manager.SaveAutomatToImage(_file, format));
            using (Image image = Image.FromFile(_file))
            {
                // 60 is 5 fields of 12 pixels each.
                Assert.Equal(new Size(60, 60), image.Size);
                // RawFormat.Guid identifies the encoder that wrote the file, so PNG and JPEG
                // output are told apart.
                Assert.Equal(format == MainForm.ImageFormat.Png ? "b96b3caf-0728-11d3-9d7b-0000f81ef32e" : "b96b3cae-0728-11d3-9d7b-0000f81ef32e",
                    image.RawFormat.Guid.ToString());
            }
        }

        [Fact]
        public void SvgExportDrawsEachFieldWithItsCellImage()
        {
            SetUpBlinker();
            _view.Grid[0][0] = null;
            Assert.True(_manager.SaveAutomatToImage(_file, MainForm.ImageFormat.Svg));

            XDocument svg = XDocument.Load(_file);
            XNamespace ns = "http://www.w3.org/2000/svg";
            XNamespace xlink = "http://www.w3.org/1999/xlink";
            Assert.Equal("60", svg.Root.Attribute("width").Value);
            Assert.Equal("60", svg.Root.Attribute("height").Value);
            // The blinker board has 25 fields; the null one gets no use element, leaving 24, three
            // of them the live cell.
            var uses = svg.Root.Elements(ns + "use").Select(use => use.Attribute(xlink + "href").Value).ToList();
            Assert.Equal(24, uses.Count);
            Assert.Equal(3, uses.Count(href => href == "#cell1"));
            // The live cell's image is embedded in defs as a PNG data URI and referenced by its
            // id.
            string image = svg.Root.Element(ns + "defs").Elements(ns + "image").Single(i => i.Attribute("id").Value == "cell1").Attribute(xlink + "href").Value;
            Assert.StartsWith("data:image/png;base64,", image);
        }

        /// <summary>
        /// A removed type's fields become the default cell, and the current cell of that type is
        /// dropped with CurrentCellRemoved.
        /// </summary>
        [Fact]
        public void SettingsRemovingTheCurrentCellTypeClearsItsFields()
        {
            SetUpBlinker();
            _view.CurrentCell = Alive;
            bool removed = false;
            _view.CurrentCellRemoved += (sender, e) => removed = true;

            StateWithoutHistory current = _manager.GetStateWithoutHistory();
            StateWithoutHistory changing = current.DeepClone();
            changing.Cells.RemoveAt(1);
            changing.Rules.Clear();
            // Removing the cell type and its rules makes ChangeStates return false.
            Assert.False(_view.ChangeStates(current, changing, true));

            Assert.True(removed);
            Assert.Null(_view.CurrentCell);
            Assert.Equal(".....|.....|.....|.....|.....", Picture());
            // The blinker's fields now hold the default cell rather than null.
            Assert.Same(_view.Cells[0], _view.Grid[2][2]);
        }

        [Fact]
        public void SettingsResizeKeepsTheOverlapAndTheHistory()
        {
            SetUpBlinker();
            Support.RunTo(_view, 1);

            StateWithoutHistory current = _manager.GetStateWithoutHistory();
            StateWithoutHistory changing = current.DeepClone();
            // The overlap of 5 rows and 3 columns is kept, and the added sixth row gets the
            // default cell.
            changing.Rows = 6;
            changing.Columns = 3;
            Assert.True(_view.ChangeStates(current, changing, false));
            Assert.Equal("...|..#|..#|..#|...|...", Picture());

            _manager.Undo();
            // Undo goes back past the resize to generation 0, the horizontal blinker cut to three
            // columns.
            Assert.Equal("...|...|.##|...|...|...", Picture());
            Assert.Equal(0, _view.Generation);
        }

        [Fact]
        public void GridEncodingKeepsUndefinedFieldsAndRefusesWrongData()
        {
            var grid = new List<Cell[]> { new[] { _cells[1], null }, new[] { _cells[0], _cells[1] } };
            // A 2 x 2 grid with one null field.
            byte[] bytes = AutomatView.SerializeGrid(grid, 2, 2);

            List<Cell[]> back = AutomatView.DeserializeGrid(bytes, 2, 2, _cells);
            Assert.Equal(grid, back);
            Assert.Equal(grid[1], AutomatView.DeserializeLastRow(bytes, 2, _cells));

            // HistoryItemException is thrown for bytes read with a size they were not written for,
            // for a cell list lacking Index 1, and for a last row asked for with 5 columns.
            Assert.Throws<HistoryItemException>(() => AutomatView.DeserializeGrid(bytes, 2, 3, _cells));
            Assert.Throws<HistoryItemException>(() => AutomatView.DeserializeGrid(bytes, 2, 2, _cells.Take(1).ToList()));
            Assert.Throws<HistoryItemException>(() => AutomatView.DeserializeLastRow(bytes, 5, _cells));
        }
    }
}
