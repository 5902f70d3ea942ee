/*
 * Delegate with sender and EventArgs, named for automaton state changes.
 */
using System;

namespace AutomatGenerator
{
    public delegate void AutomatStateChangedEventHandler(object sender, EventArgs e);
}
