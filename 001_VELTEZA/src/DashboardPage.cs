/*
 * Drives the dashboard page. It fills a CA picker from the local CADetails table, shows the
 * outstanding bill for the chosen CA, and sends each tile tap to another page, a web view or an
 * external URL. The constructor binds the view model and controls, then starts asynchronous work
 * without awaiting it: the upgrade check, the daily cache reset, the CA download, push token
 * registration and the credential check. OnAppearing repeats the cache reset, the outstanding
 * fetch and the version checks each time the page shows. Static fields carry shared state: Lang
 * picks Hindi or English text, isBlocked stops the feature handlers, and GlobalSelectedCA holds
 * the picker's choice. Stored preferences read through IPreferences carry the rest. Outstanding
 * data goes from a '#'-separated web reply into a single ClsOutstanding row, which SetBinding
 * pushes to the labels through the view model.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Static, so every DashboardPage shares them. InstaPay_Clicked overwrites both just before
        /// it builds its payment URL.
        /// </summary>
        public static String email = "";
        public static String mobile = "";

        /// <summary>
        /// Mirrors the stored upgrade flag and is written only by CheckAppUpgrade. While it is
        /// true, OnAppearing skips its refreshes and every feature handler does nothing. Being
        /// static, it keeps its value when a language switch builds a new dashboard.
        /// </summary>
        public static Boolean isBlocked = false;

        /// <summary>
        /// Device height from IDeviceSize, read only on iOS. SetUserInterface compares it with 568
        /// and 1000.
        /// </summary>
        public double h;

        /// <summary>
        /// "hi" selects the Hindi texts throughout the page. Any other value, including the initial
        /// empty string, selects the English texts. The two language buttons set it.
        /// </summary>
        public static String Lang = "";

        /// <summary>
        /// The CA last chosen in the picker. MyAccount_Clicked and SelfReading_Clicked read this
        /// instead of the stored CA preference, so it stays empty until the picker raises
        /// SelectedIndexChanged with a valid index.
        /// </summary>
        public static string GlobalSelectedCA = "";

        /// <summary>
        /// Platform SQLite connection for the local cache tables (CADetails, ClsOutstanding,
        /// ClsAlerts and the per-CA detail tables).
        /// </summary>
        SQLiteConnection dbconn;

        public ServiceCAll CurrentCallServiceDecision = ServiceCAll.NO;

        /// <summary>
        /// Bound as the page's BindingContext. SetBinding asks it to reload and then copies its
        /// SetAmount text into lblAmt.
        /// </summary>
        private CommonViewModelForOutStanding vmObj;

        /// <summary>
        /// Each new dashboard overwrites this, so it points to the most recently constructed page.
        /// </summary>
        public static DashboardPage CurrentInstace = null;
        /// <summary>
        /// The order matters. The named controls exist only after InitializeComponent. The view
        /// model must exist before SetBinding. The picker is filled from the local table before
        /// SetPickerInitial selects the stored CA. The network calls that follow are async void and
        /// not awaited, so the constructor returns before any reply arrives.
        /// </summary>
        public DashboardPage()
        {
			InitializeComponent ();
            CurrentInstace = this;

            //Register your database connection 

            dbconn = DependencyService.Get<ISQLite>().GetConnection();

            NavigationPage.SetHasNavigationBar(this, false);
           
            // Created before SetBinding, which calls into it. SetInitialValues calls SetBinding
            // again once the picker is filled.
            vmObj = new CommonViewModelForOutStanding();

            BindingContext = vmObj;

            SetBinding();

            SetInitialValues();

            SetUserInterface();

            SetEvent();

            // Shows only the button for the other language: a Hindi page offers English, and any
            // other Lang offers Hindi.
            if (Lang == "hi")
            {
                EngLang.IsVisible = true;
                HinLang.IsVisible = false;
            }
            else
            {
                EngLang.IsVisible = false;
                HinLang.IsVisible = true;
            }
            // The CA list is downloaded only when a mobile number is stored and the local
            // CADetails table is empty. When the reply arrives, GettingCANumber refills the table
            // and then the picker.
            if(!String.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
            {
                var tempcaListTemp = dbconn.Table<CADetails>();

                if (tempcaListTemp.Count() == 0)
                {
                    GettingCANumber();
                }
            }
            
            // CheckAppUpgrade sets isBlocked only after its web call returns. The isBlocked test
            // for the banner below runs straight away and so sees the value held before this
            // reply: false on first start, otherwise whatever the last check left.
            CheckAppUpgrade();
            // Clears the per-CA caches when the stored refresh date is not today.
            CheckDBDateWise();
            // Selects the stored CA in the picker. A stored CA that is not listed gives IndexOf
            // -1, which clears the selection.
            SetPickerInitial();


            // A token waiting in Strings.FCMToken is saved first and then read back from
            // preferences, so the value registered is the one stored. With no fresh token, the
            // saved key is registered only when GetFCMTokenFlag is false and the key is not empty.
            if (!String.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
            {
                if(!String.IsNullOrEmpty(Strings.FCMToken))
                {
                    DependencyService.Get<IPreferences>().SetFCMKey(Strings.FCMToken);
                    String savedToken = DependencyService.Get<IPreferences>().GetFCMKey();
                    RegisterFCMToken(savedToken);
                }
                else
                {
                    if (!DependencyService.Get<IPreferences>().GetFCMTokenFlag())
                    {
                        String savedToken = DependencyService.Get<IPreferences>().GetFCMKey();
                        if (!String.IsNullOrEmpty(savedToken))
                        {
                            RegisterFCMToken(savedToken);
                        }
                    }
                }
            }
         

            // The credential check is skipped only when both the credentials flag and the SMP
            // registration flag are true. Every other combination runs checkCredentails.
            if (!String.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
            {
                if (!DependencyService.Get<IPreferences>().GetCredentialsFlag())
                {
                    checkCredentails();
                }
                else
                {
                    if(!DependencyService.Get<IPreferences>().GetSMPRegistration())
                    {
                        checkCredentails();
                    }
                }
            }

            // The Android banner is pushed here, once per page construction. iOS pushes it from
            // OnAppearing instead. On both platforms it needs App.closedPopup to equal "Not
            // Closed" exactly and the stored banner preference to be true.
            if (!isBlocked)
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    BannerPopUpPage bannerPage = new BannerPopUpPage();

                    String openValue = App.closedPopup;
                    bool popupShow = DependencyService.Get<IPreferences>().GetPBannerDisplay();

                    if (openValue == "Not Closed" && popupShow)
                    {
                        PopupNavigation.Instance.PushAsync(bannerPage, true);
                    }
                }
            }
        }

        /// <summary>
        /// Per instance and false on start. It is set before the awaited push, so a second reply
        /// that arrives while the update page is still opening sees it already set.
        /// </summary>
        bool updatePageOpened;

        /// <summary>
        /// The reply is a '#'-separated list. When the first field is "1", the list needs at least
        /// seven fields, and fields 1 to 6 go to the AppUpdate page in order. Any other first
        /// field, and an empty or null reply, store false. For example, "1#f#n#v#m#h#u" blocks the
        /// page and opens the update page, while "0" unblocks it.
        /// </summary>
        async void CheckAppUpgrade()
        {
            String upgradeAvailable = await WebServices.GetAppUpgrade();

            if (!String.IsNullOrEmpty(upgradeAvailable))
           {
                String[] values = upgradeAvailable.Split('#');

                if(values[0] == "1")
                {
                    var flag = values[1];
                    var appName = values[2];
                    var versionString = values[3];
                    var msg = values[4];
                    var hi_msg = values[5];
                    var URL = values[6];

                    // The flag is written to preferences and read back, so isBlocked always equals
                    // what is stored and survives a restart of the app.
                    DependencyService.Get<IPreferences>().SetIsAppUpgrade(true);
                    isBlocked = DependencyService.Get<IPreferences>().GetIsAppUpgrade();

                    // The check runs from this page's constructor and OnAppearing: only the first
                    // reply opens the update page, once for each dashboard page.
                    if (isBlocked && !updatePageOpened)
                    {
                        updatePageOpened = true;
                        await Navigation.PushAsync(new AppUpdate(flag, appName, versionString, msg, hi_msg, URL));
                    }
                }
                else
                {
                    DependencyService.Get<IPreferences>().SetIsAppUpgrade(false);
                    isBlocked = DependencyService.Get<IPreferences>().GetIsAppUpgrade();
                }
                
            }
            else
            {
                DependencyService.Get<IPreferences>().SetIsAppUpgrade(false);
                isBlocked = DependencyService.Get<IPreferences>().GetIsAppUpgrade();
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible, which includes returning from pushed pages. A
        /// blocked page skips everything here, including the iOS banner.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if(!isBlocked)
            {
                // The alert badge is refreshed only when the toolbar view exists. Any failure
                // while counting or setting the label is ignored.
                if(ToolbarView.Current != null)
                {
                    try
                    {
                        SetCount();
                    }
                    catch (Exception e) { }
                }

                CheckDBDateWise();

                // The stored CA is copied into Strings.CANumberGlob before the fetch.
                // FetchOutStandingDetailsNew always calls the server, unlike
                // FetchOutstandinDetails, which first returns early on a cached row.
                String caNumber = DependencyService.Get<IPreferences>().GetCANumber();

                if (!String.IsNullOrEmpty(caNumber))
                {
                    Strings.CANumberGlob = caNumber;
                    FetchOutStandingDetailsNew(caNumber);
                }

                // Both upgrade checks run again on every appearance. CheckAppUpgrade can push its
                // page at most once per dashboard, while CheckVersionNumber_U can show its alert
                // on each appearance.
                CheckAppUpgrade();

                CheckVersionNumber_U();

                if (Device.OS == TargetPlatform.iOS)
                {
                    BannerPopUpPage bannerPage = new BannerPopUpPage();

                    String openValue = App.closedPopup;

                    bool popupShow = DependencyService.Get<IPreferences>().GetPBannerDisplay();

                    if (openValue == "Not Closed" && popupShow)
                    {
                        // Wait() blocks the calling thread for half a second before the popup is
                        // pushed. btnHid_Clicked then blocks it for a further two seconds.
                        Task.Delay(500).Wait();
                        PopupNavigation.Instance.PushAsync(bannerPage, true);

                        btnHid_Clicked(this, EventArgs.Empty);




                    }
                }
            }
        }

        /// <summary>
        /// Counts the ClsAlerts rows whose ReadFlag is false. Any exception from the query gives 0,
        /// so the badge simply hides.
        /// </summary>
        int GetAlertsCount()
        {
            try
            {
                var alertsList = dbconn.Query<ClsAlerts>("select * from ClsAlerts where ReadFlag=?", false);

                if (alertsList != null)
                {
                    return alertsList.Count;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the unread count into the toolbar's badge label. For example, 3 unread alerts
        /// show "3", while 0 hides the label and leaves its old text in place.
        /// </summary>
        public void SetCount()
        {
            try
            {
                Label lblCount = toolbar.GetCountLabel();

                var count = GetAlertsCount();

                if (count > 0)
                {
                    lblCount.Text = count.ToString();
                    lblCount.IsVisible = true;
                }
                else
                {
                    lblCount.IsVisible = false;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Runs only when the credentials flag is stored as true. It asks App.SapClient for the
        /// version record of "IOS" or "AND". FlagUpdate "X" makes the prompt mandatory: Yes opens
        /// the store through RateApp and No closes the app. An empty FlagUpdate gives an optional
        /// prompt. Any other flag shows nothing.
        /// </summary>
        async void CheckVersionNumber()
        {
            try
            {
                String versionNumber = DependencyService.Get<IVersionAndRateApp>().VersionNumber();
                if (DependencyService.Get<IPreferences>().GetCredentialsFlag())
                {
                    String appTYpe = string.Empty;
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        appTYpe = "IOS";
                    }
                    if (Device.OS == TargetPlatform.Android)
                    {
                        appTYpe = "AND";
                    }

                    String query = "AppVersionSet('" + appTYpe + "')";
                    var obj = await App.SapClient.SingleAsync<ClsVersion>(URLS.ServiceNoti, query, true, "d");

                    if (obj.Item1 != null)
                    {
                        int requiredMajor = 0;
                        int requiredMinor = 0;
                        int appVersionMajor = 0;
                        int appVersionMinor = 0;
                        // The values are parsed in order, and a failure leaves the later ones at
                        // 0. If the server's major part fails to parse, every value stays 0 and no
                        // prompt appears. If only the app's version fails, its major stays 0,
                        // which is below any positive required major, so a prompt appears.
                        try
                        {
                            requiredMajor = Convert.ToInt32(obj.Item1.VersionNo.Split('.')[0]);
                            requiredMinor = 20;
                            appVersionMajor = Convert.ToInt32(versionNumber.Split('.')[0]);
                            appVersionMinor = Convert.ToInt32(versionNumber.Split('.')[1]);
                        }
                        catch (Exception e)
                        {
                        }
                        // The minor threshold is the constant 20, not the minor part of the server
                        // version. Only the server's major part is read. Example: server "4.x"
                        // prompts app "3.25" and "4.19", but not app "4.20".
                        if (appVersionMajor < requiredMajor || (appVersionMajor == requiredMajor && appVersionMinor < requiredMinor))
                        {
                            if (obj.Item1.FlagUpdate.Equals("X"))
                            {
                                if (Lang == "hi")
                                {
                                    bool answer = await DisplayAlert("चेतावनी", obj.Item1.Message, "हाँ", "नहीं");
                                    if (answer)
                                    {
                                        DependencyService.Get<IVersionAndRateApp>().RateApp();
                                    }
                                    else
                                    {
                                        DependencyService.Get<IPreferences>().CloseApp();
                                    }
                                }
                                else
                                {
                                    bool answer = await DisplayAlert("Alert!", obj.Item1.Message, "Yes", "No");
                                    if (answer)
                                    {
                                        DependencyService.Get<IVersionAndRateApp>().RateApp();
                                    }
                                    else
                                    {
                                        DependencyService.Get<IPreferences>().CloseApp();
                                    }
                                }
                            }
                            else if (String.IsNullOrEmpty(obj.Item1.FlagUpdate))
                            {
                                if (Lang == "hi")
                                {
                                    bool answer = await DisplayAlert("चेतावनी", "कृपया एप्लिकेशन अपडेट करें .. नया संस्करण उपलब्ध है।", "हाँ", "नहीं");
                                    if (answer)
                                    {
                                        DependencyService.Get<IVersionAndRateApp>().RateApp();
                                    }
                                }
                                else
                                {
                                    bool answer = await DisplayAlert("Alert!", "Please update app.. new version is available", "Yes", "No");
                                    if (answer)
                                    {
                                        DependencyService.Get<IVersionAndRateApp>().RateApp();
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception exe) { }
        }

        /// <summary>
        /// Sends the stored mobile number, the token and "iOS" or "Android". Only the exact reply
        /// "Data Saved Successfully" sets the registration flag to true and shows a toast. Any
        /// other non-empty reply sets it to false, and a null or empty reply leaves the flag
        /// unchanged.
        /// </summary>
        async void RegisterFCMToken(String token)
        {
            String appTYpe = string.Empty;
            if (Device.OS == TargetPlatform.iOS)
            {
                appTYpe = "iOS";
            }
            if (Device.OS == TargetPlatform.Android)
            {
                appTYpe = "Android";
            }

            var result = await WebServices.RegisterFCMToken(DependencyService.Get<IPreferences>().GetMobileNo(), token,appTYpe);

            if (!String.IsNullOrEmpty(result))
            {
                if (result.Equals("Data Saved Successfully"))
                {
                    
                    UserDialogs.Instance.Toast("FCM registration successful");
                    DependencyService.Get<IPreferences>().SetFCMRegistration(true);

                }
                else
                {
                    DependencyService.Get<IPreferences>().SetFCMRegistration(false);
                }
            }

        }

        /// <summary>
        /// The refresh date is stored with the invariant "d" pattern (MM/dd/yyyy), so the stored
        /// string and today's string compare the same way whatever the device culture is. An empty
        /// stored date clears nothing and stores nothing. In that case the date is first written by
        /// a successful FetchOutstandinDetails.
        /// </summary>
        void CheckDBDateWise()
        {
            String lastDateKey = DependencyService.Get<IPreferences>().GetBPMeterRefreshDate();

            if (String.IsNullOrEmpty(lastDateKey))
            {
                return;
            }

            if (!lastDateKey.Equals(DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture)))
            {
                // Clears the eleven per-CA cache tables. CADetails is not cleared here, because
                // GettingCANumberOnSYNC replaces it when its reply arrives.
                dbconn.DeleteAll<ClsMeter>();
                dbconn.DeleteAll<CANumberWiseDetails>();
                dbconn.DeleteAll<ClsPayment>();
                dbconn.DeleteAll<ClsBillDetails>();
                dbconn.DeleteAll<ClsConsumptionNew>();
                dbconn.DeleteAll<ClsComplaintTypeHead>();
                dbconn.DeleteAll<ClsComplaintType>();
                dbconn.DeleteAll<ClsComplSubType>();
                dbconn.DeleteAll<ClsCustomerProfile>();
                dbconn.DeleteAll<ClsCustomerDetail>();
                dbconn.DeleteAll<ClsOutstanding>();

                GettingCANumberOnSYNC();

                // The new date is stored right after the sync is started, not after it finishes. A
                // failed or offline sync therefore does not repeat the reset until the next day.
                DependencyService.Get<IPreferences>().SetBpMeterRefereshDate(DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Reads the CA from preferences, not from GlobalSelectedCA. The customer-detail lookup
        /// gets the plain CA, while the URL carries the offset one. A non-numeric CA makes Convert
        /// throw, and the catch ends the handler without any message.
        /// </summary>
        async void InstaPay_Clicked(object sender, EventArgs e)
        {
            if (!await validationInternet())
            {
                return;
            }
            if (!isBlocked)
            {
                String ca = DependencyService.Get<IPreferences>().GetCANumber();

                if (String.IsNullOrEmpty(ca))
                {
                    if (Lang == "hi")
                    {
                        UserDialogs.Instance.Alert("सीए नंबर उपलब्ध नहीं है।", "चेतावनी", "ठीक है");
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("CA number not available", "Alert!", "OK");
                    }
                    return;
                }
                try
                {
                    Int64 LongCA = Convert.ToInt64(ca);
                    // The CA sent in the URL is offset by Strings.EncyNumber, as in MyAccount_Clicked
                    // and SelfReading_Clicked. Example: CA 100052229 is sent as 100000000.
                    Int64 NewCA = LongCA + Strings.EncyNumber;

                    String caString = Convert.ToString(NewCA);

                    mobile = DependencyService.Get<IPreferences>().GetMobileNo();
                    email = "NA";

                    // The reply is split on '~', and its second field, trimmed, becomes the email.
                    // A null reply, or one without '~', leaves "NA".
                    var result = await WebServices.getCustomerDetail(LongCA);

                    if (result != null)
                    {
                        String[] val = result.Split('~');

                        if (val.Length > 1)
                        {
                            email = val[1].Trim();
                        }
                    }

                    if (Lang == "hi")
                    {
                        String urlString = "https://www.utility-portal.example/urlnav.aspx?un=5001&cn=" + caString + "&mob=" + mobile + "&email=" + email;
                        Navigation.PushAsync(new WebViewPage(urlString));
                    }
                    else
                    {
                        String urlString = "https://www.utility-portal.example/urlnav.aspx?un=5001&cn=" + caString + "&mob=" + mobile + "&email=" + email;
                        Navigation.PushAsync(new WebViewPage(urlString));
                    }
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// A change of index raises the picker's SelectedIndexChanged event, which updates the
        /// selected CA and fetches its outstanding amount. An index of -1 is ignored by that
        /// handler.
        /// </summary>
        private void SetPickerInitial()
        {
            if(pickerCA.Items != null)
            {
                String ca = DependencyService.Get<IPreferences>().GetCANumber();
                int index = pickerCA.Items.IndexOf(ca);
                pickerCA.SelectedIndex = index;

            }

        }

        /// <summary>
        /// Clears only the outstanding-amount cache. The other per-CA tables are left as they are.
        /// </summary>
        private void ClearDatabase()
        {
            dbconn.DeleteAll<ClsOutstanding>();
        }

        /// <summary>
        /// Must run after the ClsOutstanding row is replaced. That is why both fetch methods call
        /// it right after their Insert: the view model reloads first, and only then is its amount
        /// text copied to the label.
        /// </summary>
        void SetBinding()
        {

            vmObj.SetBinding();

            lblRupyee.Text = "₹  ";
            lblAmt.Text = vmObj.SetAmount;
        }

        /// <summary>
        /// The iOS height bands are cumulative. The band h &lt;= 568 and the band h &gt; 568
        /// exclude each other, and h &gt; 1000 then raises the font sizes on top of the h &gt; 568
        /// settings. For example, h = 1024 ends with RowSpacing 5, the initial 10 having been
        /// overwritten, and a Large lblselectCA font. The tablet block runs last on both platforms
        /// and overrides these values again.
        /// </summary>
        void SetUserInterface()
        {
            if (Device.RuntimePlatform == "Android")
            {
                actLoaderAmount.Scale = .5;
            }

            if (Device.OS == TargetPlatform.iOS)
            {
                gridContainer.RowSpacing = 10;
                lytBillDetails.Padding = new Thickness(10);

                h = DependencyService.Get<IDeviceSize>().height();

                if (h <= 568)
                {
                    lblselectCA.FontSize = 12;

                    pickerCA.BackgroundColor = Color.Transparent;

                    btnInstaPay.HeightRequest = 30;
                }
                if (h > 568)
                {
                    gridContainer.RowSpacing = 5;

                    lblselectCA.FontSize = 13;

                    pickerCA.BackgroundColor = Color.Transparent;

                    btnInstaPay.HeightRequest = 30;
                }

                if (h > 1000)
                {
                    lblselectCA.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    lblUsername.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    lblBillMonth.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    lblBillMonthValue.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

                    lblDueDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    lblDueDateValue.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

                    lblPaybleAmt.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    btnInstaPay.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                    btnInstaPay.WidthRequest = App.width / 4;
                    btnInstaPay.HeightRequest = 50;

                    lblBillPayment.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    lblEmpVerification.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    lblOutageInfo.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                    lblMyAccount.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    lblSamvaad.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    lblSafety.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    lblStreetLight.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                }
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    gridContainer.RowSpacing = 8;
                    // Android tablets swap the tile button images for their tablet variants and
                    // use a row spacing of 8.
                    btnBillPayment.BackgroundSource = "btn_bill_payment_tab";
                    btnEmpVerification.BackgroundSource = "btn_emp_verification_tab";
                    btnOutageInfo.BackgroundSource = "btn_outage_info_tab";
                    btnMyAccount.BackgroundSource = "btn_myaccount_tab";
                    btnSafety.BackgroundSource = "btn_safety_tab";
                    btnSelfReading.BackgroundSource = "btn_self_reading";
                    btnStreetLight.BackgroundSource = "btn_streetlight_tab";
                }

                lblselectCA.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblUsername.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblBillMonth.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillMonthValue.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

                lblDueDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblDueDateValue.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

                lblPaybleAmt.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                btnInstaPay.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                btnInstaPay.WidthRequest = App.width / 4;
                btnInstaPay.HeightRequest = 50;

                lblBillPayment.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmpVerification.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblOutageInfo.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                lblMyAccount.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblSamvaad.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblSafety.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblSelfreading.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblStreetLight.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

                lblBillPayment.Margin = new Thickness(0, 0, 0, 20);
                lblEmpVerification.Margin = new Thickness(0, 0, 0, 20);
                lblOutageInfo.Margin = new Thickness(0, 0, 0, 20);
                lblMyAccount.Margin = new Thickness(0, 0, 0, 20);
                lblSamvaad.Margin = new Thickness(0, 0, 0, 20);
                lblSafety.Margin = new Thickness(0, 0, 0, 20);
            }
        }

        /// <summary>
        /// Returns only when both the mobile number and the CA are empty. With either one present,
        /// it clears the same eleven tables as the daily reset, re-syncs the CA list and fetches
        /// the outstanding amount. ClsOutstanding has just been emptied, so that fetch cannot
        /// return early on a cached row.
        /// </summary>
        public void UpdatingData()
        {
            String msnString = DependencyService.Get<IPreferences>().GetMobileNo();
            String caString = DependencyService.Get<IPreferences>().GetCANumber();

            if (String.IsNullOrEmpty(msnString) && String.IsNullOrEmpty(caString))
            {
                return;
            }

            dbconn.DeleteAll<ClsMeter>();
            dbconn.DeleteAll<CANumberWiseDetails>();
            dbconn.DeleteAll<ClsPayment>();
            dbconn.DeleteAll<ClsBillDetails>();
            dbconn.DeleteAll<ClsConsumptionNew>();
            dbconn.DeleteAll<ClsComplaintTypeHead>();
            dbconn.DeleteAll<ClsComplaintType>();
            dbconn.DeleteAll<ClsComplSubType>();
            dbconn.DeleteAll<ClsCustomerProfile>();
            dbconn.DeleteAll<ClsCustomerDetail>();
            dbconn.DeleteAll<ClsOutstanding>();

            GettingCANumberOnSYNC();

            FetchOutstandinDetails(caString);


        }

        /// <summary>
        /// Appends every CADetails row to the picker without clearing its items first.
        /// SetInitialValuesOnSync is the variant that skips numbers already listed. With exactly
        /// one CA, index 0 is selected, which raises SelectedIndexChanged and fetches that CA's
        /// amount. An empty table only changes the picker's title text.
        /// </summary>
        void SetInitialValues()
        {
            TableQuery<CADetails> tempcaList = dbconn.Table<CADetails>();

            if (tempcaList.Count() > 0)
            {
                foreach (var tempca in tempcaList)
                {
                    pickerCA.Items.Add(tempca.CANumber);
                }
                if (pickerCA.Items.Count() == 1)
                {
                    pickerCA.SelectedIndex = 0;
                }
            }
            else
            {
                if (Lang == "hi")
                {
                    pickerCA.Title = "कोई सीए उपलब्ध नहीं है";
                }
                else
                {
                    pickerCA.Title = "No CA Available";
                }
            }
            SetBinding();
        }

        void SetEvent()
        {
        }

        /// <summary>
        /// Needs a stored mobile number. Without one, a toast is shown and nothing opens.
        /// </summary>
        private void EmpVeri_Clicked(object sender, EventArgs e)
        {
            if (!isBlocked)
            {
                if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
                {
                    NavigateDetailPage(new EmployeeVerificationPage());
                }
                else
                {
                    if(Lang == "hi")
                    {
                        UserDialogs.Instance.Toast("आप इस कार्यक्षमता तक नहीं पहुँच सकते");
                    }
                    else
                    {
                        UserDialogs.Instance.Toast("You can not access this functionality");
                    }
                }
            }
        }

        /// <summary>
        /// Opens without a connectivity or mobile-number check. Only the upgrade block stops it.
        /// </summary>
        private void BillPayment_Clicked(object sender, EventArgs e)
        {
            if (!isBlocked)
            {
                NavigateDetailPage(new BillPaymentPage());
            }
        }

        /// <summary>
        /// Checks in this order: connectivity first, then the upgrade block, then the stored mobile
        /// number.
        /// </summary>
        async void OutageInfo_Clicked(object sender, EventArgs e)
        {
            if (!await validationInternet())
            {
                return;
            }
            if (!isBlocked)
            {
                if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
                {


                    NavigateDetailPage(new OutagePageNew());
                }
                else
                {
                    if (Lang == "hi")
                    {
                        UserDialogs.Instance.Toast("आप इस कार्यक्षमता तक नहीं पहुँच सकते");
                    }
                    else
                    {
                        UserDialogs.Instance.Toast("You can not access this functionality");
                    }
                }
            }
        }

        /// <summary>
        /// The upgrade block is tested before connectivity, and the CA comes from GlobalSelectedCA.
        /// The token service receives the plain CA and mobile number, while the URL carries both
        /// with the offset added. Any conversion or network failure is caught and ignored.
        /// </summary>
        async void MyAccount_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!isBlocked)
                {

                    if (!await validationInternet())
                    {
                        return;
                    }

                    String caNumber = GlobalSelectedCA;

                    String mobile = MasterPage.MobileNo;

                    if (!String.IsNullOrEmpty(caNumber))
                    {
                        Int64 LongCA = Convert.ToInt64(caNumber);
                        Int64 NewCA = LongCA + Strings.EncyNumber;

                        String caString = Convert.ToString(NewCA);

                        // MasterPage.MobileNo gets the same offset as the CA. An empty or
                        // non-numeric mobile throws here and is swallowed by the outer catch.
                        Int64 LongMob = Convert.ToInt64(mobile);
                        Int64 NewMob = LongMob + Strings.EncyNumber;

                        String MobString = Convert.ToString(NewMob);

                        String tokenString = await WebServices.GenerateMDMToken(mobile, caNumber);

                        Uri uri = new Uri("https://www.utility-portal.example/myaccount/customer-login-other-app.aspx?cn=" + caString + "&source=app&mobile=" + MobString + "&token=" + tokenString + "");

                        Navigation.PushAsync(new WebViewPage("https://www.utility-portal.example/myaccount/customer-login-other-app.aspx?cn=" + caString + "&source=app&mobile=" + MobString + "&token=" + tokenString + ""));
                    }
                    else
                    {
                        if (Lang == "hi")
                        {
                            // The alert is not awaited, so the handler returns while it is still
                            // showing.
                            DisplayAlert("चेतावनी", "कृपया CA नंबर चुनें", "ठीक है");
                        }
                        else
                        {
                            DisplayAlert("Alert!", "Please Select CA Number", "OK");
                        }
                    }

                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// LaunchApp("no") reports whether the other app could be started. The install prompt
        /// appears only on Android and only when that result is false. Yes calls
        /// LaunchApp("install"). On other platforms the result is not used.
        /// </summary>
        async void Samvaad_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!await validationInternet())
                {
                    return;
                }
                if (!isBlocked)
                {
                    var isInstalled = await DependencyService.Get<IAppHandler>().LaunchApp("no");

                    if (Device.OS == TargetPlatform.Android)
                    {
                        if (!isInstalled)
                        {
                            if (Lang == "hi")
                            {
                                bool answer = await DisplayAlert("चेतावनी", "इस सुविधा का उपयोग करने के लिए, आपको IXVERA Samvaad ऐप इंस्टॉल करना होगा। क्या आप ऐप डाउनलोड करने के लिए Google Play Store पर आगे बढ़ना चाहते हैं?", "हाँ", "नहीं");

                                if (answer)
                                {
                                    isInstalled = await DependencyService.Get<IAppHandler>().LaunchApp("install");
                                }
                            }
                            else
                            {
                                bool answer = await DisplayAlert("Alert!", "To use this feature, you need to install IXVERA Samvaad app. Do you want to proceed to Google Play Store to download the app?", "Yes", "No");

                                if (answer)
                                {
                                    isInstalled = await DependencyService.Get<IAppHandler>().LaunchApp("install");
                                }
                            }


                        }
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// On Android, the location permission is requested only when its status is exactly Denied.
        /// A request that is denied again stops here, and every other status goes on. The page then
        /// opens only if validation finds both a connection and location services enabled.
        /// </summary>
        async void NearestPayCenter_Clicked(object sender, EventArgs e)
        {
            if (!isBlocked)
            {
                if (Device.OS == TargetPlatform.Android)
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                    if (status == PermissionStatus.Denied)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);

                        if (results[Permission.Location] == PermissionStatus.Denied)
                        {
                            return;
                        }

                    }
                   
                }

                if (!await validation())
                {
                    return;
                }

                NavigateDetailPage(new NearestPaymentCenterPage());
            }
        }

        /// <summary>
        /// Opens without connectivity or permission checks. Only the upgrade block stops it.
        /// </summary>
        void Safety_Clicked(object sender, EventArgs e)
        {
            if (!isBlocked)
            {
                NavigateDetailPage(new SafetyPage());
            }
        }

        /// <summary>
        /// Runs validation, which needs both connectivity and GPS, before the upgrade block check.
        /// It then opens the external self-reading URL with the offset CA taken from
        /// GlobalSelectedCA.
        /// </summary>
        async void SelfReading_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!await validation())
                {
                    return;
                }
                if (!isBlocked)
                {
                    String caNumber = GlobalSelectedCA;

                    if (!String.IsNullOrEmpty(caNumber))
                    {
                        Int64 LongCA = Convert.ToInt64(caNumber);
                        Int64 NewCA = LongCA + Strings.EncyNumber;

                        String caString = Convert.ToString(NewCA);

                        Device.OpenUri(new Uri(URLS.SelfReading + "?cn=" + caString));
                    }
                    else
                    {
                        if (Lang == "hi")
                        {
                            DisplayAlert("चेतावनी", "कृपया CA नंबर चुनें", "ठीक है");
                        }
                        else
                        {
                            DisplayAlert("Alert!", "Please Select CA Number", "OK");
                        }

                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Needs both connectivity and GPS before it opens the page.
        /// </summary>
        async void NewConnection_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!await validation())
                {
                    return;
                }
                if (!isBlocked)
                {
                    NavigateDetailPage(new NewConnectionPage());
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The platform locale, App.CultureCode and Lang are all set before the new shell is built,
        /// so the new pages read "hi" while they are being constructed.
        /// </summary>
        private void HinLang_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<ILocalize>().ChangeLocale("hi");
            App.CultureCode = "hi";
            Lang = "hi";
            MasterDetails masterDetail = new MasterDetails();
            // The shell is replaced by a new one, so every page is rebuilt in the new locale.
            Application.Current.MainPage = masterDetail;
        }

        /// <summary>
        /// SetLocale takes no culture and sets CultureCode to empty. Lang becomes "en", which is
        /// not "hi", so every check on this page selects English.
        /// </summary>
        private void EngLang_Clicked(object sender, EventArgs e)
        {

            DependencyService.Get<ILocalize>().SetLocale();
            App.CultureCode = string.Empty;
            Lang = "en";

            MasterDetails masterDetail = new MasterDetails();
            Application.Current.MainPage = masterDetail;
        }

        async void StreetLightCom_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!await validation())
                {
                    return;
                }
                if (!isBlocked)
                {
                    NavigateDetailPage(new StreetLightComplaintsPage());
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Uses the stored CA preference. A true result opens the smart meter dashboard with the
        /// parsed meter list. Anything else shows a red toast in the current language.
        /// </summary>
        async void BtnSmartMeter_Clicked(object sender, EventArgs e)
        {
            if (!await validationInternet())
            {
                return;
            }
            if (!isBlocked)
            {
                String caNumber = DependencyService.Get<IPreferences>().GetCANumber();
                var result = await CheckSmartMeterCANumber(caNumber);

                if (result.Item1)
                {
                    NavigateDetailPage(new SmartMeterDashboard(result.Item2));
                }
                else
                {
                    if (Lang == "hi")
                    {
                        var toast = new ToastConfig("आपका परिसर में स्मार्ट मीटर नहीं है")
                        {
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White
                        };

                        UserDialogs.Instance.Toast(toast);

                    }
                    else
                    {

                        var toast = new ToastConfig("Smart Meter is not currently installed against this CA number")
                        {
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White
                        };

                        UserDialogs.Instance.Toast(toast);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a loading dialog for the call and hides it on both the normal path and the
        /// exception path. A null reply returns (false, null). A reply whose rows all lack '#'
        /// returns false with an object holding an empty list. Any exception returns (false, null).
        /// </summary>
        async Task<Tuple<bool, ClsSmartMeter>> CheckSmartMeterCANumber(String ca)
        {
            try
            {
                ClsSmartMeter obj = null;

                if(Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }
                // The request body is form-style. For example, CA 123 gives
                // ca=123&mobileno=""&imei="", with the two empty fields sent as a pair of quote
                // characters.
                var result = await WebServices.FetchSmartMeter(("ca=" + ca + "&mobileno=\"\"&imei=\"\""), URLS.BaseURL_Test_SmartMeter, URLS.FetchSmartMeter);
                UserDialogs.Instance.HideLoading();
                if (result != null)
                {
                    obj = new ClsSmartMeter();

                    obj.CANumber = ca;
                    obj.MeterDetails = new System.Collections.Generic.List<SMeterDetails>();
                    // Every '#' row needs at least three fields or the catch returns false. The
                    // tuple is true only when at least one meter row was parsed.
                    foreach (var res in result.@string)
                    {
                        if (res.Contains("#"))
                        {
                            String[] vals = res.Split('#');
                            if (vals != null)
                            {
                                // For example, the row "A#B#C" becomes SMNumber A, SMname B and
                                // Status C. Fields after the third are ignored.
                                obj.MeterDetails.Add(new SMeterDetails { SMNumber = vals[0], SMname = vals[1], Status = vals[2] });
                            }
                        }
                    }
                    if (obj.MeterDetails.Count > 0)
                    {
                        return new Tuple<bool, ClsSmartMeter>(true, obj);
                    }
                }
                else
                {
                    return new Tuple<bool, ClsSmartMeter>(false, obj);
                }

                return new Tuple<bool, ClsSmartMeter>(false, obj);
            }
            catch(Exception e)
            {
                UserDialogs.Instance.HideLoading();
                return new Tuple<bool, ClsSmartMeter>(false, null);
            }
        }

        /// <summary>
        /// Pushes onto the current detail NavigationPage, found through the static MasterDetails
        /// instance, and does not await the push. If the detail is not a NavigationPage, the page
        /// is wrapped in a new one and replaces the detail.
        /// </summary>
        void NavigateDetailPage(Page page)
        {
            var detailPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (detailPage != null)
            {
                detailPage.PushAsync(page);
            }
            else
            {
                NavigationPage newDetail = new NavigationPage(page);

                MasterDetails.masterDetailInstatnce.Detail = newDetail;
            }
        }

        /// <summary>
        /// Returns true only when the device is connected and location services are enabled.
        /// Connectivity is tested first, so an offline device never sees the GPS prompt. Every
        /// failing case returns false, whether the user opens the settings or declines.
        /// </summary>
        async Task<bool> validation()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (Lang == "hi")
                {
                    bool yes = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");

                    if (yes)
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
                    bool yes = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");

                    if (yes)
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
            if (!CrossGeolocator.Current.IsGeolocationEnabled)
            {
                if (Lang == "hi")
                {
                    bool yes = await DisplayAlert("चेतावनी", "कृपया GPS सक्षम करें।", "सेटिंग खोलें", "नहीं");

                    if (yes)
                    {
                        DependencyService.Get<IPreferences>().OpenGpsSetting();
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    bool yes = await DisplayAlert("Alert!", "Please Enable GPS", "Open Setting", "No");

                    if (yes)
                    {
                        DependencyService.Get<IPreferences>().OpenGpsSetting();
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same connectivity prompt as validation, without the GPS test. It returns true only when
        /// connected.
        /// </summary>
        async Task<bool> validationInternet()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (Lang == "hi")
                {
                    bool yes = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");

                    if (yes)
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
                    bool yes = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");

                    if (yes)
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

            return true;

        }

        /// <summary>
        /// Always calls the server and ignores the cache. A reply containing "FALSE" anywhere is
        /// tested first, so it wins even if the reply also contains '#'. That reply stores a blank
        /// row without a CA number. A '#' reply needs five fields: bill month, amount, due date,
        /// previous amount and email. A null reply changes nothing.
        /// </summary>
        public async void FetchOutStandingDetailsNew(String CaNumber)
        {
            String msnString = DependencyService.Get<IPreferences>().GetMobileNo();
            try
            {
                actLoaderAmount.IsRunning = true;
                if (Device.RuntimePlatform == "Android")
                {
                    actLoaderAmount.IsRunning = true;
                }

                var result = await WebServices.FetchOutStandingAmount(CaNumber, msnString, "");

                if (Device.RuntimePlatform == "iOS")
                {
                    actLoaderAmount.IsRunning = false;
                }

                if (Device.RuntimePlatform == "Android")
                {
                    actLoaderAmount.IsRunning = false;
                }

                if (result != null)
                {
                    if (result.Contains("FALSE"))
                    {
                        ClsOutstanding obj = new ClsOutstanding();

                        obj.BillMonth = "";
                        obj.PaybleAmount ="";
                        obj.DueDate = "";
                        obj.PreviousAmount = "";
                        obj.EmailID = "";

                        // DeleteAll before Insert keeps exactly one ClsOutstanding row, always for
                        // the CA fetched last. The blank row has no CAnumber, so the cache lookup
                        // in FetchOutstandinDetails never matches it.
                        dbconn.DeleteAll<ClsOutstanding>();

                        dbconn.Insert(obj);

                        SetBinding();



                    }
                    else if (result.Contains("#"))
                    {
                        String[] values = result.Split('#');

                        ClsOutstanding obj = new ClsOutstanding();

                        obj.CAnumber = CaNumber;
                        obj.BillMonth = values[0];
                        obj.PaybleAmount = values[1];

                        // The amount is parsed with the current culture. For example, "1250.50"
                        // shows the due-date label and the pay button and stores the due date. "0"
                        // hides both and leaves DueDate unset. A non-numeric amount throws, and
                        // the catch runs.
                        if (Convert.ToDecimal(values[1]) > Convert.ToDecimal(0.0))
                        {
                            lblDueDate.IsVisible = true;
                            btnInstaPay.IsVisible = true;
                            obj.DueDate = values[2];
                        }
                        else
                        {
                            lblDueDate.IsVisible = false;
                            btnInstaPay.IsVisible = false;

                        }

                        obj.PreviousAmount = values[3];

                        obj.EmailID = values[4];

                        dbconn.DeleteAll<ClsOutstanding>();
                        dbconn.Insert(obj);

                        SetBinding();
                    }
                }
            }
            catch (Exception e)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// Returns at once if the single cached row already belongs to this CA. When offline, only
        /// the choice "Open Setting" returns after the prompt. Choosing "No" falls through and
        /// still attempts the fetch.
        /// </summary>
        public async void FetchOutstandinDetails(String CaNumber)
        {
            var tempOSList = dbconn.Query<ClsOutstanding>("select * from ClsOutstanding where CAnumber=?", CaNumber);

            if (tempOSList.Count() > 0)
            {
                return;
            }
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (Lang == "hi")
                {

                    bool yes = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");

                    if (yes)
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return;
                    }
                }
                else
                {
                    bool yes = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");

                    if (yes)
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return;
                    }

                }
            }

            String msnString = DependencyService.Get<IPreferences>().GetMobileNo();
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    actLoaderAmount.IsRunning = true;
                }
                if (Device.RuntimePlatform == "Android")
                {
                    actLoaderAmount.IsRunning = true;
                }

                var result = await WebServices.FetchOutStandingAmount(CaNumber, msnString, "");

                if (Device.RuntimePlatform == "iOS")
                {
                    actLoaderAmount.IsRunning = false;
                }

                if (Device.RuntimePlatform == "Android")
                {
                    actLoaderAmount.IsRunning = false;
                }

                if (result != null)
                {
                    // Unlike FetchOutStandingDetailsNew, this path awaits a "no outstanding
                    // amount" alert before it stores the blank row.
                    if (result.Contains("FALSE"))
                    {
                        if (Lang == "hi")
                        {
                            
                            await DisplayAlert("चेतावनी", "कोई बकाया राशि नहीं हैं", "ठीक है");
                        }
                        else
                        {
                            
                            await DisplayAlert("Alert!", "No Outstanding Amount", "OK");
                        }

                        ClsOutstanding obj = new ClsOutstanding();

                        obj.BillMonth ="";
                        obj.PaybleAmount ="";
                        obj.DueDate ="";
                        obj.PreviousAmount ="";
                        obj.EmailID ="";

                        dbconn.DeleteAll<ClsOutstanding>();

                        dbconn.Insert(obj);

                        SetBinding();



                    }
                    else if (result.Contains("#"))
                    {
                        String[] values = result.Split('#');

                        ClsOutstanding obj = new ClsOutstanding();

                        obj.CAnumber = CaNumber;
                        obj.BillMonth = values[0];
                        obj.PaybleAmount = values[1];

                        if (Convert.ToDecimal(values[1]) > Convert.ToDecimal(0.0))
                        {
                            lblDueDate.IsVisible = true;
                            btnInstaPay.IsVisible = true;
                            obj.DueDate = values[2];
                        }
                        else
                        {
                            lblDueDate.IsVisible = false;
                            btnInstaPay.IsVisible = false;

                        }

                        obj.PreviousAmount = values[3];

                        obj.EmailID = values[4];

                        dbconn.DeleteAll<ClsOutstanding>();
                        dbconn.Insert(obj);

                        SetBinding();

                        // A successful '#' reply stores today's refresh date. That date is what
                        // CheckDBDateWise compares against, so the per-CA caches are then kept
                        // until the next day.
                        DependencyService.Get<IPreferences>().SetBpMeterRefereshDate(DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (Exception e)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
        }

        /// <summary>
        /// Index -1 is ignored, which happens when the selection is cleared, for example by
        /// SetPickerInitial. For any other index, the handler stores the CA in GlobalSelectedCA and
        /// in preferences, shows the account name when a CADetails row matches, and fetches the
        /// amount, which comes from the cache if the last fetched row is for this CA.
        /// </summary>
        void SelectCA_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (XPicker)sender;
            int selectedIndex = picker.SelectedIndex;
            if (selectedIndex == -1)
            {
                return;
            }

            var ca = picker.Items[selectedIndex];

            GlobalSelectedCA = ca;
            
            var tempcalist = dbconn.Query<CADetails>("Select * from CADetails where CANumber=?", ca);

            if (tempcalist != null)
            {
                if (tempcalist.Count() > 0)
                {
                    lblUsername.Text = tempcalist.FirstOrDefault().Name;
                }
            }

            DependencyService.Get<IPreferences>().SetCANumber(ca);

            btnInstaPay.Focus();

            FetchOutstandinDetails(ca);
        }

        /// <summary>
        /// Returns without a message when offline. A non-null reply replaces the whole CADetails
        /// table, even when no row contained '#', which leaves the table empty. Each '#' row needs
        /// at least three fields, or the catch ends the method before the table is touched.
        /// </summary>
        async void GettingCANumber()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }
                var result = await WebServices.GettingCA(DependencyService.Get<IPreferences>().GetMobileNo(),"");
                System.Collections.Generic.List<CADetails> CAList = new System.Collections.Generic.List<CADetails>();
                if (result != null)
                {
                    foreach (var r in result.@string)
                    {
                        if (r.Contains("#"))
                        {
                            String[] values = r.Split('#');

                            String st = values[0];
                            System.Text.StringBuilder result_temp = new System.Text.StringBuilder();

                            // Keeps only the digits of the first field. For example, "CA-00123 45"
                            // becomes "0012345".
                            for (int i = 0; i < values[0].Length; i++)
                            {
                                if (char.IsDigit(st[i]))
                                    result_temp.Append(st[i]);
                            }

                            CAList.Add(new CADetails { CANumber = result_temp.ToString(), Name = values[1], Address = values[2] });

                        }

                    }
                    dbconn.DeleteAll<CADetails>();
                    dbconn.InsertAll(CAList);

                    // The authenticate flag is set to true whenever any non-null reply arrives,
                    // even when the reply held no CA rows. The picker is then refilled.
                    DependencyService.Get<IPreferences>().SetAuthenticate(true);
                    SetInitialValues();


                }
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Same parsing and table replacement as GettingCANumber, but with a loader: the amount
        /// spinner on iOS and a dialog on Android, hidden again before parsing. The picker is then
        /// updated by SetInitialValuesOnSync, which adds only numbers it does not already list.
        /// Numbers no longer in the reply stay in the picker.
        /// </summary>
        async void GettingCANumberOnSYNC()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }

                String mobileNo = DependencyService.Get<IPreferences>().GetMobileNo();

                if (Device.RuntimePlatform == "iOS")
                {
                    actLoaderAmount.IsRunning = true;
                }
                if (Device.RuntimePlatform == "Android")
                {

                    if (Lang == "hi")
                    {
                        UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait..");
                    }
                }
                var result = await WebServices.GettingCA(mobileNo, "");
                if (Device.RuntimePlatform == "Android")
                {
                    UserDialogs.Instance.HideLoading();
                }
                if (Device.RuntimePlatform == "iOS")
                {
                    actLoaderAmount.IsRunning = false;
                }

                System.Collections.Generic.List<CADetails> CAList = new System.Collections.Generic.List<CADetails>();
                if (result != null)
                {
                    foreach (var r in result.@string)
                    {
                        if (r.Contains("#"))
                        {
                            String[] values = r.Split('#');

                            String st = values[0];
                            System.Text.StringBuilder result_temp = new System.Text.StringBuilder();

                            for (int i = 0; i < values[0].Length; i++)
                            {
                                if (char.IsDigit(st[i]))
                                    result_temp.Append(st[i]);
                            }

                            CAList.Add(new CADetails { CANumber = result_temp.ToString(), Name = values[1], Address = values[2] });

                        }

                    }
                    dbconn.DeleteAll<CADetails>();
                    dbconn.InsertAll(CAList);

                    DependencyService.Get<IPreferences>().SetAuthenticate(true);
                    SetInitialValuesOnSync();

                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Adds each stored CA number not already listed, which leaves any existing selection in
        /// place. With exactly one item, index 0 is selected. SetPickerInitial then reselects the
        /// stored CA, or clears the selection if that CA is not listed.
        /// </summary>
        void SetInitialValuesOnSync()
        {
            TableQuery<CADetails> tempcaList = dbconn.Table<CADetails>();

            if (tempcaList.Count() > 0)
            {
                foreach (var tempca in tempcaList)
                {

                    if (pickerCA.Items.Count() == 0)
                    {
                        pickerCA.Items.Add(tempca.CANumber);
                    }
                    else if (!pickerCA.Items.Contains(tempca.CANumber))
                    {
                        pickerCA.Items.Add(tempca.CANumber);
                    }
                }
                if (pickerCA.Items.Count() == 1)
                {
                    pickerCA.SelectedIndex = 0;
                }
            }
            else
            {
                if (Lang == "hi")
                {
                    pickerCA.Title = "कोई सीए उपलब्ध नहीं है";
                }
                else
                {
                    pickerCA.Title = "No CA Available";
                }
            }
            SetPickerInitial();
            SetBinding();
        }

        /// <summary>
        /// Returns when offline or when the first returned value is empty. Both returned values are
        /// Base64-decoded and sent with the stored mobile number to App.SapClient.CheckCredentials.
        /// Its result is stored as the credentials flag, and a false result shows a "Connection
        /// Failed" alert. CheckVersionNumber reads that flag.
        /// </summary>
        async void checkCredentails()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }

                String username = string.Empty;
                String password = string.Empty;
                var result = await WebServices.GetIDPwd();

                if (!String.IsNullOrEmpty(result.Item1))
                {
                    String mobileNo = DependencyService.Get<IPreferences>().GetMobileNo();

                    username = Base64Decode(result.Item1);
                    password = Base64Decode(result.Item2);

                    if (await App.SapClient.CheckCredentials(username, password, mobileNo))
                    {
                        DependencyService.Get<IPreferences>().PutCredentialsFlag(true);
                    }
                    else
                    {
                        DependencyService.Get<IPreferences>().PutCredentialsFlag(false);

                        if (Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", "कनेक्शन विफल", "ठीक है");
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Connection Failed", "OK");
                        }
                    }
                }
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Decodes Base64 and reads the bytes as UTF-8. For example, "YWJj" gives "abc". Input that
        /// is not valid Base64 throws a FormatException, which checkCredentails catches.
        /// </summary>
        public static String Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Count());
        }

        /// <summary>
        /// Sends "i" or "a" and expects the reply "version#message". A non-null reply without '#'
        /// fails on its second field, and the outer catch ends the method. Major and minor are
        /// compared as integers. For example, server "3.5" prompts app "3.4" but not app "3.10".
        /// After the alert's OK, RateApp always runs.
        /// </summary>
        async void CheckVersionNumber_U()
        {
            try
            {
                String versionNumber = DependencyService.Get<IVersionAndRateApp>().VersionNumber();
                String appTYpe = string.Empty;
                if (Device.OS == TargetPlatform.iOS)
                {
                    appTYpe = "i";
                }
                if (Device.OS == TargetPlatform.Android)
                {
                    appTYpe = "a";
                }

                String dataAvailable = await WebServices.GetAppVersion(appTYpe);

                if (dataAvailable != null)
                {
                    String[] values = dataAvailable.Split('#');

                    var versionValue = values[0].Trim();
                    var msgApp = values[1].Trim();

                    int requiredMajor = 0;
                    int requiredMinor = 0;
                    int appVersionMajor = 0;
                    int appVersionMinor = 0;

                    try
                    {
                        // A parse failure here leaves the remaining values at 0.
                        requiredMajor = Convert.ToInt32(versionValue.Split('.')[0]);
                        requiredMinor = Convert.ToInt32(versionValue.Split('.')[1]);
                        appVersionMajor = Convert.ToInt32(versionNumber.Split('.')[0]);
                        appVersionMinor = Convert.ToInt32(versionNumber.Split('.')[1]);
                    }
                    catch (Exception e)
                    {
                    }
                    if (appVersionMajor < requiredMajor || (appVersionMajor == requiredMajor && appVersionMinor < requiredMinor))
                    {
                        try
                        {
                            await DisplayAlert("Alert!", msgApp, "OK");
                            DependencyService.Get<IVersionAndRateApp>().RateApp();
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
            }
            catch (Exception exe) { }
        }

        /// <summary>
        /// Blocks the calling thread for two seconds. OnAppearing calls it directly after pushing
        /// the iOS banner.
        /// </summary>
        private void btnHid_Clicked(object sender, EventArgs e)
        {
            Task.Delay(2000).Wait();
        }
    }
}
