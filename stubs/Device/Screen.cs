// Stand-in of the phone's display: what is on screen, as text. The page on top (MainPage → Detail →
// NavigationPage.CurrentPage, modal and popup pages above), its visible elements in order with their
// names (x:Name), and the dialogs, toasts, loading text and notifications over it. Runs on the main
// thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using Android.App;
using Android.StandIn;
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TextPhone
{
    /// <summary>One line of the screen: an element, the name a person types for it, and its rows if a list.</summary>
    class Item
    {
        public Element Element;
        public string Name;
        public string Line;
        public List<string> Rows = new List<string>();
    }

    static class Screen
    {
        /// <summary>The screen as lines (and drops the toasts it shows).</summary>
        public static List<string> Lines()
        {
            var lines = new List<string>();
            var top = Phone.Top;
            if (Phone.External != null)
            {
                lines.Add("another app: " + Phone.External + "   (back returns to the app)");
            }
            else if (top == null)
            {
                lines.Add("home screen (the app is not on screen)");
            }
            else if (top is FormsAppCompatActivity && Xamarin.Forms.Application.Current?.MainPage != null)
            {
                foreach (var layer in Layers())
                {
                    foreach (var item in layer)
                    {
                        lines.Add(item.Line);
                        lines.AddRange(item.Rows.Select((row, i) => "    [" + i + "] " + row));
                    }
                }
            }
            else
            {
                lines.Add("activity " + top.GetType().Name + " (layout " + ResourceName(top, "Layout", top.ContentView) + ")");
                lines.AddRange(top.Views.Select(v => "  " + ResourceName(top, "Id", v.Id) + ": " + v));
            }
            foreach (var dialog in Phone.Dialogs)
            {
                if (dialog is AlertDialog alert)
                {
                    lines.Add("alert \"" + alert.Title + "\": " + alert.Message + "  [" + alert.NegativeButton + "]");
                }
                else if (dialog is AlertArguments arguments)
                {
                    lines.Add("alert \"" + arguments.Title + "\": " + arguments.Message + "  " + string.Concat(new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).Select(b => "[" + b + "]")));
                }
                else if (dialog is ActionSheetArguments sheet)
                {
                    lines.Add("action sheet \"" + sheet.Title + "\": " + string.Concat(sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).Select(b => "[" + b + "]")));
                }
            }
            if (UserDialogs.Instance.LoadingText != null)
            {
                lines.Add("loading: " + UserDialogs.Instance.LoadingText);
            }
            // Each toast appears in one printed screen only and is then cleared, whatever its
            // duration. On Android a toast stays up for its short or long duration.
            lock (UserDialogs.Instance.Toasts)
            {
                lines.AddRange(UserDialogs.Instance.Toasts.Select(t => "toast: " + t));
                UserDialogs.Instance.Toasts.Clear();
            }
            lines.AddRange(Phone.Notifications.Select(n => "notification: " + n.Value.Title + ": " + n.Value.Text));
            return lines;
        }

        /// <summary>The Forms pages on screen, bottom first: the main page, or the last full modal page, and the popups over it.</summary>
        public static List<List<Item>> Layers()
        {
            var main = Xamarin.Forms.Application.Current.MainPage;
            var pages = new List<Page> { main };
            pages.AddRange(main.Navigation.ModalStack);
            var layers = new List<List<Item>>();
            var names = new Dictionary<Element, string>();
            for (int i = Math.Max(0, pages.FindLastIndex(p => !(p is PopupPage))); i < pages.Count; i++)
            {
                var layer = new List<Item>();
                Page page = pages[i];
                FlyoutPage flyout = null;
                while (true)
                {
                    if (page is FlyoutPage f)
                    {
                        flyout = f;
                        page = f.Detail;
                    }
                    else if (page is NavigationPage navigation)
                    {
                        page = navigation.CurrentPage;
                    }
                    else if (page is MultiPage<Page> multi)
                    {
                        page = multi.CurrentPage;
                    }
                    else
                    {
                        break;
                    }
                }
                Walk(page, names, layer);
                if (flyout != null && flyout.IsPresented)
                {
                    layer.Add(new Item { Element = flyout, Line = "side menu (open):" });
                    Walk(flyout.Flyout, names, layer);
                }
                else if (flyout != null)
                {
                    var menu = Walk(flyout.Flyout, names, new List<Item>()).FirstOrDefault(m => m.Element is ListView);
                    layer.Add(new Item { Element = flyout, Line = "menu: " + string.Join(" | ", menu?.Rows.Select(r => r.Trim()) ?? new string[0]) });
                }
                layers.Add(layer);
            }
            return layers;
        }

        static List<Item> Walk(Element element, Dictionary<Element, string> names, List<Item> items)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return items;
            }
            AddNames(element, names);
            var item = new Item { Element = element, Name = element.StyleId ?? (names.TryGetValue(element, out string name) ? name : null) };
            item.Line = Describe(item);
            if (item.Line != null)
            {
                items.Add(item);
            }
            if (element is ListView list)
            {
                item.Rows.AddRange(Rows(list).Select(r => string.Join(" | ", r)));
                return items;
            }
            if (element is VELTEZA.CustomBar chart && chart._BarValue != null)
            {
                item.Rows.AddRange(chart._BarValue.Select(b => b.Legend + " | " + b.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, names, items);
            }
            return items;
        }

        /// <summary>Names from the fields of the page and of the app's own views, for elements without x:Name.</summary>
        static void AddNames(Element element, Dictionary<Element, string> names)
        {
            for (var type = element.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && !field.Name.StartsWith("<") && field.GetValue(element) is Element value && !names.ContainsKey(value))
                    {
                        names[value] = field.Name;
                    }
                }
            }
        }

        static string Describe(Item item)
        {
            string name = item.Name == null ? "" : " " + item.Name;
            switch (item.Element)
            {
                case Page page:
                    return "page " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"");
                case Label label:
                    return "label" + name + ": " + Text(label) + Flags(label);
                case Entry entry:
                    return "entry" + name + " [" + entry.Placeholder + "]: " + entry.Text + Flags(entry);
                case Editor editor:
                    return "editor" + name + " [" + editor.Placeholder + "]: " + editor.Text + Flags(editor);
                case Button button:
                    return "button" + name + ": " + button.Text + Flags(button);
                case ImageButton imageButton:
                    return "button" + name + Flags(imageButton);
                case Picker picker:
                    return "picker" + name + " [" + picker.Title + "]: " + string.Join(" | ", picker.Items)
                        + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? "   (selected: " + picker.Items[picker.SelectedIndex] + ")" : "") + Flags(picker);
                case DatePicker date:
                    // The date is always printed as yyyy-MM-dd and the time below as 24-hour
                    // hh:mm. The picker's Format property, which a device uses to show them, is
                    // ignored.
                    return "date" + name + ": " + date.Date.ToString("yyyy-MM-dd") + Flags(date);
                case TimePicker time:
                    return "time" + name + ": " + time.Time.ToString(@"hh\:mm") + Flags(time);
                case ListView list:
                    return "list" + name + ":";
                case VELTEZA.CustomBar chart:
                    return "chart" + name + ":";
                case WebView web:
                    return "web" + name + ": " + ((web.Source as UrlWebViewSource)?.Url ?? "(page)");
                case CarouselViewControl carousel:
                    return "carousel" + name + ": item " + (carousel.Position + 1) + " of " + (carousel.ItemsSource?.Cast<object>().Count() ?? 0);
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && (item.Name != null || view is Image):
                    return (view is Image image ? "image" + name + " (" + (image.Source as FileImageSource)?.File + ")" : "area" + name) + Flags(view);
                case Image picture when item.Name != null && picture.Source != null:
                    return "image" + name + " (" + ((picture.Source as FileImageSource)?.File ?? "picture") + ")";
            }
            return null;
        }

        static string Text(Label label)
        {
            return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
        }

        static string Flags(View view)
        {
            return (view.IsEnabled ? "" : "  (disabled)") + (FindTap(view) != null ? "  (tap)" : "");
        }

        /// <summary>The tap recognizer of the view or of the nearest parent that has one.</summary>
        public static Tuple<TapGestureRecognizer, View> FindTap(Element element)
        {
            for (; element != null && !(element is Page); element = element.Parent)
            {
                var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    return Tuple.Create(tap, (View)element);
                }
            }
            return null;
        }

        /// <summary>Each row's texts: the cells the list's template makes for its items, bound to them.</summary>
        public static List<List<string>> Rows(ListView list)
        {
            var rows = new List<List<string>>();
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < cells.Count; i++)
            {
                var texts = new List<string>();
                var cell = cells[i];
                if (cell is TextCell textCell)
                {
                    texts.Add(textCell.Text);
                    texts.Add(textCell.Detail);
                }
                else if (cell is ViewCell viewCell)
                {
                    texts.AddRange(Walk(viewCell.View, new Dictionary<Element, string>(), new List<Item>()).Where(r => r.Element is Label).Select(r => Text((Label)r.Element)));
                }
                rows.Add(texts.Where(t => !string.IsNullOrEmpty(t)).ToList());
            }
            return rows;
        }

        static string ResourceName(Activity activity, string kind, int id)
        {
            var type = activity.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
            return type?.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name ?? id.ToString();
        }
    }
}
