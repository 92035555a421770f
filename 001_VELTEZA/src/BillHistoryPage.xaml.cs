/*
 * Shows the latest bills for the stored account. It first looks for bills cached in the local
 * SQLite table under the account number. Only when none are cached does it check connectivity,
 * query the remote OData bill service filtered by the partner and account numbers, and cache up to
 * six of the newest results. Results reach the list through the view model's SetBillList, and
 * tapping a row pushes a details page onto the master-detail navigation stack. Alerts and loading
 * text follow DashboardPage.Lang, with Hindi for "hi" and English otherwise.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Plugin.Connectivity;
using Acr.UserDialogs;
using SQLite;

namespace VELTEZA
{
    public partial class BillHistoryPage : ContentPage
    {

        SQLiteConnection dbconn;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// Bound as the page's BindingContext; the bill list on screen is whatever was last
        /// assigned to SetBillList.
        /// </summary>
        private BillHistoryViewModel ObjectViewModel = new BillHistoryViewModel();
        public BillHistoryPage()
        {
            InitializeComponent();
            dbconn = DependencyService.Get<ISQLite>().GetConnection();

            SetUserInterface();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = ObjectViewModel;
            var tapGestureRecognizer = new TapGestureRecognizer();
            lblurl.GestureRecognizers.Add(tapGestureRecognizer);
            // The label opens one of two web addresses, chosen by the current language at the
            // moment of the tap.
            tapGestureRecognizer.Tapped += (object sender, EventArgs e) =>
            {
                    if (DashboardPage.Lang == "hi")
                    {
                        Device.OpenUri(new Uri("http://utility-portal.example:81/"));
                    }
                    else
                    {
                        Device.OpenUri(new Uri("http://www.utility-portal.example"));
                    }
            };
            // Not awaited, so the constructor returns at once and the lookup, dialogs and list
            // update continue after the page is built.
            GetBillDetails();
        }
        void PopPage()
        {
            // Pops the top page of the master-detail Detail stack; if Detail is not a
            // NavigationPage nothing happens, and any exception is swallowed.
            try
            {
                NavigationPage p1 = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (p1 != null)
                {
                    p1.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }
       
        private void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblBillingHistory.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblDateHeader.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                lblAmountHeader.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                lblurl.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                lblNote.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            // On Windows the shared toolbar back image is shown and given a single tap handler;
            // clearing first keeps handlers attached by earlier pages from firing as well.
            if (Device.OS == TargetPlatform.Windows)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (object sender, EventArgs e) =>
                {
                    PopPage();
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }
        /// <summary>
        /// Pushes onto the existing Detail navigation stack, or, when Detail is not a
        /// NavigationPage, replaces Detail with a new stack rooted at the page.
        /// </summary>
        void NavigateDetailPage(Page page)
        {
            NavigationPage p1 = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (p1 != null)
            {
                p1.PushAsync(page);
            }
            else
            {
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
            }
        }

        private void lstBill_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ClsBillDetails bill = (ClsBillDetails)lstBill.SelectedItem;
                NavigateDetailPage(new BillItemDetailsPage(bill));
                // Clearing the selection lets the same row be tapped again after returning.
                lstBill.SelectedItem = null;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside an OData string literal; for example
        /// O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static string EscapeFilterLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private async Task GetBillDetails()
        {
            await Task.Delay(500);
            string BP = DependencyService.Get<IPreferences>().GetBPNumber();
            string CAN = DependencyService.Get<IPreferences>().GetCANumber();
            // The cache is checked before connectivity, so previously fetched bills appear even
            // offline and no request is made.
            if (CheckDBBillDetails(CAN))
            {
                return;
            }
            string query = "Partnerkey eq '" + EscapeFilterLiteral(BP) + "' and Addselkey eq '" + EscapeFilterLiteral(CAN) + "'";

            // validation returns false when offline, after its own prompt; this method then ends
            // without showing any further dialog.
            if (!await validation())
            {
                return;
            }

            if (DashboardPage.Lang == "hi")
            {
                UserDialogs.Instance.ShowLoading("बिल इतिहास प्राप्त कर रहा है..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Getting Bill History..");
            }
            // Item1 holds the parsed bills, or null on failure; Item2 carries the error message
            // used when Item1 is null.
            var result = await App.SapClient.WhereAsync<ClsBillDetails>(URLS.ServiceNoti, "ZMCF_BILL_DETAILSSet?$filter=" + query, false, "d.results");

            UserDialogs.Instance.HideLoading();

            if (result.Item1 != null)
            {
                if (result.Item1.Count > 0)
                {
                    List<ClsBillDetails> list = null;
                    // With more than six rows, Distinct is applied, rows are sorted newest first
                    // by Bldat and only six are kept; for example 10 results store and show 6.
                    // Otherwise all rows are kept, in the same order.
                    if (result.Item1.Count > 6)
                    {
                        list = result.Item1.Select(p => p).Distinct().OrderByDescending(d => d.Bldat).Take(6).ToList();
                        for (int i = 0; i < list.Count(); i++)
                        {
                            // Stamping Addselkey with CAN lets CheckDBBillDetails find these rows
                            // on the next visit.
                            list[i].Addselkey = CAN;
                        }
                        // The true argument makes sqlite-net run all the inserts in one
                        // transaction.
                        dbconn.InsertAll(list, true);
                    }
                    else
                    {
                        list = result.Item1.Select(p => p).Distinct().OrderByDescending(d => d.Bldat).ToList();
                        for (int i = 0; i < list.Count(); i++)
                        {
                            list[i].Addselkey = CAN;
                        }
                        dbconn.InsertAll(list, true);
                    }
                    ObjectViewModel.SetBillList = list;
                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "डेटा उपलब्ध नहीं है।", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Data Not Available", "OK");
                    }
                }
            }
            else
            {
                    // Null bills with no message give a generic fetch-problem alert; otherwise the
                    // service message is shown as is.
                    if (string.IsNullOrEmpty(result.Item2))
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", "बिल इतिहास प्राप्ति की समस्या हो रही है।", "ठीक है");
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Bill History Fetching Problem", "OK");
                        }
                        return;
                    }
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", result.Item2, "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", result.Item2, "OK");
                    }

            }
        }

        private bool CheckDBBillDetails(string ca)
        {
            // Parameterized by account number. It returns true and fills the list only when at
            // least one cached row exists, so an empty or null result falls through to the network
            // path.
            List<ClsBillDetails> list = dbconn.Query<ClsBillDetails>("select * from ClsBillDetails where Addselkey=?", ca);
            if (list != null)
            {
                if (list.Count() > 0)
                {
                    ObjectViewModel.SetBillList = list;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a connection is reported. When offline, the user can open
        /// internet settings, which leaves the page in place, or decline, which pops the page; both
        /// choices return false, as does any exception.
        /// </summary>
        async Task<bool> validation()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        bool userResponse = await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं");
                        if (userResponse)
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            PopPage();
                            return false;
                        }
                    }
                    else
                    {
                        bool userResponse = await UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No");
                        if (userResponse)
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            PopPage();
                            return false;
                        }
                    }

                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
