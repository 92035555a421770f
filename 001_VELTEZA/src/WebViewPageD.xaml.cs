/*
 * Hosts a WebView opened at the URL passed to the constructor. Back navigation first steps through
 * the web history and leaves the page only when there is none. The hardware back button and the
 * shared toolbar back image (on iOS and Android) both follow that rule. iOS pops from the
 * navigation stack, while the Android toolbar tap pops a modal page instead. closeApp asks for
 * confirmation in Hindi or English. It then empties the local SQLite tables for payments, bills,
 * consumption and customer data, resets the stored credentials flag and closes the app.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
   
    public partial class WebViewPageD : ContentPage
    {
        public WebViewPageD(string url)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
            LoadWebView(url);
        }

        /// <summary>
        /// Returning true marks the press as handled, so the system never closes the page itself.
        /// The page is left only through the explicit PopAsync once the web history is empty, and
        /// any error while doing so is ignored.
        /// </summary>
        protected override bool OnBackButtonPressed()
		{
            base.OnBackButtonPressed();
            try
            {
                if (webView.CanGoBack)
                {
                    webView.GoBack();
                }
                else
                {
                    Navigation.PopAsync();
                }

            }
            
            catch (Exception)
            {

            }
            return true;
		}

        /// <summary>
        /// Both language branches run the same wipe, and only the dialog text differs. Answering no
        /// leaves every table and the credentials flag untouched.
        /// </summary>
        private async void closeApp()
		{
           if (DashboardPage.Lang == "hi")
            {
                var result = await DisplayAlert("चेतावनी", "क्या बाहर जाना चाहते हो", "हाँ", "नहीं");
                if (result)
                {
                    var connection = DependencyService.Get<ISQLite>().GetConnection();

                    connection.DeleteAll<ClsPayment>();
                    connection.DeleteAll<ClsBillDetails>();
                    connection.DeleteAll<ClsConsumptionNew>();
                    connection.DeleteAll<ClsCustomerProfile>();
                    connection.DeleteAll<ClsCustomerDetail>();



                    DependencyService.Get<IPreferences>().PutCredentialsFlag(false);
                    DependencyService.Get<IPreferences>().CloseApp();
                }
            }
           else
            {

                var result = await DisplayAlert("Alert!", "Are You Sure Want to Exit?", "Yes", "No");
                if (result)
                {
                    var connection = DependencyService.Get<ISQLite>().GetConnection();

                    connection.DeleteAll<ClsPayment>();
                    connection.DeleteAll<ClsBillDetails>();
                    connection.DeleteAll<ClsConsumptionNew>();
                    connection.DeleteAll<ClsCustomerProfile>();
                    connection.DeleteAll<ClsCustomerDetail>();



                    DependencyService.Get<IPreferences>().PutCredentialsFlag(false);
                    DependencyService.Get<IPreferences>().CloseApp();
                }
            }
		}
        protected override void OnAppearing()
		{
            base.OnAppearing();
		}


        private void LoadWebView(string url)
		{
            // Xamarin.Forms converts the string implicitly into a URL-based WebViewSource.
            webView.Source = url;
		}

        private void SetUserInterface()
        {
            
                if (Device.OS == TargetPlatform.iOS)
                {
                    ToolbarView.Current._backImage.IsVisible = true;

                    var tapGestureRecognizer = new TapGestureRecognizer();

                    tapGestureRecognizer.Tapped += (d, e) =>
                    {
                    if (webView.CanGoBack)
                    {
                        webView.GoBack();
                    }
                    else
                    {
                        Navigation.PopAsync();
                    }
                    
                    };
                    // The back image is shared, so clearing its recognizers before adding this one
                    // replaces whatever handler the previous page attached.
                    ToolbarView.Current._backImage.GestureRecognizers.Clear();
                    ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
                }
                // On Android the back image is hidden but still gets a handler. When there is no
                // web history, that handler removes a modal page rather than popping the
                // navigation stack.
                if (Device.OS == TargetPlatform.Android)
                {
                    ToolbarView.Current._backImage.IsVisible = false;

                    var tapGestureRecognizer = new TapGestureRecognizer();

                    tapGestureRecognizer.Tapped += (d, e) =>
                   {
                       if (webView.CanGoBack)
                           {
                               webView.GoBack();
                           }
                           else
                           {
                               Navigation.PopModalAsync();
                       }                      
                   };
                    ToolbarView.Current._backImage.GestureRecognizers.Clear();
                    ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);

                }
        }

        void Handle_Navigating(object sender, WebNavigatingEventArgs e)
		{
            var check = webView.CanGoBack;
		}

		void Handle_Navigated(object sender, WebNavigatedEventArgs e)
		{
		}
	}
}
