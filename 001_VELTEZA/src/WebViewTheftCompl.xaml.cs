/*
 * Shows a web address in a WebView with the stock navigation bar hidden, and shows a loading label
 * while pages load. On iOS, SetUserInterface binds the shared toolbar's back image to PopPage.
 * Unlike the tip pages, the constructor does not reset Strings.BackPage; only the back tap clears
 * it. The two handlers switch the loading label on at each navigation start and off when it
 * finishes.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VELTEZA
{
    public partial class WebViewTheftCompl : ContentPage
    {
        public WebViewTheftCompl( string url)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
            // Assigned after the back button is wired; a string source is taken as a URL, so an
            // empty or bad value leaves the label showing until a Navigated event arrives.
            webView.Source = url;
            // Shown at once so the label is visible before the first Navigating event fires.
            LoadingLabel.IsVisible = true;

        }
        private void SetUserInterface()
        {
            if (Device.OS.Equals(TargetPlatform.iOS))
            {
                ToolbarView.Current._backImage.IsVisible = true;
                // One shared image serves every page, so earlier handlers are cleared to keep a
                // single pop per tap.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (dd, ee) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }
        private void PopPage()
        {
            try
            {
                NavigationPage d = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;

                if (d != null)
                {
                    // Runs only when the detail area is a NavigationPage; the task is not awaited.
                    d.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }
        void Handle_Navigating(object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            LoadingLabel.IsVisible = true;
        }
        void Handle_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            // Navigated fires for each completed or failed load, so each Navigating is matched and
            // the label hides after a redirect chain too.
            LoadingLabel.IsVisible = false;
        }
    }
}
