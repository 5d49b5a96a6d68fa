/*
 * Fixed catalog of food-menu categories for an accordion menu, eight groups each sharing one field
 * pattern: a two-letter code, a display name, an opening-hours label, and preview, selected and
 * unselected image file names. Callers read the constants by category prefix; nothing here ties
 * the fields of one category together, so a new category needs all six constants added by hand
 * under the same prefix. Being const, the values are compiled into every caller, so changing one
 * means rebuilding code that uses it.
 */
namespace CLUBAPP.Models.FoodOrder.FoodMenuAccordion
{
    public static class AccordionMenuCategory
    {
        /// <summary>
        /// Codes are two letters and distinct across all eight categories, so one code identifies
        /// one category.
        /// </summary>
        public const string SNACKS_CODE = "SN";
        public const string SNACKS_NAME = "Snacks";
        /// <summary>
        /// Timing values are display text only; nothing here parses them.
        /// </summary>
        public const string SNACKS_TIMING = "7AM to 11PM";
        public const string SNACKS_PREVIEWIMG = "ic_snacks.png";
        /// <summary>
        /// Selected and unselected images come as a white and black pair, such as ic_sn_white.png
        /// and ic_sn_black.png for Snacks.
        /// </summary>
        public const string SNACKS_SELECTEDIMG = "ic_sn_white.png";
        public const string SNACKS_UNSELECTEDIMG = "ic_sn_black.png";

        public const string LUNCH_INDIAN_CODE = "LI";
        public const string LUNCH_INDIAN_NAME = "Lunch Indian";
        public const string LUNCH_INDIAN_TIMING = "12PM to 3:30PM";
        public const string LUNCH_INDIAN_PREVIEWIMG = "ic_lunch_indian.png";
        public const string LUNCH_INDIAN_SELECTEDIMG = "ic_li_white.png";
        public const string LUNCH_INDIAN_UNSELECTEDIMG = "ic_li_black.png";

        public const string LUNCH_CHINESE_CODE = "LC";
        public const string LUNCH_CHINESE_NAME = "Lunch Chinese";
        public const string LUNCH_CHINESE_TIMING = "12PM to 3:30PM";
        public const string LUNCH_CHINESE_PREVIEWIMG = "ic_lunch_chinese.png";
        public const string LUNCH_CHINESE_SELECTEDIMG = "ic_lc_white.png";
        public const string LUNCH_CHINESE_UNSELECTEDIMG = "ic_lc_black.png";

        public const string DINNER_INDIAN_CODE = "DI";
        public const string DINNER_INDIAN_NAME = "Dinner Indian";
        public const string DINNER_INDIAN_TIMING = "7PM to 11PM";
        public const string DINNER_INDIAN_PREVIEWIMG = "ic_dinner_indian.png";
        public const string DINNER_INDIAN_SELECTEDIMG = "ic_di_white.png";
        public const string DINNER_INDIAN_UNSELECTEDIMG = "ic_di_black.png";

        public const string DINNER_CHINESE_CODE = "DC";
        public const string DINNER_CHINESE_NAME = "Dinner Chinese";
        public const string DINNER_CHINESE_TIMING = "7PM to 11PM";
        public const string DINNER_CHINESE_PREVIEWIMG = "ic_dinner_chinese.png";
        public const string DINNER_CHINESE_SELECTEDIMG = "ic_dc_white.png";
        public const string DINNER_CHINESE_UNSELECTEDIMG = "ic_dc_black.png";

        public const string BAR_CODE = "BR";
        public const string BAR_NAME = "Bar";
        public const string BAR_TIMING = "7PM to 11PM";
        public const string BAR_PREVIEWIMG = "ic_bar.png";
        public const string BAR_SELECTEDIMG = "ic_br_white.png";
        public const string BAR_UNSELECTEDIMG = "ic_br_black.png";

        public const string SMOKE_CODE = "SM";
        public const string SMOKE_NAME = "Smoke";
        public const string SMOKE_TIMING = "7PM to 11PM";
        /// <summary>
        /// Smoke uses one image for preview, selected and unselected, so its look does not change
        /// on selection; Others does the same.
        /// </summary>
        public const string SMOKE_PREVIEWIMG = "ic_smoke_menu.png";
        public const string SMOKE_SELECTEDIMG = "ic_smoke_menu.png";
        public const string SMOKE_UNSELECTEDIMG = "ic_smoke_menu.png";

        public const string OTHERS_CODE = "OT";
        public const string OTHERS_NAME = "Others";
        public const string OTHERS_TIMING = "7PM to 11PM";
        public const string OTHERS_PREVIEWIMG = "ic_others_menu.png";
        public const string OTHERS_SELECTEDIMG = "ic_others_menu.png";
        public const string OTHERS_UNSELECTEDIMG = "ic_others_menu.png";
    }
}
