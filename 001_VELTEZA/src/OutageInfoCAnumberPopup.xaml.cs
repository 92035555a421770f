/*
 * Asks for a CA number in a popup and closes the popup once the field is non-empty and the device
 * is online. BtnNext_Clicked checks for an empty field itself and then awaits validation, which
 * repeats that check and adds the connectivity prompt. Alerts follow DashboardPage.Lang.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class OutageInfoCAnumberPopup : PopupPage
    {
        public OutageInfoCAnumberPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            edtCANumber.Focus();
        }
        /// <summary>
        /// Pushes the page onto the current Detail if Detail is a NavigationPage. Otherwise it
        /// replaces Detail with a new NavigationPage rooted at the page.
        /// </summary>
        private void NavigateDetailPage(Page page)
        {
            var tab = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (tab != null)
                tab.PushAsync(page);
            else
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
        }
        private async void BtnNext_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                    DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                else
                    DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                return;
            }

            else if (!await validation())
                return;
            else
            {
                // A successful check only dismisses the popup; the entered CA number is not passed
                // anywhere.
                Navigation.PopPopupAsync();
            }
        }

        /// <summary>
        /// Returns true only for a non-empty field with a live connection. When offline, both
        /// answers to the prompt return false, and "Open Setting" also opens the device's internet
        /// settings.
        /// </summary>
        private async Task<bool> validation()
        {
            if (string.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                    DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                else
                    DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                return false;
            }
            else if (!CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    var result = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");
                    if (result)
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return false;
                    }
                    else
                        return false;
                }
                else
                {
                    var result = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");
                    if (result)
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return false;
                    }
                    else
                        return false;
                }
            }
            else
                return true;
        }
        private void BtnClose_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PopPopupAsync();
        }

        private void EdtCA_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text longer than 12 characters is reverted to its previous value. If there is no
            // previous value, the field becomes empty.
            var defaultLength = 12;
            if (edtCANumber.Text.Length > defaultLength)
            {

                edtCANumber.Text = e.OldTextValue ?? "";
                return;
            }
        }
    }
}
