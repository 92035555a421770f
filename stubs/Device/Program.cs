// Stand-in of the phone: it keeps the app's data in a folder (HOME), starts the head's MainLauncher
// activity on its main thread, prints the screen as text whenever the app is idle, and takes a
// person's input, one command a line, from standard input. End of input ends the device.
//   dotnet run --project stubs/Device [-- --data DIR]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.StandIn;
using Firebase.Iid;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TextPhone
{
    static class Program
    {
        const string Help = "commands: tap NAME|TEXT, type NAME TEXT, pick NAME ITEM, row NAME INDEX|TEXT, menu TITLE, back, answer BUTTON, link URL, photo FILE, gps LAT LNG|nofix, network on|off, push TITLE BODY, open-notification, wait MS, quit";
        static MainLoop loop;
        static Assembly head;

        static int Main(string[] args)
        {
            string data = "device-data";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }
            data = Path.GetFullPath(data);
            // HOME is the app's data folder; its Documents folder is the app's files folder (SpecialFolder.Personal).
            Directory.CreateDirectory(Path.Combine(data, "Documents"));
            Environment.SetEnvironmentVariable("HOME", data);
            Console.Error.WriteLine("device: data folder " + data);

            HttpWatch.Start();
            loop = new MainLoop();
            Phone.Main = loop;
            Phone.MainThread = loop.Thread;
            // Killing the app's process ends this whole device program once it has printed a line.
            // On a real phone only the app's process dies, and the phone keeps running with the
            // home screen and other apps.
            Phone.Kill = () =>
            {
                Console.WriteLine("(the app's process was killed)");
                Console.Out.Flush();
                Environment.Exit(0);
            };
            head = Assembly.Load("VELTEZADroid");
            Phone.MainLauncher = head.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Android.App.Application.Context.StartActivity(Phone.MainLauncher);
            Phone.Post(IssueToken);
            Settle();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (line == "quit")
                {
                    break;
                }
                string message = Execute(line);
                if (message != null)
                {
                    Console.WriteLine("! " + message);
                }
                Settle();
            }
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>Waits until the app is idle and prints the screen; a splash (NoHistory activity) is waited out, up to 10 s.</summary>
        static void Settle()
        {
            WaitIdle();
            Print();
            var until = DateTime.UtcNow.AddSeconds(10);
            while (loop.Invoke(() => Phone.Top != null && Phone.External == null && Phone.IsNoHistory(Phone.Top)) && DateTime.UtcNow < until)
            {
                var splash = loop.Invoke(() => Phone.Top);
                while (loop.Invoke(() => Phone.Top) == splash && DateTime.UtcNow < until)
                {
                    Thread.Sleep(50);
                }
                WaitIdle();
                Print();
            }
        }

        /// <summary>Idle: the main thread has nothing to do and no HTTP request is in flight, for 150 ms (60 s at most).</summary>
        static void WaitIdle()
        {
            var until = DateTime.UtcNow.AddSeconds(60);
            for (int quiet = 0; quiet < 3 && DateTime.UtcNow < until;)
            {
                Thread.Sleep(50);
                quiet = loop.Busy || HttpWatch.Busy ? 0 : quiet + 1;
            }
        }

        static void Print()
        {
            var lines = loop.Invoke(Screen.Lines);
            Console.WriteLine("----------------------------------------");
            foreach (var line in lines)
            {
                Console.WriteLine(line);
            }
            Console.Out.Flush();
        }

        static string Execute(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            int space2 = rest.IndexOf(' ');
            string name = space2 < 0 ? rest : rest.Substring(0, space2);
            string text = space2 < 0 ? "" : rest.Substring(space2 + 1);
            switch (command)
            {
                case "tap":
                    return loop.Invoke(() => Tap(rest));
                case "type":
                    return loop.Invoke(() => Type(name, text));
                case "pick":
                    return loop.Invoke(() => Pick(name, text));
                case "row":
                    return loop.Invoke(() => Row(name, text));
                case "menu":
                    return loop.Invoke(() => Menu(rest));
                case "back":
                    loop.Invoke(Back);
                    return null;
                case "answer":
                    return loop.Invoke(() => Answer(rest));
                case "link":
                    return loop.Invoke(() => Link(rest));
                case "photo":
                    CrossMedia.Current.NextPhoto = Path.GetFullPath(rest);
                    return File.Exists(rest) ? null : "no such file: " + rest;
                case "gps":
                    if (rest == "nofix")
                    {
                        CrossGeolocator.Current.NoFix = true;
                        return null;
                    }
                    if (!double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
                    {
                        return "gps LAT LNG, e.g. gps 28.61 77.20";
                    }
                    CrossGeolocator.Current.NoFix = false;
                    CrossGeolocator.Current.DevicePosition = new Position(latitude, longitude);
                    return null;
                case "network":
                    if (rest != "on" && rest != "off")
                    {
                        return "network on|off";
                    }
                    CrossConnectivity.Current.NetworkOn = rest == "on";
                    return null;
                case "push":
                    return loop.Invoke(() => Push(rest));
                case "open-notification":
                    return loop.Invoke(OpenNotification);
                case "wait":
                    if (!int.TryParse(rest, out int ms))
                    {
                        return "wait MS";
                    }
                    Thread.Sleep(ms);
                    return null;
            }
            return "unknown command; " + Help;
        }

        /// <summary>The element on screen named NAME (x:Name), else the first whose text is NAME; top layer first.</summary>
        static Item Find(string nameOrText)
        {
            if (!(Phone.Top is Xamarin.Forms.Platform.Android.FormsAppCompatActivity) || Phone.External != null || Xamarin.Forms.Application.Current?.MainPage == null)
            {
                return null;
            }
            var items = Screen.Layers().AsEnumerable().Reverse().SelectMany(l => l).ToList();
            return items.FirstOrDefault(i => i.Name == nameOrText)
                ?? items.FirstOrDefault(i => string.Equals(TextOf(i.Element)?.Trim(), nameOrText, StringComparison.OrdinalIgnoreCase));
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                case Button button:
                    return button.Text;
                case Entry entry:
                    return entry.Placeholder;
                case Image image:
                    return (image.Source as FileImageSource)?.File;
            }
            return null;
        }

        static string Tap(string target)
        {
            var item = Find(target);
            if (item == null)
            {
                return "nothing on screen is named or reads \"" + target + "\"";
            }
            if (item.Element is VisualElement visual && !visual.IsEnabled)
            {
                return target + " is disabled";
            }
            if (item.Element is Button button)
            {
                button.SendClicked();
                return null;
            }
            if (item.Element is ImageButton imageButton)
            {
                imageButton.SendClicked();
                return null;
            }
            var tap = Screen.FindTap(item.Element);
            if (tap == null)
            {
                return target + " does nothing when tapped";
            }
            tap.Item1.SendTapped(tap.Item2);
            return null;
        }

        static string Type(string name, string text)
        {
            if (!(Find(name)?.Element is InputView input))
            {
                return "no entry named " + name;
            }
            var controller = (IElementController)input;
            // The whole text is set in one assignment, so TextChanged fires once with the final
            // text. A real keyboard changes the entry one character at a time. Focus is set before
            // and cleared after so that the entry's Focused and Unfocused handlers still run.
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            input.Text = text;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            return null;
        }

        static string Pick(string name, string value)
        {
            var element = Find(name)?.Element;
            if (element is Picker picker)
            {
                int index = picker.Items.ToList().FindIndex(i => string.Equals(i?.Trim(), value, StringComparison.OrdinalIgnoreCase));
                if (index < 0 && !(int.TryParse(value, out index) && index >= 0 && index < picker.Items.Count))
                {
                    return name + " has no item " + value;
                }
                picker.SelectedIndex = index;
                return null;
            }
            if (element is DatePicker datePicker && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                datePicker.Date = date;
                return null;
            }
            if (element is TimePicker timePicker && TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out TimeSpan time))
            {
                timePicker.Time = time;
                return null;
            }
            return "no picker named " + name + " (dates as yyyy-MM-dd, times as HH:mm)";
        }

        static string Row(string name, string row)
        {
            if (!(Find(name)?.Element is ListView list))
            {
                return "no list named " + name;
            }
            return TapRow(list, row);
        }

        /// <summary>A tap on a row: the list selects its item and raises ItemTapped, as its renderer would.</summary>
        static string TapRow(ListView list, string row)
        {
            var rows = Screen.Rows(list);
            int index = rows.FindIndex(texts => texts.Any(t => string.Equals(t.Trim(), row, StringComparison.OrdinalIgnoreCase)));
            if (index < 0 && !(int.TryParse(row, out index) && index >= 0 && index < rows.Count))
            {
                return "no row " + row;
            }
            list.NotifyRowTapped(index, null);
            return null;
        }

        /// <summary>The side menu: opens the drawer and taps the row titled TITLE of its list.</summary>
        static string Menu(string title)
        {
            if (!(Xamarin.Forms.Application.Current?.MainPage is FlyoutPage flyout) || !(Phone.Top is Xamarin.Forms.Platform.Android.FormsAppCompatActivity))
            {
                return "there is no side menu";
            }
            flyout.IsPresented = true;
            var list = FindList(flyout.Flyout);
            string missing = list == null ? "the side menu has no list" : TapRow(list, title);
            // Not a row of the menu's list (e.g. its Sync row): any item of the menu by name or text.
            return missing == null ? null : Tap(title) == null ? null : missing;
        }

        static ListView FindList(Element element)
        {
            return element as ListView ?? ((IElementController)element).LogicalChildren.Select(FindList).FirstOrDefault(l => l != null);
        }

        /// <summary>Back: closes another app's screen or a dialog, else the activity's back (Forms pages first).</summary>
        static bool Back()
        {
            if (Phone.CloseExternal())
            {
                return true;
            }
            var dialog = Phone.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                Phone.Dialogs.Remove(dialog);
                (dialog as AlertArguments)?.SetResult(false);
                (dialog as ActionSheetArguments)?.SetResult(((ActionSheetArguments)dialog).Cancel);
                return true;
            }
            Phone.Top?.OnBackPressed();
            return true;
        }

        static string Answer(string button)
        {
            var dialog = Phone.Dialogs.LastOrDefault();
            switch (dialog)
            {
                case AlertDialog alert:
                    return alert.Answer(button) ? null : "the alert's button is " + alert.NegativeButton;
                case AlertArguments arguments:
                    bool accept = string.Equals(button, arguments.Accept, StringComparison.OrdinalIgnoreCase);
                    if (!accept && !string.Equals(button, arguments.Cancel, StringComparison.OrdinalIgnoreCase))
                    {
                        return "the alert's buttons are " + string.Join(", ", new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null));
                    }
                    Phone.Dialogs.Remove(dialog);
                    arguments.SetResult(accept);
                    return null;
                case ActionSheetArguments sheet:
                    var choice = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
                    if (choice == null)
                    {
                        return "no such button";
                    }
                    Phone.Dialogs.Remove(dialog);
                    sheet.SetResult(choice);
                    return null;
            }
            return "no alert is open";
        }

        /// <summary>A tap on a link of the web page on screen: its web view opens the URL.</summary>
        static string Link(string url)
        {
            if (!(Phone.Top is Xamarin.Forms.Platform.Android.FormsAppCompatActivity) || Phone.External != null || Xamarin.Forms.Application.Current?.MainPage == null)
            {
                return "there is no web page on screen";
            }
            var web = Screen.Layers().Last().Select(i => i.Element).OfType<WebView>().LastOrDefault();
            if (web == null)
            {
                return "there is no web page on screen";
            }
            HeadlessWebView.Of(web).Open(url, WebNavigationEvent.NewPage);
            return null;
        }

        /// <summary>A push message arrives: the head's c2dm RECEIVE receiver gets it, as Firebase would deliver it.</summary>
        static string Push(string rest)
        {
            string title, body;
            if (rest.StartsWith("\"") && rest.IndexOf('"', 1) > 0)
            {
                title = rest.Substring(1, rest.IndexOf('"', 1) - 1);
                body = rest.Substring(rest.IndexOf('"', 1) + 1).Trim();
            }
            else
            {
                int space = rest.IndexOf(' ');
                title = space < 0 ? rest : rest.Substring(0, space);
                body = space < 0 ? "" : rest.Substring(space + 1);
            }
            var receiver = head.GetTypes().FirstOrDefault(t => typeof(BroadcastReceiver).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.android.c2dm.intent.RECEIVE")));
            if (receiver == null)
            {
                return "the app has no push receiver";
            }
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
            intent.PutExtra("gcm.notification.title", title);
            intent.PutExtra("gcm.notification.body", body);
            ((BroadcastReceiver)Activator.CreateInstance(receiver)).OnReceive(Android.App.Application.Context, intent);
            return null;
        }

        /// <summary>The app's first start on this phone: Firebase issues its token and tells the app's INSTANCE_ID_EVENT service.</summary>
        static void IssueToken()
        {
            if (!FirebaseInstanceId.Issue())
            {
                return;
            }
            var service = head.GetTypes().FirstOrDefault(t => typeof(FirebaseInstanceIdService).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.firebase.INSTANCE_ID_EVENT")));
            if (service != null)
            {
                ((FirebaseInstanceIdService)Activator.CreateInstance(service)).OnTokenRefresh();
            }
        }

        static string OpenNotification()
        {
            if (Phone.Notifications.Count == 0)
            {
                return "no notification";
            }
            var notification = Phone.Notifications.Last();
            if (notification.Value.AutoCancel)
            {
                Phone.Notifications.Remove(notification);
            }
            notification.Value.ContentIntent?.Send();
            return null;
        }
    }
}
