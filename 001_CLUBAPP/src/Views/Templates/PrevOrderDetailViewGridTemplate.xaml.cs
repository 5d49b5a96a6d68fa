/*
 * Defines a Grid-based template whose compiled XAML is loaded in the constructor. It exposes three
 * object-typed bindable properties that default to null and bind two-way by default, so changes
 * made on the template can flow back to their binding sources.
 */
namespace CLUBAPP.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrevOrderDetailViewGridTemplate : Grid
    {
        public PrevOrderDetailViewGridTemplate()
        {
            // Builds the child elements declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }

        #region ParentElement Property
        /// <summary>
        /// The registered name must match the wrapper property's name for XAML bindings to resolve.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext",
        typeof(object), typeof(PrevOrderDetailViewGridTemplate), null, BindingMode.TwoWay);

        public static BindableProperty ParentElementProperty = BindableProperty.Create("ParentElement",
         typeof(object), typeof(PrevOrderDetailViewGridTemplate), null, BindingMode.TwoWay);

        public static BindableProperty ChildElementProperty = BindableProperty.Create("ChildElement",
         typeof(object), typeof(PrevOrderDetailViewGridTemplate), null, BindingMode.TwoWay);

        public object ParentBindingContext
        {
            // Reads go through the bindable store, so values set by bindings and by code share one
            // slot.
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public object ParentElement
        {
            get { return GetValue(ParentElementProperty); }
            set { SetValue(ParentElementProperty, value); }
        }

        public object ChildElement
        {
            get { return GetValue(ChildElementProperty); }
            set { SetValue(ChildElementProperty, value); }
        }
        #endregion
    }
}
