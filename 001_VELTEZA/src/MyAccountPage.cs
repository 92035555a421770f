/*
 * Shows the account page where the user picks one of the CA numbers stored locally, sees that CA's
 * outstanding bill, and opens the history, complaint, e-bill, smart meter and InstaPay screens.
 * The constructor fills the picker from the SQLite CADetails table, then selects the CA held in
 * preferences. When that raises SelectedIndexChanged, the handler stores the CA and loads the
 * outstanding amount (local cache first, then the web service). It also resolves the BP, contract
 * and meter numbers through the SAP client and caches them in SQLite. Preferences are the shared
 * state between these steps: CA, BP and contract numbers written by one method are read back by
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Connectivity;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VELTEZA
{

    public partial class MyAccountPage : ContentPage
    {
        /// <summary>
        /// Device height from IDeviceSize. It is set only on iOS phones in SetUserInterface, where
        /// it is compared with 568 to choose the CA label font size.
        /// </summary>
        public double h;
        /// <summary>
        /// Connection is opened once in the constructor and used by every cache lookup and insert
        /// below, so it must be assigned before SetInitialValue runs.
        /// </summary>
        SQLiteConnection dbconn;
        /// <summary>
        /// View model bound to the page. SetBinding asks it to refresh and then copies its
        /// SetAmount into the amount label.
        /// </summary>
        CommonViewModelForOutStanding ObjVM;
        public MyAccountPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            ObjVM = new CommonViewModelForOutStanding();
            BindingContext = ObjVM;
            // The order matters: the connection is needed by SetInitialValue, and SetInitialValue
            // must fill the picker before SetPickerInitial looks up the stored CA in its items.
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            SetInitialValue();
            SetUserInterface();
            Strings.BackPage = "";
            SetPickerInitial();
            // Token registration runs only when a mobile number is stored, the registration flag
            // is false and an FCM key is stored. The value sent is Strings.FCMToken, not the key
            // read here.
            if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
            {
                if (DependencyService.Get<IPreferences>().GetFCMTokenFlag())
                {
                }
                else
                {
                    if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetFCMKey()))
                    {

                        // Not awaited. The call is async void, so the constructor continues at
                        // once, and the outcome is recorded later through SetFCMRegistration.
                        RegisterFCMToken(Strings.FCMToken);

                    }
                }
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private void InstaPay_Clicked(object sender, EventArgs e)
        {
            // An empty or null CA stops here with a localized alert and no navigation.
            var CA=DependencyService.Get<IPreferences>().GetCANumber();
            if (string.IsNullOrEmpty(CA))
            {
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.Alert("सीए नंबर उपलब्ध नहीं है।", "चेतावनी", "ठीक है");
                }
                else {
                    UserDialogs.Instance.Alert("CA number not available", "Alert!", "OK");


                } 
            }
            else
            {
                try
                {
                    // The CA is parsed as a 64-bit integer and combined with Strings.EncyNumber. A
                    // non-numeric or overflowing CA makes Convert throw, and the empty catch means
                    // the user sees nothing happen.
                    var result = Convert.ToInt64(CA) + Strings.EncyNumber;
                    var caString = Convert.ToString(result);
                    if (DashboardPage.Lang == "hi")
                    {
                        // The Hindi and English paths differ only in the base URL. The push is not
                        // awaited.
                        string url = URLS.InstaPayHinWebView + caString;
                        Navigation.PushModalAsync(new WebViewPage(url));
                    }
                    else
                    {
                        string url = URLS.InstaPayWebView + caString;
                        Navigation.PushModalAsync(new WebViewPage(url));

                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Set to NO by SetPickerInitial just before the programmatic selection, and to Yes
        /// whenever SelectCA_SelectedIndexChanged runs.
        /// </summary>
        public ServiceCAll CurrentCallServiceDecision = ServiceCAll.NO;
        /// <summary>
        /// Pops the top page of the master-detail Detail stack. If Detail is not a NavigationPage,
        /// nothing happens.
        /// </summary>
        void PopPage()
        {
            try
            {
                NavigationPage Detail = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (Detail != null)
                {
                    Detail.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        async void RegisterFCMToken(string token)
        {
            // OS stays empty on platforms other than iOS and Android, and the empty string is
            // still sent.
            string OS = string.Empty;
            if (Device.OS == TargetPlatform.iOS)
            {
                OS = "iOS";
            }
            if (Device.OS == TargetPlatform.Android)
            {
                OS = "Android";
            }
            var status = await WebServices.RegisterFCMToken(DependencyService.Get<IPreferences>().GetMobileNo(), token, OS);
            // The flag becomes true only for the exact reply "Data Saved Successfully", and any
            // other non-empty reply sets it false. A null or empty reply leaves the flag as it
            // was, so a later construction of the page tries again.
            if (!string.IsNullOrEmpty(status))
            {
                if (status.Equals("Data Saved Successfully"))
                {
                    DependencyService.Get<IPreferences>().SetFCMRegistration(true);
                }
                else
                {
                    DependencyService.Get<IPreferences>().SetFCMRegistration(false);
                }
            }
        }

        /// <summary>
        /// IndexOf returns -1 when the stored CA is empty or not in the list, which leaves the
        /// picker unselected. For example, with items "101" and "205" and a stored CA of "205",
        /// index 1 is selected and the handler loads that account.
        /// </summary>
        void SetPickerInitial()
        {
            if (pickerCA.Items != null)
            {
                var ca = DependencyService.Get<IPreferences>().GetCANumber();
                var index = pickerCA.Items.IndexOf(ca);
                CurrentCallServiceDecision = ServiceCAll.NO;
                pickerCA.SelectedIndex = index;
            }
        }

        void SetInitialValue()
        {
            // Every CADetails row adds its CANumber in query order, and a repeated number appears
            // twice. An empty table leaves the picker empty, so SetPickerInitial finds nothing to
            // select.
            TableQuery<CADetails> query = dbconn.Table<CADetails>();
            if (query.Count() > 0)
            {
                foreach (var item in query)
                {
                    pickerCA.Items.Add(item.CANumber);
                }
            }
        }

        void SetBinding()
        {
            // The view model must refresh first so that SetAmount reflects the ClsOutstanding row
            // just read or inserted.
            ObjVM.SetBinding();
            lblRupyee.Text = "₹  ";
            lblAmt.Text = ObjVM.SetAmount;
        }

        void SetUserInterface()
        {
            // The stored meter number is cleared each time this page is built.
            DependencyService.Get<IPreferences>().setMeterNumber("");

            // On tablets, larger named fonts and extra spacing are applied, and the InstaPay
            // button width is a quarter of App.width (for example, 800 gives 200).
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblCA.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillMonth.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillMonthValue.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblDueDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblDueDateValue.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblPaybleAmt.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                btnInstaPay.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                btnInstaPay.WidthRequest = App.width / 4;
                btnInstaPay.HeightRequest = 50;
                lblExploreMyAccount.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblBillingHistory.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblConsumptionHistory.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblPaymentHistory.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblComplaints.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblGetEbill.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblBillingHistory.Margin = new Thickness(0, 0, 0, 20);
                lblConsumptionHistory.Margin = new Thickness(0, 0, 0, 20);
                lblPaymentHistory.Margin = new Thickness(0, 0, 0, 20);
                lytCANumber.Padding = new Thickness(5, 20, 5, 20);
            }

            // On iOS, the shared toolbar back image is rewired to this page. Clearing its
            // recognizers first leaves exactly one tap handler, which pops the detail page and
            // resets Strings.BackPage.
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    h = DependencyService.Get<IDeviceSize>().height();
                    // The two branches differ only in font size. A height of exactly 568 falls
                    // into the first branch and gets 12; anything taller gets 13.
                    if (h <= 568)
                    {

                        lblCA.FontSize = 12;
                        pickerCA.BackgroundColor = Color.Transparent;
                        btnInstaPay.HeightRequest = 30;

                    }
                    if (h > 568)
                    {
                        lblCA.FontSize = 13;
                        pickerCA.BackgroundColor = Color.Transparent;
                        btnInstaPay.HeightRequest = 30;


                    }
                }
            }

        }

        /// <summary>
        /// Each navigation handler creates a fresh page per tap and hands it to NavigateDetailPage.
        /// </summary>
        void BillHistory_Clicked(object sender, EventArgs e)
        {

            NavigateDetailPage(new BillHistoryPage());
        }

        void BtnPaymentHistory_Clicked(object sender, EventArgs e)
        {
            NavigateDetailPage(new PaymentHistoryPage());
        }

        void btnConsumption_Clicked(object sender, EventArgs e)
        {
            NavigateDetailPage(new ConsumptionHistoryPage());
        }

        void BtnComplaint_Clicked(object sender, EventArgs e)
        {
            NavigateDetailPage(new ComplaintPage());
        }

        void BtnEBill_Clicked(object sender, EventArgs e)
        {
            NavigateDetailPage(new GetEBillPage());
        }

        async void BtnSmartMeter_Clicked(object sender, EventArgs e)
        {
            // The CA comes from preferences, not the picker. It matches the picker because the
            // selection handler writes it.
            var ca = DependencyService.Get<IPreferences>().GetCANumber();
            if (CrossConnectivity.Current.IsConnected)
            {
                var MeterCA = await CheckSmartMeterCANumber(ca);
                // Item1 is false for an empty result, a null reply or a thrown exception, and all
                // three produce the same "No Data Found" toast.
                if (MeterCA.Item1)
                {
                    NavigateDetailPage(new SmartMeterDashboard(MeterCA.Item2));
                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        ToastConfig toastConfig = new ToastConfig("कोई डेटा नहीं मिला")
                        {
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White
                        };
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                    else
                    {
                        ToastConfig toastConfig = new ToastConfig("No Data Found")
                        {
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White
                        };
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                }
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    ToastConfig toastConfig = new ToastConfig("कृपया इंटरनेट सक्षम करें।")
                    {
                        BackgroundColor = System.Drawing.Color.Red,
                        MessageTextColor = System.Drawing.Color.White
                    };
                    UserDialogs.Instance.Toast(toastConfig);
                }
                else
                {
                    ToastConfig toastConfig = new ToastConfig("Please Enable Internet")
                    {
                        BackgroundColor = System.Drawing.Color.Red,
                        MessageTextColor = System.Drawing.Color.White
                    };
                    UserDialogs.Instance.Toast(toastConfig);
                }
            }
        }

        /// <summary>
        /// Returns true only when at least one meter entry was parsed from the reply. Entries
        /// without '#' are skipped. An entry with fewer than three '#' parts
        /// throws, and the catch returns false. For example, "A#B#C" becomes SMNumber A, SMname B,
        /// Status C.
        /// </summary>
        async Task<Tuple<bool, ClsSmartMeter>> CheckSmartMeterCANumber(string ca)
        {
            try
            {
                ClsSmartMeter Response = null;
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }
                // The form-style query sends the CA with mobileno and imei set to a pair of
                // literal quote characters.
                var MeterResponse = await WebServices.FetchSmartMeter("ca=" + ca + "&mobileno=\"\"&imei=\"\"", URLS.BaseURL_Test_SmartMeter, URLS.FetchSmartMeter);
                // The spinner is hidden immediately after the call so it is gone before parsing.
                // The catch hides it too in case the call itself throws.
                UserDialogs.Instance.HideLoading();
                if (MeterResponse != null)
                {
                    Response = new ClsSmartMeter();
                    Response.CANumber = ca;
                    Response.MeterDetails = new List<SMeterDetails>();
                    foreach (var item in MeterResponse.@string)
                    {
                        if (item.Contains("#"))
                        {
                            string[] vals = item.Split('#');
                            if (vals != null)
                            {
                                Response.MeterDetails.Add(new SMeterDetails { SMNumber = vals[0], SMname = vals[1], Status = vals[2] });
                            }
                        }
                    }
                    if (Response.MeterDetails.Count > 0)
                    {
                        return new Tuple<bool, ClsSmartMeter>(true, Response);
                    }
                    else
                    {
                        return new Tuple<bool, ClsSmartMeter>(false, null);
                    }
                }
                else
                {
                    return new Tuple<bool, ClsSmartMeter>(false, null);
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                return new Tuple<bool, ClsSmartMeter>(false, null);
            }

        }

        /// <summary>
        /// If Detail is already a NavigationPage, the page is pushed onto it and back navigation
        /// returns here. Otherwise Detail is replaced by a new NavigationPage rooted at the page,
        /// and the previous content is dropped.
        /// </summary>
        void NavigateDetailPage(Page page)
        {
            var Detail = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (Detail != null)
            {
                Detail.PushAsync(page);
            }
            else
            {
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside an OData quoted literal; for example,
        /// O'Neil becomes O''Neil. Null stays null, which string concatenation turns into an empty
        /// literal.
        /// </summary>
        static string EscapeODataValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Cache-first meter lookup. If any ClsMeter row exists for the stored CA, it returns at
        /// once. Otherwise it queries contract details filtered by BP, CA and an empty contract,
        /// and reads the meter list from the first result's NavContractToMeter.
        /// </summary>
        public async void GettingMeterNumber()
        {
            var BPNumber = DependencyService.Get<IPreferences>().GetBPNumber();
            var CAnumber = DependencyService.Get<IPreferences>().GetCANumber();
            if (CheckDBMeterNumber(CAnumber))
            {
                return;
            }
            else
            {
                var BpQueryOptions = "ZMCF_CONTRACT_DETAILSSet?$expand=NavContractToMeter&$filter=IPartner eq '" + EscapeODataValue(BPNumber) + "' and IAccount eq '" + EscapeODataValue(CAnumber) + "' and IContract eq ''";
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("मीटर नंबर प्राप्त कर रहा है..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Getting Meter Numbers");

                }
                // Item1 carries the parsed list and Item2 an error message. When the list is null,
                // a non-empty Item2 is shown as is, and an empty one is replaced by a generic
                // text.
                var ResponseModel = await App.SapClient.WhereAsync<ClsMeter>(URLS.BillDetails, BpQueryOptions, false, "d.results[0].NavContractToMeter.results");
                UserDialogs.Instance.HideLoading();
                if (ResponseModel.Item1 != null)
                {
                    for (int i = 0; i < ResponseModel.Item1.Count(); i++)
                    {

                        // Each meter row is stamped with the CA before insert, so
                        // CheckDBMeterNumber finds it on the next call and no further request is
                        // made.
                        ResponseModel.Item1[i].CAnumber = CAnumber;
                        dbconn.Insert(ResponseModel.Item1[i]);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(ResponseModel.Item2))
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", "मीटर नंबर प्राप्ति की समस्या हो रही है।", "ठीक है");
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Meter Number Fetching Problem", "OK");
                        }
                    }
                    else
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", ResponseModel.Item2, "ठीक है");

                        }
                        else
                        {
                            await DisplayAlert("Alert!", ResponseModel.Item2, "OK");
                        }
                    }
                    return;
                }
            }
            // Reached only after a successful fetch; the cached and failure paths return earlier.
            UserDialogs.Instance.HideLoading();
        }

        void SelectCA_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (XPicker)sender;
            int selectedIndex = picker.SelectedIndex;
            var CANumber = picker.Items[selectedIndex];
            var query = dbconn.Query<CADetails>("Select * from CADetails where CANumber=?", CANumber);
            if (query != null && query.Count() > 0)
            {
                var Lenght = query.FirstOrDefault().Name.Length;
            }
            // The CA goes into preferences before the two calls below, because GetBPNumber reads
            // it back from preferences rather than taking a parameter. Both calls are async void
            // and not awaited, so their requests and loading dialogs may overlap.
            DependencyService.Get<IPreferences>().SetCANumber(CANumber);
            CurrentCallServiceDecision = ServiceCAll.Yes;
            FetchOutstandinDetails(CANumber);
            GetBPNumber();
        }

        /// <summary>
        /// True when at least one cached ClsMeter row exists for the CA.
        /// </summary>
        bool CheckDBMeterNumber(string ca)
        {
            var ResultQuery = dbconn.Query<ClsMeter>("select * from ClsMeter where CAnumber=?", ca);
            if (ResultQuery != null)
            {
                if (ResultQuery.Count() > 0)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        public async void GetBPNumber()
        {
            string CA = DependencyService.Get<IPreferences>().GetCANumber();
            // Both checks always run. CheckingDBCA also copies the cached BP and contract numbers
            // into preferences, so that copy happens even when only meters are cached. The web
            // call runs only when neither table has data for the CA.
            var hasCADetails = CheckingDBCA(CA);
            var hasMeterDetails = CheckDBMeterNumber(CA);
            if (!hasCADetails && !hasMeterDetails)
            {
                var BpQueryOptions = "ZMCF_GET_BP_FROM_CASet?$expand=NavCatoContract,NavCAtoMeter&$filter=Vkont eq '" + EscapeODataValue(CA) + "'";
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }
                var ResponseModel = await App.SapClient.WhereAsync<ClsBPMeter>(URLS.ServiceNoti, BpQueryOptions, false, "d.results");
                UserDialogs.Instance.HideLoading();
                // Only the first result is used. Its Gpart becomes the BP number, and its first
                // contract (if any) becomes the contract number.
                if (ResponseModel.Item1 != null && ResponseModel.Item1.Count() > 0)
                {
                    var BPDetails = new CANumberWiseDetails();
                    BPDetails.BPDetails = ResponseModel.Item1.FirstOrDefault().Gpart;
                    BPDetails.Canumber = CA;
                    DependencyService.Get<IPreferences>().SetBPNumber(ResponseModel.Item1.FirstOrDefault().Gpart);
                    if (ResponseModel.Item1.FirstOrDefault().NavCatoContract.results.Count() > 0)
                    {
                        BPDetails.ContractNumber = ResponseModel.Item1.FirstOrDefault().NavCatoContract.results.FirstOrDefault().Vertrag;
                        DependencyService.Get<IPreferences>().SetContractNumber(ResponseModel.Item1.FirstOrDefault().NavCatoContract.results.FirstOrDefault().Vertrag);
                    }
                    // The CA row is inserted whether or not a contract was found, so later calls
                    // take the cached branch of CheckingDBCA.
                    dbconn.Insert(BPDetails);
                    if (ResponseModel.Item1.FirstOrDefault().NavCAtoMeter.results.Count() > 0)
                    {
                        for (int i = 0; i < ResponseModel.Item1.FirstOrDefault().NavCAtoMeter.results.Count(); i++)
                        {
                            var MeterDetail = new ClsMeter();
                            MeterDetail.CAnumber = CA;
                            MeterDetail.Geraet = ResponseModel.Item1.FirstOrDefault().NavCAtoMeter.results[i].Geraet;
                            dbconn.Insert(MeterDetail);
                            // The refresh date is written once per meter in invariant short-date
                            // form (MM/dd/yyyy). With no meters, it is not written at all.
                            DependencyService.Get<IPreferences>().SetBpMeterRefereshDate(DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Besides answering whether the CA is cached, a hit loads that row's BP and contract
        /// numbers into preferences.
        /// </summary>
        bool CheckingDBCA(string cA)
        {
            var ResultQuery = dbconn.Query<CANumberWiseDetails>("select * from CANumberWiseDetails where Canumber=?", cA);
            if (ResultQuery != null && ResultQuery.Count() > 0)
            {
                DependencyService.Get<IPreferences>().SetBPNumber(ResultQuery.FirstOrDefault().BPDetails);
                DependencyService.Get<IPreferences>().SetContractNumber(ResultQuery.FirstOrDefault().ContractNumber);
                return true;
            }
            else
            {
                return false;
            }
        }

        public async void FetchOutstandinDetails(string CaNumber)
        {
            try
            {
                // Any cached row for this CA is shown without a network call, so cached amounts
                // are not refreshed here. With no cache and no connection, the method returns
                // silently.
                var OutstandingQuery = dbconn.Query<ClsOutstanding>("select * from ClsOutstanding where CAnumber=?", CaNumber);
                if (OutstandingQuery.Count() > 0)
                {
                    SetBinding();
                    return;
                }
                if (!CrossConnectivity.Current.IsConnected)
                {
                    return;
                }
                var number = DependencyService.Get<IPreferences>().GetMobileNo();
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }
                var OutstandinDetailsResults = await WebServices.FetchOutStandingAmount(CaNumber, number, "");
                UserDialogs.Instance.HideLoading();
                if (OutstandinDetailsResults != null)
                {
                    // A reply containing "FALSE" anywhere is treated as not found.
                    if (OutstandinDetailsResults.Contains("FALSE"))
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", "बकाया विवरण नहीं मिला", "ठीक है");

                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Outstanding Details Not Found", "OK");

                        }
                        return;
                    }
                    // The reply is read as '#'-separated fields in a fixed order. For example,
                    // "M#A#D#P#E" gives BillMonth M, PaybleAmount A, DueDate D, PreviousAmount P
                    // and EmailID E. Fewer than five fields throws, and the catch shows the
                    // not-found alert.
                    var outstandinDetails = OutstandinDetailsResults.Split('#');
                    var outstanding = new ClsOutstanding();
                    outstanding.CAnumber = CaNumber;
                    outstanding.BillMonth = outstandinDetails[0];
                    outstanding.PaybleAmount = outstandinDetails[1];
                    outstanding.DueDate = outstandinDetails[2];
                    outstanding.PreviousAmount = outstandinDetails[3];
                    outstanding.EmailID = outstandinDetails[4];
                    // All cached outstanding rows are removed before the insert, so afterwards the
                    // table holds only this CA's row, and switching back to another CA fetches
                    // from the web again.
                    dbconn.DeleteAll<ClsOutstanding>();
                    dbconn.Insert(outstanding);
                    SetBinding();
                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "बकाया विवरण नहीं मिला", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Outstanding Details Not Found", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                // Hides the spinner in case the exception was thrown while it was showing, then
                // shows the same not-found alert as the other failure paths.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "बकाया विवरण नहीं मिला", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Outstanding Details Not Found", "OK");
                }
            }
        }

    }
}
