// Stands in for Syncfusion.Maui.ListView.SfListView (a list of rows made from a data template).
// A ContentView holding a ScrollView over a stack: the HeaderTemplate's view, one row per item of
// ItemsSource made from ItemTemplate (BindingContext = the item), and the FooterTemplate's view.
// Rows follow the collection's changes. Each row has a TapGestureRecognizer whose Command taps the
// row: ItemTapped is raised with the item, then the item is selected as SelectionMode says
// (SelectionChanging may cancel; SelectionChanged tells the change). There is no scrolling here, so
// while LoadMoreCommand can run, a last row "Load More" button runs it, as reaching the end would;
// while IsLazyLoading, the LoadMoreTemplate's view shows there instead.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Syncfusion.Maui.ListView
{
    public enum SelectionMode { None, Single, SingleDeselect, Multiple }

    public enum TouchGesture { Tap, DoubleTap, LongPress }

    public enum AutoFitMode { None, Height, DynamicHeight }

    public enum LoadMoreOption { None, Manual, Auto, AutoOnScroll }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).BuildRows());

        /// <summary>
        /// SelectedItemTemplate is only stored in this stub: a selected row keeps the view its
        /// ItemTemplate made, unlike Syncfusion's list, which shows a selected item with
        /// SelectedItemTemplate.
        /// </summary>
        public static readonly BindableProperty SelectedItemTemplateProperty =
            BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), null);

        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).SetHeaderFooter());

        public static readonly BindableProperty FooterTemplateProperty =
            BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).SetHeaderFooter());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        /// <summary>
        /// SelectionGesture is only stored in this stub: TapItem selects on every tap, unlike
        /// Syncfusion's list, which selects on the chosen gesture such as DoubleTap or LongPress.
        /// </summary>
        public static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(TouchGesture), typeof(SfListView), TouchGesture.Tap);

        /// <summary>
        /// SelectionBackground, AutoFitMode, ItemSize, ItemSpacing, HeaderSize, FooterSize, the
        /// sticky header and footer flags and the swipe properties are only stored in this stub;
        /// rows take their template's own size and look. Syncfusion's list sizes, styles, pins and
        /// swipes rows by these properties.
        /// </summary>
        public static readonly BindableProperty SelectionBackgroundProperty =
            BindableProperty.Create(nameof(SelectionBackground), typeof(Brush), typeof(SfListView), null);

        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48d);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(ItemsLayoutOrientation), typeof(SfListView), ItemsLayoutOrientation.Vertical,
                propertyChanged: (b, o, n) => ((SfListView)b).OnOrientationChanged());

        public static readonly BindableProperty ScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(ScrollBarVisibility), typeof(ScrollBarVisibility), typeof(SfListView), ScrollBarVisibility.Default);

        public static readonly BindableProperty VerticalScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(SfListView), ScrollBarVisibility.Default);

        public static readonly BindableProperty HasUnevenRowsProperty =
            BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty HeaderSizeProperty =
            BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 0d);

        public static readonly BindableProperty FooterSizeProperty =
            BindableProperty.Create(nameof(FooterSize), typeof(double), typeof(SfListView), 0d);

        public static readonly BindableProperty IsStickyHeaderProperty =
            BindableProperty.Create(nameof(IsStickyHeader), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsStickyFooterProperty =
            BindableProperty.Create(nameof(IsStickyFooter), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty SwipeOffsetProperty =
            BindableProperty.Create(nameof(SwipeOffset), typeof(double), typeof(SfListView), 0d);

        public static readonly BindableProperty LoadMoreOptionProperty =
            BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None,
                propertyChanged: (b, o, n) => ((SfListView)b).ShowLoadMore());

        public static readonly BindableProperty LoadMoreTemplateProperty =
            BindableProperty.Create(nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfListView), null);

        public static readonly BindableProperty IsLazyLoadingProperty =
            BindableProperty.Create(nameof(IsLazyLoading), typeof(bool), typeof(SfListView), false,
                propertyChanged: (b, o, n) => ((SfListView)b).ShowLoadMore());

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null,
                propertyChanged: (b, o, n) => ((SfListView)b).OnLoadMoreCommandChanged((ICommand)o, (ICommand)n));

        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);

        readonly StackLayout stack = new StackLayout { Spacing = 0 };
        readonly StackLayout rows = new StackLayout { Spacing = 0 };
        readonly Button loadMore;
        View header;
        View footer;
        View loadingMore;
        INotifyCollectionChanged observed;

        public SfListView()
        {
            loadMore = new Button { Text = "Load More", IsVisible = false, Command = new Command(RunLoadMore) };
            stack.Children.Add(rows);
            stack.Children.Add(loadMore);
            Content = new ScrollView { Content = stack };
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate SelectedItemTemplate { get => (DataTemplate)GetValue(SelectedItemTemplateProperty); set => SetValue(SelectedItemTemplateProperty, value); }
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        readonly List<object> selectedItems = new List<object>();
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public TouchGesture SelectionGesture { get => (TouchGesture)GetValue(SelectionGestureProperty); set => SetValue(SelectionGestureProperty, value); }
        public Brush SelectionBackground { get => (Brush)GetValue(SelectionBackgroundProperty); set => SetValue(SelectionBackgroundProperty, value); }
        public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public ItemsLayoutOrientation Orientation { get => (ItemsLayoutOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ScrollBarVisibility ScrollBarVisibility { get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); set => SetValue(ScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public double HeaderSize { get => (double)GetValue(HeaderSizeProperty); set => SetValue(HeaderSizeProperty, value); }
        public double FooterSize { get => (double)GetValue(FooterSizeProperty); set => SetValue(FooterSizeProperty, value); }
        public bool IsStickyHeader { get => (bool)GetValue(IsStickyHeaderProperty); set => SetValue(IsStickyHeaderProperty, value); }
        public bool IsStickyFooter { get => (bool)GetValue(IsStickyFooterProperty); set => SetValue(IsStickyFooterProperty, value); }
        public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
        public double SwipeOffset { get => (double)GetValue(SwipeOffsetProperty); set => SetValue(SwipeOffsetProperty, value); }
        public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
        public DataTemplate LoadMoreTemplate { get => (DataTemplate)GetValue(LoadMoreTemplateProperty); set => SetValue(LoadMoreTemplateProperty, value); }
        public bool IsLazyLoading { get => (bool)GetValue(IsLazyLoadingProperty); set => SetValue(IsLazyLoadingProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemSelectionChangingEventArgs> SelectionChanging;
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        void OnItemsSourceChanged(object oldItems, object newItems)
        {
            if (observed != null)
                observed.CollectionChanged -= OnCollectionChanged;
            observed = newItems as INotifyCollectionChanged;
            if (observed != null)
                observed.CollectionChanged += OnCollectionChanged;
            BuildRows();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null && e.NewStartingIndex >= 0)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                    rows.Children.Insert(e.NewStartingIndex + i, CreateRow(e.NewItems[i]));
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null && e.OldStartingIndex >= 0)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                    rows.Children.RemoveAt(e.OldStartingIndex);
            }
            else
            {
                BuildRows();
            }
            ShowLoadMore();
        }

        /// <summary>
        /// Every row is built at once, one per item, and all rows are rebuilt on each call, unlike
        /// Syncfusion's list, which reuses a few rows as it scrolls.
        /// </summary>
        void BuildRows()
        {
            rows.Children.Clear();
            if (ItemsSource is IEnumerable items)
            {
                foreach (var item in items)
                    rows.Children.Add(CreateRow(item));
            }
            ShowLoadMore();
        }

        View CreateRow(object item)
        {
            var view = CreateView(ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate)
                ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => TapItem(item)) });
            return view;
        }

        static View CreateView(DataTemplate template)
        {
            var content = template?.CreateContent();
            return content is ViewCell cell ? cell.View : content as View;
        }

        void SetHeaderFooter()
        {
            if (header != null)
                stack.Children.Remove(header);
            if (footer != null)
                stack.Children.Remove(footer);
            header = CreateView(HeaderTemplate);
            footer = CreateView(FooterTemplate);
            if (header != null)
                stack.Children.Insert(0, header);
            if (footer != null)
                stack.Children.Add(footer);
        }

        void OnOrientationChanged()
        {
            var orientation = Orientation == ItemsLayoutOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            rows.Orientation = orientation;
            ((ScrollView)Content).Orientation = Orientation == ItemsLayoutOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
        }

        /// <summary>Taps the row of <paramref name="item"/>, as a finger would (also for the phone host).</summary>
        public void TapItem(object item)
        {
            // ItemTapped is raised before any selection step, so it still fires when SelectionMode
            // is None or when SelectionChanging cancels.
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
            if (SelectionMode == SelectionMode.None)
                return;

            var added = new List<object>();
            var removed = new List<object>();
            if (selectedItems.Contains(item))
            {
                if (SelectionMode == SelectionMode.Single)
                    return;
                removed.Add(item);
            }
            else
            {
                added.Add(item);
                if (SelectionMode != SelectionMode.Multiple)
                    removed.AddRange(selectedItems);
            }

            var changing = new ItemSelectionChangingEventArgs(added, removed);
            SelectionChanging?.Invoke(this, changing);
            if (changing.Cancel)
                return;

            foreach (var old in removed)
                selectedItems.Remove(old);
            foreach (var @new in added)
                selectedItems.Add(@new);
            SelectedItem = added.Count > 0 ? item : selectedItems.LastOrDefault();
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(added, removed));
        }

        void OnLoadMoreCommandChanged(ICommand oldCommand, ICommand newCommand)
        {
            if (oldCommand != null)
                oldCommand.CanExecuteChanged -= OnLoadMoreCanExecuteChanged;
            if (newCommand != null)
                newCommand.CanExecuteChanged += OnLoadMoreCanExecuteChanged;
            ShowLoadMore();
        }

        void OnLoadMoreCanExecuteChanged(object sender, EventArgs e) => ShowLoadMore();

        void ShowLoadMore()
        {
            // The button shows for Manual, Auto and AutoOnScroll alike, and stays hidden while
            // LoadMoreCommand cannot run. Syncfusion's list, by contrast, loads on its own at the
            // end of the list for the Auto options.
            loadMore.IsVisible = !IsLazyLoading && LoadMoreOption != LoadMoreOption.None && LoadMoreCommand != null
                && LoadMoreCommand.CanExecute(LoadMoreCommandParameter);
            if (IsLazyLoading && loadingMore == null && (loadingMore = CreateView(LoadMoreTemplate)) != null)
                stack.Children.Insert(stack.Children.IndexOf(loadMore), loadingMore);
            else if (!IsLazyLoading && loadingMore != null)
            {
                stack.Children.Remove(loadingMore);
                loadingMore = null;
            }
        }

        void RunLoadMore()
        {
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(LoadMoreCommandParameter))
                LoadMoreCommand.Execute(LoadMoreCommandParameter);
            ShowLoadMore();
        }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object dataItem)
        {
            DataItem = dataItem;
        }

        public object DataItem { get; }
    }

    public class ItemSelectionChangingEventArgs : EventArgs
    {
        public ItemSelectionChangingEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
        public bool Cancel { get; set; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }

    /// <summary>The busy indicator a list's LoadMoreTemplate shows while more items load.</summary>
    public class ListViewLoadMoreIndicator : ActivityIndicator
    {
    }
}
