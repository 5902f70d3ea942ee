/*
 * A rule linking a from cell, a to cell and a neighbour cell, each stored as an index and resolved
 * to a Cell reference by SetCells, plus a neighbour count. The full constructor calls SetCells,
 * and it is needed again after XML deserialization because the neighbour reference is not
 * serialized. Equality covers every index and the count; the operators match cells by identity,
 * while Equals uses the cells' own Equals.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace AutomatGenerator
{
    [Serializable]
    public class TwoDimensionalRule : Rule
    {
        /// <summary>
        /// Index of the neighbour cell; SetCells matches it against each cell's Index to find
        /// NeighbourCell.
        /// </summary>
        public int Neighbour { get; set; }

        public sbyte NeigboursCount { get; set; }

        /// <summary>
        /// XmlSerializer skips this property, so after deserialization only Neighbour is restored
        /// and SetCells must be called to rebuild the reference.
        /// </summary>
        [XmlIgnore]
        public Cell NeighbourCell { get; set; }

        public TwoDimensionalRule() {}

        public TwoDimensionalRule(int from, int to, int neighbour, sbyte nCount, int index, System.Collections.Generic.List<Cell> cells) : base(from, to, index)
        {
            Neighbour = neighbour;
            NeigboursCount = nCount;
            SetCells(cells);
        }
        
        /// <summary>
        /// Each lookup takes the first cell whose Index matches, so duplicate indices resolve to
        /// the earliest cell in the list, and First throws InvalidOperationException when none
        /// matches.
        /// </summary>
        public override void SetCells(System.Collections.Generic.List<Cell> cells)
        {
            From = cells.Where(piece => piece.Index == FromIndex).First();
            To = cells.Where(piece => piece.Index == ToIndex).First();
            NeighbourCell = cells.Where(piece => piece.Index == Neighbour).First();
        }

        public override object Clone()
        {
            // NeighbourCell is cloned through Cell.Clone rather than shared, and a null
            // NeighbourCell throws NullReferenceException here.
            return new TwoDimensionalRule
                       {
                           FromIndex = FromIndex,
                           ToIndex = ToIndex,
                           Index = Index,
                           Neighbour = Neighbour,
                           NeigboursCount = NeigboursCount,
                           NeighbourCell = NeighbourCell.Clone() as Cell
                       };
        }

        #region Operators

        public static bool operator == (TwoDimensionalRule a, TwoDimensionalRule b)
        {
            // Identical references, including two nulls, are equal; the object casts below keep
            // the null test from calling this operator again.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (((object) a == null) || ((object) b == null))
            {
                return false;
            }

            if (a.FromIndex != b.FromIndex)
            {
                return false;
            }
            if (a.ToIndex != b.ToIndex)
            {
                return false;
            }
            if (a.Index != b.Index)
            {
                return false;
            }
            // Cells are compared by reference here, whereas Equals(Rule) compares them with their
            // own Equals.
            if (!ReferenceEquals(a.From, b.From))
            {
                return false;
            }
            if (!ReferenceEquals(a.To, b.To))
            {
                return false;
            }
            if (a.Neighbour != b.Neighbour)
            {
                return false;
            }
            if (a.NeigboursCount != b.NeigboursCount)
            {
                return false;
            }
            if (!ReferenceEquals(a.NeighbourCell, b.NeighbourCell))
            {
                return false;
            }

            return true;
        }

        public static bool operator != (TwoDimensionalRule a, TwoDimensionalRule b)
        {
            return !(a == b);
        }

        public override bool Equals(Rule other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // If the other rule is not a two-dimensional rule, return false.
            if (!(other is TwoDimensionalRule))
            {
                return false;
            }

            var otherRule = (TwoDimensionalRule) other;

            // Indices and cells are read from the base type; only the neighbour fields need the
            // cast otherRule.
            if (FromIndex.Equals(other.FromIndex))
            {
                if (ToIndex.Equals(other.ToIndex))
                {
                    if (Index.Equals(other.Index))
                    {
                        if (From.Equals(other.From))
                        {
                            if (To.Equals(other.To))
                            {
                                if (Neighbour.Equals(otherRule.Neighbour))
                                {
                                    if (NeigboursCount.Equals(otherRule.NeigboursCount))
                                    {
                                        // NeighbourCell must be non-null here, or this call throws
                                        // NullReferenceException.
                                        return NeighbourCell.Equals(otherRule.NeighbourCell);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;

        }

        public override bool Equals(object obj)
        {
            // The exact type check excludes subclasses, and the cast then selects the Equals(Rule)
            // overload.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (TwoDimensionalRule) obj;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // XOR of the index and count fields, which both equality paths compare, so equal rules
            // share a hash; indices 1, 2, 3, neighbour 4 and count 0 give 1 ^ 2 ^ 3 ^ 4 ^ 0 = 4.
            return FromIndex.GetHashCode() ^ ToIndex.GetHashCode() ^ Index.GetHashCode() ^ Neighbour.GetHashCode() ^
                   NeigboursCount.GetHashCode();
        }

        #endregion
    }
}
