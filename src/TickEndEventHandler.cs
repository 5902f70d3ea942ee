/*
 * Delegate with sender and EventArgs, named for the end of a tick.
 */
using System;

namespace AutomatGenerator
{
    public delegate void TickEndEventHandler(object sender, EventArgs e);
}
