/*
 * Collects an email address in a popup and submits it. The submit handler first checks the format
 * with the synchronous validation, then the connection with the awaited Validation, and only when
 * both pass sends WebServices.RegisterEmail with the mobile number and account number read from
 * preferences. A non-empty reply is shown and closes the popup; an empty one shows a retry message
 * and leaves it open. Every text picks Hindi or English from DashboardPage.Lang.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateEmailPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public UpdateEmailPopup()
        {
            InitializeComponent();

            SetUserInterface();
        }
        /// <summary>
        /// Adjusts sizes by device: a shorter fixed-height submit button on iOS tablets, and medium
        /// fonts with a button a quarter of App.width minus 10 on desktop, e.g. a width of 1200
        /// gives 290.
        /// </summary>
        void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
               
                if (Device.Idiom == TargetIdiom.Tablet) { btnSubmit.HeightRequest = 30; }             
            }
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnSubmit.WidthRequest = App.width / 4 - 10;
                btnSubmit.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
        void BtnClose_Clicked(object sender, EventArgs e)
        {
            // Not awaited; the popup closes without this handler waiting for it.
            Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Returns true only when connected; offline it offers to open the settings and returns
        /// false either way, and any exception from the dialog also yields false.
        /// </summary>
        async Task<bool> Validation()
        {
            try
            {
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }




            catch (Exception)
            {
                return false;
            }

        }

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // The format check runs first, so a badly formed address never leads to a network
            // prompt.
            if (!validation())
            {
                return;
            }
            if (!await Validation())
            {
                return;
            }
            string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();

            // The account number comes from stored preferences, not from anything entered in this
            // popup.
            string caNumber = DependencyService.Get<IPreferences>().GetCANumber();
            string email = edtEmail.Text;

            if (DashboardPage.Lang == "hi")
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें.. ईमेल अपडेट कर रहा है।");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait.. \n Updating Email");
            }
            string response = await WebServices.RegisterEmail(caNumber, MobileNo, email);
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();

            // Any non-empty reply is shown as the message and the popup closes, whatever the reply
            // says.
            if (!string.IsNullOrEmpty(response))
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", response, "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", response, "OK");
                }
                await Navigation.PopPopupAsync();
            }
            else
            {

                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "कुछ गलत हो गया। कृपया पुन: प्रयास करें।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Something Went Wrong \nPlease try again.", "OK");
                }
            }
        }

        private bool validation()
        {

            // The alerts in this method are not awaited, so it returns false while the message is
            // still on screen.
            if (string.IsNullOrEmpty(edtEmail.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया ईमेल आईडी दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter email id", "OK");
                }
                return false;
            }

            Match match = Regex.Match(edtEmail.Text, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            if (!match.Success)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "मान्य ईमेल आईडी दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Enter valid email id", "OK");
                }
                return false;

            }

            return true;
        }
    }
}
