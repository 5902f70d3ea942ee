/*
 * Holds a cellular automaton's board and settings, with AutomatCore keeping the grid and this
 * control drawing and editing it. A timer calls Timer_Tick, which records the current state in
 * History before each step, so Undo returns to the state before that step. In one-dimensional mode
 * each generation adds one to Rows, and Undo drops the grid's last row. History items store fields
 * as 4-byte cell indexes, either the whole grid or only the newest row, and are resolved against
 * the current Cells list, so the history is cleared whenever cell types change. One-dimensional
 * painting caches rows in a growing bitmap, while two-dimensional painting redraws only the
 * clipped rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AutomatGenerator
{
    /// <summary>
    /// The board: holds the automaton (its core, cell types, rules and settings), draws it, lets
    /// the mouse paint cells, runs generations on a timer and serves undo/redo, save/open and
    /// image export.
    /// </summary>
    public class AutomatView : UserControl
    {
        /// <summary>
        /// Bytes of one field in a serialized grid or row: the cell's Index as an Int32.
        /// </summary>
        private const int FieldSize = 4;
        /// <summary>
        /// Written for a field with no cell type, so that it loads back undefined.
        /// </summary>
        private const int UndefinedField = -1;

        /// <summary>
        /// Owns the grid; every setter here that replaces the board assigns _automatCore.Grid
        /// rather than keeping a copy.
        /// </summary>
        private readonly AutomatCore _automatCore = new AutomatCore();
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// Cache of the already drawn rows in one-dimensional mode; Redraw replaces it, and
        /// painting fills in only the rows it lacks.
        /// </summary>
        private OneDimensionalImage _oneDimensionalImage = new OneDimensionalImage();

        private int _rows;
        private int _columns;
        private byte _cellSize;
        private int _interval;
        private int _historyMaxCount;
        private History _history;
        /// <summary>
        /// Gate for UpdateAutomatSize: while false, changes to Rows, Columns or CellSize leave the
        /// scroll area alone.
        /// </summary>
        private bool _changeAutomatSize;

        public event AutomatIsStoppingEventHandler AutomatIsStopping;
        public event AutomatStoppedEventHandler AutomatStopped;
        public event CurrentCellRemovedEventHandler CurrentCellRemoved;
        public event AutomatUpdatedEventHandler Updated;
        public event AutomatStateChangedEventHandler StateChanged;
        public event RowsOrColumnsCountChangedEventHandler RowsOrColumnsCountChanged;

        public AutomatView()
        {
            // The core is linked back to this view before SetStartBoard makes its first call into
            // the core.
            _automatCore.Automat = this;
            _timer.Tick += Timer_Tick;
            // Double buffering keeps the repaint that each tick requests from flickering.
            DoubleBuffered = true;
            SetStartBoard();
        }

        #region Properties

        public List<Cell[]> Grid
        {
            get { return _automatCore.Grid; }
        }

        public List<Cell> Cells { get; set; }

        public List<Rule> Rules { get; set; }

        public Cell DefaultCell { get; set; }

        /// <summary>
        /// The cell type that the left mouse button paints.
        /// </summary>
        public Cell CurrentCell { get; set; }

        public int Rows
        {
            get { return _rows; }
            set
            {
                _rows = value;
                UpdateAutomatSize();
            }
        }

        public int Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                UpdateAutomatSize();
            }
        }

        public byte CellSize
        {
            get { return _cellSize; }
            set
            {
                _cellSize = value;
                UpdateAutomatSize();
            }
        }

        /// <summary>
        /// Milliseconds between generations, 0 to 1000; the timer runs at least every millisecond.
        /// </summary>
        public int Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
                // Example: Interval = 0 stores 0 but sets the timer to 1 ms, because a Windows
                // Forms timer rejects intervals below 1.
                _timer.Interval = Math.Max(1, value);
            }
        }

        public AutomatType Type { get; set; }

        public AutomatNeighbourhoodType Neighbourhood { get; set; }

        public bool ShowGrid { get; set; }

        public int HistoryMaxCount
        {
            get { return _historyMaxCount; }
            set
            {
                _historyMaxCount = value;
                // The null check is needed because the constructor sets HistoryMaxCount through
                // SetStartBoard before any History has been assigned.
                if (_history != null) _history.BufferMaxCount = value;
            }
        }

        public History History
        {
            get { return _history; }
            set
            {
                _history = value;
                // A History assigned later takes the stored limit, so HistoryMaxCount and History
                // can be set in either order.
                if (_history != null) _history.BufferMaxCount = _historyMaxCount;
            }
        }

        public int Generation { get; set; }

        public List<ChangeOnGrid> Changes { get; set; }

        /// <summary>
        /// True until the automaton is changed in any way.
        /// </summary>
        public bool IsEmpty { get; set; }

        public bool TimerEnabled
        {
            get { return _timer.Enabled; }
        }

        public bool TimerEnabledBeforeStop { get; set; }

        /// <summary>
        /// When true, the scroll area follows the board's size.
        /// </summary>
        public bool ChangeAutomatSize
        {
            get { return _changeAutomatSize; }
            set
            {
                _changeAutomatSize = value;
                UpdateAutomatSize();
            }
        }

        #endregion

        #region Start board, New and Reset

        /// <summary>
        /// A two-dimensional 32 x 32 board of undefined fields, with no cell types and no rules.
        /// </summary>
        private void SetStartBoard()
        {
            // New, Timer_Tick and the undo methods use History without a null check, so a History
            // must be assigned before any of them is called.
            Type = AutomatType.TWODIMENSIONAL;
            Neighbourhood = AutomatNeighbourhoodType.Moore;
            Rows = 32;
            Columns = 32;
            CellSize = 12;
            Interval = 100;
            ShowGrid = true;
            HistoryMaxCount = 200;
            Cells = new List<Cell>();
            Rules = new List<Rule>();
            DefaultCell = null;
            CurrentCell = null;
            Changes = new List<ChangeOnGrid>();
            Generation = 0;
            IsEmpty = true;
            // The core is initialized only once every setting above is in place, and Redraw then
            // drops any cached one-dimensional image.
            _automatCore.Initialize();
            Redraw();
        }

        public void New()
        {
            // Stopping first keeps a tick from running on the board that is about to be replaced,
            // and the old history is cleared because it describes that board.
            Stop();
            History.Clear();
            SetStartBoard();
        }

        /// <summary>
        /// Fills the board with the default cell (one-dimensional: back to one row) and goes to
        /// generation 0.
        /// </summary>
        public void Reset()
        {
            _automatCore.ClearGridByCell(DefaultCell);
            if (Type == AutomatType.ONEDIMENSIONAL) Rows = 1;
            Generation = 0;
            Redraw();
            OnStateChanged();
        }

        #endregion

        #region Run and stop

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            // Records whether the timer was running, so that Continue after a Stop resumes only a
            // run that this Stop interrupted.
            TimerEnabledBeforeStop = TimerEnabled;
            // AutomatIsStopping is raised only when a run is really interrupted, whereas
            // AutomatStopped is raised on every call.
            if (TimerEnabled && AutomatIsStopping != null) AutomatIsStopping(this, EventArgs.Empty);
            _timer.Stop();
            if (AutomatStopped != null) AutomatStopped(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts again only when the automaton was running before the last Stop.
        /// </summary>
        public void Continue()
        {
            if (TimerEnabledBeforeStop) Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The state before the step is recorded, so an undo item holds what the board looked
            // like one generation earlier.
            if (History.Enabled) History.Do(GetCurrentHistoryItem());
            _automatCore.NextGeneration();
            // In one-dimensional mode the board gains one row per generation, and the Rows setter
            // grows the scroll area to match.
            if (Type == AutomatType.ONEDIMENSIONAL) Rows++;
            Generation++;
            IsEmpty = false;
            // Invalidate rather than Redraw keeps the cached one-dimensional bitmap, so the next
            // paint draws only the newly added row.
            Invalidate();
            OnStateChanged();
            OnUpdated();
        }

        public bool UndefinedCellExists()
        {
            // True when any field holds null, meaning no cell type has been put there yet.
            return Grid.Any(row => row.Contains(null));
        }

        #endregion

        #region History

        private HistoryItem GetCurrentHistoryItem()
        {
            // A two-dimensional item holds the whole grid: a 32 x 32 board gives 32 * 32 * 4 =
            // 4096 bytes.
            if (Type == AutomatType.TWODIMENSIONAL)
            {
                return new TwoDimensionalHistoryItem { Grid = SerializeGrid(Grid, Rows, Columns) };
            }
            // A one-dimensional item holds only the newest row (Columns * 4 bytes), since earlier
            // rows stay in the grid.
            return new OneDimensionalHistoryItem { Row = SerializeRow(Grid[Grid.Count - 1], Columns), ChangeOnRow = true };
        }

        public void PushCurrentStateToHistory()
        {
            History.PushCurrentState(GetCurrentHistoryItem());
        }

        /// <summary>
        /// In one-dimensional mode the item is not read: each step added exactly one row, so
        /// removing the last row undoes it.
        /// </summary>
        public void Undo(HistoryItem item)
        {
            if (Type == AutomatType.TWODIMENSIONAL)
            {
                SetGridFromHistoryItem(item);
            }
            else
            {
                Grid.RemoveAt(Grid.Count - 1);
                Rows--;
            }
            Generation--;
            Redraw();
            OnStateChanged();
        }

        public void Redo(HistoryItem item)
        {
            if (Type == AutomatType.TWODIMENSIONAL)
            {
                SetGridFromHistoryItem(item);
            }
            else
            {
                // Rebuilds the row from the item's bytes against the current Cells and appends it,
                // reversing the row that Undo removed.
                _automatCore.AddRow(DeserializeLastRow(((OneDimensionalHistoryItem)item).Row, Columns, Cells));
                Rows++;
            }
            Generation++;
            Redraw();
            OnStateChanged();
        }

        public void ToStart(HistoryItem item)
        {
            if (Type == AutomatType.TWODIMENSIONAL)
            {
                SetGridFromHistoryItem(item);
            }
            else
            {
                // Only the first row, the generation-0 state, is kept.
                _automatCore.RemoveRowsExceptFirst();
                Rows = 1;
            }
            Generation = 0;
            Redraw();
            OnStateChanged();
        }

        public void ToEndTwoDimensional(HistoryItem item, int steps)
        {
            SetGridFromHistoryItem(item);
            // steps is the caller's count of generations skipped, since only the final grid is
            // restored.
            Generation += steps;
            Redraw();
            OnStateChanged();
        }

        public void ToEndOneDimensional()
        {
            // Rows are replayed one at a time because each one-dimensional Redo appends a single
            // row; each step also redraws and raises StateChanged.
            while (History.CanRedo)
            {
                Redo(History.Redo());
            }
        }

        private void SetGridFromHistoryItem(HistoryItem item)
        {
            // Throws HistoryItemException when the item's byte count does not match the current
            // Rows x Columns, or when it names an index missing from Cells.
            _automatCore.Grid = DeserializeGrid(((TwoDimensionalHistoryItem)item).Grid, Rows, Columns, Cells);
        }

        #endregion

        #region Settings and loading

        /// <summary>
        /// Applies the settings dialog's state. Returns false when cell types, rules or the
        /// automaton's type changed, true otherwise.
        /// </summary>
        public bool ChangeStates(StateWithoutHistory currentState, StateWithoutHistory changingState, bool cellsOrRulesChanged)
        {
            if (cellsOrRulesChanged)
            {
                // Cell types and rules are taken from the dialog together with its grid, and then
                // the core checks that grid against the new cell list.
                SetCellsAndRules(changingState.Cells, changingState.Rules);
                _automatCore.Grid = changingState.Grid;
                _automatCore.CheckGridForRemovedCells();
                if (CurrentCell != null)
                {
                    // The lookup is by Index because the new list holds different Cell objects; if
                    // the selected type, for example index 3, is gone, CurrentCell becomes null
                    // and CurrentCellRemoved fires.
                    int index = CurrentCell.Index;
                    CurrentCell = Cells.Find(cell => cell.Index == index);
                    if (CurrentCell == null && CurrentCellRemoved != null) CurrentCellRemoved(this, EventArgs.Empty);
                }
                // The history's items may name removed cell types.
                History.Clear();
            }

            // A type change rebuilds an empty board: one-dimensional starts with a single row,
            // filled with the default cell, and the history and changes are dropped.
            bool typeChanged = changingState.Type != currentState.Type;
            if (typeChanged)
            {
                Type = changingState.Type;
                Rows = Type == AutomatType.ONEDIMENSIONAL ? 1 : changingState.Rows;
                Columns = changingState.Columns;
                _automatCore.Initialize();
                _automatCore.ClearGridByCell(DefaultCell);
                Generation = 0;
                History.Clear();
                Changes.Clear();
            }
            else if ((Type == AutomatType.TWODIMENSIONAL && changingState.Rows != currentState.Rows) ||
                     changingState.Columns != currentState.Columns)
            {
                // The old size is kept for the event, for example 32 x 32 when the board grows to
                // 40 x 32.
                int oldRows = Rows;
                int oldColumns = Columns;
                if (Type == AutomatType.TWODIMENSIONAL) Rows = changingState.Rows;
                Columns = changingState.Columns;
                // ChangeSize is called after both Rows and Columns are set and fills new fields
                // with DefaultCell.
                _automatCore.ChangeSize(DefaultCell);
                if (RowsOrColumnsCountChanged != null)
                {
                    RowsOrColumnsCountChanged(this, new RowsOrColumnsCountChangedEventArgs(oldRows, oldColumns));
                }
            }

            // These settings are applied in every case, after any rebuild above.
            CellSize = changingState.CellSize;
            Interval = changingState.Interval;
            Neighbourhood = changingState.Neighbourhood;
            ShowGrid = changingState.ShowGrid;
            HistoryMaxCount = changingState.HistoryMaxCount;
            IsEmpty = false;

            Redraw();
            OnStateChanged();
            OnUpdated();
            // False exactly when History.Clear ran above, which is the case whenever cell types,
            // rules or the type changed.
            return !(cellsOrRulesChanged || typeChanged);
        }

        /// <summary>
        /// Takes everything that a saved state holds.
        /// </summary>
        public void LoadFromState(State state)
        {
            SetCellsAndRules(state.Cells, state.Rules);
            // SelectedTypeOfCellIndex is a position in the Cells list, not a Cell.Index, and -1
            // means no selection; it is resolved after SetCellsAndRules so that it points into the
            // new list.
            CurrentCell = state.SelectedTypeOfCellIndex == -1 ? null : Cells[state.SelectedTypeOfCellIndex];
            Type = state.Type;
            Neighbourhood = state.Neighbourhood;
            Rows = state.Rows;
            Columns = state.Columns;
            CellSize = state.CellSize;
            Interval = state.Interval;
            ShowGrid = state.ShowGrid;
            // Grid, history buffer and position are taken over from the state as they are;
            // HistoryMaxCount then sets the buffer's limit through its setter.
            _automatCore.Grid = state.Grid;
            History.Buffer = state.History;
            History.BufferPosition = state.HistoryIndex;
            HistoryMaxCount = state.HistoryMaxCount;
            Generation = state.Generation;
            Changes = state.Changes;
            IsEmpty = false;
            // AutoScrollPosition is read back as negative offsets but set with positive ones,
            // which is why the stored scroll values are passed unchanged.
            AutoScrollPosition = new Point(state.HorizontalScrollValue, state.VerticalScrollValue);

            Redraw();
            OnUpdated();
        }

        /// <summary>
        /// The rules get the cell objects of the new list, since they are compared by reference.
        /// </summary>
        private void SetCellsAndRules(List<Cell> cells, List<Rule> rules)
        {
            Cells = cells;
            Rules = rules;
            Rules.ForEach(rule => rule.SetCells(Cells));
            // Find returns the first cell marked default, or null when none is marked.
            DefaultCell = Cells.Find(cell => cell.IsDefault);
        }

        #endregion

        #region Grid serialization

        /// <summary>
        /// Writes each field as its cell's Index, row by row; an undefined field as -1.
        /// </summary>
        public static byte[] SerializeGrid(List<Cell[]> grid, int rows, int columns)
        {
            // Example: a 2 x 3 grid gives 24 bytes, and field (1, 2) is field 1 * 3 + 2 = 5,
            // stored at byte offset 20.
            var bytes = new byte[rows * columns * FieldSize];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    WriteField(bytes, i * columns + j, grid[i][j]);
                }
            }
            return bytes;
        }

        /// <summary>
        /// Throws HistoryItemException when the data is not rows x columns fields or names a cell
        /// index that is not in cells.
        /// </summary>
        public static List<Cell[]> DeserializeGrid(byte[] bytes, int rows, int columns, List<Cell> cells)
        {
            // A null array, or one whose length is not exactly rows * columns * 4, is rejected
            // before any field is read.
            if (bytes == null || bytes.Length != rows * columns * FieldSize) throw new HistoryItemException();

            var grid = new List<Cell[]>(rows);
            grid.InitializeGrid(rows, columns);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    grid[i][j] = ReadField(bytes, i * columns + j, cells);
                }
            }
            return grid;
        }

        public static byte[] SerializeRow(Cell[] row, int columns)
        {
            var bytes = new byte[columns * FieldSize];
            for (int j = 0; j < columns; j++)
            {
                WriteField(bytes, j, row[j]);
            }
            return bytes;
        }

        /// <summary>
        /// Reads the last columns fields of the data.
        /// </summary>
        public static Cell[] DeserializeLastRow(byte[] bytes, int columns, List<Cell> cells)
        {
            // The length must be a whole number of fields and hold at least one row, so a
            // one-dimensional item may carry more than one row.
            if (bytes == null || bytes.Length % FieldSize != 0 || bytes.Length < columns * FieldSize) throw new HistoryItemException();

            // Example: 12 bytes and 2 columns give 3 fields, so first = 1 and fields 1 and 2 are
            // read.
            int first = bytes.Length / FieldSize - columns;
            var row = new Cell[columns];
            for (int j = 0; j < columns; j++)
            {
                row[j] = ReadField(bytes, first + j, cells);
            }
            return row;
        }

        private static void WriteField(byte[] bytes, int field, Cell cell)
        {
            // BitConverter uses the machine's byte order, the same order that ReadField reads
            // back.
            BitConverter.GetBytes(cell == null ? UndefinedField : cell.Index).CopyTo(bytes, field * FieldSize);
        }

        private static Cell ReadField(byte[] bytes, int field, List<Cell> cells)
        {
            int index = BitConverter.ToInt32(bytes, field * FieldSize);
            // Any index other than -1 must match a Cell.Index in the given list.
            if (index == UndefinedField) return null;

            Cell cell = cells.Find(c => c.Index == index);
            if (cell == null) throw new HistoryItemException();
            return cell;
        }

        #endregion

        #region Drawing

        private void UpdateAutomatSize()
        {
            if (ChangeAutomatSize)
            {
                // Example: 32 columns of 12 pixels give a width of 385; the extra pixel fits the
                // last grid line, which DrawRectangle draws one pixel past the cell.
                AutoScrollMinSize = new Size(Columns * CellSize + 1, Rows * CellSize + 1);
            }
        }

        /// <summary>
        /// Drops the one-dimensional image, so that the next paint draws the whole board.
        /// </summary>
        private void Redraw()
        {
            // The old bitmap is disposed before its holder is replaced, so repeated Redraw calls
            // do not pile up bitmaps.
            if (_oneDimensionalImage.Image != null) _oneDimensionalImage.Image.Dispose();
            _oneDimensionalImage = new OneDimensionalImage();
            Invalidate();
        }

        private void DrawCell(Graphics g, int row, int column, int left, int top)
        {
            Cell cell = Grid[row][column];
            var bounds = new Rectangle(left + column * CellSize, top + row * CellSize, CellSize, CellSize);
            if (cell != null)
            {
                // Each cell type's image is scaled to the field, and an undefined field leaves the
                // background showing.
                g.DrawImage(cell.Image, bounds);
            }
            if (ShowGrid)
            {
                g.DrawRectangle(Pens.Gray, bounds);
            }
        }

        private void DrawRows(Graphics g, int fromRow, int toRow, int left, int top)
        {
            // Nearest-neighbour sampling with a half-pixel offset keeps small cell images sharp
            // and aligned to the field edges when they are scaled.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            for (int i = fromRow; i < toRow; i++)
            {
                for (int j = 0; j < Columns; j++)
                {
                    DrawCell(g, i, j, left, top);
                }
            }
        }

        /// <summary>
        /// Draws into the one-dimensional image only the rows that it does not hold yet, growing the
        /// image when the board outgrows it.
        /// </summary>
        private void UpdateOneDimensionalImage()
        {
            // While this flag is set, OnPaint returns at once, so a paint arriving during the
            // update does not redraw into the same bitmap.
            _oneDimensionalImage.IsDrawing = true;
            Image image = _oneDimensionalImage.Image;
            if (image == null || image.Height < Rows * CellSize + 1)
            {
                // Height doubles the rows already drawn so the bitmap is not rebuilt every
                // generation: with 10 rows drawn, Rows = 11 and CellSize = 12, the height is
                // max(11, 20) * 12 + 1 = 241.
                var grown = new Bitmap(Columns * CellSize + 1, Math.Max(Rows, 2 * _oneDimensionalImage.RowsInImage) * CellSize + 1);
                using (Graphics g = Graphics.FromImage(grown))
                {
                    g.Clear(BackColor);
                    // The old bitmap's pixels are copied, so rows already drawn survive the growth
                    // without being drawn again.
                    if (image != null) g.DrawImageUnscaled(image, 0, 0);
                }
                if (image != null) image.Dispose();
                _oneDimensionalImage.Image = grown;
            }
            using (Graphics g = Graphics.FromImage(_oneDimensionalImage.Image))
            {
                // Only the rows after RowsInImage are drawn; a fresh image object from Redraw
                // starts from its own RowsInImage.
                DrawRows(g, _oneDimensionalImage.RowsInImage, Rows, 0, 0);
            }
            _oneDimensionalImage.RowsInImage = Rows;
            _oneDimensionalImage.IsDrawing = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Point offset = AutoScrollPosition;
            if (Type == AutomatType.ONEDIMENSIONAL)
            {
                if (_oneDimensionalImage.IsDrawing) return;
                UpdateOneDimensionalImage();
                e.Graphics.DrawImageUnscaled(_oneDimensionalImage.Image, offset.X, offset.Y);
            }
            else
            {
                // Only rows touching the clip rectangle are drawn. Example: with CellSize 12,
                // scroll offset Y = -24 and a clip from 30 to 100, the rows drawn run from (30 +
                // 24) / 12 = 4 up to, but not including, (100 + 24) / 12 + 1 = 11.
                int fromRow = Math.Max(0, (e.ClipRectangle.Top - offset.Y) / CellSize);
                int toRow = Math.Min(Rows, (e.ClipRectangle.Bottom - offset.Y) / CellSize + 1);
                DrawRows(e.Graphics, fromRow, toRow, offset.X, offset.Y);
            }
        }

        /// <summary>
        /// A bitmap of the whole board as drawn.
        /// </summary>
        public Image GetImage()
        {
            // The bitmap is exactly Columns x Rows cells, drawn at offset 0 whatever the scroll
            // position.
            var bitmap = new Bitmap(Columns * CellSize, Rows * CellSize);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(BackColor);
                DrawRows(g, 0, Rows, 0, 0);
            }
            return bitmap;
        }

        /// <summary>
        /// An SVG document of the whole board: each cell type's image is defined once and used in
        /// each of its fields.
        /// </summary>
        public XDocument GetSvgImage()
        {
            XNamespace svg = "http://www.w3.org/2000/svg";
            XNamespace xlink = "http://www.w3.org/1999/xlink";
            // Each cell type is embedded once as a PNG data URI, named "cell" plus its Index,
            // which the use elements below refer to.
            var defs = new XElement(svg + "defs",
                Cells.Select(cell => new XElement(svg + "image",
                    new XAttribute("id", "cell" + cell.Index),
                    new XAttribute("width", CellSize),
                    new XAttribute("height", CellSize),
                    new XAttribute("preserveAspectRatio", "none"),
                    new XAttribute(xlink + "href", "data:image/png;base64," + cell.Image.ToBase64()))));
            var root = new XElement(svg + "svg",
                new XAttribute(XNamespace.Xmlns + "xlink", xlink),
                new XAttribute("width", Columns * CellSize),
                new XAttribute("height", Rows * CellSize),
                defs);
            for (int i = 0; i < Rows; i++)
            {
                for (int j = 0; j < Columns; j++)
                {
                    // An undefined field gets no use element and shows only the grid square when
                    // ShowGrid is on.
                    if (Grid[i][j] != null)
                    {
                        root.Add(new XElement(svg + "use",
                            new XAttribute(xlink + "href", "#cell" + Grid[i][j].Index),
                            new XAttribute("x", j * CellSize),
                            new XAttribute("y", i * CellSize)));
                    }
                    if (ShowGrid)
                    {
                        root.Add(new XElement(svg + "rect",
                            new XAttribute("x", j * CellSize),
                            new XAttribute("y", i * CellSize),
                            new XAttribute("width", CellSize),
                            new XAttribute("height", CellSize),
                            new XAttribute("fill", "none"),
                            new XAttribute("stroke", "gray")));
                    }
                }
            }
            return new XDocument(root);
        }

        #endregion

        #region Mouse

        /// <summary>
        /// The field under the pointer; throws when the pointer is off the board.
        /// </summary>
        private Position GetPosition(Point point)
        {
            // Position takes the row first. Example: with CellSize 12 and no scrolling, the point
            // (30, 50) gives row 4, column 2.
            var position = new Position((point.Y - AutoScrollPosition.Y) / CellSize, (point.X - AutoScrollPosition.X) / CellSize);
            // The raw point is compared with the scroll origin because integer division truncates
            // toward zero: x = -5 would still give column 0.
            if (point.X < AutoScrollPosition.X || point.Y < AutoScrollPosition.Y || position.Row >= Rows || position.Column >= Columns)
            {
                throw new ArgumentOutOfRangeException();
            }
            return position;
        }

        public int CurrentRow()
        {
            // Throws ArgumentOutOfRangeException while the pointer is off the board, and so does
            // CurrentColumn.
            return GetPosition(PointToClient(Cursor.Position)).Row;
        }

        public int CurrentColumn()
        {
            return GetPosition(PointToClient(Cursor.Position)).Column;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            PaintCell(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Moving with a button held paints every field the pointer passes over.
            PaintCell(e);
        }

        /// <summary>
        /// The left button puts the current cell into the field under the pointer, the right
        /// button the default cell.
        /// </summary>
        private void PaintCell(MouseEventArgs e)
        {
            Cell cell;
            if (e.Button == MouseButtons.Left) cell = CurrentCell;
            else if (e.Button == MouseButtons.Right) cell = DefaultCell;
            else return;

            Position position;
            try
            {
                position = GetPosition(e.Location);
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            // Nothing happens when no cell type is selected or the field already holds that same
            // object (a reference comparison), which avoids a redraw and a StateChanged on every
            // mouse move.
            if (cell == null || Grid[position.Row][position.Column] == cell) return;

            Grid[position.Row][position.Column] = cell;
            IsEmpty = false;
            // Redraw rather than Invalidate, because the painted field may lie in a row that is
            // already cached in the one-dimensional bitmap.
            Redraw();
            OnStateChanged();
        }

        #endregion

        private void OnStateChanged()
        {
            if (StateChanged != null) StateChanged(this, EventArgs.Empty);
        }

        private void OnUpdated()
        {
            if (Updated != null) Updated(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer and the cached bitmap belong to this control, so it releases them.
                _timer.Dispose();
                if (_oneDimensionalImage.Image != null) _oneDimensionalImage.Image.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
