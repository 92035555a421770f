/*
 * Shows a popup where the user types an email address, checks it, and sends it to a web service
 * together with the stored connection number and the customer's mobile number. The constructor
 * builds the view and applies device sizing, then keeps the customer object that the submit
 * handler reads later. Submit runs validation first, shows a loading message on Android, awaits
 * WebServices.RegisterEmail, and reports the reply in Hindi or English depending on
 * DashboardPage.Lang, closing the popup only when a reply arrived.
 */
using System;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace VELTEZA
{
    public partial class EditAddEmailPopup : PopupPage
    {
        #region Variables
        /// <summary>
        /// Set in the constructor and read only on submit for MobileNo, so a null argument fails
        /// only when Submit is pressed.
        /// </summary>
        ClsCustomerDetail _Obj;
        #endregion

        #region Constructor
        public EditAddEmailPopup(ClsCustomerDetail obj)
        {
            InitializeComponent();
            SetUserInterface();
            _Obj = obj;
        }
        #endregion

        #region Common Methods
        private void SetUserInterface()
        {
            // iPhones get a fixed submit height of 30, while tablets get medium fonts and a button
            // one quarter of the screen width minus 10; for example, a width of 1024 gives 246.
            if (Device.OS == TargetPlatform.iOS)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    btnSubmit.HeightRequest = 30;
                }
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                btnSubmit.WidthRequest = App.width / 4 - 10;
                btnSubmit.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
        #endregion

        #region Events
        void BtnClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (!validation())
                return;

            string customerNumber = _Obj.MobileNo;
            // The connection number comes from stored preferences, not from _Obj.
            var connectionNo = DependencyService.Get<IPreferences>().GetCANumber();

            string email = edtEmail.Text;

            // The loading dialog appears only on Android, but HideLoading below runs on every
            // platform.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें.. ईमेल अपडेट कर रहा है।");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait.. \n Updating Email");
                }
            }

            string response = await WebServices.RegisterEmail(connectionNo, customerNumber, email);

            UserDialogs.Instance.HideLoading();
            // Any non-empty reply is shown and the popup then closes; only the two known English
            // replies are translated for Hindi, and any other text is shown as received.
            if (!string.IsNullOrEmpty(response))
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (response == "Request Registered Successfully")
                    {
                        response = "सफलतापूर्वक पंजीकृत अनुरोध";
                    }
                    else if (response == "Request not Registered Successfully")
                    {
                        response = "अनुरोध पंजीकृत नहीं है";
                    }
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
                // A null or empty reply keeps the popup open so the user can try again.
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

        /// <summary>
        /// Each failure shows an alert that is not awaited, so the method returns false at once
        /// while the dialog is still open.
        /// </summary>
        private bool validation()
        {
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
            else
            {
                Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                Match match = regex.Match(edtEmail.Text);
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
            }


            return true;
        }

        #endregion
    }
}
