/*
 * Lets the user pay a bill for a CA number, either typed in or tapped from the cached CADetails
 * list. Both paths check connectivity, validate the number with WebServices behind a loading
 * dialog, look up the customer's email, build the payment URL and push PaymentReceiptPage. The
 * URL, selected CA, email and mobile are kept in public static fields rather than passed to the
 * next page. Messages appear in Hindi when DashboardPage.Lang is 'hi' and in English otherwise.
 */
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace VELTEZA
{
    public partial class BillPaymentPage : ContentPage
    {
        /// <summary>
        /// This is set as the BindingContext, and GetCADetails fills its SetBillPaymentList from
        /// the CADetails table.
        /// </summary>
        BillPaymentViewModel ObjectViewModel = new BillPaymentViewModel();
        SQLiteConnection dbconn;
        /// <summary>
        /// These statics are shared by every instance. PaymentUrl, email and mobile change only
        /// after a successful validation, while SelectedCA is set before validation runs.
        /// </summary>
        public static string PaymentUrl = "";
        public static string SelectedCA = "";
        public static string email = "";
        public static string mobile = "";

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// InitializeComponent must run before SetUserInterface, which touches named controls. The
        /// connection must exist before GetCADetails queries it.
        /// </summary>
        public BillPaymentPage()
        {
            InitializeComponent();
            SetUserInterface();
            Strings.BackPage = "";
            NavigationPage.SetHasNavigationBar(this, false);
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            BindingContext = ObjectViewModel;
            GetCADetails();
        }

        /// <summary>
        /// On iOS the shared toolbar back image gets one tap handler that pops the page and clears
        /// Strings.BackPage. Clearing the recognizers first keeps only this handler, so creating
        /// the page again does not stack handlers.
        /// </summary>
        void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer backtap = new TapGestureRecognizer();
                backtap.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backtap);
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblHeader.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblinfo1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                imgHeader.Margin = new Thickness(0, 20, 0, 0);
                lblinfo1.Margin = new Thickness(0, 0, 0, 20);
            }
        }

        /// <summary>
        /// Pops from the master-detail Detail stack, not from this page's own Navigation. When
        /// Detail is not a NavigationPage, nothing happens.
        /// </summary>
        void PopPage()
        {
            try
            {
                NavigationPage nav = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (nav != null)
                {
                    nav.PopAsync();
                }
            }
            catch (Exception ex)
            {
            }
        }

        void GetCADetails()
        {
            List<CADetails> CADList = dbconn.Query<CADetails>("Select * from CADetails");
            ObjectViewModel.SetBillPaymentList = CADList;
        }

        /// <summary>
        /// The empty check here shows its alert and returns, so validation() below only ever sees
        /// non-empty text. The cn value in the payment URL is not the typed text but caNumber
        /// combined with Strings.EncyNumber.
        /// </summary>
        async void BtnNext_Clicked(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(edtCANumber.Text))
            {

                if (DashboardPage.Lang == "hi")
                    await DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                else
                    await DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                return;
            }
            if (!validation())
                return;

            if (!await NetworkValidation())
                return;

            if (DashboardPage.Lang == "hi")
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            else
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
            // This is set before validation, so an invalid number also remains in SelectedCA.
            SelectedCA = edtCANumber.Text;
            bool result = await WebServices.ValidateCA(edtCANumber.Text, "");
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            if (result)
            {
                // Conversion drops leading zeros, so '000123' becomes 123. The 12-character limit
                // keeps any all-digit entry within the Int64 range.
                var caNumber = Convert.ToInt64(edtCANumber.Text);
                var val = caNumber + Strings.EncyNumber;

                string caString = Convert.ToString(val);
                mobile = DependencyService.Get<IPreferences>().GetMobileNo();
                email = "NA";

                //Email Fetch
                String ReadData = await WebServices.getCustomerDetail(caNumber);
                if (ReadData != null)
                {
                    // The second '~' field is the email, so 'A~ x ~B' gives 'x'. With a null reply
                    // or no '~', email stays 'NA'.
                    String[] FetchEmail = ReadData.Split('~');
                    if (FetchEmail.Length > 1)
                    {
                        email = FetchEmail[1].Trim();
                    }
                }

                // Both language branches build the same URL.
                if (DashboardPage.Lang == "hi")
                    PaymentUrl = "https://www.power-utility.example/urlnav.aspx?un=5001&cn=" + caString + "&mob=" + mobile + "&email=" + email;
                else
                    PaymentUrl = "https://www.power-utility.example/urlnav.aspx?un=5001&cn=" + caString + "&mob=" + mobile + "&email=" + email;

                await Navigation.PushAsync(new PaymentReceiptPage());
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                    await DisplayAlert("चेतावनी", "कृपया मान्य CA नंबर दर्ज करें।", "ठीक है");
                else
                    await DisplayAlert("Alert!", "Please enter valid CA number", "OK");

            }
        }

        /// <summary>
        /// Text longer than 12 characters is reverted to its previous value, so typing a 13th digit
        /// restores the 12-digit text. The reset raises TextChanged again, and that call passes the
        /// check. A null Text throws and is swallowed by the catch.
        /// </summary>
        void EdtCA_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int _maxLength = 12;
                if (edtCANumber.Text.Length > _maxLength)
                {
                    edtCANumber.Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Being offline always gives false, even when the user chooses to open settings. The
        /// action must then be started again after reconnecting.
        /// </summary>
        async Task<bool> NetworkValidation()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var openSettings = true;

                if (DashboardPage.Lang == "hi")
                    openSettings = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");
                else
                    openSettings = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");
                if (openSettings)
                {
                    DependencyService.Get<IPreferences>().OpenInternetSetting();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The alert is not awaited, so false is returned while the alert is still showing.
        /// </summary>
        bool validation()
        {
            if (String.IsNullOrEmpty(edtCANumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                    DisplayAlert("चेतावनी", "कृपया CA नंबर दर्ज करें", "ठीक है");
                else
                    DisplayAlert("Alert!", "Please Enter CA Number", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the list's SelectedItem rather than e.Item, then follows the same steps as
        /// BtnNext_Clicked. Any exception, for example from converting a non-numeric CANumber, ends
        /// in the catch, which only hides the loading dialog.
        /// </summary>
        async void lst_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var selected = (CADetails)lstvBillPayment.SelectedItem;
                SelectedCA = selected.CANumber;
                if (selected != null)
                {
                    if (!await NetworkValidation())
                        return;
                    if (DashboardPage.Lang == "hi")
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                    else
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");

                    bool result = await WebServices.ValidateCA(selected.CANumber, "");
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    if (result)
                    {
                        var caNumber = Convert.ToInt64(selected.CANumber);
                        var val = caNumber + Strings.EncyNumber;

                        string caString = Convert.ToString(val);
                        mobile = DependencyService.Get<IPreferences>().GetMobileNo();
                        email = "NA";

                        //Email Fetch
                        String ReadData = await WebServices.getCustomerDetail(caNumber);
                        if (ReadData != null)
                        {
                            String[] FetchEmail = ReadData.Split('~');
                            if (FetchEmail.Length > 1)
                            {
                                email = FetchEmail[1].Trim();
                            }
                        }

                        if (DashboardPage.Lang == "hi")
                            PaymentUrl = "https://www.power-utility.example/urlnav.aspx?un=5001&cn=" + caString + "&mob=" + mobile + "&email=" + email;
                        else
                            PaymentUrl = "https://www.power-utility.example/urlnav.aspx?un=5001&cn=" + caString + "&mob=" + mobile + "&email=" + email;

                        await Navigation.PushAsync(new PaymentReceiptPage());
                    }
                    else
                    {
                        // The alert is not awaited, so the handler ends while it is still showing.
                        if (DashboardPage.Lang == "hi")
                            DisplayAlert("चेतावनी", "कृपया मान्य CA नंबर दर्ज करें।", "ठीक है");
                        else
                            DisplayAlert("Alert!", "Please enter valid CA number", "OK");

                    }
                }
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        void EdtCANumber_Focused(object sender, FocusEventArgs e)
        {
        }
    }

}
