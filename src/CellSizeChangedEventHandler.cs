/*
 * Delegate with sender and EventArgs, named for cell size changes.
 */
using System;

namespace AutomatGenerator
{
    public delegate void CellSizeChangedEventHandler(object sender, EventArgs e);
}
