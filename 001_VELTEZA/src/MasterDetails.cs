/*
 * Hosts the app's side menu beside a navigation stack of content pages, and handles menu taps, the
 * hardware Back button and exit. The constructor puts a MasterPage in the menu slot, starts the
 * detail area on a dashboard inside a NavigationPage, stores itself in a static field and listens
 * for taps on the menu's list. Taps are matched on the tapped item's Title text, in English or
 * Hindi, and most destinations first pass an internet check. While a preference flag for app
 * upgrade is set, menu routing is switched off and Back always returns to the dashboard.
 */
using System;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SQLite;
using Xamarin.Forms;

namespace VELTEZA
{
    public class MasterDetails : MasterDetailPage
    {
        /// <summary>
        /// Static handle to the most recently built instance, set in the constructor. MasterPage's
        /// sync tap and NavigateDetailPage reach the detail stack through it, so it is null until
        /// the first MasterDetails exists.
        /// </summary>
        public static MasterDetails masterDetailInstatnce;

        /// <summary>
        /// The field initializer runs before the constructor body, so MasterPage.Current already
        /// points at this instance when the ItemTapped subscription below attaches to its list.
        /// </summary>
        MasterPage _masterPage = new MasterPage();

        public MasterDetails()
        {
            Title = "IXVERA";
            Master = _masterPage;

            NavigationPage.SetHasNavigationBar(this, false);
            // Detail starts as a NavigationPage, which the push helpers below rely on when they
            // cast Detail.
            Detail = new NavigationPage(new DashboardPage());
            masterDetailInstatnce = this;
            MasterPage.Current._lstvMenu.ItemTapped += _lstvMenu_ItemTapped;
            // This event fires when the menu opens and when it closes, so the menu items are
            // reloaded both times.
            masterDetailInstatnce.IsPresentedChanged += OnPresentedChanged;
        }
        /// <summary>
        /// Replaces the menu's ItemsSource with a fresh list from Globals.GetMenuList each time the
        /// menu is shown or hidden.
        /// </summary>
        public void OnPresentedChanged(object sender, EventArgs e)
        {
            _masterPage.FillMenu();
        }

        /// <summary>
        /// Takes over hardware Back. It always returns true, so the platform never runs its own
        /// back action, and navigation happens only through the branches below.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The base result is discarded; only the override's true is reported.
            base.OnBackButtonPressed();

            // Any exception is swallowed and Back is still reported as handled. For example, if
            // Detail were not a NavigationPage, the cast would give null and the next line would
            // throw.
            try
            {
                var isUpgrade = DependencyService.Get<IPreferences>().GetIsAppUpgrade();

                var navigationPage = Detail as NavigationPage;
                var currentPageName = navigationPage.CurrentPage.ToString();
                if (!isUpgrade)
                {
                    // Pages are identified by ToString, which for a page type that does not
                    // override it gives the namespace-qualified type name, so a renamed or moved
                    // page class stops matching its branch. On the dashboard, Back asks whether to
                    // exit. On each listed page it pushes a new dashboard on top of the stack
                    // rather than popping. A page not listed here, such as a WebViewPage or
                    // PaymentReceiptPage, gets no response to Back.
                    if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.DashboardPage"))
                    {
                        closeApp();
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.MyProfilePage"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.EnergyConversionTips"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.OfferAndSchemes"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.FeedbackPage"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.NotificationRequestPage"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.ContactUsPage"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.NearestPaymentCenterPage"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                    else if (navigationPage.CurrentPage.ToString().Equals("VELTEZA.NewConnectionPage"))
                    {
                        NavigateDetailPage(new DashboardPage());
                    }
                }
                else
                {
                    // While the upgrade flag is set, Back from any page pushes a dashboard,
                    // including from the dashboard itself, so no exit prompt is offered.
                    NavigateDetailPage(new DashboardPage());
                }

            }
            catch (Exception)
            {

            }
            //return true to prevent default behavior
            return true;
        }

        /// <summary>
        /// Pushes an alerts page onto the detail stack and resets the start-page marker to None. It
        /// does nothing before any instance has been constructed.
        /// </summary>
        public void SetAlertPage()
        {
            if (masterDetailInstatnce != null)
            {
                ChangeDetail(new AlertsPage());
                Strings.CurrentStartPage = PageEnum.None;
            }
        }
        /// <summary>
        /// Shows an exit confirmation in Hindi when DashboardPage.Lang is "hi" and in English
        /// otherwise; the two branches differ only in their text. On Yes it empties the payment,
        /// bill, consumption, profile and customer-detail tables, clears the saved-credentials
        /// flag, then asks the platform to close the app. On No nothing changes. Because the method
        /// is async void, exceptions thrown after the await go to the synchronization context, not
        /// to the try block in OnBackButtonPressed.
        /// </summary>
        private async void closeApp()
        {
            if (DashboardPage.Lang == "hi")
            {
                bool toLogout = await DisplayAlert("चेतावनी", "क्या बाहर जाना चाहते हो", "हाँ", "नहीं");

                if (toLogout)
                {
                    SQLiteConnection db = DependencyService.Get<ISQLite>().GetConnection();
                    db.DeleteAll<ClsPayment>();
                    db.DeleteAll<ClsBillDetails>();
                    db.DeleteAll<ClsConsumptionNew>();
                    db.DeleteAll<ClsCustomerProfile>();
                    db.DeleteAll<ClsCustomerDetail>();
                    DependencyService.Get<IPreferences>().PutCredentialsFlag(false);
                    DependencyService.Get<IPreferences>().CloseApp();
                }
            }
            else
            {
                bool toLogout = await DisplayAlert("Alert!", "Are You Sure Want to Exit?", "Yes", "No");

                if (toLogout)
                {
                    SQLiteConnection db = DependencyService.Get<ISQLite>().GetConnection();
                    db.DeleteAll<ClsPayment>();
                    db.DeleteAll<ClsBillDetails>();
                    db.DeleteAll<ClsConsumptionNew>();
                    db.DeleteAll<ClsCustomerProfile>();
                    db.DeleteAll<ClsCustomerDetail>();
                    DependencyService.Get<IPreferences>().PutCredentialsFlag(false);
                    DependencyService.Get<IPreferences>().CloseApp();
                }
            }


        }

        /// <summary>
        /// Routes a menu tap by comparing the selected item's Title with fixed English and Hindi
        /// strings, so each string must match the menu list's text exactly, including the two
        /// leading spaces some titles carry. The item is read from the ListView's SelectedItem, not
        /// from the event args. When the upgrade flag is set, no branch runs and the menu just
        /// closes. Branches that need the network await validationInternet and return early on
        /// failure; that skips the deselect and close at the end, leaving the menu open on the
        /// tapped item.
        /// </summary>
        async void _lstvMenu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ClsMenu selected = (ClsMenu)((ListView)sender).SelectedItem;

            var isUpgrade = DependencyService.Get<IPreferences>().GetIsAppUpgrade();
            if (!isUpgrade)
            {
                // The Home checks form their own if statement, apart from the chain below. No
                // later title equals Home or its Hindi form, so at most one destination runs per
                // tap.
                if (selected.Title.Equals("Home"))
                {
                    NavigateDetailPage(new DashboardPage());
                }
                else if (selected.Title.Equals("होम"))
                {
                    NavigateDetailPage(new DashboardPage());
                }


                    // In this chain, NavigateDetailPage and ChangeDetail both push onto the
                    // current detail stack while Detail is a NavigationPage, as the constructor
                    // sets it up. Strings.BackPage is reset to empty after most pushes.
                    if (selected.Title.Equals("Payment and Receipt"))
                    {
                        ChangeDetail(new PaymentReceiptPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("Nearest Payment Center"))
                    {
                        // Not awaited, so its permission and connectivity checks finish after this
                        // handler has already cleared the selection and closed the menu.
                        NavigateToNearestPaymentCenter();
                    }
                    else if (selected.Title.Equals("Notification Request Status"))
                    {
                        NavigateDetailPage(new NotificationRequestPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("Video/Media"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            // The web content comes from a fixed URL constant. The Hindi entries
                            // below use separate URL constants for the same destinations.
                            ChangeDetail(new WebViewPage(URLS.VideoMedia));
                            Strings.BackPage = "";

                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else if (selected.Title.Equals("Feedback"))
                    {
                        var isConnected = await validationInternet();
                        if (!isConnected)
                        {
                            return;
                        }
                        NavigateDetailPage(new FeedbackPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("My Account") || selected.Title.Equals("मेरा खाता"))
                    {
                        NavigateDetailPage(new MyAccountPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("Contact Us"))
                    {
                        NavigateDetailPage(new ContactUsPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("  Upload Deficit Documents"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            ChangeDetail(new WebViewPage(URLS.UploadDeficitDoc));
                            Strings.BackPage = "";

                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else if (selected.Title.Equals("Theft Complaint"))
                    {
                        try
                        {

                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }
                            ChangeDetail(new WebViewPage(URLS.TheftComplaintWebView));
                            Strings.BackPage = "";

                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else if (selected.Title.Equals("My Profile"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            // If no CA number is stored, the tap does nothing beyond closing the
                            // menu.
                            if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetCANumber()))
                            {
                                NavigateDetailPage(new MyProfilePage());
                                Strings.BackPage = "";
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    else if (selected.Title.Equals("  Energy Conservation Tips"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }
                            NavigateDetailPage(new EnergyConversionTips());
                            Strings.BackPage = "";

                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    else if (selected.Title.Equals("Rate Us"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            // Rating also needs a connection. No page is pushed, and BackPage is
                            // left unchanged.
                            DependencyService.Get<IVersionAndRateApp>().RateApp();

                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else if (selected.Title.Equals("Offer and scheme"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }   
                            ChangeDetail(new WebViewPage(URLS.ConsumerOfferWebView));
                            Strings.BackPage = "";
                        }
                        catch (Exception ex)
                        {

                        }
                
                    }
                    else if (selected.Title.Equals("New Connection") || selected.Title.Equals("नया कनेक्शन"))
                    {
                        // New Connection and My Account need no connectivity check, and each
                        // accepts both language titles in one branch.
                        NavigateDetailPage(new NewConnectionPage());

                        Strings.BackPage = "";


                    }

                    else if (selected.Title.Equals("भुगतान और रसीद"))
                    {
                        ChangeDetail(new PaymentReceiptPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("अधिसूचना का अनुरोध स्थिति"))
                    {
                        NavigateDetailPage(new NotificationRequestPage());
                        Strings.BackPage = "";
                    }
                    else if (selected.Title.Equals("निकटतम भुगतान केंद्र"))
                    {
                        NavigateToNearestPaymentCenter();
                    }

                    else if (selected.Title.Equals("प्रस्ताव और योजनाएँ"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            ChangeDetail(new WebViewPage(URLS.ConsumerOfferHinWebView));
                            Strings.BackPage = "";

                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    else if (selected.Title.Equals("वीडियो/मीडिया"))
                    {
                        try
                        {


                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            // The Hindi video and theft entries pick the helper by platform:
                            // ChangeDetail on iOS and NavigateDetailPage on Android. On any other
                            // platform the tap passes the internet check but opens nothing.
                            if (Device.OS == TargetPlatform.iOS)
                            {
                                ChangeDetail(new WebViewPage(URLS.VideoMediaHin));
                                Strings.BackPage = "";
                            }
                            else if (Device.OS == TargetPlatform.Android)
                            {
                                NavigateDetailPage(new WebViewPage(URLS.VideoMediaHin));
                                Strings.BackPage = "";
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    else if (selected.Title.Equals("  अपलोड डेफिसिट डॉक्यूमेंट"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            ChangeDetail(new WebViewPage(URLS.UploadDeficitDoc_Hin));
                            Strings.BackPage = "";
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else if (selected.Title.Equals("प्रतिपुष्टि"))
                    {
                        var isConnected = await validationInternet();
                        if (!isConnected)
                        {
                            return;
                        }

                        NavigateDetailPage(new FeedbackPage());

                        Strings.BackPage = "";

                    }

                    else if (selected.Title.Equals("हमसे संपर्क करें"))
                    {
                        NavigateDetailPage(new ContactUsPage());
                        Strings.BackPage = "";
                    }



                    else if (selected.Title.Equals("चोरी की शिकायत"))
                    {
                        try
                        {

                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }
                            if (Device.OS == TargetPlatform.iOS)
                            {
                                ChangeDetail(new WebViewPage(URLS.TheftComplaintHinWebView));
                                Strings.BackPage = "";
                            }
                            else if (Device.OS == TargetPlatform.Android)
                            {
                                NavigateDetailPage(new WebViewPage(URLS.TheftComplaintHinWebView));
                                Strings.BackPage = "";
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    else if (selected.Title.Equals("मेरी प्रोफाइल"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetCANumber()))
                            {
                                NavigateDetailPage(new MyProfilePage());
                                Strings.BackPage = "";
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    else if (selected.Title.Equals("  ऊर्जा संरक्षण टिप्स"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            NavigateDetailPage(new EnergyConversionTips());
                            Strings.BackPage = "";

                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    else if (selected.Title.Equals("हमें रेटिंग दें"))
                    {
                        try
                        {
                            var isConnected = await validationInternet();
                            if (!isConnected)
                            {
                                return;
                            }

                            DependencyService.Get<IVersionAndRateApp>().RateApp();


                        }
                        catch (Exception ex)
                        {

                        }
                    }
                
            }
            ((ListView)sender).SelectedItem = null;
            // Together with clearing SelectedItem just above, this runs only when no branch
            // returned early. It hides the menu panel.
            IsPresented = false;
        }

        /// <summary>
        /// Checks the network first and then location services, and returns true only when both are
        /// on. If either is off, it shows a prompt in the current language. Choosing to open
        /// settings launches the matching settings screen, but the result is false either way, so
        /// the user must tap the menu item again after enabling it.
        /// </summary>
        async Task<bool> validation()
        {
            // GPS is not checked while offline, so only the first missing requirement is reported.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    bool isOpenSetting = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");
                    if (isOpenSetting)
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return false;
                    }
                    return false;
                }
                bool isOpenSetting1 = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");
                if (isOpenSetting1)
                {
                    DependencyService.Get<IPreferences>().OpenInternetSetting();
                    return false;
                }
                return false;
            }
            else if (!Plugin.Geolocator.CrossGeolocator.Current.IsGeolocationEnabled)
            {
                if (DashboardPage.Lang == "hi")
                {
                    bool isOpenSetting = await DisplayAlert("चेतावनी", "कृपया GPS सक्षम करें।", "सेटिंग खोलें", "नहीं");
                    if (isOpenSetting)
                    {
                        DependencyService.Get<IPreferences>().OpenGpsSetting();
                        return false;
                    }
                    return false;
                }
                bool isOpenSetting1 = await DisplayAlert("Alert!", "Please Enable GPS", "Open Setting", "No");

                if (isOpenSetting1)
                {
                    DependencyService.Get<IPreferences>().OpenGpsSetting();
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives the same network prompt as validation without the GPS step. The menu branches that
        /// need a connection before opening call it.
        /// </summary>
        async Task<bool> validationInternet()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    bool isOpenSetting = await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं");
                    if (isOpenSetting)
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return false;
                    }
                    return false;
                }
                bool isOpenSetting1 = await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No");
                if (isOpenSetting1)
                {
                    DependencyService.Get<IPreferences>().OpenInternetSetting();
                    return false;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gates the payment-center page on location access. On Android, only an explicit Denied
        /// status triggers a permission request, and only a Denied answer to that request stops the
        /// flow; statuses such as Unknown or Granted fall through. Other platforms skip the
        /// permission step. It then requires both network and location services through validation
        /// before pushing the page. Being async void and not awaited, it finishes after the menu
        /// handler has returned.
        /// </summary>
        private async void NavigateToNearestPaymentCenter()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                var checkStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (checkStatus == PermissionStatus.Denied)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                    // The result dictionary is indexed by the requested permission; any status
                    // other than Denied lets the flow continue.
                    if (results[Permission.Location] == PermissionStatus.Denied)
                    {
                        return;
                    }
                }
            }

            var isConnected = await validation();
            if (!isConnected)
            {
                return;
            }

            ChangeDetail(new NearestPaymentCenterPage());
        }

        /// <summary>
        /// Pushes onto the detail stack through the static instance. Unlike ChangeDetail it has no
        /// fallback, so a Detail that is not a NavigationPage would throw here. The push is not
        /// awaited.
        /// </summary>
        private void NavigateDetailPage(Page page)
        {
            NavigationPage navigationPage = masterDetailInstatnce.Detail as NavigationPage;

            navigationPage.PushAsync(page);
        }

        /// <summary>
        /// Pushes the page when Detail is a NavigationPage; otherwise it replaces Detail with a new
        /// NavigationPage rooted at the page. Either way the page ends up shown.
        /// </summary>
        private void ChangeDetail(Page page)
        {
            NavigationPage navigationPage = Detail as NavigationPage;

            if (navigationPage != null)
            {
                navigationPage.PushAsync(page);
            }
            else
            {
                Detail = new NavigationPage(page);
            }
        }

        /// <summary>
        /// Pops the top detail page if Detail is a NavigationPage. The pop is not awaited, so the
        /// try catches only failures raised synchronously.
        /// </summary>
        private void PopPage()
        {
            try
            {
                NavigationPage navigationPage = Detail as NavigationPage;

                if (navigationPage != null)
                    navigationPage.PopAsync();
            }
            catch (Exception ex)
            {

            }
        }


    }
}
