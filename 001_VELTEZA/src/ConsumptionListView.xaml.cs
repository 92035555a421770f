/*
 * Shows the consumption history for the stored account and the chosen meter. The constructor fills
 * the meter picker from the local meter table, binds a ConsumptionViewModel and selects a meter;
 * the picker's change handler stores that meter in preferences and calls GetComsumptionHistory.
 * That method serves rows from the local ClsConsumptionNew table when any exist for the account
 * and meter. Otherwise it checks connectivity, queries the remote service with a filter built from
 * stored preferences, keeps at most the six newest rows, caches them and passes them to the view
 * model. Tapping a row opens its detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using SQLite;
using Acr.UserDialogs;
using Plugin.Connectivity;

namespace VELTEZA
{
    public partial class ConsumptionListView : ContentView
    {
        /// <summary>
        /// Used for both the meter list and the consumption cache; it is assigned in the
        /// constructor before any query runs.
        /// </summary>
        SQLiteConnection dbconn;

        /// <summary>
        /// Set as the BindingContext; its SetConsumptionList receives rows from either the cache or
        /// the service.
        /// </summary>
        ConsumptionViewModel ObjectViewModel = new ConsumptionViewModel();
        public ConsumptionListView()
        {
            InitializeComponent();

            // Must be assigned before SetMeterPickerValue, which queries it.
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            SetUserInterface();

            // Fills the picker items before the selection logic below reads them; with a single
            // meter it stores that meter in preferences and leaves the picker empty.
            SetMeterPickerValue();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = ObjectViewModel;

            TapGestureRecognizer OpenUrlGesture = new TapGestureRecognizer();
            lblurl.GestureRecognizers.Add(OpenUrlGesture);
            OpenUrlGesture.Tapped += (d, e) =>
            {
                Device.OpenUri(new Uri("http://www.utility.example"));
            };

            // set default picker and load data
            string metrnumber = DependencyService.Get<IPreferences>().GetMeterNumber();
            // Selecting an index here raises SelectedIndexChanged, which itself starts the fetch.
            if (pkrMeter.Items.Contains(metrnumber))
            {
                // Contains was checked first, so the index is never -1.
                var Index = pkrMeter.Items.IndexOf(metrnumber);
                pkrMeter.SelectedIndex = Index;
            }
            else if (pkrMeter.Items.Count() > 0)
            {
                // If the stored meter is not in the list, the first meter is chosen, and the
                // change handler then overwrites the stored meter.
                pkrMeter.SelectedIndex = 0;
            }

            // Without a stored meter there is nothing to filter on, so no fetch is started; a
            // meter selected in the picker has already started its own.
            if (!string.IsNullOrEmpty(metrnumber) && pkrMeter.SelectedIndex < 0)
            {
                // This is reached, for example, when only one meter exists, because the picker
                // then stays empty.
                GetComsumptionHistory();
            }

        }

        /// <summary>
        /// Reads the distinct meter numbers for the stored CA number. With exactly one, it is
        /// stored as the current meter and its label is hidden. With several, the picker and label
        /// are shown and each meter becomes one picker item. With none, nothing is added and
        /// preferences are left untouched.
        /// </summary>
        private void SetMeterPickerValue()
        {
            pkrMeter.Items.Clear();
            var CANumber = DependencyService.Get<IPreferences>().GetCANumber();
            var DbMeterList = dbconn.Query<ClsMeter>("SELECT DISTINCT Geraet FROM ClsMeter where CAnumber=?", CANumber);
            if (DbMeterList.Count == 1)
            {
                DependencyService.Get<IPreferences>().setMeterNumber(DbMeterList.FirstOrDefault().Geraet);
                lblmeter.IsVisible = false;
            }
            if (DbMeterList.Count > 1)
            {
                pkrMeter.IsVisible = true;
                lblmeter.IsVisible = true;
                foreach (var item in DbMeterList)
                {
                    pkrMeter.Items.Add(item.Geraet);
                }
            }

        }

        private void SetUserInterface()
        {

            // Tablets get the large named font size on the header labels; other idioms keep their
            // XAML sizes.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblmeter.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblReading.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblReadingDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblurl.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblNote.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }

        /// <summary>
        /// Pushes onto the detail area's navigation stack when the detail is a NavigationPage;
        /// otherwise it replaces the detail with a new NavigationPage rooted at the given page.
        /// </summary>
        private void NavigateDetailPage(Page page)
        {
            var currentpage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (currentpage != null)
            {
                currentpage.PushAsync(page);
            }
            else
            {
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
            }
        }

        


        /// <summary>
        /// Opens the detail page for the tapped entry and then clears the list's selection.
        /// </summary>
        void ListVI_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var selectedEntry = (ClsConsumptionNew)lstvConsumption.SelectedItem;
                NavigateDetailPage(new ConsumptionDetailPage(selectedEntry));
                lstvConsumption.SelectedItem = null;
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Returns true only when a connection is present. When offline, it asks in Hindi or
        /// English whether to open the settings; either answer returns false, and declining also
        /// pops the history page through ConsumptionHistoryPage.CurrentInstance. An exception also
        /// yields false.
        /// </summary>
        async Task<bool> validation()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        var IsOk = await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं");
                        if (IsOk)
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();

                            return false;
                        }
                        else
                        {
                            ConsumptionHistoryPage.CurrentInstance.PopPage();

                            return false;
                        }
                    }
                    else
                    {
                        var IsOk = await UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No");
                        if (IsOk)
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            ConsumptionHistoryPage.CurrentInstance.PopPage();

                            return false;
                        }
                    }
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted literal of the filter;
        /// for example ab'c becomes ab''c. Null stays null, which the concatenation turns into an
        /// empty literal.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Being async void, it cannot be awaited, so each call from the constructor or the picker
        /// starts its own fetch; all exceptions are handled inside.
        /// </summary>
        public async void GetComsumptionHistory()
        {
            try
            {
                await Task.Delay(1000);

                var BPNumber = DependencyService.Get<IPreferences>().GetBPNumber();
                var caNum = DependencyService.Get<IPreferences>().GetCANumber();
                var contractnumber = DependencyService.Get<IPreferences>().GetContractNumber();
                var metrnumber = DependencyService.Get<IPreferences>().GetMeterNumber();
                // A non-empty cache for this CA number and meter ends the call without contacting
                // the service, so this method never refreshes rows that are already cached.
                if (CheckConsumptionDB(caNum, metrnumber))
                    return;


                // Example: partner P, account A, contract C and meter M give
                // ZConsumptionHistorySet?$filter=IPartner eq 'P' and IAccount eq 'A' and IContract
                // eq 'C' and Gernr eq 'M'.
                string Filter = "ZConsumptionHistorySet?$filter=IPartner eq '" + EscapeFilterValue(BPNumber) + "' and IAccount eq '" + EscapeFilterValue(caNum) + "' and IContract eq '" + EscapeFilterValue(contractnumber) + "' and Gernr eq '" + EscapeFilterValue(metrnumber) + "'";

                // The connectivity check comes after the cache lookup, so cached data still shows
                // offline; a false result means the dialog has already dealt with the user.
                if (!await validation())
                    return;
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("उपभोग विवरण प्राप्त कर रहा है..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Getting Consumption Details..");
                }

                // Item1 holds the returned rows and is null on failure; Item2 is a message that is
                // shown when Item1 is null.
                var sapservice = await App.SapClient.WhereAsync<ClsConsumptionNew>(URLS.ServiceNoti, Filter, false, "d.results");

                // The loader is hidden before any of the branches below shows an alert.
                UserDialogs.Instance.HideLoading();
                if (sapservice.Item1 != null)
                {
                    List<ClsConsumptionNew> Conslist = null;
                    if (sapservice.Item1.Count() > 0)
                    {
                        if (sapservice.Item1.Count() > 6)
                        {
                            // ClsConsumptionNew does not override Equals, so Distinct drops only
                            // repeated references. Rows are sorted newest first by Adattats and
                            // the six newest are kept; for example, 10 rows yield 6.
                            Conslist = sapservice.Item1
                            .Select(p => p)
                            .Distinct()
                            .OrderByDescending(d => d.Adattats)
                            .Take(6).ToList();

                            for (int i = 0; i < Conslist.Count; i++)
                            {
                                // The CA number is stamped on each row so that CheckConsumptionDB,
                                // which matches on CaNumber and Gernr, finds these rows later.
                                Conslist[i].CaNumber = caNum;
                            }

                            // Passing true makes sqlite-net insert all rows in one transaction.
                            dbconn.InsertAll(Conslist, true);
                        }
                        else
                        {
                            // With six or fewer rows, the same deduplication and ordering apply
                            // without the cap.
                            Conslist = sapservice.Item1
                            .Select(p => p)
                            .Distinct()
                            .OrderByDescending(d => d.Adattats)
                            .ToList();

                            for (int i = 0; i < Conslist.Count; i++)
                            {
                                Conslist[i].CaNumber = caNum;
                            }


                            dbconn.InsertAll(Conslist, true);
                        }

                        // The list reaches the screen through the bound view model.
                        ObjectViewModel.SetConsumptionList = Conslist;
                        return;
                    }
                    else
                    {
                        // For an empty result nothing is cached, so the next call asks the service
                        // again.
                        if (DashboardPage.Lang == "hi")
                        {
                            UserDialogs.Instance.Alert("डेटा उपलब्ध नहीं है।", "चेतावनी", "ठीक है");
                            return;
                        }
                        else
                        {
                            UserDialogs.Instance.Alert("Data Not Available", "Alert!", "OK");
                            return;
                        }
                    }
                }
                else
                {
                    // When Item1 is null, the service message is shown if there is one; otherwise
                    // a generic fetch error is shown.
                    if (!string.IsNullOrEmpty(sapservice.Item2))
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            UserDialogs.Instance.Alert(sapservice.Item2, "चेतावनी", "ठीक है");
                            return;
                        }
                        else
                        {
                            UserDialogs.Instance.Alert(sapservice.Item2, "Alert!", "OK");
                            return;
                        }
                    }
                    else
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            UserDialogs.Instance.Alert("खपत इतिहास प्राप्ति समस्या हो रही है।", "चेतावनी", "ठीक है");
                            return;
                        }
                        else
                        {
                            UserDialogs.Instance.Alert("Consumption History Fetching Problem", "Alert!", "OK");
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the cache query or the service call, hides the
                // loader and shows the generic fetch error.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.Alert("खपत इतिहास प्राप्ति समस्या हो रही है।", "चेतावनी", "ठीक है");
                }
                else
                {
                    UserDialogs.Instance.Alert("Consumption History Fetching Problem", "Alert!", "OK");
                }
            }


        }

        /// <summary>
        /// Loads the cached rows for this CA number and meter into the view model and returns true;
        /// it returns false when none exist, which lets the caller fetch them.
        /// </summary>
        private bool CheckConsumptionDB(string caNum, string metrnumber)
        {
            var DBConsumption = dbconn.Query<ClsConsumptionNew>("select * from ClsConsumptionNew where CaNumber=? and Gernr=?", caNum, metrnumber);

            if(DBConsumption != null)
            {
                if (DBConsumption.Count() > 0)
                {
                    ObjectViewModel.SetConsumptionList = DBConsumption;
                    return true;
                }
                return false;
            }

            return false;
        }


        /// <summary>
        /// Stores the chosen meter before fetching, because GetComsumptionHistory reads the meter
        /// from preferences and not from the picker.
        /// </summary>
        void pkrMeter_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (XPicker)sender;
            string meterselected = picker.Items[picker.SelectedIndex];
            DependencyService.Get<IPreferences>().setMeterNumber(meterselected);
            GetComsumptionHistory();
        }
    }
}
