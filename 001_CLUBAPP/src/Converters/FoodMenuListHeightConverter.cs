/*
 * Computes a list height as the number of ProductLoc items in the bound collection times the
 * ItemSize of the SfListView passed as the converter parameter. A value that isn't an
 * ObservableCollection<ProductLoc> gives 0.
 */
using Syncfusion.Maui.ListView;
using System.Collections.ObjectModel;
using CLUBAPP.Models.FoodOrder.ServiceLoc;

namespace CLUBAPP.Converters
{
    public class FoodMenuListHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var listitem = parameter as SfListView;
            var products = value as ObservableCollection<ProductLoc>;
            if (products == null)
                return 0d;
            // For example, 4 items at an ItemSize of 50 give 200.
            return products.Count * listitem.ItemSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
