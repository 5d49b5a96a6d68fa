/*
 * Code-behind for a MAUI content view that only loads its XAML layout.
 */
using Microsoft.Maui.Controls;

namespace CLUBAPP.Cells
{
    public partial class EvolveGroupHeaderView : ContentView
    {
        public EvolveGroupHeaderView()
        {
            InitializeComponent();
        }
    }
}
