/*
 * Selects AutomatCore's row-appending one-dimensional or in-place two-dimensional generation.
 */
namespace AutomatGenerator
{
    public enum AutomatType : int { ONEDIMENSIONAL, TWODIMENSIONAL };
}
