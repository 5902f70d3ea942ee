/*
 * Two-valued enum separating Row from Column, with int values zero and one.
 */
namespace AutomatGenerator
{
    public enum ChangeType : int { Row, Column }
}
