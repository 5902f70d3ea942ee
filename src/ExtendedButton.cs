/*
 * Button and radio button subclasses that each carry a settable integer Index.
 */
using System.Windows.Forms;

namespace AutomatGenerator
{
    public class ButtonWithIndex : Button
    {
        public int Index { get; set; }
    }

    public class RadioButtonWithIndex : RadioButton
    {
        public int Index { get; set; }
    }
}
