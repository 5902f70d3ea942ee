/*
 * Transition rule for a one-dimensional automaton, matched on the indexes of a cell and of its
 * left and right neighbours. The neighbour indexes are stored as ints that serialize. The Cell
 * references are skipped by XML serialization and rebuilt by SetCells from a list of cells.
 * Equality compares both the indexes and the cells, while hashing uses only the int fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutomatGenerator
{
    [Serializable]
    public class OneDimensionalRule : Rule
    {
        public int LeftNeighbour { get; set; }
        public int RightNeighbour { get; set; }
        /// <summary>
        /// After XML deserialization these stay null until SetCells runs.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Cell LeftNeighbourCell { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public Cell RightNeighbourCell { get; set; }

        /// <summary>
        /// Used by object initializers such as the one in Clone; XmlSerializer also needs a
        /// parameterless constructor.
        /// </summary>
        public OneDimensionalRule()
        {
        }

        /// <summary>
        /// Resolves all four Cell references at once, so every index it refers to must exist in
        /// cells.
        /// </summary>
        public OneDimensionalRule(int from, int to, int leftNeighbour, int rightNeighbour, int index, List<Cell> cells) : 
            base(from, to, index)
        {
            this.LeftNeighbour = leftNeighbour;
            this.RightNeighbour = rightNeighbour;
            SetCells(cells);
        }

        /// <summary>
        /// Each index takes the first cell with a matching Index; First throws
        /// InvalidOperationException when no cell matches.
        /// </summary>
        public override void SetCells(List<Cell> cells)
        {
            this.From = (from piece in cells
                          where piece.Index == this.FromIndex
                          select piece).First();
            this.To = (from piece in cells
                        where piece.Index == this.ToIndex
                        select piece).First();
            this.LeftNeighbourCell = (from piece in cells
                                       where piece.Index == this.LeftNeighbour
                                       select piece).First();
            this.RightNeighbourCell = (from piece in cells
                                        where piece.Index == this.RightNeighbour
                                        select piece).First();
        }

        /// <summary>
        /// Copies the ints and clones each Cell, so all four Cell references must already be filled
        /// in, for example by SetCells.
        /// </summary>
        public override object Clone()
        {
            return new OneDimensionalRule
            {
                FromIndex = this.FromIndex,
                ToIndex = this.ToIndex,
                Index = this.Index,
                From = this.From.Clone() as Cell,
                To = this.To.Clone() as Cell,
                LeftNeighbour = this.LeftNeighbour,
                RightNeighbour = this.RightNeighbour,
                LeftNeighbourCell = this.LeftNeighbourCell.Clone() as Cell,
                RightNeighbourCell = this.RightNeighbourCell.Clone() as Cell,
            };
        }

        /// <summary>
        /// The type is checked before the cast. Cells are compared with Cell.Equals and the indexes
        /// as ints.
        /// </summary>
        public override bool Equals(Rule other)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // If the other rule is not a one-dimensional rule, return false.
            if (!(other is OneDimensionalRule))
            {
                return false;
            }

            var oneDimensionalRule = (OneDimensionalRule)other;

            // Return true if the fields match:
            return this.FromIndex.Equals(other.FromIndex) &&
                this.ToIndex.Equals(other.ToIndex) &&
                this.Index.Equals(other.Index) &&
                this.From.Equals(other.From) &&
                this.To.Equals(other.To) &&
                this.LeftNeighbour.Equals(oneDimensionalRule.LeftNeighbour) &&
                this.RightNeighbour.Equals(oneDimensionalRule.RightNeighbour) &&
                this.LeftNeighbourCell.Equals(oneDimensionalRule.LeftNeighbourCell) &&
                this.RightNeighbourCell.Equals(oneDimensionalRule.RightNeighbourCell);
        }

        /// <summary>
        /// Objects whose runtime types differ are never equal, even when one derives from the
        /// other.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(obj, null) || obj.GetType() != this.GetType())
            {
                return false;
            }

            var oneDimensionalRule = (OneDimensionalRule)obj;
            return this.Equals(oneDimensionalRule);
        }

        /// <summary>
        /// XORs only the int fields, which equal rules always share, so it stays consistent with
        /// Equals. Swapping the neighbours, as in Left 1 and Right 2 against Left 2 and Right 1,
        /// gives the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FromIndex.GetHashCode() ^ this.ToIndex.GetHashCode() ^
                this.Index.GetHashCode() ^
                this.LeftNeighbour.GetHashCode() ^
                this.RightNeighbour.GetHashCode();
        }
    }
}
