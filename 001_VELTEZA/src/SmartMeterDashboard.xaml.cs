/*
 * Shows one CA's smart-meter dashboard and opens web pages about it. The constructor sets up the
 * toolbar and fonts, picks or lists the CA's meters, and sets the disclaimer in Hindi or English.
 * The fields CaNumber and MeterNumber are the state shared by every handler. They are set from the
 * ClsSmartMeter passed in, and MeterNumber changes again when the user picks from the meter
 * picker. Each button checks that state, adds Strings.EncyNumber to the numeric CA (except
 * MDMMoreDetail), appends the result to a URL and pushes a WebViewPage.
 */
using Plugin.Connectivity;
using System;
using System.Linq;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class SmartMeterDashboard : ContentPage
    {
        /// <summary>
        /// Both stay empty when no ClsSmartMeter is passed. MeterNumber also stays empty while a
        /// multi-meter CA has no picker selection.
        /// </summary>
        string MeterNumber = string.Empty, CaNumber = string.Empty;
        public SmartMeterDashboard(ClsSmartMeter objSmartMeter)
        {
            InitializeComponent();
            SetUIElements();
            // This must come after SetUIElements so the meter row and picker exist before their
            // visibility and items are set.
            SetMeterPicker(objSmartMeter);
            if (DashboardPage.Lang == "hi")
            {
                lblDisclaimer.Text = "आगामी पृष्ठों में दिखाई गई प्रतिदिन की खपत महीने के लिए बिल की खपत के साथ भिन्न हो सकते हैं क्योंकि कुछ समय स्लॉट के डेटा के रूप में नेटवर्क की कमी के कारण प्रकट नहीं हो सकता है।";
            }
            else
            {
                lblDisclaimer.Text = "Disclaimer: Per day consumption shown in upcoming pages may vary with billed consumption for the month as data of some time slots may not appear due to network constraints.";
            }
        }
        /// <summary>
        /// With exactly one meter, the picker row is hidden and the recharge call starts at once.
        /// With several, the picker is filled and the call waits for a selection. With none, or a
        /// null argument, nothing is set, so Validation later blocks the meter buttons.
        /// </summary>
        private void SetMeterPicker(ClsSmartMeter objSmartMeter)
        {
            if (objSmartMeter != null)
            {
                CaNumber = objSmartMeter.CANumber;
                if (objSmartMeter.MeterDetails.Count == 1)
                {
                    lytMtrNumber.IsVisible = false;
                    lineMeter.IsVisible = false;
                    MeterNumber = objSmartMeter.MeterDetails[0].SMNumber;
                    GettingRechargeAmount(CaNumber, MeterNumber);
                }
                else if (objSmartMeter.MeterDetails.Count > 1)
                {
                    lytMtrNumber.IsVisible = true;
                    lineMeter.IsVisible = true;
                    foreach (var item in objSmartMeter.MeterDetails)
                    {
                        pickerMeter.Items.Add(item.SMNumber);
                    }
                }
            }
        }
        /// <summary>
        /// This is async void, so callers neither wait for it nor see its exceptions. Every failure
        /// is turned into a loading-hide plus a red "No Data Found" toast in the current language.
        /// </summary>
        private async void GettingRechargeAmount(string caNumber, string meterNumber)
        {
            try
            {
                if (DashboardPage.Lang == "hi")
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // The query string is built by plain concatenation. For example, CA 123 and meter
                // M1 give "ca=123&meter=M1".
                string json = await WebServices.SmartPrepaidRecharge("ca=" + caNumber + "&meter=" + meterNumber, URLS.BaseURL_Test_SmartMeter, URLS.SMDisplayPrepaid);
                // Runs before the result is checked, so the loading dialog closes whether or not
                // data came back.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                // An empty or null reply is treated the same as no data.
                if (!string.IsNullOrEmpty(json))
                {
                    if (json.Contains("#"))
                    {
                        var itemsArr = json.Split('#');
                    }
                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        Acr.UserDialogs.ToastConfig t = new Acr.UserDialogs.ToastConfig("कोई डेटा नहीं मिला") { BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White };
                        Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                    }
                    else
                    {
                        Acr.UserDialogs.ToastConfig t = new Acr.UserDialogs.ToastConfig("No Data Found") { BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White };
                        Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                    }
                }
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    Acr.UserDialogs.ToastConfig t = new Acr.UserDialogs.ToastConfig("कोई डेटा नहीं मिला") { BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White };
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
                else
                {
                    Acr.UserDialogs.ToastConfig t = new Acr.UserDialogs.ToastConfig("No Data Found") { BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White };
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
            }
        }
        private void SetUIElements()
        {
            // The page hides the navigation bar and relies on the shared ToolbarView for back
            // navigation on iOS.
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == "iOS")
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // The shared back image's recognizers are cleared before adding, so a tap pops
                // only once and does not also run handlers left by earlier pages.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblHeading.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblConsumption.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblAlerts.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblOutage.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }

        }
        /// <summary>
        /// A cleared selection arrives as a null SelectedItem and is ignored. Any new meter
        /// triggers a fresh recharge fetch.
        /// </summary>
        private void PMeter_SelectedIndexChanged(object sender, EventArgs e)
        {
            XPicker mtrpicker = (XPicker)sender;
            if (mtrpicker.SelectedItem != null)
            {
                MeterNumber = mtrpicker.SelectedItem.ToString();
                GettingRechargeAmount(CaNumber, MeterNumber);
            }
        }

        private void BtnConsumption_Clicked(object sender, EventArgs e)
        {
            // Validation runs first, so a page without a meter never parses its empty CaNumber. The
            // fixed offset is applied before the value goes into the URL, e.g. 100000 becomes 47771.
            if (!Validation())
            {
                return;
            }
            // Convert.ToInt64 throws on a non-numeric or out-of-range CaNumber, and this handler
            // does not catch it.
            string orignalCA = Convert.ToString(Convert.ToInt64(CaNumber) + Strings.EncyNumber);
            Uri uri = new Uri(URLS.Smartmeter + orignalCA);
            Navigation.PushAsync(new WebViewPage(URLS.Smartmeter + orignalCA));
        }
        /// <summary>
        /// Only an empty CaNumber is checked here. Unlike the other two buttons, this works without
        /// a selected meter or a connectivity check.
        /// </summary>
        private void BtnAlerts_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CaNumber))
            {
                return;
            }
            string orignalCA = Convert.ToString(Convert.ToInt64(CaNumber) + Strings.EncyNumber);
            var uri = new Uri(URLS.UnbillCons + orignalCA);
            Navigation.PushAsync(new WebViewPage(URLS.UnbillCons + orignalCA));
        }
        private void BtnOutage_Clicked(object sender, EventArgs e)
        {
            if (!Validation())
            {
                return;
            }
            string orignalCA = Convert.ToString(Convert.ToInt64(CaNumber) + Strings.EncyNumber);
            Navigation.PushAsync(new WebViewPage(URLS.MidnightDet + orignalCA));
        }

        /// <summary>
        /// The meter check comes before the network check, so with both missing only the meter
        /// message is shown. Both messages are English whatever DashboardPage.Lang is.
        /// </summary>
        private bool Validation()
        {
            if (string.IsNullOrEmpty(MeterNumber))
            {
                Acr.UserDialogs.ToastConfig t = new Acr.UserDialogs.ToastConfig("Please select meter number") { BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White };
                Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                return false;
            }
            else if (!CrossConnectivity.Current.IsConnected)
            {
                Acr.UserDialogs.ToastConfig t = new Acr.UserDialogs.ToastConfig("Please enable internet") { BackgroundColor = System.Drawing.Color.Red, MessageTextColor = System.Drawing.Color.White };
                Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Pushes onto the master-detail's Detail stack when it is a NavigationPage. Otherwise it
        /// replaces Detail with a new NavigationPage rooted at the given page.
        /// </summary>
        private void NavigateDetailPage(Page page)
        {
            NavigationPage navigation = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (navigation != null)
                navigation.PushAsync(page);
            else
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
        }
        /// <summary>
        /// Pops the shared Detail navigation stack rather than this page's own Navigation. The try
        /// block only sees exceptions thrown before PopAsync returns its task.
        /// </summary>
        private void PopPage()
        {
            try
            {
                NavigationPage mainPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (mainPage != null)
                {
                    mainPage.PopAsync();
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// No offset is added here; the CA only passes through Int64. That drops leading zeros, so
        /// "00123" is sent as "123".
        /// </summary>
        private void MDMMoreDetail_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CaNumber))
            {
                return;
            }
            string orignalCA = Convert.ToString(Convert.ToInt64(CaNumber));
            Navigation.PushAsync(new WebViewPage(URLS.MDMWebPortal + orignalCA));
        }
    }
}
