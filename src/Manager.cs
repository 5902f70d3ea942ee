/*
 * Manager ties an AutomatView to a History of snapshots. It steps through that history (undo,
 * redo, start, end), reshapes the stored snapshots when the view's grid size changes, saves and
 * loads the whole automaton as XML State, and exports images. Automat must be assigned before any
 * navigation, save or load call, since each one dereferences it. Undo and ToStart push the view's
 * current state into history first when the history is at its top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace AutomatGenerator
{
    /// <summary>
    /// A history snapshot of a two-dimensional automaton: the grid encoded as bytes, plus the
    /// indices of the rows and columns recorded as changed.
    /// </summary>
    [Serializable]
    public class TwoDimensionalHistoryItem : HistoryItem
    {
        public byte[]          Grid        { get; set; }
        public List<int>       ChangedRows { get; set; }
        public List<int>       ChangedColumns { get; set; }

        /// <summary>
        /// The constructor creates both lists but leaves Grid null. Grid must be assigned before
        /// Clone, Equals or GetHashCode is called, because all three dereference it.
        /// </summary>
        public TwoDimensionalHistoryItem() : base()
        {
            ChangedRows = new List<int>();
            ChangedColumns = new List<int>();
        }

        /// <summary>
        /// Grid.Clone returns a new byte array, so changing the copy's bytes leaves this item
        /// untouched. Both lists go through DeepClone.
        /// </summary>
        public override Object Clone()
        {
            return new TwoDimensionalHistoryItem()
            {
                Grid        = Grid.Clone() as byte[],
                ChangedRows = ChangedRows.DeepClone() as List<int>,
                ChangedColumns = ChangedColumns.DeepClone() as List<int>
            };
        }

        /// <summary>
        /// Equality needs another TwoDimensionalHistoryItem with identical grid bytes and the same
        /// changed indices in the same order. An item of any other HistoryItem type never compares
        /// equal.
        /// </summary>
        public override bool Equals(HistoryItem other)
        {
            if (Object.ReferenceEquals(other, null)) return false;
            if (Object.ReferenceEquals(this, other)) return true;

            TwoDimensionalHistoryItem o2 = other as TwoDimensionalHistoryItem;

            return o2 != null && Grid.BytesEquals(o2.Grid) && 
                   ChangedRows.SequenceEqual(o2.ChangedRows) &&
                   ChangedColumns.SequenceEqual(o2.ChangedColumns);          
        }

        /// <summary>
        /// The hash uses only sizes, so items that are equal always hash the same, while different
        /// grids of the same size collide. Example: a grid of 100 bytes with 2 changed rows and 3
        /// changed columns gives 100 ^ 2 = 102, then 102 ^ 3 = 101.
        /// </summary>
        public override int GetHashCode()
        {
            return Grid.Length ^ ChangedRows.Count ^ ChangedColumns.Count;
        }
    }


    class Manager
    {
        private AutomatView _automat;

        public AutomatView Automat 
        { 
            get { return _automat; }
            // Each non-null assignment adds the resize handler to that view. Assigning null only
            // clears the reference.
            set 
            { 
                _automat = value;
                if (value != null)
                {
                    _automat.RowsOrColumnsCountChanged += _automat_RowsOrColumnsCountChanged;
                }
            }
        }
        public History History { get; set; }

        public Manager()
        {
            History = new History();
        }

        /// <summary>
        /// The event's Rows and Columns are used as the size the buffered items were serialized at.
        /// Automat.Rows and Automat.Columns are the size to convert them to.
        /// </summary>
        private void _automat_RowsOrColumnsCountChanged(Object sender, RowsOrColumnsCountChangedEventArgs e)
        {
            if (Automat.Type == AutomatType.ONEDIMENSIONAL)
            {
                CheckOneDimensionalHistory(e.Columns);
            }
            else
            {
                CheckTwoDimensionalHistory(e.Rows, e.Columns);
            }
        }

        /// <summary>
        /// Every buffer item must be a OneDimensionalHistoryItem, because the foreach casts each
        /// one. Each row is decoded at the old width, fitted to Automat.Columns and re-encoded.
        /// Example: going from 10 to 8 columns goes through Copy(8), and going from 10 to 12
        /// appends DefaultCell cells through Add. An item that throws HistoryItemException keeps
        /// its old bytes, and the loop moves on to the next item.
        /// </summary>
        private void CheckOneDimensionalHistory(int columns)
        {
            foreach (OneDimensionalHistoryItem item in History.Buffer)
            {
                try
                {
                    Cell[] row = AutomatView.DeserializeLastRow(item.Row, columns, Automat.Cells);

                    if (row.Count() > Automat.Columns)
                    {
                        row = row.Copy(Automat.Columns);
                    }
                    else if (row.Count() < Automat.Columns)
                    {
                        row = row.Add(Automat.Columns, Automat.DefaultCell);
                    }

                    item.Row = AutomatView.SerializeRow(row, Automat.Columns);
                }
                catch (HistoryItemException)
                {
                }
            }
        }

        /// <summary>
        /// Every buffer item must be a TwoDimensionalHistoryItem. Each grid is decoded at the old
        /// rows and columns, resized by AutomatCore.ChangeGridSize with DefaultCell, and re-encoded
        /// at the view's current size. An item that throws HistoryItemException is left as it was.
        /// </summary>
        private void CheckTwoDimensionalHistory(int rows, int columns)
        {
            foreach (TwoDimensionalHistoryItem item in History.Buffer)
            {
                try
                {
                    List<Cell[]> grid = AutomatView.DeserializeGrid(item.Grid, rows, columns, Automat.Cells);

                    List<Cell[]> newGrid = AutomatCore.ChangeGridSize(grid, Automat.Rows, Automat.Columns, Automat.DefaultCell);

                    item.Grid = AutomatView.SerializeGrid(newGrid, Automat.Rows, Automat.Columns);
                }
                catch (HistoryItemException)
                {
                }
            }
        }

        /// <summary>
        /// Returns true when History allows an undo and the view's Generation equals the history
        /// buffer position.
        /// </summary>
        public Boolean CanToStart()
        {
            return History.CanUndo && (Automat.Generation == History.BufferPosition);
        }

        public void Undo()
        {
            // At the top of the history the live state is not yet in the buffer. It is pushed
            // first so that stepping back does not lose it.
            if (History.AtTop)
            {
                Automat.PushCurrentStateToHistory();
            }

            HistoryItem item = History.Undo();
            Automat.Undo(item);
        }

        /// <summary>
        /// Nothing is pushed here. The item History.Redo returns is handed straight to the view.
        /// </summary>
        public void Redo()
        {
            HistoryItem item = History.Redo();
            Automat.Redo(item);
        }

        public void ToStart()
        {
            // Same reason as in Undo: the live state is stored before jumping back to the first
            // snapshot.
            if (History.AtTop)
            {
                Automat.PushCurrentStateToHistory();
            }

            HistoryItem item = History.ToStart();
            Automat.ToStart(item);
        }

        public void ToEnd()
        {
            if (Automat.Type == AutomatType.ONEDIMENSIONAL)
            {
                Automat.ToEndOneDimensional();
            }
            else
            {
                // For a two-dimensional automaton, the buffer position before and after
                // History.ToEnd gives the number of steps moved, which is passed to the view.
                // Example: moving from position 3 to 7 passes 4.
                Int32 pos = History.BufferPosition;

                HistoryItem item = History.ToEnd();

                Int32 endpos = History.BufferPosition;

                Automat.ToEndTwoDimensional(item,  endpos - pos);
            }
        }

        public State GetState(Int32 selectedTypeOfCellIndex)
        {
            State state = GetState();
            state.SelectedTypeOfCellIndex = selectedTypeOfCellIndex;

            return state;
        }

        /// <summary>
        /// The history buffer and position are read from Automat.History, not from this Manager's
        /// History property. Scroll offsets are included alongside the grid and settings.
        /// </summary>
        public State GetState()
        {
            return new State() 
            { 
                Cells                  = Automat.Cells, 
                Rules                  = Automat.Rules, 
                History                = Automat.History.Buffer, 
                HistoryIndex           = Automat.History.BufferPosition,
                HistoryMaxCount        = Automat.HistoryMaxCount,
                Grid                   = Automat.Grid, 
                Generation             = Automat.Generation,
                CellSize               = Automat.CellSize,
                Rows                   = Automat.Rows,
                Columns                = Automat.Columns,
                Interval               = Automat.Interval,
                Type                   = Automat.Type,
                Neighbourhood          = Automat.Neighbourhood,
                ShowGrid               = Automat.ShowGrid,
                Changes                = Automat.Changes,
                VerticalScrollValue    = Automat.VerticalScroll.Value,
                HorizontalScrollValue  = Automat.HorizontalScroll.Value
            };
        }

        /// <summary>
        /// Builds the same snapshot as GetState, minus the history buffer, its position, the scroll
        /// offsets and the selected cell type index.
        /// </summary>
        public StateWithoutHistory GetStateWithoutHistory()
        {
            return new StateWithoutHistory()
            {
                Cells           = Automat.Cells, 
                Rules           = Automat.Rules, 
                HistoryMaxCount = Automat.HistoryMaxCount,
                Grid            = Automat.Grid, 
                Generation      = Automat.Generation,
                CellSize        = Automat.CellSize,
                Rows            = Automat.Rows,
                Columns         = Automat.Columns,
                Interval        = Automat.Interval,
                Type            = Automat.Type,
                Neighbourhood   = Automat.Neighbourhood,
                ShowGrid        = Automat.ShowGrid,
                Changes         = Automat.Changes
            };        
        }

        public Boolean SaveAutomatToFile(String filename, Int32 selectedTypeOfCellIndex)
        {
            Boolean saved = false;

            TextWriter writer = null;
            try
            {
                // The false argument makes StreamWriter overwrite any existing file rather than
                // append.
                writer = new StreamWriter(filename, false);

                XmlSerializer ser = new XmlSerializer(typeof(State));

                State state = GetState(selectedTypeOfCellIndex);

                ser.Serialize(writer, state);

                writer.Close();
                saved = true;
            }
            catch (Exception)
            {
                saved = false;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }

                // On any failure the target file is deleted so that no partial XML is left behind.
                // An exception from that delete is ignored, and the method still returns false.
                try
                {
                    if (saved == false)
                    {
                        File.Delete(filename);
                    }
                }
                catch (Exception)                
                {
                }
            }

            return saved;
        }

        /// <summary>
        /// Svg writes the view's XDocument, Jpeg encodes at quality 100, and any other format value
        /// is written as PNG. Any exception yields false, and unlike the XML save, no file is
        /// deleted.
        /// </summary>
        public Boolean SaveAutomatToImage(String filename, MainForm.ImageFormat imageFormat)
        {
            Boolean saved = false;

            try
            {
                if (imageFormat == MainForm.ImageFormat.Svg)
                {
                    System.Xml.Linq.XDocument svgImage = Automat.GetSvgImage(); 

                    svgImage.Save(filename);
                }
                else if (imageFormat == MainForm.ImageFormat.Jpeg)
                {
                    Image bitmap = Automat.GetImage();

                    ImageCodecInfo jpgEncoder = GetEncoder(ImageFormat.Jpeg);

                    System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

                    using (bitmap)
                    using (EncoderParameters myEncoderParameters = new EncoderParameters(1))
                    {
                        // The Quality encoder parameter is given as a long value from 0 to 100, so
                        // 100L asks for the highest quality.
                        EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 100L);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        bitmap.Save(filename, jpgEncoder, myEncoderParameters);
                    }
                }
                else
                {
                    using (Image bitmap = Automat.GetImage())
                    {
                        bitmap.Save(filename, ImageFormat.Png);
                    }
                }

                saved = true;
            }
            catch (Exception)
            {
                saved = false;
            }

            return saved;
        }

        /// <summary>
        /// The delegate type lets LoadFromState be passed to Automat.Invoke.
        /// </summary>
        private delegate void LoadFromStateCallback(State state);

        /// <summary>
        /// selectedTypeOfCellIndex is overwritten only after a successful load. On failure the
        /// caller's value stays as it was, and the method returns false.
        /// </summary>
        public Boolean LoadAutomatFromFile(String filename, ref Int32 selectedTypeOfCellIndex)
        {
            Boolean loaded = false;

            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Open, FileAccess.Read);

                TextReader reader = new StreamReader(stream);

                XmlSerializer ser = new XmlSerializer(typeof(State));

                State state = (State) ser.Deserialize(reader);
                stream.Close();

                // A state that fails CheckState is rejected by throwing into the catch below, so
                // the view is not touched and the method returns false.
                if (!state.CheckState())
                {
                    throw new ApplicationException();
                }

                Automat.Invoke(new LoadFromStateCallback(LoadFromState), state);

                selectedTypeOfCellIndex = state.SelectedTypeOfCellIndex;
                loaded = true;
            }
            catch (Exception)
            {
                loaded = false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return loaded;
        }

        private void LoadFromState(State state)
        {
            Automat.LoadFromState(state);
        }

        /// <summary>
        /// Looks up a codec whose FormatID matches the format's Guid in the list from
        /// GetImageDecoders. It returns null when none matches, and passing that null to Save makes
        /// the export return false.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }

            return null;
        }
    }
}
