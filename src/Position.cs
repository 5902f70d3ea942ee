/*
 * Holds a non-negative row and column pair and compares positions by value, with the operators,
 * Equals and the hash code all based on both coordinates.
 */
using System;

namespace AutomatGenerator
{
    public struct Position
    {
        public int Row;
        public int Column;

        public Position(int row, int column)
        {
            // Negative coordinates are rejected here, though the default struct value and direct
            // field writes do not pass through this check.
            if (row < 0 || column < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            Row = row;
            Column = column;
        }

        #region Equal operators

        public static bool operator == (Position pos1, Position pos2)
        {
            if ((pos1.Column == pos2.Column) && (pos1.Row == pos2.Row))
            {
                return true;
            }

            return false;
        }

        public static bool operator != (Position pos1, Position pos2)
        {
            return !(pos1 == pos2);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Position))
            {
                return false;
            }

            var posFromObject = (Position) obj;

            return this == posFromObject;
        }

        public override int GetHashCode()
        {
            // XOR of the coordinates, so (1, 2) and (2, 1) both hash to 1 ^ 2 = 3, while equal
            // positions always share a hash.
            return Column ^ Row;
        }

        #endregion
    }
}
