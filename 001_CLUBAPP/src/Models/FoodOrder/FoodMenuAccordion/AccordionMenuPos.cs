using System.Collections.ObjectModel;
using CLUBAPP.Models.FoodOrder.ServiceLoc;

namespace CLUBAPP.Models.FoodOrder.FoodMenuAccordion
{
    /// <summary>
    /// A point of sale (outlet or menu category) that food can be ordered from. The three image
    /// names are those of AccordionMenuCategory; PosImage is the outlet's own picture.
    /// </summary>
    public class AccordionMenuPos
    {
        public string PosCode { get; set; }
        public string PosDesc { get; set; }
        public string PosImage { get; set; }
        public string Timing { get; set; }
        public string MenuId { get; set; }
        public string PreviewImage { get; set; }
        public string SelectedImage { get; set; }
        public string UnSelectedImage { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// One item group of a menu with its item count (as text) and its items.
    /// </summary>
    public class MenuGroupAndItems
    {
        public string MenuItemGroup { get; set; }
        public string MenuItemCount { get; set; }
        public ObservableCollection<ProductLoc> MenuItemList { get; set; }
    }
}
