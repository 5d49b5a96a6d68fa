// Stands in for Syncfusion.Maui.Inputs.DropDownControls.DropDownListBase, the list part shared by
// SfComboBox and SfAutocomplete. It is a MAUI Picker (through SfDropdownEntry) whose entries are the
// items' texts (the member named by DisplayMemberPath); ItemsSource and SelectedItem are its own, so a
// new or changed list keeps the selected item. Picking an entry (the Picker's SelectedIndex) selects
// its item; a change of SelectedItem sets Text to the item's text and raises SelectionChanged.
using System.Collections;
using System.Collections.Specialized;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Inputs.DropDownControls
{
    public class DropDownListBase : SfDropdownEntry
    {
        public static readonly new BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DropDownListBase), null,
                propertyChanged: (b, o, n) => ((DropDownListBase)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly new BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DropDownListBase), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((DropDownListBase)b).OnSelectedItemChanged(o, n));

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(DropDownListBase), null,
                propertyChanged: (b, o, n) => ((DropDownListBase)b).ShowItems());

        /// <summary>
        /// DropDownBackground, MaxDropDownHeight and the DropDownItem properties are only stored in
        /// this stub. The list is the platform Picker's own, drawn in its native style, unlike
        /// Syncfusion's drop-down, which sizes and colors its items with these values.
        /// </summary>
        public static readonly BindableProperty DropDownBackgroundProperty =
            BindableProperty.Create(nameof(DropDownBackground), typeof(Brush), typeof(DropDownListBase), null);

        public static readonly BindableProperty MaxDropDownHeightProperty =
            BindableProperty.Create(nameof(MaxDropDownHeight), typeof(double), typeof(DropDownListBase), 400d);

        public static readonly BindableProperty DropDownItemHeightProperty =
            BindableProperty.Create(nameof(DropDownItemHeight), typeof(double), typeof(DropDownListBase), 40d);

        public static readonly BindableProperty DropDownItemFontSizeProperty =
            BindableProperty.Create(nameof(DropDownItemFontSize), typeof(double), typeof(DropDownListBase), 14d);

        public static readonly BindableProperty DropDownItemFontFamilyProperty =
            BindableProperty.Create(nameof(DropDownItemFontFamily), typeof(string), typeof(DropDownListBase), null);

        public static readonly BindableProperty DropDownItemTextColorProperty =
            BindableProperty.Create(nameof(DropDownItemTextColor), typeof(Color), typeof(DropDownListBase), null);

        /// <summary>
        /// IsClearButtonVisible is stored, but nothing reads it, so this stub never shows a clear
        /// button, unlike Syncfusion's control, which can show one when this is true.
        /// </summary>
        public static readonly BindableProperty IsClearButtonVisibleProperty =
            BindableProperty.Create(nameof(IsClearButtonVisible), typeof(bool), typeof(DropDownListBase), true);

        readonly List<object> list = new List<object>();
        bool showing;

        public DropDownListBase()
        {
            SelectedIndexChanged += (s, e) =>
            {
                if (!showing && SelectedIndex >= 0 && SelectedIndex < list.Count)
                    SelectedItem = list[SelectedIndex];
            };
        }

        public new IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public new object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public Brush DropDownBackground { get => (Brush)GetValue(DropDownBackgroundProperty); set => SetValue(DropDownBackgroundProperty, value); }
        public double MaxDropDownHeight { get => (double)GetValue(MaxDropDownHeightProperty); set => SetValue(MaxDropDownHeightProperty, value); }
        public double DropDownItemHeight { get => (double)GetValue(DropDownItemHeightProperty); set => SetValue(DropDownItemHeightProperty, value); }
        public double DropDownItemFontSize { get => (double)GetValue(DropDownItemFontSizeProperty); set => SetValue(DropDownItemFontSizeProperty, value); }
        public string DropDownItemFontFamily { get => (string)GetValue(DropDownItemFontFamilyProperty); set => SetValue(DropDownItemFontFamilyProperty, value); }
        public Color DropDownItemTextColor { get => (Color)GetValue(DropDownItemTextColorProperty); set => SetValue(DropDownItemTextColorProperty, value); }
        public bool IsClearButtonVisible { get => (bool)GetValue(IsClearButtonVisibleProperty); set => SetValue(IsClearButtonVisibleProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotify)
                oldNotify.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newNotify)
                newNotify.CollectionChanged += OnCollectionChanged;
            ShowItems();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowItems();

        void ShowItems()
        {
            showing = true;
            list.Clear();
            Items.Clear();
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    list.Add(item);
                    Items.Add(TextOf(item));
                }
            }
            SelectedIndex = list.IndexOf(SelectedItem);
            showing = false;
        }

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            showing = true;
            SelectedIndex = list.IndexOf(newItem);
            showing = false;
            if (newItem != null)
                Text = TextOf(newItem);
            var removed = oldItem == null ? new List<object>() : new List<object> { oldItem };
            var added = newItem == null ? new List<object>() : new List<object> { newItem };
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(added, removed));
        }

        string TextOf(object item)
        {
            object value = item;
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                foreach (var name in DisplayMemberPath.Split('.'))
                    value = value?.GetType().GetProperty(name)?.GetValue(value);
            }
            return value?.ToString() ?? string.Empty;
        }
    }
}

namespace Syncfusion.Maui.Inputs
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }
}
