using System;
using System.Collections.Generic;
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
            lstPayment.ItemsSource = LoadPaymentsFromDB(CAN);
        }

        /// <summary>
        /// Reads the payments cached in the ClsPayment table for this CA number.
        /// </summary>
        private List<ClsPayment> LoadPaymentsFromDB(string ca)
        {
            return dbconn.Query<ClsPayment>("select * from ClsPayment where CAnumber=?", ca);
        }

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
            lstPayment.SelectedItem = null;
        }
    }
}
