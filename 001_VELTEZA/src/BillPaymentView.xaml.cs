/*
 * Shows the bill-payment menu as a list of four titled entries and opens the chosen service in a
 * WebViewPage pushed onto the navigation stack. The constructor fills _listBillMenu in Hindi or
 * English according to DashboardPage.Lang. The tap handler reads the same flag and compares the
 * selected Title against the same literal strings, so a title changed in one place but not the
 * other makes that tap do nothing. The page address comes from BillPaymentPage.PaymentUrl, a fixed
 * address or a URLS member, depending on the entry.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class BillPaymentView : ContentView
    {
        /// <summary>
        /// Entries are added only in the constructor, and this instance is the ListView's
        /// ItemsSource.
        /// </summary>
        List<BillPaymentMenu> _listBillMenu = new List<BillPaymentMenu>();
        public BillPaymentView()
        {
            InitializeComponent();

            lstBillPaymentMenu.ItemTapped += LstBillPaymentMenu_ItemTapped;

			// Any Lang other than "hi", including null, gets the English titles.
			if (DashboardPage.Lang == "hi")
			{
				this._listBillMenu.Add(new BillPaymentMenu { Title = "बिल का भुगतान" });
				this._listBillMenu.Add(new BillPaymentMenu { Title = "प्रीपेड ऑनलाइन अनुरोध" });
				this._listBillMenu.Add(new BillPaymentMenu { Title = "पै डेमन्ड नोट" });
                this._listBillMenu.Add(new BillPaymentMenu { Title = "एनर्जी इंस्टालेशन" });
				lstBillPaymentMenu.ItemsSource = _listBillMenu;
			}
			else
			{
				_listBillMenu.Add(new BillPaymentMenu {Title = "BILL PAY" });
				_listBillMenu.Add(new BillPaymentMenu { Title = "PREPAID ONLINE REQUEST" });
				_listBillMenu.Add(new BillPaymentMenu { Title = "PAY DEMAND NOTE" });
                _listBillMenu.Add(new BillPaymentMenu { Title = "ENERGY INSTALLMENT" });
				lstBillPaymentMenu.ItemsSource = _listBillMenu;
			}
		}

		void LstBillPaymentMenu_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Any exception here, such as a null paymentUrl or a null selection, is swallowed and the
			// tap does nothing.
			try
			{
				// For Bill Pay, paymentUrl is passed as the page URL unchanged. For the prepaid request,
				// every "5001" in it is replaced with "5002".
				var paymentUrl = BillPaymentPage.PaymentUrl;
				var billPaymentMenu = (BillPaymentMenu)lstBillPaymentMenu.SelectedItem;
                // Lang is read again at tap time, so if it changed since construction the titles
                // no longer match any branch and nothing is pushed.
                if (DashboardPage.Lang == "hi")
                {
                    if (billPaymentMenu.Title.Equals("बिल का भुगतान"))
                    {
                        //New Page WebViewPage (Bill Pay)
                        Navigation.PushAsync(new WebViewPage(paymentUrl));//Bill Pay
                    }
                    else if (billPaymentMenu.Title.Equals("प्रीपेड ऑनलाइन अनुरोध"))
                    {
                        Navigation.PushAsync(new WebViewPage(paymentUrl.Replace("5001", "5002")));//Prepaid Online Request
                    }
                    else if (billPaymentMenu.Title.Equals("पै डेमन्ड नोट"))
                    {
                        // The Hindi entries use fixed addresses here, while the English branch
                        // takes its addresses from URLS members.
                        var paydemandnote = "https://www.power-distribution.example/paybillhindi/demandnote/demandnoteportal.aspx";
                        Navigation.PushAsync(new WebViewPage(paydemandnote));//Pay Demand Note
                    }
                    else if (billPaymentMenu.Title.Equals("एनर्जी इंस्टालेशन"))
                    {
                        string energyinstallment = "https://www.power-distribution.example/paybillhindi/paybillonline.aspx";
                        Navigation.PushAsync(new WebViewPage(energyinstallment));//Energy Installment
                    }

                    // Clearing the selection removes the highlight and lets the same row be tapped
                    // again; a title that matches no branch still reaches this line.
                    lstBillPaymentMenu.SelectedItem = null;
                }
                else
                {
                    // The English titles are checked in a different order than the list, which
                    // changes nothing because each title matches exactly one branch.
                    if (billPaymentMenu.Title.Equals("BILL PAY"))
                    {
                        //New Page WebViewPage (Bill Pay)
                        Navigation.PushAsync(new WebViewPage(paymentUrl));
                    }
                    else if (billPaymentMenu.Title.Equals("PAY DEMAND NOTE"))
                    {
                        Navigation.PushAsync(new WebViewPage(URLS.PayDemandNote));//Pay Demand Note
                    }
                    else if (billPaymentMenu.Title.Equals("ENERGY INSTALLMENT"))
                    {
                        Navigation.PushAsync(new WebViewPage(URLS.EnergyInstallMent));//Energy Installment
                    }
                    else if (billPaymentMenu.Title.Equals("PREPAID ONLINE REQUEST"))
                    {
                        Navigation.PushAsync(new WebViewPage(paymentUrl.Replace("5001", "5002")));//Prepaid Online Request
                    }

                    lstBillPaymentMenu.SelectedItem = null;
                }
                return;
            }
            catch (Exception ex)
			{
			}
		}
	}
}
