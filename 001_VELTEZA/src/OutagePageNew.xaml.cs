/*
 * Builds an outage screen. On construction it reads every CADetails row from the local SQLite
 * connection, asks WebServices.OutageInformations about each row in turn and binds the collected
 * rows to the view model's list. A separate lookup fills lblOutageInfo for the number typed in
 * edtCANumber. When the shown or tapped text contains "no outage", the label tap, the list tap and
 * the no-supply button can send WebServices.NoSupply with the stored mobile number. The static
 * fields ca, name and OutInfo carry each row's values between GetCADetails and OutageInformation,
 * so that loop must set them and read them back in a fixed order.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using SQLite;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutagePageNew : ContentPage
    {
        /// <summary>
        /// Opened once in the constructor from the platform ISQLite service; only GetCADetails
        /// reads from it.
        /// </summary>
        SQLite.SQLiteConnection dbconn;
        /// <summary>
        /// Static, so every instance of the page shares it; GetCADetails overwrites ca and name for
        /// each row before copying them into the new list entry.
        /// </summary>
        public static string ca = "";
        public static string name = "";
        public static string Info;
        /// <summary>
        /// Shared across calls: OutageInformation sets it afresh from each reply before it is copied
        /// into that account's row.
        /// </summary>
        public static string OutInfo = "";
        public Task<string> OutageInfo1;
        /// <summary>
        /// Also the page's BindingContext; GetCADetails replaces its list in one assignment after
        /// the last reply.
        /// </summary>
        BillPaymentViewModel ObjectViewModel = new BillPaymentViewModel();
        /// <summary>
        /// InitializeComponent must run first because SetUserInterface and GetCADetails use the
        /// controls it creates. GetCADetails is async void, so the constructor returns before any
        /// reply arrives and the list fills in later.
        /// </summary>
        public OutagePageNew()
        {
            InitializeComponent();
            // Clears the shared back-page marker, which the iOS back tap also clears.
            Strings.BackPage = "";
            NavigationPage.SetHasNavigationBar(this, false);
            dbconn = DependencyService.Get<ISQLite>().GetConnection();

            BindingContext = ObjectViewModel;
            SetUserInterface();
            GetCADetails();

        }
        /// <summary>
        /// Reloads the list only when the device reports a connection; otherwise it shows an alert
        /// without awaiting it and returns.
        /// </summary>
        public void vald()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("Alert", "Test", "Ok");
                return;

            }
            GetCADetails();
        }


        /// <summary>
        /// On iOS the back image belongs to the shared ToolbarView.Current, so its recognizers are
        /// cleared before adding one that pops this page; without the Clear, a tap would also run
        /// every recognizer added before.
        /// </summary>
        void SetUserInterface()
        {

            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

            // A tap on the outage label starts the complaint flow in OutageInfoTap_Tapped.
            TapGestureRecognizer outageInfoTap = new TapGestureRecognizer();
            lblOutageInfo.GestureRecognizers.Add(outageInfoTap);
            outageInfoTap.Tapped += OutageInfoTap_Tapped;

        }

        async void OutageInfoTap_Tapped(object sender, EventArgs e)
        {
            // The complaint is offered only when the text contains "no outage", in Hindi or
            // English as the app's language.
            if (!string.IsNullOrEmpty(lblOutageInfo.Text) && lblOutageInfo.Text.ToLower().Contains("no outage"))
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await DisplayAlert("चेतावनी", "क्या आप अभी भी एक शिकायत बनाना चाहते हैं", "हाँ", "नहीं") == true)
                    {
                        // The loading overlay is shown only after the user agrees, and it is
                        // hidden before the reply is displayed; a declined prompt sends nothing.
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                        string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                        // The account number is the entry's current text, read at the moment of
                        // the tap.
                        string res = await WebServices.NoSupply(Convert.ToString(edtCANumber.Text), MobileNo);
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        if (!string.IsNullOrEmpty(res))
                        {
                            await DisplayAlert("चेतावनी", res, "ठीक है");
                        }
                    }
                }
                else
                {
                    if (await DisplayAlert("Alert!", "Do you still want to create a complaint", "Yes", "No") == true)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
                        string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                        string res = await WebServices.NoSupply(Convert.ToString(edtCANumber.Text), MobileNo);
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                        if (!string.IsNullOrEmpty(res))
                        {
                            await DisplayAlert("Alert!", res, "OK");
                        }
                    }
                }
            }
        }
        async void GetCADetails()
        {
            // Rows are handled one at a time: the next request starts only after the previous
            // reply has been awaited.
            List<CADetails> lst = dbconn.Query<CADetails>("Select * from CADetails");
            List<CADetails> tmpCADetailsLst = new List<CADetails>();
            string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
            foreach (var v in lst)
            {
                ca = (v.CANumber);
                name = v.Name;
                string res = await WebServices.OutageInformations(ca, MobileNo);
                string resString = res.ToString();
                // OutageInformation has no await inside, so although it is async void it finishes
                // before returning, and OutInfo already holds this row's text when the next line
                // reads it.
                OutageInformation(resString);
              
                tmpCADetailsLst.Add(new CADetails { CANumber = ca, Name = name,OutageInfo=OutInfo});

            }
            // Assigned once after the loop, so an empty table yields an empty list and no row
            // appears until every reply is in.
            ObjectViewModel.SetBillPaymentList = tmpCADetailsLst;
        }

        async void BtnNext_Clicked(object sender, EventArgs e)
        {
            // validation only checks the connection; the entered number itself is not checked
            // here.
            if (await validation() == false)
            {
                return;
            }
            

            // Not awaited, so the handler returns while the request is still running.
            GetOutageInformation(edtCANumber.Text);
        }

        async void GetOutageInformation(string caNumber)
        {
            if (DashboardPage.Lang == "hi")
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
            }

            string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
            string res = await WebServices.OutageInformations(caNumber, MobileNo);
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            // The reply is expected to be "<prefix>#<text>"; one without "#" counts as a problem.
            if (!string.IsNullOrEmpty(res) && res.Contains("#"))
            {
                // Example: "1#No outage #x" sets the label to "No outage"; only the part between
                // the first and second "#" is kept.
                string[] arr = res.Split('#');
                lblOutageInfo.Text = arr[1].Trim();
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "आउटेज सूचना प्राप्त करने के लिए कुछ समस्या है", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "There is Some Problem to get Outage Information", "OK");
                }

            }
        }
        /// <summary>
        /// Pushes onto the detail NavigationPage when there is one; otherwise it replaces the
        /// detail with a new NavigationPage rooted at the given page.
        /// </summary>
        void NavigateDetailPage(Page page)
        {
            NavigationPage navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (navigationPage != null)
            {
                navigationPage.PushAsync(page);
            }
            else
            {
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
            }
        }
        void PopPage()
        {
            // PopAsync is not awaited, so the catch sees only exceptions thrown before it returns
            // its task.
            try
            {
                NavigationPage navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Returns true only when connected; when offline it offers to open the settings and
        /// returns false whichever button is pressed.
        /// </summary>
        public async Task<bool> NetworkValidation()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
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
                    if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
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

        /// <summary>
        /// Same checks, prompts and results as NetworkValidation; BtnNext_Clicked uses this one.
        /// </summary>
        async Task<bool> validation()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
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
                    if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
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
        void EdtCA_TextChanged(object sender, TextChangedEventArgs e)
        {
            int maxLength = 12;
            // The first text is null, so a first paste over 12 goes back to "" rather than null.
            if (edtCANumber.Text.Length > maxLength)
            {
                edtCANumber.Text = e.OldTextValue ?? "";
                return;
            }

        }
        async void lstCA_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reads the list's SelectedItem rather than the tapped item in the event arguments;
            // nothing happens when it is null.
            CADetails selected = (CADetails)lstCANumber.SelectedItem;
            if (selected != null)
            {
                // OutageInfo is empty when the reply had no "#"; the complaint is offered only when
                // the text says there is no outage.
                if (selected.OutageInfo.ToLower().Contains("no outage"))
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        if (await DisplayAlert("चेतावनी", "क्या आप अभी भी एक शिकायत बनाना चाहते हैं", "हाँ", "नहीं") == true)
                        {
                            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                            string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                            // Files the complaint for the tapped row's number, not for the typed
                            // one.
                            string res = await WebServices.NoSupply(Convert.ToString(selected.CANumber), MobileNo);
                            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                            if (!string.IsNullOrEmpty(res))
                            {
                                await DisplayAlert("चेतावनी", res, "ठीक है");
                            }

                        }
                    }
                    else
                    {
                        if (await DisplayAlert("Alert!", "Do you still want to create a complaint", "Yes", "No") == true)
                        {
                            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
                            string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                            string res = await WebServices.NoSupply(Convert.ToString(selected.CANumber), MobileNo);
                            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                            if (!string.IsNullOrEmpty(res))
                            {
                                await DisplayAlert("Alert!", res, "OK");
                            }

                        }
                    }

                    // Runs after the prompt whatever the answer, so an offline device is offered
                    // the settings page; its result is not used.
                    await NetworkValidation();
                }

            }
        }

        /// <summary>
        /// Takes the text after the first "#", e.g. "1#No outage reported " gives "No outage
        /// reported"; a reply without "#" leaves OutInfo empty.
        /// </summary>
        public async void OutageInformation(string res)
        {
            // Reset first, so a reply without "#" leaves "" rather than the previous row's text.
            OutInfo = "";
            if (!string.IsNullOrEmpty(res))
            {

                if (res.Contains("#"))
                {
                    string[] arr = res.Split('#');
                   OutInfo = arr[1].Trim();
                }
            }
            else
            {
                // The alert is not awaited, so the method returns at once and GetCADetails moves
                // on to the next row while the alert is shown.
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "आउटेज सूचना प्राप्त करने के लिए कुछ समस्या है", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "There is Some Problem to get Outage Information", "OK");
                }

            }
        }

        private async void BtnRegNoSupply_Clicked(object sender, EventArgs e)
        {
            // Only an empty entry is refused here; its length is already capped at 12 by
            // EdtCA_TextChanged.
            if (String.IsNullOrEmpty(edtCANumber.Text))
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

            if (DashboardPage.Lang == "hi")
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
            }
            // The label holds the text from the last lookup, so the request goes out only when
            // that text says "no outage"; otherwise the overlay is just hidden.
            if (!string.IsNullOrEmpty(lblOutageInfo.Text) && lblOutageInfo.Text.ToLower().Contains("no outage"))
            {
                string MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                string res = await WebServices.NoSupply(edtCANumber.Text, MobileNo);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(res))
                {
                    // An empty reply leaves lblResponse unchanged.
                    lblResponse.Text = res;
                }
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }

            // Both stacks are switched on every path past the empty check, whether or not a
            // request was sent.
            stackImageNoInfo.IsVisible = false;
            stackOutageInfo.IsVisible = true;


        }

        private void edtCA_Focused(object sender, FocusEventArgs e)
        {

        }
    }
}
