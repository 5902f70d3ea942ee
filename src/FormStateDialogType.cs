/*
 * Two-valued enum for Open versus Save, with int values zero and one.
 */
namespace AutomatGenerator
{
    public enum FormStateDialogType : int { Open, Save };
}
