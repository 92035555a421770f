/*
 * Lists the payments of the stored CA number. The constructor opens one SQLite connection and
 * shows the rows cached for that CA. Only when there are none does it start GetPaymentDetails,
 * which fetches the payments through App.SapClient, stores them under the CA and replaces the
 * list. Tapping a row opens its detail page on the master-detail's navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SQLite;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class PaymentHistoryPage : ContentPage
    {
        SQLiteConnection dbconn;
        public PaymentHistoryPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            SetUserInterface();
            string CAN = DependencyService.Get<IPreferences>().GetCANumber();
            var payments = LoadPaymentsFromDB(CAN);
            lstPayment.ItemsSource = payments;
            // Payments are fetched only when none are cached for this CA, as bills are.
            if (payments.Count == 0)
            {
                // Not awaited: the constructor returns with the empty list showing, and the fetch
                // fills the list in later.
                GetPaymentDetails(CAN);
            }
        }

        /// <summary>
        /// Fetches the CA's payments for the stored BP, caches them in ClsPayment under the CA and
        /// shows them.
        /// </summary>
        private async void GetPaymentDetails(string CAN)
        {
            // Short delay before loading, as for bills, after which the BP is read.
            await Task.Delay(500);
            string BP = DependencyService.Get<IPreferences>().GetBPNumber();
            // Builds the OData filter. Single quotes are doubled so that a quote inside a number
            // cannot end the literal; for example, O'N becomes O''N. A null number leaves an empty
            // literal, because null concatenates as empty text.
            string query = "Partnerkey eq '" + BP?.Replace("'", "''") + "' and Addselkey eq '" + CAN?.Replace("'", "''") + "'";
            if (DashboardPage.Lang == "hi")
            {
                UserDialogs.Instance.ShowLoading("भुगतान इतिहास प्राप्त कर रहा है..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Getting Payment History..");
            }
            // The branches below treat Item1 as the rows, null when the call failed, and Item2 as
            // the service's message.
            var result = await App.SapClient.WhereAsync<ClsPayment>(URLS.ServiceNoti, "ZMCF_PAYMENT_DETAILSSet?$filter=" + query, false, "d.results");
            UserDialogs.Instance.HideLoading();
            if (result.Item1 != null && result.Item1.Count > 0)
            {
                foreach (var payment in result.Item1)
                {
                    // Tagging is needed because LoadPaymentsFromDB selects by CAnumber; rows left
                    // untagged would never be read back.
                    payment.CAnumber = CAN;
                }
                // The second argument runs all inserts in one transaction, so a failure part way
                // through stores none of the batch.
                dbconn.InsertAll(result.Item1, true);
                lstPayment.ItemsSource = result.Item1;
            }
            else if (result.Item1 != null)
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
            else
            {
                // Without a service message a generic fetch error is shown; otherwise the
                // service's message is shown as is.
                if (string.IsNullOrEmpty(result.Item2))
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "भुगतान इतिहास प्राप्ति की समस्या हो रही है।", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Payment History Fetching Problem", "OK");
                    }
                }
                else if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", result.Item2, "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", result.Item2, "OK");
                }
            }
        }

        /// <summary>
        /// Reads the payments cached in the ClsPayment table for this CA number.
        /// </summary>
        private List<ClsPayment> LoadPaymentsFromDB(string ca)
        {
            // The CA goes in as a bound parameter, not as SQL text. A null or unknown CA matches
            // no row and gives an empty list, which makes the constructor fetch.
            return dbconn.Query<ClsPayment>("select * from ClsPayment where CAnumber=?", ca);
        }

        /// <summary>
        /// Starts the pop without awaiting it. An exception thrown while starting is swallowed, and
        /// nothing happens when the detail is not a NavigationPage.
        /// </summary>
        void PopPage()
        {
            try
            {
                if (MasterDetails.masterDetailInstatnce.Detail is NavigationPage)
                {
                    ((NavigationPage)MasterDetails.masterDetailInstatnce.Detail).PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetUserInterface()
        {
            // Android only. Clearing before adding leaves one handler on the shared back image, so
            // a tap pops once rather than once for each page that set it up.
            if (Device.OS == TargetPlatform.Android)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        /// <summary>
        /// When the detail is a navigation stack, the page is pushed onto it; otherwise the page
        /// becomes the root of a new stack that replaces the detail.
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

        void lstPayment_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ClsPayment payment = (ClsPayment)e.Item;
            NavigateDetailPage(new PaymentHistoryDetailPage(payment));
            // Clearing the selection removes the row's highlight when the user comes back to the
            // list.
            lstPayment.SelectedItem = null;
        }
    }
}
