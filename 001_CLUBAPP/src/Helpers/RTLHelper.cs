/*
 * Gives views an attached Margin whose change callback writes the view's real Margin. Left and
 * right are swapped when the view flows right to left.
 */
namespace CLUBAPP.Helpers
{
    /// <summary>
    /// A margin given for left-to-right text; a right-to-left view gets it mirrored.
    /// </summary>
    public static class RTLHelper
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(RTLHelper), default(Thickness), propertyChanged: OnMarginChanged);

        public static Thickness GetMargin(BindableObject view) => (Thickness)view.GetValue(MarginProperty);
        public static void SetMargin(BindableObject view, Thickness value) => view.SetValue(MarginProperty, value);

        static void OnMarginChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (View)bindable;
            var margin = (Thickness)newValue;
            // FlowDirection is read at the moment the attached margin changes. For example,
            // (10,0,20,0) becomes (20,0,10,0) on a RightToLeft view.
            view.Margin = view.FlowDirection == FlowDirection.RightToLeft ? new Thickness(margin.Right, margin.Top, margin.Left, margin.Bottom) : margin;
        }
    }
}
