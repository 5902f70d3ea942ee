/*
 * Three-valued enum: Add, Remove, Cell, with int values zero to two.
 */
namespace AutomatGenerator
{
    public enum ChangeSubType : int { Add, Remove, Cell }
}
