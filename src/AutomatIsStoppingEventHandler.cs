/*
 * Delegate with sender and EventArgs, named for a stopping automaton.
 */
using System;

namespace AutomatGenerator
{
    public delegate void AutomatIsStoppingEventHandler(object sender, EventArgs e);
}
