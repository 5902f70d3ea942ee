/*
 * Handler whose event data is RowsOrColumnsCountChangedEventArgs rather than plain EventArgs.
 */
namespace AutomatGenerator
{
    public delegate void RowsOrColumnsCountChangedEventHandler(object sender, RowsOrColumnsCountChangedEventArgs e);
}
