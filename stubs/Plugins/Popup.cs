// Stand-in of the Rg.Plugins.Popup plug-in (no registry serves it here): a popup page is shown as a
// modal page of Application.Current.MainPage and removed again from there.
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(object), typeof(PopupPage));

        public object Animation
        {
            get { return GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        public event EventHandler BackgroundClicked;

        public void SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public enum PositionTemplate
    {
        Center,
        Top,
        Bottom,
        Left,
        Right
    }

    public class ScaleAnimation
    {
        public PositionTemplate PositionIn { get; set; }
        public PositionTemplate PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        /// <summary>
        /// The animate flag and the page's Animation are ignored, and the page goes on the main
        /// page's modal stack without animation; the real plug-in keeps popups in its own stack
        /// drawn above the app and animates them.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (Application.Current?.MainPage == null)
            {
                // A popup may be pushed while the app builds its first page: it shows once that page is up.
                Device.BeginInvokeOnMainThread(() => PushAsync(page, animate));
                return Task.CompletedTask;
            }
            return Application.Current.MainPage.Navigation.PushModalAsync(page, false);
        }

        public Task PopAsync(bool animate = true)
        {
            var navigation = Application.Current.MainPage.Navigation;
            if (navigation.ModalStack.LastOrDefault() is PopupPage)
            {
                return navigation.PopModalAsync(false);
            }
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            return PopupNavigation.Instance.PopAsync(animate);
        }
    }
}
