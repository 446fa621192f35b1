// Stands in for a phone's display and touch: the page on top as text, and the parts of it that a command can reach.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using dalveTro.Shared.Controls;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace Host
{
    /// <summary>
    /// One look at the page on top: the lines to print, and what can be tapped, typed into, picked,
    /// selected, loaded (web views) or played (video players).
    /// </summary>
    public class TextScreen
    {
        /// <summary>What a web view last loaded: for which Source, the final address, title and text.</summary>
        public static readonly ConditionalWeakTable<WebView, Tuple<WebViewSource, string, string, string>> Loaded = new ConditionalWeakTable<WebView, Tuple<WebViewSource, string, string, string>>();

        public readonly List<string> Lines = new List<string>();
        public readonly List<(string Text, Func<bool> Tap)> Taps = new List<(string, Func<bool>)>();
        public readonly List<(string[] Keys, View View)> Inputs = new List<(string[], View)>();
        public readonly List<(string Text, Action Select)> Rows = new List<(string, Action)>();
        public readonly List<WebView> Webs = new List<WebView>();
        public readonly List<VideoPlayer> Players = new List<VideoPlayer>();

        readonly Dictionary<Element, string> _names = new Dictionary<Element, string>();
        string _label;

        public TextScreen(Page top)
        {
            if (top == null)
                Lines.Add("== (no page)");
            else
                Show(top, "", "");
        }

        void Show(Page page, string indent, string part)
        {
            while (page is NavigationPage navigation)
                page = navigation.CurrentPage;
            foreach (var field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (field.GetValue(page) is Element element)
                    _names[element] = field.Name;
            var bar = page.Parent is NavigationPage && !NavigationPage.GetHasNavigationBar(page) ? " (no navigation bar)" : "";
            Lines.Add($"{indent}{part}== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : $" \"{page.Title}\"")}{bar}");
            indent += "  ";
            // Disabled toolbar items are left out of both the printed lines and the taps, whereas
            // a device still shows them, greyed out.
            var toolbar = page.ToolbarItems.Where(t => t.IsEnabled).ToList();
            if (toolbar.Count > 0)
                Lines.Add($"{indent}toolbar: {string.Join(" ", toolbar.Select(t => $"[{t.Text}]"))}");
            foreach (var item in toolbar)
                Taps.Add((item.Text, () => { ((IMenuItemController)item).Activate(); return true; }));
            // Master and detail are printed and reachable at the same time, whatever IsPresented
            // says. On a phone, the master shows only while it is presented.
            if (page is MasterDetailPage main)
            {
                Show(main.Master, indent, "master: ");
                Show(main.Detail, indent, "detail: ");
            }
            else
                Walk(page, indent);
        }

        void Walk(Element element, string indent)
        {
            // A hidden web view still loads, as a platform's does.
            if (element is VisualElement visual && !visual.IsVisible && !(element is WebView))
                return;
            var view = element as View;
            var tap = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            // The tappable view stands for its whole subtree: its text is its visible labels and
            // buttons joined, and its children are neither printed nor reachable. A device still
            // draws those children and lets an inner button take its own tap.
            if (tap != null)
            {
                var text = Text(view);
                Lines.Add($"{indent}[{text}] (tappable)");
                Taps.Add((text, () => { tap.SendTapped(view); return true; }));
                return;
            }
            switch (element)
            {
                case Label label:
                    _label = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrEmpty(_label))
                        Lines.Add(indent + _label);
                    return;
                case Button button:
                    Lines.Add($"{indent}[{button.Text}]{(button.IsEnabled ? "" : " (disabled)")}");
                    Taps.Add((button.Text, () => { if (button.IsEnabled) button.SendClicked(); return button.IsEnabled; }));
                    return;
                case Entry entry:
                    Input(entry, entry.Placeholder, $"\"{entry.Text}\"", indent);
                    return;
                case DatePicker date:
                    Input(date, null, date.Date.ToString(date.Format ?? "d"), indent);
                    return;
                case Picker picker:
                    // Only the first 12 items are printed, with a count after them, though `pick`
                    // can still choose any item by name. A device shows the whole list once the
                    // picker opens.
                    var items = picker.Items.Take(12).Select((t, i) => i == picker.SelectedIndex ? $"*{t}*" : t).ToList();
                    var more = picker.Items.Count > 12 ? $" … ({picker.Items.Count} items)" : "";
                    var chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "none";
                    Input(picker, picker.Title, $"{chosen}  <{string.Join(" | ", items)}{more}>", indent);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        Lines.Add(indent + "(loading…)");
                    return;
                case WebView web:
                    Webs.Add(web);
                    var address = (web.Source as UrlWebViewSource)?.Url ?? (web.Source as HtmlWebViewSource)?.Html ?? "(none)";
                    Lines.Add($"{indent}web view{(web.IsVisible ? "" : " (hidden)")}: {address}");
                    if (Loaded.TryGetValue(web, out var page) && page.Item1 == web.Source)
                        Lines.Add($"{indent}  page {page.Item2} \"{page.Item3}\": {page.Item4}");
                    else
                        Lines.Add($"{indent}  (not loaded: `web` loads it)");
                    return;
                case VideoPlayer player:
                    Players.Add(player);
                    var model = player.viewModel;
                    Lines.Add($"{indent}video: {model?.SourceUrl ?? "(none)"}{(model?.Movie?.Titulo == null ? "" : $" \"{model.Movie.Titulo}\"")}, played {model?.tempoVideo ?? 0} s");
                    return;
                case FlowListView flow:
                    List(flow.FlowItemsSource, item => Text(flow.FlowColumnTemplate?.CreateContent(), item), item => flow.FlowPerformTap(item), indent);
                    return;
                case ListView list:
                    // A row is selected by setting SelectedItem. That raises ItemSelected but not
                    // ItemTapped, and raises nothing when the item is already selected. A tap on a
                    // device raises ItemTapped every time.
                    List(list.ItemsSource, item => Text((list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate)?.CreateContent(), item),
                        item => list.SelectedItem = item, indent);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, indent);
        }

        void Input(View view, string placeholder, string value, string indent)
        {
            _names.TryGetValue(view, out var name);
            var keys = new[] { name, placeholder, _label }.Where(k => !string.IsNullOrEmpty(k)).Distinct().ToArray();
            var kind = view is Entry ? "entry" : view is Picker ? "picker" : "date";
            Lines.Add($"{indent}{kind} {(keys.Length > 0 ? keys[0] : "#" + (Inputs.Count + 1))}: {value}");
            Inputs.Add((keys.Length > 0 ? keys : new[] { "#" + (Inputs.Count + 1) }, view));
        }

        void List(IEnumerable items, Func<object, string> text, Action<object> select, string indent)
        {
            var rows = items?.Cast<object>().ToList() ?? new List<object>();
            Lines.Add($"{indent}list ({rows.Count} rows)");
            foreach (var item in rows)
            {
                var row = text(item);
                Lines.Add($"{indent}  - {row}");
                Rows.Add((row, () => select(item)));
            }
        }

        /// <summary>A row's text: the labels of its cell or view, else the item's Titulo, Nome or ToString.</summary>
        static string Text(object content, object item)
        {
            string text = null;
            try
            {
                var cell = content as Cell;
                var view = content as View ?? (cell as ViewCell)?.View;
                if (cell != null)
                    cell.BindingContext = item;
                else if (view != null)
                    view.BindingContext = item;
                text = cell is TextCell textCell ? textCell.Text : view != null ? Text(view) : null;
            }
            catch (Exception)
            {
                // A template that cannot be built here: the item's own text is shown.
            }
            if (string.IsNullOrWhiteSpace(text))
                text = (item?.GetType().GetProperty("Titulo") ?? item?.GetType().GetProperty("Nome"))?.GetValue(item)?.ToString() ?? item?.ToString();
            return text;
        }

        /// <summary>The texts of the labels and buttons in an element, in order.</summary>
        static string Text(Element element)
        {
            var texts = new List<string>();
            void Add(Element e)
            {
                if (e is VisualElement v && !v.IsVisible)
                    return;
                if (e is Label label)
                    texts.Add(label.FormattedText?.ToString() ?? label.Text);
                else if (e is Button button)
                    texts.Add(button.Text);
                foreach (var child in ((IElementController)e).LogicalChildren)
                    Add(child);
            }
            Add(element);
            return string.Join(" ", texts.Where(t => !string.IsNullOrWhiteSpace(t)));
        }

        /// <summary>The index of the one whose text is the name (any case), else of the first whose text holds it; -1 if none.</summary>
        public static int Find(IEnumerable<IEnumerable<string>> texts, string name)
        {
            var list = texts.Select(t => t.Where(x => x != null).Select(x => x.Trim()).ToList()).ToList();
            var index = list.FindIndex(t => t.Any(x => string.Equals(x, name, StringComparison.OrdinalIgnoreCase)));
            return index >= 0 ? index : list.FindIndex(t => t.Any(x => x.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0));
        }
    }
}
