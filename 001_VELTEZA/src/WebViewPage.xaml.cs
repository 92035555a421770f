/*
 * Shows a URL in a web view whose back controls walk back through the web history before leaving
 * the page. The hardware back button and the shared toolbar back image both call GoBack while the
 * view can go back, and otherwise pop the page. A loading label shows while the first page is
 * navigating and hides when any navigation completes or the page appears. Links containing ".pdf"
 * are also handed to the system to open. A confirmation routine clears locally stored payment,
 * bill, consumption and customer tables, resets the credentials flag and closes the app.
 */
using System;

using SQLite;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage(string url)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            SetUserInterface();

            LoadWebView(url);
        }

		/// <summary>
		/// Returning true consumes the hardware back press, so the page is left only through the
		/// PopAsync call below.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			base.OnBackButtonPressed();
			try
			{
                if(webView.CanGoBack)
                {
                    webView.GoBack();
                }
                else
                {
                    Navigation.PopAsync();
                }
            }
            catch (Exception ex)
			{
			}
			return true;
		}

		async void closeApp()
		{
			if (DashboardPage.Lang == "hi")
			{
				var alert = await DisplayAlert("चेतावनी", "क्या बाहर जाना चाहते हो", "हाँ", "नहीं");
				if (alert)
				{
					// On confirmation, all rows in five local tables are deleted, then the
					// credentials flag is cleared and the platform is asked to close the app;
					// declining does nothing.
					SQLiteConnection conn = DependencyService.Get<ISQLite>().GetConnection();
					conn.DeleteAll<ClsPayment>();
					conn.DeleteAll<ClsBillDetails>();
					conn.DeleteAll<ClsConsumptionNew>();
					conn.DeleteAll<ClsCustomerProfile>();
					conn.DeleteAll<ClsCustomerDetail>();
					DependencyService.Get<IPreferences>().PutCredentialsFlag(false);
					DependencyService.Get<IPreferences>().CloseApp();
				}
			}
			else
			{
				var alert = await DisplayAlert("Alert!", "Are You Sure Want to Exit?", "Yes", "No");
				if (alert)
				{
					SQLiteConnection conn = DependencyService.Get<ISQLite>().GetConnection();
					conn.DeleteAll<ClsPayment>();
					conn.DeleteAll<ClsBillDetails>();
					conn.DeleteAll<ClsConsumptionNew>();
					conn.DeleteAll<ClsCustomerProfile>();
					conn.DeleteAll<ClsCustomerDetail>();
					DependencyService.Get<IPreferences>().PutCredentialsFlag(false);
					DependencyService.Get<IPreferences>().CloseApp();
				}
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				if (LoadingLabel.IsVisible)
				{
					LoadingLabel.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
			}
		}

		void LoadWebView(string url)
		{
			webView.Source = url;
		}

		private void SetUserInterface()
		{
			// iOS shows the back image, while Android hides it but still attaches the same
			// handler, leaving hardware back presses to OnBackButtonPressed.
			if (Device.OS == TargetPlatform.iOS)
			{
				ToolbarView.Current._backImage.IsVisible = true;

				var tapGestureRecognizer = new TapGestureRecognizer();
				tapGestureRecognizer.Tapped += (s, e) =>
				{
                    if (webView.CanGoBack)
                    {
                        webView.GoBack();
                    }
                    else
                    {
                        try
                        {
                            // If PopAsync throws here, the handler falls back to popping the modal
                            // stack.
                            Navigation.PopAsync();
                        }
                        catch (Exception ex)
                        {
                            Navigation.PopModalAsync();
                        }
                    }
				};
				ToolbarView.Current._backImage.GestureRecognizers.Clear();
				ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
			}
			if (Device.OS == TargetPlatform.Android)
			{
				ToolbarView.Current._backImage.IsVisible = false;

				var tapGestureRecognizer = new TapGestureRecognizer();
				tapGestureRecognizer.Tapped += (s, e) =>
				{
                    if (webView.CanGoBack)
                    {
                        webView.GoBack();
                    }
                    else
                    {
                        try
                        {
                            Navigation.PopAsync();
                        }
                        catch (Exception ex)
                        {
                            Navigation.PopModalAsync();
                        }
                    }
				};
				ToolbarView.Current._backImage.GestureRecognizers.Clear();
				ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
			}
		}

		void Handle_Navigating(object sender, WebNavigatingEventArgs e)
		{
            // The label appears only when navigating with no history, which is the first load;
            // later navigations inside the view keep it hidden.
            if(webView.CanGoBack)
            {
                LoadingLabel.IsVisible = false;
            }else
            {
                LoadingLabel.IsVisible = true;
            }
			// Any URL containing ".pdf" anywhere, query text included, is also opened by the
			// system. The web view's own navigation is not cancelled.
			if (e.Url.Contains(".pdf"))
			{
				Device.OpenUri(new Uri(e.Url));
			}
		}

		void Handle_Navigated(object sender, WebNavigatedEventArgs e)
		{


			// Hidden on every completion, whatever the navigation result.
			LoadingLabel.IsVisible = false;
		}
	}
}
