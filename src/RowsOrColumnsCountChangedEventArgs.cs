/*
 * Carries a row count and a column count, which Manager's resize handler treats as the size the
 * history snapshots were stored at.
 */
using System;

namespace AutomatGenerator
{
    public class RowsOrColumnsCountChangedEventArgs : EventArgs
    {
        public Int32 Rows { get; set; }
        public Int32 Columns { get; set; }

        public RowsOrColumnsCountChangedEventArgs(Int32 rows, Int32 columns)
        {
            this.Rows = rows;
            this.Columns = columns;
        }
    }
}
