using Syncfusion.Maui.Core;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.DataSource.Extensions;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class CartItemList : ContentPage
{
    private sealed partial class sv
    {
        /// <summary>
        /// Empty constructor: creating an sv sets no state and runs nothing.
        /// </summary>
        public sv()
        {
        }
    }
}
