/*
 * Lists consumption rows and opens a detail page when a row is tapped. A "Refresh" message
 * carrying an int switches between the daily and monthly headers. On a tap, the KVA row matching
 * the tapped row's date, time and meter is looked up in the view model, and both rows are passed
 * to SMConsumptionItemDetails.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELTEZA
{
    public partial class SMConsumptionListView : ContentView
    {
        public SMConsumptionListView()
        {
            InitializeComponent();
            // The static CurrentInstance always points at the most recently constructed list.
            CurrentInstance = this;
            MessagingCenter.Subscribe<SmartPrepaidConsumptionPage, int>(this, "Refresh", (s, i) => {
                // The static DailORMonthly is tested before the message value, so a stored 1 shows
                // the daily header even when 30 arrives; if neither is 1 or 30, both headers stay
                // as they were.
                if (SmartPrepaidConsumptionPage.DailORMonthly == 1 || i == 1) {
                    stkdailyheader.IsVisible = true; stkmonthlyheader.IsVisible = false;
                } else if (SmartPrepaidConsumptionPage.DailORMonthly == 30 || i == 30) {
                    stkdailyheader.IsVisible = false; stkmonthlyheader.IsVisible = true;
                }

            });
        }
        public static SMConsumptionListView CurrentInstance;
        public void SetItemSourceToListView(List<ClsSmartMeterConsumption> SetItemSource)
        {
        }

        private void NavigateDetailPage(Page page)
        {
            // Pushes onto the existing navigation stack, or, when Detail is not a NavigationPage,
            // replaces Detail with a new stack rooted at this page.
            var CurrentPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (CurrentPage != null)
            {
                CurrentPage.PushAsync(page);
            }
            else
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
        }


        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            ClsSmartMeterConsumption KWH_obj = (ClsSmartMeterConsumption)lstvConsumption.SelectedItem;
            ClsSmartMeterConsumption KVA_obj = null;
            try
            {
                // Finds the matching KVA row for the same date, time and meter; if none or several
                // match, Single throws and KVA_obj stays null.
                KVA_obj = (this.BindingContext as SMConsumptionVM).ConsumptionList.Single(X => X.Date == KWH_obj.Date.ToString() && X.Time == KWH_obj.Time && X.MeterNumber == KWH_obj.MeterNumber && X.Consumption.Contains("KVA"));
            }

            catch (Exception) { }
            try
            {
                // KVA_obj may be null here, and the detail page copes with a missing second value
                // through null-conditional reads.
                NavigateDetailPage(new SMConsumptionItemDetails(KWH_obj, KVA_obj));
                // Clearing the selection lets the same row be selected again later.
                lstvConsumption.SelectedItem = null;
            }
            catch (Exception) { }
        }
    }
}
