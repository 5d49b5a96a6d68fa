// Stands in for Syncfusion.Maui.Core.SfChipGroup (a group of chips made from a list).
// Shows one chip per item of ItemsSource in ChipLayout: the ItemTemplate's view, or else a button
// with the item's DisplayMemberPath text. Tapping a chip makes its item the SelectedItem and runs
// Command with the item.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Syncfusion.Maui.Core
{
    public enum SfChipsType
    {
        Input,
        Choice,
        Filter,
        Action
    }

    public class SfChipGroup : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup), null,
                propertyChanged: (b, o, n) => ((SfChipGroup)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfChipGroup), null,
                propertyChanged: (b, o, n) => ((SfChipGroup)b).BuildChips());

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfChipGroup), null,
                propertyChanged: (b, o, n) => ((SfChipGroup)b).BuildChips());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfChipGroup), null);

        public static readonly BindableProperty ChipLayoutProperty =
            BindableProperty.Create(nameof(ChipLayout), typeof(Layout), typeof(SfChipGroup), null,
                propertyChanged: (b, o, n) => ((SfChipGroup)b).BuildChips());

        public static readonly BindableProperty ChipPaddingProperty =
            BindableProperty.Create(nameof(ChipPadding), typeof(Thickness), typeof(SfChipGroup), default(Thickness));

        public static readonly BindableProperty ChipTextColorProperty =
            BindableProperty.Create(nameof(ChipTextColor), typeof(Color), typeof(SfChipGroup), null);

        /// <summary>
        /// ChipType is stored here but ignored: every tap selects its item and runs Command,
        /// whatever the type. In Syncfusion's SfChipGroup the type decides whether a tap selects
        /// one chip, toggles several or only runs a command.
        /// </summary>
        public static readonly BindableProperty ChipTypeProperty =
            BindableProperty.Create(nameof(ChipType), typeof(SfChipsType), typeof(SfChipGroup), SfChipsType.Input);

        /// <summary>
        /// SelectedChipBackground and ShowIcon are never read in this stub, so a selected chip
        /// looks like the others and no chip shows an icon. Syncfusion's group uses both.
        /// </summary>
        public static readonly BindableProperty SelectedChipBackgroundProperty =
            BindableProperty.Create(nameof(SelectedChipBackground), typeof(Brush), typeof(SfChipGroup), null);

        public static readonly BindableProperty ShowIconProperty =
            BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(SfChipGroup), false);

        public SfChipGroup()
        {
            BuildChips();
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public Layout ChipLayout { get => (Layout)GetValue(ChipLayoutProperty); set => SetValue(ChipLayoutProperty, value); }
        public Thickness ChipPadding { get => (Thickness)GetValue(ChipPaddingProperty); set => SetValue(ChipPaddingProperty, value); }
        public Color ChipTextColor { get => (Color)GetValue(ChipTextColorProperty); set => SetValue(ChipTextColorProperty, value); }
        public SfChipsType ChipType { get => (SfChipsType)GetValue(ChipTypeProperty); set => SetValue(ChipTypeProperty, value); }
        public Brush SelectedChipBackground { get => (Brush)GetValue(SelectedChipBackgroundProperty); set => SetValue(SelectedChipBackgroundProperty, value); }
        public bool ShowIcon { get => (bool)GetValue(ShowIconProperty); set => SetValue(ShowIconProperty, value); }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotify)
                oldNotify.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newNotify)
                newNotify.CollectionChanged += OnCollectionChanged;
            BuildChips();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildChips();

        void BuildChips()
        {
            var layout = ChipLayout ?? new FlexLayout { Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap };
            layout.Children.Clear();
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                    layout.Children.Add(CreateChip(item));
            }
            Content = layout;
        }

        View CreateChip(object item)
        {
            var tap = new Command(() => OnChipTapped(item));
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            if (template != null)
            {
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = tap });
                return view;
            }
            var chip = new Button { Text = DisplayText(item), Command = tap };
            chip.SetBinding(Button.PaddingProperty, new Binding(nameof(ChipPadding), source: this));
            chip.SetBinding(Button.TextColorProperty, new Binding(nameof(ChipTextColor), source: this));
            return chip;
        }

        string DisplayText(object item)
        {
            if (item == null || string.IsNullOrEmpty(DisplayMemberPath))
                return item?.ToString();
            return item.GetType().GetProperty(DisplayMemberPath)?.GetValue(item)?.ToString();
        }

        void OnChipTapped(object item)
        {
            SelectedItem = item;
            if (Command != null && Command.CanExecute(item))
                Command.Execute(item);
        }
    }
}
