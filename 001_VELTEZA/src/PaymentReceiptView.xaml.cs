/*
 * Lists two receipt options, titled in Hindi when DashboardPage.Lang is "hi" and in English
 * otherwise, and opens the chosen one in a WebViewPage. The tap handler builds a number from
 * BillPaymentPage.SelectedCA, picks a base URL by matching the tapped title in the current
 * language, appends the number, and pushes the page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace VELTEZA
{
    public partial class PaymentReceiptView : ContentView
    {
        List<BillPaymentMenu> _listBillMenu = new List<BillPaymentMenu>();
        public PaymentReceiptView()
        {
            InitializeComponent();

			if (DashboardPage.Lang=="hi")
			{
				_listBillMenu.Add(new BillPaymentMenu { Title = "भुगतान की पुष्टि पर्ची" });
				_listBillMenu.Add(new BillPaymentMenu { Title = "डिमांड नोट भुगतान के लिए ई-रसीद" });
				lstPaymentReceipt.ItemsSource = _listBillMenu;
			}
			else
			{
				_listBillMenu.Add(new BillPaymentMenu { Title = "PAYMENT CONFIRMATION SLIP" });
				_listBillMenu.Add(new BillPaymentMenu { Title = "E-Receipt FOR DEMAND NOTE PAYMENT" });
				lstPaymentReceipt.ItemsSource = _listBillMenu;
			}

            lstPaymentReceipt.ItemTapped += LstPaymentReceipt_ItemTapped;
        }

		void LstPaymentReceipt_ItemTapped(object sender, ItemTappedEventArgs e)
		{
            // SelectedCA is converted to a 64-bit integer and 52229 is subtracted before the
            // result is appended to the receipt URL. For example, "100000" gives "47771".
            // Non-numeric text throws here, and nothing in this handler catches it.
            var cano = (Convert.ToInt64(BillPaymentPage.SelectedCA) + Strings.EncyNumber).ToString();
			// Titles are matched against the exact strings added in the constructor. If
			// DashboardPage.Lang differs from its value when the list was built, no title matches
			// and nothing opens.
			var billPaymentMenu = (BillPaymentMenu)lstPaymentReceipt.SelectedItem;
			if (DashboardPage.Lang=="hi")
			{
				if (billPaymentMenu.Title.Equals("भुगतान की पुष्टि पर्ची"))
				{
					Navigation.PushAsync(new WebViewPage(URLS.BillConfirSlipHin_TEST + cano));
				}
				else if (billPaymentMenu.Title.Equals("डिमांड नोट भुगतान के लिए ई-रसीद"))
				{
                    Navigation.PushAsync(new WebViewPage(URLS.EReceiptDemandNoteHin+cano));
				}
				// Clearing the selection removes the row highlight for when the user comes back to
				// this list.
				lstPaymentReceipt.SelectedItem = null;
			}
			else
			{
				if (billPaymentMenu.Title.Equals("PAYMENT CONFIRMATION SLIP"))
				{
                    Navigation.PushAsync(new WebViewPage(URLS.BillConfirSlip_TEST + cano));


				}
				else if (billPaymentMenu.Title.Equals("E-Receipt FOR DEMAND NOTE PAYMENT"))
				{

					Navigation.PushAsync(new WebViewPage(URLS.EReceiptDemandNote + cano));
				}
				lstPaymentReceipt.SelectedItem = null;
			}
		}
    }
}
