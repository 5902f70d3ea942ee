/*
 * Selects Von Neumann four-neighbour or Moore eight-neighbour counting in AutomatCore.
 */
namespace AutomatGenerator
{
    public enum AutomatNeighbourhoodType : int { VonNeumann, Moore };
}
