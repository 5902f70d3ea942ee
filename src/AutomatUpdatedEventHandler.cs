/*
 * Delegate with sender and EventArgs, named for automaton updates.
 */
using System;

namespace AutomatGenerator
{
    public delegate void AutomatUpdatedEventHandler(object sender, EventArgs e);
}
