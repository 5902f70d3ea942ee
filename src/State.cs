/*
 * Holds the saved state of a one- or two-dimensional cell automaton: the cell types, the rules,
 * the grid, the view settings and the list of grid changes. State adds a history of items and a
 * current position in it. CheckState runs range and reference checks on a loaded state and returns
 * false at the first one that fails. Clone builds a copy and rebinds its rules to the copied cell
 * list, and == compares the two states field by field. The grid is not written as objects;
 * GridSerialized turns it into bytes through AutomatView and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace AutomatGenerator
{
    /// <summary>
    /// Implements ICloneable through Clone below, and overrides == and Equals so that two states
    /// with the same content compare equal.
    /// </summary>
    [Serializable]
    public class StateWithoutHistory : ICloneable
    {
        public List<Cell> Cells { get; set; }

        public List<Rule> Rules { get; set; }

        /// <summary>
        /// CheckState accepts only values from -1 to 500.
        /// </summary>
        public int HistoryMaxCount { get; set; }

        public int Generation { get; set; }

        public byte CellSize { get; set; }

        public int Rows { get; set; }

        public int Columns { get; set; }

        public int Interval { get; set; }

        /// <summary>
        /// -1 is allowed by CheckState; any other value must be a valid position in Cells.
        /// </summary>
        public int SelectedTypeOfCellIndex { get; set; }

        public int VerticalScrollValue { get; set; }

        public int HorizontalScrollValue { get; set; }

        /// <summary>
        /// Not written to XML, not copied by Clone and not compared by ==.
        /// </summary>
        [XmlIgnore]
        public bool CellsRulesChanged { get; set; }

        public AutomatType Type { get; set; }

        public AutomatNeighbourhoodType Neighbourhood { get; set; }

        public bool ShowGrid { get; set; }

        /// <summary>
        /// CheckState checks each index against Rows for row changes and against Columns for all
        /// other types.
        /// </summary>
        public List<ChangeOnGrid> Changes { get; set; }

        /// <summary>
        /// A list of rows of cells. In the one-dimensional automaton CheckState needs exactly
        /// Generation + 1 entries.
        /// </summary>
        [XmlIgnore]
        public List<Cell[]> Grid { get; set; }

        //serializace o stavov do XML ve form<9C>tu Base64
        [XmlElement("Grid")]
        public byte[] GridSerialized
        {
            // Serialization reads the grid through AutomatView, using Rows and Columns for its
            // size.
            get { return AutomatView.SerializeGrid(Grid, Rows, Columns); }
            // Rebuilding the grid needs Rows, Columns and Cells, so these must already hold the
            // loaded values when this setter runs.
            set { Grid = AutomatView.DeserializeGrid(value, Rows, Columns, Cells); }
        }

        //kontrola, zda stav odpov<9C>d<EFBFBD> stavu ulo<EFBFBD>en<65>mu v historii
        public bool CheckState()
        {
            //buny
            if (!CheckCells())
            {
                return false;
            }
            //pravidla
            if (Type == AutomatType.ONEDIMENSIONAL)
            {
                // Every rule is cast to the rule class of the automaton's Type, so a rule of the
                // other kind throws InvalidCastException rather than returning false.
                if (!CheckOneDimensionalRules())
                {
                    return false;
                }
            }
            else
            {
                if (!CheckTwoDimensionalRules())
                {
                    return false;
                }
            }
            //maxim<69>ln<6C> po<70>et pam<61>tan<61> generac<61> v histrorii bu<62>ky
            if (HistoryMaxCount < -1 || HistoryMaxCount > 500)
            {
                // -1 is accepted as a separate value below the 0 to 500 range.
                return false;
            }
            //generace
            if (Generation < 0)
            {
                return false;
            }
            //generace a<61> m<> hodnotu o jedna men<65><6E> ne<6E> po<70>et stav<74> v 1d gridu
            if (Type == AutomatType.ONEDIMENSIONAL && Generation != Grid.Count - 1)
            {
                // Example: with Generation 4, the grid must hold 5 entries, so each entry stands
                // for one generation from 0 onwards.
                return false;
            }
            //interval
            if (Interval < 0 || Interval > 1000)
            {
                return false;
            }
            //SelectedTypeOfCellIndex
            if (SelectedTypeOfCellIndex != -1)
            {
                // -1 skips this check; otherwise, with 3 cells only 0, 1 and 2 pass.
                if (SelectedTypeOfCellIndex < 0 || SelectedTypeOfCellIndex >= Cells.Count)
                {
                    return false;
                }
            }
            //kontrola zda i grid na to je p<>ipraven
            if (!CheckChangesOnGrid())
            {
                return false;
            }
            // Every check passed; Grid is read only in the one-dimensional case.
            return true;
        }


        /// <summary>
        /// Passes when the Index of each cell is unique and there is exactly one default cell. An
        /// empty list passes with no default cell at all.
        /// </summary>
        private bool CheckCells()
        {
            bool foundDefaultCell = false;
            //projdi bu<62>ky a zkontroluj, <20>e nenajde vice defaultnich bunek a aby byly bunky v<> intervalu enumu a m<>l<EFBFBD> by obsahovat pouze unik<69>tn<74> bu<62>ky
            foreach (Cell cell in Cells)
            {
                if (cell.IsDefault && !foundDefaultCell)
                {
                    foundDefaultCell = true;
                }
                else if (cell.IsDefault)
                {
                    if (foundDefaultCell)
                        return false;
                }
                // Each cell searches the whole list, so with indices 0, 1, 1 the second cell finds
                // two matches and the method returns false.
                if (Cells.FindAll(c => c.Index == cell.Index).Count > 1)
                {
                    return false;
                }
            }
            // A list that is not empty but has no default cell fails.
            if (Cells.Count > 0 && !foundDefaultCell)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each rule must name existing cell indices for its from and to states and for its left
        /// and right neighbours. An empty rule list passes.
        /// </summary>
        private bool CheckOneDimensionalRules()
        {
            //kontrola pravidel
            //jednodimenzion<6F>ln<6C>
            foreach (var rule in Rules)
            {
                if (Cells.FindIndex(cell => cell.Index == ((OneDimensionalRule)rule).FromIndex) == -1)
                {
                    return false;
                }
                if (Cells.FindIndex(cell => cell.Index == ((OneDimensionalRule)rule).ToIndex) == -1)
                {
                    return false;
                }
                if (Cells.FindIndex(cell => cell.Index == ((OneDimensionalRule)rule).LeftNeighbour) == -1)
                {
                    return false;
                }
                if (Cells.FindIndex(cell => cell.Index == ((OneDimensionalRule)rule).RightNeighbour) == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each rule must name existing cell indices for its from and to states and for its
        /// neighbour.
        /// </summary>
        private bool CheckTwoDimensionalRules()
        {
            //kontrola pravidel
            //dvoudimenzion<6F>ln<6C>
            foreach (var rule in Rules)
            {
                if (Cells.FindIndex(cell => cell.Index == ((TwoDimensionalRule)rule).FromIndex) == -1)
                {
                    return false;
                }
                if (Cells.FindIndex(cell => cell.Index == ((TwoDimensionalRule)rule).ToIndex) == -1)
                {
                    return false;
                }
                if (Cells.FindIndex(cell => cell.Index == ((TwoDimensionalRule)rule).Neighbour) == -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks that every recorded change lies in the grid's bounds; an empty list passes.
        /// </summary>
        private bool CheckChangesOnGrid()
        {
            foreach (ChangeOnGrid change in Changes)
            {
                //index zme<6D>uj<75>c7 bu<62>ky nemu<6D><75> b<>t z<>porn<72> hodnota
                if (change.Index < 0)
                {
                    return false;
                }
                if (change.Type == ChangeType.Row)
                {
                    // The bound is inclusive: with Rows 10 an index of 10 passes and 11 fails.
                    if (change.Index > Rows)
                    {
                        return false;
                    }
                }
                else if (change.Index > Columns)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies every field except CellsRulesChanged, which stays at its default of false in the
        /// copy.
        /// </summary>
        public object Clone()
        {
            var newState = new StateWithoutHistory();
            newState.Cells = this.Cells.Clone() as List<Cell>;
            //pravidla - zkop<6F>rujeme a ka<6B>d<EFBFBD> polo<6C>ka si da novou ko<6B>ii t<>ch bun<75>k
            newState.Rules = this.Rules.Clone() as List<Rule>;
            // The copied rules are pointed at the new cell list so that they refer to the copy's
            // cells rather than the source's.
            newState.Rules.ForEach(rule =>
            {
                rule.SetCells(newState.Cells);
            });
            newState.HistoryMaxCount = this.HistoryMaxCount;
            newState.Generation = this.Generation;
            newState.CellSize = this.CellSize;
            newState.Rows = this.Rows;
            newState.Columns = this.Columns;
            newState.Interval = this.Interval;
            newState.SelectedTypeOfCellIndex = this.SelectedTypeOfCellIndex;
            newState.VerticalScrollValue = this.VerticalScrollValue;
            newState.HorizontalScrollValue = this.HorizontalScrollValue;
            newState.Type = this.Type;
            newState.Neighbourhood = this.Neighbourhood;
            newState.ShowGrid = this.ShowGrid;
            // The copy gets a new list object, so adding or removing changes on one state does not
            // affect the other.
            newState.Changes = new List<ChangeOnGrid>(this.Changes);

            //grid
            newState.Grid = this.Grid.Clone() as List<Cell[]>;
            //vrac<61><63>me nov<6F> stav               
            return newState;
        }

        /// <summary>
        /// Compares the plain values first and the lists after them. CellsRulesChanged is not
        /// compared. Cells, Rules and Changes are compared element by element in order, and Grid
        /// through ExtensionMethods.Equals.
        /// </summary>
        public static bool operator ==(StateWithoutHistory a, StateWithoutHistory b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            // Return true if the fields match:
            if (a.Generation != b.Generation)
            {
                return false;
            }
            if (a.CellSize != b.CellSize)
            {
                return false;
            }
            if (a.Rows != b.Rows)
            {
                return false;
            }
            if (a.Columns != b.Columns)
            {
                return false;
            }
            if (a.Interval != b.Interval)
            {
                return false;
            }
            if (a.SelectedTypeOfCellIndex != b.SelectedTypeOfCellIndex)
            {
                return false;
            }
            if (a.VerticalScrollValue != b.VerticalScrollValue)
            {
                return false;
            }
            if (a.HorizontalScrollValue != b.HorizontalScrollValue)
            {
                return false;
            }
            if (a.Type != b.Type)
            {
                return false;
            }
            if (a.Neighbourhood != b.Neighbourhood)
            {
                return false;
            }
            if (a.ShowGrid != b.ShowGrid)
            {
                return false;
            }
            if (a.HistoryMaxCount != b.HistoryMaxCount)
            {
                return false;
            }
            if (!a.Cells.SequenceEqual(b.Cells))
            {
                return false;
            }
            if (!a.Rules.SequenceEqual(b.Rules))
            {
                return false;
            }
            if (!a.Changes.SequenceEqual<ChangeOnGrid>(b.Changes))
            {
                return false;
            }
            if (!ExtensionMethods.Equals(a.Grid, b.Grid))
            {
                return false;
            }
            return true;
        }

        public static bool operator !=(StateWithoutHistory a, StateWithoutHistory b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The runtime types must match exactly, so a State never equals a StateWithoutHistory even
        /// when the shared fields agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Return true if the fields match:
            StateWithoutHistory p = (StateWithoutHistory)obj;
            return (this == p);
        }

        /// <summary>
        /// Uses only the three list counts, so states that are equal by == get the same hash.
        /// Example: 3 cells, 2 rules and 5 grid rows give 3 ^ 2 ^ 5 = 4.
        /// </summary>
        public override int GetHashCode()
        {
            return Cells.Count ^ Rules.Count ^ Grid.Count;
        }


    }

    /// <summary>
    /// Adds a list of history items and the index of the item that is shown now to the base state.
    /// </summary>
    [Serializable]
    public class State : StateWithoutHistory, ICloneable
    {
        /// <summary>
        /// Historie stav<74>, pamatujeme si tu je pro snaz<61><7A> proch<63>zen<65>, p<>i D/<2F>, kdy ka<6B>d<EFBFBD> stav je na <20>ern<72>n s mom<6F> generac<61>
        /// </summary>
        public List<HistoryItem> History { get; set; }

        /// <summary>
        /// Aktu<74>ln<6C> index stavu v historii, kdy ukazuje na stav, kter<65> je vid<69>t v<> vykreslen<65>m poli
        /// </summary>
        public int HistoryIndex { get; set; }

        //kontrola, zda stav odpov<9C>d<EFBFBD> stavu ulo<EFBFBD>en<65>mu v historii
        public new bool CheckState()
        {
            //bu<62>ky
            if (!base.CheckState())
            {
                return false;
            }
            //historie
            if (HistoryIndex < 0 || HistoryIndex > this.History.Count)
            {
                // The range is inclusive at both ends, so HistoryIndex may equal History.Count.
                return false;
            }
            //kontrola zda dvourozm<7A>rn<72> automat neobashauje indexy nad bu<62>ky v gridu
            if(Type == AutomatType.TWODIMENSIONAL && !CheckTwoDimensionalHistoryItems())
            {
                return false;
            }
            // In the one-dimensional case the history items are not checked here.
            return true;
        }

        /// <summary>
        /// Every item is cast to TwoDimensionalHistoryItem. Each changed row must lie in 0 to Rows
        /// - 1 and each changed column in 0 to Columns - 1. With Rows 10, row 9 passes and row 10
        /// fails.
        /// </summary>
        private bool CheckTwoDimensionalHistoryItems()
        {
            foreach (TwoDimensionalHistoryItem item in History)
            {
                if (item.ChangedRows.FindIndex(index => index < 0 || !(index < Rows)) != -1)
                {
                    return false;
                }
                if (item.ChangedColumns.FindIndex(index => index < 0 || !(index < Columns)) != -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Repeats the field list of the base Clone and adds History and HistoryIndex, so a
        /// property added to the base class has to be copied in both places.
        /// </summary>
        public new object Clone()
        {
            var newState = new State();
            newState.Cells = this.Cells.Clone() as List<Cell>;
            //pravidla - zkop<6F>rujeme a ka<6B>d<EFBFBD> polo<6C>ka si da novou ko<6B>ii t<>ch bun<75>k
            newState.Rules = this.Rules.Clone() as List<Rule>;
            newState.Rules.ForEach(rule =>
            {
                rule.SetCells(newState.Cells);
            });
            //historie
            newState.History = this.History.Clone() as List<HistoryItem>;
            newState.HistoryIndex = this.HistoryIndex;
            newState.HistoryMaxCount = this.HistoryMaxCount;
            newState.Generation = this.Generation;
            newState.CellSize = this.CellSize;
            newState.Rows = this.Rows;
            newState.Columns = this.Columns;
            newState.Interval = this.Interval;
            newState.SelectedTypeOfCellIndex = this.SelectedTypeOfCellIndex;
            newState.VerticalScrollValue = this.VerticalScrollValue;
            newState.HorizontalScrollValue = this.HorizontalScrollValue;
            newState.Type = this.Type;
            newState.Neighbourhood = this.Neighbourhood;
            newState.ShowGrid = this.ShowGrid;
            newState.Changes = new List<ChangeOnGrid>(this.Changes);

            //grid
            newState.Grid = this.Grid.Clone() as List<Cell[]>;
            //vrac<61><63>me nov<6F> stav               
            return newState;
        }

        /// <summary>
        /// Checks the base fields first, then the history index, then the history items in order.
        /// </summary>
        public static bool operator ==(State a, State b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            // Return true if the fields match:
            if ((StateWithoutHistory)a != (StateWithoutHistory)b)
            {
                return false;
            }
            if (a.HistoryIndex != b.HistoryIndex)
            {
                return false;
            }
            if (!a.History.SequenceEqual(b.History))
            {
                return false;
            }
            return true;
        }

        public static bool operator !=(State a, State b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // Return true if the fields match:
            State p = (State)obj;
            return (this == p);
        }

        /// <summary>
        /// Same formula as the base class; the history does not affect the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Cells.Count ^ Rules.Count ^ Grid.Count;
        }

    }
}
