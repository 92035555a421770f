/*
 * Lets the user ask for bills by email. The constructor fills lblEmail from the first
 * ClsOutstanding row in the local SQLite database. The stop-paper button checks that an address
 * exists and that the device is online, sends the CA number and address through
 * WebServices.SendEBill, and shows the returned text or an error. Each message is in Hindi when
 * DashboardPage.Lang is "hi" and in English otherwise. The update button opens UpdateEmailPopup,
 * and on iOS the toolbar back image pops the detail navigation stack.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class GetEBillPage
    {
        /// <summary>
        /// Set in the constructor from the platform's ISQLite service.
        /// </summary>
        private SQLiteConnection dbconn;
        public GetEBillPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            // With no ClsOutstanding row, lblEmail is left as XAML set it. BtnStopEBill_Clicked
            // treats null or empty text as a missing address.
            var outStand = dbconn.Table<ClsOutstanding>().FirstOrDefault();
            if (outStand != null)
            {
                lblEmail.Text = outStand.EmailID;
            }
        }

        void PopPage()
        {
            // Pops the detail page's navigation stack. A detail page that is not a NavigationPage
            // is left alone, and errors are ignored.
            try
            {
                var navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }
        void SetUserInterface()
        {
            // Clearing before adding keeps a single back handler on the toolbar image. The phone
            // button height of 30 applies only on iOS.
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer backLoadTap = new TapGestureRecognizer();
                backLoadTap.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backLoadTap);

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    btnStopPaper.HeightRequest = 30;
                    btnUpdateContactDetail.HeightRequest = 30;
                }
            }
            // Runs on any platform, after the iOS block. It gives Medium font to the labels and
            // both buttons and sets the buttons to 180 wide by 50 high.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblWhyPaper.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblBillInfo.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmailInfo1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmailInfo2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnStopPaper.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnUpdateContactDetail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                btnStopPaper.HeightRequest = 50;
                btnUpdateContactDetail.HeightRequest = 50;
                btnStopPaper.WidthRequest = 180;
                btnUpdateContactDetail.WidthRequest = 180;
            }
        }

        /// <summary>
        /// Returns true only when a connection is present. When offline, it asks in the current
        /// language whether to open internet settings, and both answers return false so the caller
        /// stops. Any exception also yields false.
        /// </summary>
        async System.Threading.Tasks.Task<bool> validation()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        if (await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        if (await UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                            return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private async void BtnStopEBill_Clicked(object sender, EventArgs e)
        {
            // An empty address stops the request before connectivity is checked or a loading
            // dialog is shown.
            if (string.IsNullOrEmpty(lblEmail.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "आपकी ईमेल आईडी उपलब्ध नहीं है .. कृपया अपडेट करें", "ठीक है");
                    return;
                }
                else
                {
                    await DisplayAlert("Alert!", "Your Email ID is Not Available\n Please Update", "OK");
                    return;
                }
            }

            if (!await validation())
                return;
            // The CA number comes from stored preferences, not from the screen.
            var ca = DependencyService.Get<IPreferences>().GetCANumber();
            if (DashboardPage.Lang == "hi")
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            else
                UserDialogs.Instance.ShowLoading("Please Wait..");
            var result = await WebServices.SendEBill(ca, lblEmail.Text);
            UserDialogs.Instance.HideLoading();

            // A non-empty result is shown as the alert text as it is. A null or empty result
            // counts as a send failure and gets a fixed message.
            if (!string.IsNullOrEmpty(result))
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", result, "ठीक है"); return;
                }
                else
                {
                    await DisplayAlert("Alert!", result, "OK"); return;
                }
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "ई-मेल भेजने की समस्या", "ठीक है");
                    return;
                }
                else
                {
                    await DisplayAlert("Alert!", "E-mail Sending Problem", "OK");
                    return;
                }
            }
        }

        private void BtnUpdate_Clicked(object sender, EventArgs e)
        {
            // Opens UpdateEmailPopup over this page through the Rg.Plugins.Popup navigation
            // extension.
            Navigation.PushPopupAsync(new UpdateEmailPopup());
        }

        public void OnPickerChanged(object sender, EventArgs args)
        {
            var w = BillPeriod.Items[BillPeriod.SelectedIndex];
        }
    }
}
