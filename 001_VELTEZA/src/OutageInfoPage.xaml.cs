/*
 * Lets the user look up a power outage for a CA number and register a no-supply request. Both go
 * through WebServices calls that send the CA number together with the mobile number stored in
 * preferences. The constructor checks connectivity, prefills the CA field from preferences and
 * wires the no-supply button, and on iOS it points the shared toolbar back image at the dashboard.
 * A lookup turns a '#'-separated reply into outage date and time labels; any other reply hides
 * that grid and shows a fixed no-outage message. Hindi text is used only when DashboardPage.Lang
 * is exactly hi.
 */
using Plugin.Connectivity;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutageInfoPage : ContentPage
    {
        SQLite.SQLiteConnection dbconn;
        public OutageInfoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);


            // When offline, the alert is shown without being awaited and the constructor stops
            // here. The database connection, CA prefill, button handler and iOS back gesture are
            // all skipped, and dbconn stays null.
            if (!CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("Alert!","Please Enable Internet", "OK");
                return;
            }

            dbconn = DependencyService.Get<ISQLite>().GetConnection();

            // The field is prefilled only when a CA number is saved, so an empty preference leaves
            // the field's XAML value in place.
            if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetCANumber()))
            {
                edtCANumber.Text = DependencyService.Get<IPreferences>().GetCANumber();
            }

            SetEvent();
            SetUserInterface();
            SetPickerCA();
        }

        private void SetPickerCA() {
        }

        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {  
                ToolbarView.Current._backImage.IsVisible = true;
                var backGesture = new TapGestureRecognizer();
                backGesture.Tapped += (d, e) => {

                    MasterDetails.masterDetailInstatnce.Detail = new DashboardPage();
                    Strings.BackPage = "";
                };
                // The toolbar is shared across pages, so earlier tap handlers are cleared first;
                // otherwise each visit would add one more handler, and a single tap would run all
                // of them.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backGesture);
            }
        }

        private void SetEvent()
        {
            
            btnRegNoSupply.Clicked += BtnRegNoSupply_Clicked;
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                }
                return;
            }
            // Together with the twelve-character cap in EdtCA_TextChanged, only entries of 11 or
            // 12 characters get through; a ten-character entry, for example, is stopped here.
            if (edtCANumber.Text.Length < 11)
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "कृपया मान्य CA नंबर दर्ज करें।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Please enter valid CA number", "OK");
                }
                return;
            }
            
            OutageInformation(edtCANumber.Text);

        }
        private async void OutageInformation(string ca)
        {
            if (DashboardPage.Lang == "hi")
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
            }
            string mobile = DependencyService.Get<IPreferences>().GetMobileNo();
            string response = await WebServices.OutageInformation(ca, mobile);
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            if (!string.IsNullOrEmpty(response))
            {
                // The code reads indexes 0 to 3, so such a reply must hold at least four
                // '#'-separated fields. For example, a#b#c#d fills lblCurrentDate, lblCurrentTime,
                // lblToDate and lblToTime with a, b, c and d in that order.
                if (response.Contains("#"))
                {
                    tblGrid.IsVisible = true;
                    selectedCAno.IsVisible = false;
                    string[] splitResponse = response.Split('#');
                    lblCurrentDate.Text = splitResponse[0];
                    lblCurrentTime.Text = splitResponse[1];
                    lblToDate.Text = splitResponse[2];
                    lblToTime.Text = splitResponse[3];

                }
                else
                {

                    tblGrid.IsVisible = false;
                    // The no-supply button is shown only when the reply is exactly the English
                    // no-outage sentence; any other reply without '#' hides it.
                    if(!"There is no outage for this CA number".Equals(response))              
                    {
                        btnRegNoSupply.IsVisible = false;
                    }
                    else
                    {
                        btnRegNoSupply.IsVisible = true;
                    }
                    // Whatever the server replied, the displayed text becomes the fixed no-outage
                    // sentence in the current language followed by ' : ' and the CA number.
                    if (DashboardPage.Lang == "hi")
                    {
                        response = "इस सीए नंबर के लिए कोई आउटेज नहीं है";
                        selectedCAno.Text = response + " : "+ca;
                    }
                    else
                    {
                        response = "There is no outage for this CA number";
                        selectedCAno.Text = response + " : " + ca;
                    }
              

                }
            }
        }

        private async void BtnRegNoSupply_Clicked(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                }
                return;
            }

            // Unlike the lookup, this path checks only that the CA field is non-empty, not its
            // length.
            if (DashboardPage.Lang == "hi")
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
            }
            string mobile = DependencyService.Get<IPreferences>().GetMobileNo();
            string response = await WebServices.NoSupply(edtCANumber.Text, mobile);
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            if (!string.IsNullOrEmpty(response))
            {
                lblResponse.Text = response;
            }
            // The info panel is switched in even when the reply is empty, in which case
            // lblResponse keeps whatever text it had before.
            stackImageNoInfo.IsVisible = false;
            stackOutageInfo.IsVisible = true;
        }

        private void EdtCA_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit that makes the text longer than 12 characters is undone by restoring the
            // previous value; for example, typing a 13th character brings back the 12-character
            // text. Setting Text raises this handler again, but the restored text is within the
            // limit, so it stops there.
            int maxLength = 12;
            if (edtCANumber.Text.Length > maxLength)
                edtCANumber.Text = e.OldTextValue ?? "";
        }
    }
}
