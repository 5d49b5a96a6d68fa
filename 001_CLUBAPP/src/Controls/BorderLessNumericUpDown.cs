/*
 * Numeric entry that subclasses the Syncfusion control and adds no behaviour of its own.
 */
using Syncfusion.Maui.Inputs;

namespace CLUBAPP.Controls
{
    public class BorderLessNumericUpDown : Syncfusion.Maui.Inputs.SfNumericEntry
    {
        public BorderLessNumericUpDown()
        {
        }

    }
}
