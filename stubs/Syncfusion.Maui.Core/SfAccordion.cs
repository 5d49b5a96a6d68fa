// Stands in for Syncfusion.Maui.Accordion (SfAccordion, AccordionItem), kept in this
// Syncfusion.Maui.Core stand-in because only C# names it.
// SfAccordion is a vertical stack (the app fills it through BindableLayout) of AccordionItems; an item
// shows its Header, and its Content while expanded; tapping the header expands or collapses it.
// ExpandedItems holds the data items (BindingContext) of the expanded ones; with ExpandMode Single,
// expanding one collapses the others.
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Accordion
{
    public enum AccordionExpandMode { Single, Multiple }

    public enum AccordionAutoScrollPosition { None, MakeVisible, Top }

    public class SfAccordion : VerticalStackLayout
    {
        public static readonly BindableProperty ExpandModeProperty =
            BindableProperty.Create(nameof(ExpandMode), typeof(AccordionExpandMode), typeof(SfAccordion), AccordionExpandMode.Single);

        /// <summary>
        /// AutoScrollPosition is only stored: this stub scrolls nothing when an item expands,
        /// unlike Syncfusion's accordion, which uses it to bring the expanded item into view.
        /// </summary>
        public static readonly BindableProperty AutoScrollPositionProperty =
            BindableProperty.Create(nameof(AutoScrollPosition), typeof(AccordionAutoScrollPosition), typeof(SfAccordion), AccordionAutoScrollPosition.MakeVisible);

        public AccordionExpandMode ExpandMode { get => (AccordionExpandMode)GetValue(ExpandModeProperty); set => SetValue(ExpandModeProperty, value); }
        public AccordionAutoScrollPosition AutoScrollPosition { get => (AccordionAutoScrollPosition)GetValue(AutoScrollPositionProperty); set => SetValue(AutoScrollPositionProperty, value); }
        public ObservableCollection<object> ExpandedItems { get; } = new ObservableCollection<object>();

        internal void OnItemExpanded(AccordionItem item, bool expanded)
        {
            if (expanded)
            {
                if (ExpandMode == AccordionExpandMode.Single)
                {
                    foreach (var other in Children.OfType<AccordionItem>().Where(i => i != item && i.IsExpanded))
                        other.IsExpanded = false;
                }
                if (item.BindingContext != null && !ExpandedItems.Contains(item.BindingContext))
                    ExpandedItems.Add(item.BindingContext);
            }
            else
            {
                ExpandedItems.Remove(item.BindingContext);
            }
        }
    }

    public class AccordionItem : VerticalStackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(AccordionItem), null,
                propertyChanged: (b, o, n) => ((AccordionItem)b).Arrange());

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(AccordionItem), null,
                propertyChanged: (b, o, n) => ((AccordionItem)b).Arrange());

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(AccordionItem), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((AccordionItem)b).OnIsExpandedChanged((bool)n));

        readonly TapGestureRecognizer headerTap;

        public AccordionItem()
        {
            headerTap = new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) };
        }

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        void Arrange()
        {
            Children.Clear();
            // The header is shown as given, with no expand icon beside it and no animation on
            // expanding, unlike Syncfusion's accordion item.
            if (Header != null)
            {
                Header.GestureRecognizers.Remove(headerTap);
                Header.GestureRecognizers.Add(headerTap);
                Children.Add(Header);
            }
            if (Content != null)
            {
                Content.IsVisible = IsExpanded;
                Children.Add(Content);
            }
        }

        void OnIsExpandedChanged(bool expanded)
        {
            if (Content != null)
                Content.IsVisible = expanded;
            (Parent as SfAccordion)?.OnItemExpanded(this, expanded);
        }
    }
}
