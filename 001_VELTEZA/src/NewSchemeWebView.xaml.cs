/*
 * Loads a given address into a web view on a page without a navigation bar, showing a loading
 * label while pages load. On iOS it replaces the tap handlers on the shared toolbar back image, so
 * a tap goes back in web history first and pops the page only when no history remains.
 */
using System;

using Xamarin.Forms;

namespace VELTEZA
{
    public partial class NewSchemeWebView : ContentPage
    {

        public NewSchemeWebView(string url)
        {
            InitializeComponent();
            // BackPage is cleared here, and again when the iOS back tap leaves the page.
            Strings.BackPage = "";
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
            LoadWebView(url);
        }

        private void LoadWebView(string Url)
        {
            webView.Source = Url;
            LoadingLabel.IsVisible = true;
            webView.GoForward();
        }

        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var backTapped = new TapGestureRecognizer();
                backTapped.Tapped += (d, e) =>
                {
                    if (webView.CanGoBack)
                    {
                        webView.GoBack();
                    }
                    else
                    {
                        PopPage();
                        Strings.BackPage = "";
                    }
                };
                // Clearing first leaves a single handler on the shared back image instead of one
                // for each page opened.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backTapped);
            }

        }

        private void PopPage()
        {
            try
            {
                // If Detail is not a NavigationPage, nothing is popped; exceptions thrown here are
                // discarded, and PopAsync is not awaited.
                NavigationPage _pg = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (_pg != null)
                {
                    _pg.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        void Handle_Navigating(object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            // Navigating shows the label and Navigated hides it, so the label covers every page
            // load, not only the first.
            LoadingLabel.IsVisible = true;
         }

        void Handle_Navigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            LoadingLabel.IsVisible = false;
        }
    }
}
