/*
 * Editor that asks for a new measurement each time its text changes, so its height follows the
 * content.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
namespace CLUBAPP.Controls
{
    [Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]
    public class BorderlessEditor : Editor
    {
        public BorderlessEditor()
        {
            TextChanged += ExtendableEditor_TextChanged;
        }
        private void ExtendableEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Without this, the layout keeps the earlier measured size when lines are added or
            // removed.
            this.InvalidateMeasure();
        }
    }
}
