/*
 * Delegate with sender and EventArgs, named for a stopped automaton.
 */
using System;

namespace AutomatGenerator
{
    public delegate void AutomatStoppedEventHandler(object sender, EventArgs e);
}
