/*
 * Delegate with sender and EventArgs, named for removal of current cell.
 */
using System;

namespace AutomatGenerator
{
    public delegate void CurrentCellRemovedEventHandler(object sender, EventArgs e);
}
