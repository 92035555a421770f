/*
 * Shows a consumer offers web page in a WebView and hides the navigation bar. The Hindi page is
 * loaded when the dashboard language is "hi", and the English page otherwise. On iOS the shared
 * toolbar's back image is made visible. Its taps are rewired to pop the current page off the
 * master-detail's Detail navigation stack and to clear Strings.BackPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class OfferAndSchemes : ContentPage
    {
        public OfferAndSchemes()
        {
            InitializeComponent();

            // Strings.BackPage is shared static state, and it is reset both when this page is
            // built and after the iOS back tap pops it.
            Strings.BackPage = string.Empty;
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();

            if (DashboardPage.Lang == "hi")
            {
                WebView.Source = URLS.ConsumerOfferHinWebView;
            }
            else
            {
                WebView.Source = URLS.ConsumerOfferWebView;
            }
          
        }

        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();

                tapGestureRecognizer.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = string.Empty;
                };

                // The back image is shared across pages, so clearing it first drops any earlier
                // page's handler and a tap runs only this page's pop.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);

            }
        }
        
        private void PopPage()
        {
            try
            {
                // If Detail is not a NavigationPage, the cast yields null and the tap does
                // nothing; any exception from the pop is swallowed.
                var navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }

            }
            catch (Exception)
            {
            }
        }

    }
}
