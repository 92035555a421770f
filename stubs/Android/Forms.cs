// Stand-in of Xamarin.Forms.Platform.Android: Forms.Init (which installs a headless Forms platform on
// the phone's main looper), FormsAppCompatActivity.LoadApplication, [ExportRenderer], the renderer base
// classes (compiled, never created: nothing is drawn), the web views' page loads and history
// (HeadlessWebView) and ResourceManager.GetDrawable.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object alertSubscriber = new object();

        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Installs the headless platform once: main-thread calls and timers go to the phone's main
        /// looper, DependencyService and ExportRenderer are read from the app's assemblies, and alerts
        /// and action sheets go to the device's screen.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;
            var app = activity.GetType().Assembly;
            Device.PlatformServices = new HeadlessPlatformServices(new[] { app }.Concat(app.GetReferencedAssemblies().Select(Assembly.Load)).ToArray());
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, arguments) => Phone.Post(() => Phone.Dialogs.Add(arguments)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(alertSubscriber, Page.ActionSheetSignalName, (page, arguments) => Phone.Post(() => Phone.Dialogs.Add(arguments)));
            Phone.Idle += HeadlessPlatformServices.ShowPages;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HashSet<Page> shownPages = new HashSet<Page>();
        static readonly HashSet<NavigationPage> navigationPages = new HashSet<NavigationPage>();
        readonly Assembly[] assemblies;

        public HeadlessPlatformServices(Assembly[] assemblies)
        {
            this.assemblies = assemblies;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != Phone.MainThread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            Phone.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new HeadlessTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return assemblies;
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        /// <summary>Android's sizes, in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new HeadlessStorage();
        }

        /// <summary>The browser: another app's screen on the device.</summary>
        public void OpenUriAction(Uri uri)
        {
            Forms.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }), null, Timeout.Infinite, Timeout.Infinite);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Phone.Post(() => (Forms.Context as Android.App.Activity)?.Finish());
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(0, 0));
        }

        /// <summary>
        /// What a renderer would do when the page on screen changes: every page shown gets
        /// IsPlatformEnabled (so its alerts reach the screen) and Appearing; pages no longer shown get
        /// Disappearing. Popup pages lie over the page below, other modal pages hide it.
        /// </summary>
        internal static void ShowPages()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return;
            }
            var layers = new List<Page> { main };
            layers.AddRange(main.Navigation.ModalStack);
            var shown = new List<Page>();
            for (int i = Math.Max(0, layers.FindLastIndex(p => !IsPopup(p))); i < layers.Count; i++)
            {
                AddShown(layers[i], shown);
            }
            foreach (var page in shownPages.Where(p => !shown.Contains(p)).ToList())
            {
                shownPages.Remove(page);
                page.SendDisappearing();
            }
            foreach (var page in shown)
            {
                if (page is NavigationPage navigation && navigationPages.Add(navigation))
                {
                    ((INavigationPageController)navigation).PopRequested += OnPopRequested;
                    ((INavigationPageController)navigation).PopToRootRequested += OnPopRequested;
                }
                page.IsPlatformEnabled = true;
                if (shownPages.Add(page))
                {
                    page.SendAppearing();
                }
                if (page is ContentPage)
                {
                    ShowWebViews(page);
                }
            }
        }

        /// <summary>Each web view on a page on screen gets its headless web view, once.</summary>
        static void ShowWebViews(Element element)
        {
            if (element is WebView web)
            {
                HeadlessWebView.Of(web);
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                ShowWebViews(child);
            }
        }

        /// <summary>As on the phone, a pop ends after its animation: the page leaves the stack on a later turn of the main loop.</summary>
        static void OnPopRequested(object sender, NavigationRequestedEventArgs e)
        {
            var done = new TaskCompletionSource<bool>();
            Phone.Post(() => done.SetResult(true));
            e.Task = done.Task;
        }

        internal static bool IsPopup(Page page)
        {
            for (var type = page.GetType(); type != null; type = type.BaseType)
            {
                if (type.FullName == "Rg.Plugins.Popup.Pages.PopupPage")
                {
                    return true;
                }
            }
            return false;
        }

        static void AddShown(Page page, List<Page> shown)
        {
            if (page == null)
            {
                return;
            }
            shown.Add(page);
            if (page is FlyoutPage flyout)
            {
                if (flyout.IsPresented)
                {
                    AddShown(flyout.Flyout, shown);
                }
                AddShown(flyout.Detail, shown);
            }
            else if (page is NavigationPage navigation)
            {
                AddShown(navigation.CurrentPage, shown);
            }
            else if (page is MultiPage<Page> multi)
            {
                AddShown(multi.CurrentPage, shown);
            }
        }
    }

    /// <summary>
    /// What the WebView renderer does, without drawing the page: loading the view's URL source, or a
    /// link the person follows, raises Navigating (a cancel stops it), then makes that URL the source
    /// and raises Navigated; GoBack steps back through the pages loaded, and CanGoBack tells whether
    /// there is one.
    /// </summary>
    public class HeadlessWebView
    {
        static readonly ConditionalWeakTable<WebView, HeadlessWebView> views = new ConditionalWeakTable<WebView, HeadlessWebView>();
        readonly WebView element;
        readonly List<string> history = new List<string>();
        bool loading;

        public static HeadlessWebView Of(WebView element)
        {
            return views.GetValue(element, e => new HeadlessWebView(e));
        }

        HeadlessWebView(WebView element)
        {
            this.element = element;
            element.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName && !loading)
                {
                    // As a renderer does, the page loads after the app's code that set it has run.
                    Phone.Post(Load);
                }
            };
            element.GoBackRequested += (s, e) =>
            {
                if (history.Count > 1)
                {
                    Open(history[history.Count - 2], WebNavigationEvent.Back);
                }
            };
            Load();
        }

        void Load()
        {
            if (element.Source is UrlWebViewSource source && !string.IsNullOrEmpty(source.Url))
            {
                Open(source.Url, WebNavigationEvent.NewPage);
            }
        }

        /// <summary>Loads the page at the URL: a new page (a link followed) or the one before it (Back).</summary>
        public void Open(string url, WebNavigationEvent kind)
        {
            var source = new UrlWebViewSource { Url = url };
            var navigating = new WebNavigatingEventArgs(kind, source, url);
            element.SendNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }
            if (kind == WebNavigationEvent.Back)
            {
                history.RemoveAt(history.Count - 1);
            }
            else
            {
                history.Add(url);
            }
            // The app's own Source already names this page (a set made while Source is being set would
            // only be queued behind it, and come back here).
            if ((element.Source as UrlWebViewSource)?.Url != url)
            {
                loading = true;
                ((IElementController)element).SetValueFromRenderer(WebView.SourceProperty, source);
                loading = false;
            }
            ((IWebViewController)element).CanGoBack = history.Count > 1;
            element.SendNavigated(new WebNavigatedEventArgs(kind, source, url, WebNavigationResult.Success));
        }
    }

    /// <summary>The app's isolated storage (Forms' image cache): a folder in the device's data folder.</summary>
    class HeadlessStorage : IIsolatedStorageFile
    {
        static string Full(string path)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".isolated-storage", path);
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Full(path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Full(path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }

    class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.WidthPixels, Phone.HeightPixels);
        public override Size ScaledScreenSize => new Size(Phone.WidthPixels / Phone.Density, Phone.HeightPixels / Phone.Density);
        public override double ScalingFactor => Phone.Density;
    }

    /// <summary>Nothing is drawn, so animations jump to their end.</summary>
    class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The Forms activity: LoadApplication makes the app current and shows its MainPage; the app sleeps
    /// when the activity is stopped and resumes when it comes back; back goes to the pages first.
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            application.SendStart();
            HeadlessPlatformServices.ShowPages();
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            if (application != null)
            {
                Application.Current = application;
                application.SendResume();
            }
        }

        public override void OnBackPressed()
        {
            var page = application?.MainPage;
            if (page != null)
            {
                var modals = page.Navigation.ModalStack;
                if (modals.Count > 0)
                {
                    if (!modals[modals.Count - 1].SendBackButtonPressed())
                    {
                        page.Navigation.PopModalAsync();
                    }
                    return;
                }
                if (page.SendBackButtonPressed())
                {
                    return;
                }
            }
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.View where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer() : base(Forms.Context)
        {
        }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
    }

    public class TimePickerRenderer : ViewRenderer<TimePicker, EditText>
    {
    }

    public static class ResourceManager
    {
        public static global::Android.Graphics.Drawables.Drawable GetDrawable(this global::Android.Content.Res.Resources resource, string name)
        {
            return new global::Android.Graphics.Drawables.Drawable();
        }
    }
}
