// Stands in for DLToolkit.Forms.Controls.FlowListView (not served by NuGet): a ListView laying its items out in columns.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// Only None and First are offered here, while the DLToolkit enum also has Last and
    /// proportional choices.
    /// </summary>
    public enum FlowColumnExpand
    {
        None,
        First
    }

    /// <summary>
    /// Rows of FlowColumnCount items, each built from FlowColumnTemplate; a tapped item runs FlowItemTappedCommand.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null, propertyChanged: OnFlowChanged);
        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView));
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: OnFlowChanged);
        public static readonly BindableProperty FlowColumnExpandProperty = BindableProperty.Create(nameof(FlowColumnExpand), typeof(FlowColumnExpand), typeof(FlowListView), FlowColumnExpand.None);
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView));

        /// <summary>
        /// Called by the app at start so the assembly is kept; nothing to set up here.
        /// </summary>
        public static void Init()
        {
        }

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public ICommand FlowItemTappedCommand { get => (ICommand)GetValue(FlowItemTappedCommandProperty); set => SetValue(FlowItemTappedCommandProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
        public FlowColumnExpand FlowColumnExpand { get => (FlowColumnExpand)GetValue(FlowColumnExpandProperty); set => SetValue(FlowColumnExpandProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }

        /// <summary>
        /// Runs FlowItemTappedCommand with the tapped item.
        /// </summary>
        public void FlowPerformTap(object item)
        {
            if (FlowItemTappedCommand?.CanExecute(item) == true)
                FlowItemTappedCommand.Execute(item);
        }

        static void OnFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= list.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += list.OnItemsChanged;
            list.Regroup();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Regroup();

        void Regroup()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = System.Math.Max(1, FlowColumnCount);
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(row => items.Skip(row * columns).Take(columns).ToList()).ToList();
        }

        class FlowRowCell : ViewCell
        {
            readonly FlowListView _list;

            public FlowRowCell(FlowListView list)
            {
                _list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var items = BindingContext as List<object>;
                if (items == null)
                    return;
                var columns = System.Math.Max(1, _list.FlowColumnCount);
                var expand = _list.FlowColumnExpand == FlowColumnExpand.First ? columns - items.Count : 0;
                var grid = new Grid();
                for (int i = 0; i < columns; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    var content = _list.FlowColumnTemplate?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) => _list.FlowPerformTap(item);
                    view.GestureRecognizers.Add(tap);
                    grid.Children.Add(view, i == 0 ? 0 : expand + i, 0);
                    Grid.SetColumnSpan(view, i == 0 ? expand + 1 : 1);
                }
                View = grid;
            }
        }
    }
}
