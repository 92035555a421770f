/*
 * Collects a 12-digit-max CA number in a popup, checks it with the server and prepares a payment
 * URL before opening PaymentReceiptPage. BtnNext_Clicked drives the flow: an empty-field check, a
 * connectivity check, WebServices.ValidateCA, then WebServices.getCustomerDetail to find an email.
 * The results are stored in static fields so they stay readable after this popup is gone. Alert
 * text is in Hindi when DashboardPage.Lang is "hi" and in English otherwise.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class BillPaymentInputPopup : PopupPage
    {
        /// <summary>
        /// These statics are written in BtnNext_Clicked before PaymentReceiptPage is pushed, and
        /// they keep their values from the previous run until the next successful one.
        /// </summary>
        public static string email = "";
        public static string mobile = "";
        public static string PaymentUrl = "";

        public BillPaymentInputPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            edtCANumber.Focus();
        }
        /// <summary>
        /// Returns true only when a connection exists. If there is none, it returns false whether
        /// or not the user chooses to open settings, so the user has to tap Next again after
        /// reconnecting.
        /// </summary>
        async Task<bool> NetworkValidation()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                var result = true;
                if (DashboardPage.Lang == "hi")
                    result = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");
                else
                    result = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");
                if (result)
                {
                    DependencyService.Get<IPreferences>().OpenInternetSetting();
                    return false;
                }
                else
                    return false;
            }
            return true;
        }
        private async void BtnNext_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                    await DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                else
                    await DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                return;
            }
            else if (!validation())
                return;
            else if (!await NetworkValidation())
                return;
            else
            {
                if (DashboardPage.Lang == "hi")
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                else
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                // The loading dialog stays up for the whole server call and is hidden only after
                // the await returns.
                var result = await WebServices.ValidateCA(edtCANumber.Text, "");
                UserDialogs.Instance.HideLoading();
                if (result)
                {
                    // Convert.ToInt64 requires the field to hold a whole number within the range
                    // of long; the length limit in EdtCA_TextChanged keeps it to at most 12
                    // characters.
                    long CANum = Convert.ToInt64(edtCANumber.Text);
                    // Only the shifted value goes into the URL. The unshifted CANum is what
                    // getCustomerDetail receives.
                    long shiftedCA = CANum + Strings.EncyNumber;
                    string CAString = Convert.ToString(shiftedCA);
                    mobile = DependencyService.Get<IPreferences>().GetMobileNo();
                    // "NA" is the fallback email whenever the customer lookup returns null or a
                    // string without a second '~' field.
                    email = "NA";

                    string customerdetails = await WebServices.getCustomerDetail(CANum);
                    if (customerdetails != null)
                    {
                        string[] fields = customerdetails.Split('~');
                        if (fields.Length > 1)
                        {
                            email = fields[1].Trim();
                        }
                    }

                    // Both language branches build the same query string from the shifted CA, the
                    // mobile number and the email.
                    if (DashboardPage.Lang == "hi")
                        PaymentUrl = "https://www.payments.example/urlnav.aspx?un=5001&cn=" + CAString + "&mob=" + mobile + "&email=" + email;
                    else
                        PaymentUrl = "https://www.payments.example/urlnav.aspx?un=5001&cn=" + CAString + "&mob=" + mobile + "&email=" + email;
                    await Navigation.PushModalAsync(new PaymentReceiptPage());
                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                        DisplayAlert("चेतावनी", "कृपया मान्य CA नंबर दर्ज करें।", "ठीक है");
                    else
                        DisplayAlert("Alert!", "Please enter valid CA number", "OK");

                }
            }
        }
        /// <summary>
        /// This check repeats the empty-field test already made at the start of BtnNext_Clicked. It
        /// shows the localized alert and returns false when the field is empty.
        /// </summary>
        private bool validation()
        {
            if (string.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                    return false;
                }
                else
                {
                    DisplayAlert("Alert!", "Please Enter CA Number", "OK");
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
            // Any edit that makes the text longer than 12 characters is undone by restoring the
            // previous text. For example, typing a 13th digit puts back the 12-digit value.
            var defaultLength = 12;
            if (edtCANumber.Text.Length > defaultLength)
            {

                edtCANumber.Text = e.OldTextValue ?? "";
                return;
            }
        }
    }
}
