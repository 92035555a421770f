/*
 * Hosts two tabs, bill payment and payment receipt, as two child views on one page, switched by
 * two buttons. Each button shows its own view, hides the other, colours its own box orange and
 * sets the other box to the dashboard blue; bill payment is selected at start. On iOS, the shared
 * toolbar's back image is rewired to pop the current detail page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentReceiptPage : ContentPage
    {
        public PaymentReceiptPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
        }

        void SetUserInterface()
        {
            // Each button gets half the shorter screen side, so 1080 by 1920 gives 540; equal
            // width and height leave 0.
            double width2 = 0;
            if (App.width > App.height)
            {
                width2 = (App.height / 2);
            }
            else if (App.height > App.width)
            {
                width2 = (App.width / 2);
            }

            btnBillPayment.WidthRequest = width2;
            btnPaymentReceipt.WidthRequest = width2;

            boxPaymentReceipt.BackgroundColor = Color.FromHex(Colors.DashBlue);
            boxBillPayment.BackgroundColor = Color.FromHex("#d88a15");

            PaymentReceiptView.IsVisible = false;
            billPaymentView.IsVisible = true;

            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tap_backBtn = new TapGestureRecognizer();
                tap_backBtn.Tapped += (d, e) =>
                {
                    PopPage();
                };
                // Clearing first removes recognizers added earlier, so a tap on the back image
                // runs only this page's handler.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tap_backBtn);
            }


            if (Device.Idiom == TargetIdiom.Tablet)
            {
                btnBillPayment.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnPaymentReceipt.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnBillPayment.HeightRequest = 50;
                btnPaymentReceipt.HeightRequest = 50;
            }
        }

        void PopPage()
        {
            try
            {
                // Pops only when the master-detail Detail is a NavigationPage. PopAsync is not
                // awaited, and any exception is swallowed.
                NavigationPage detail = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (detail != null)
                {
                    detail.PopAsync();
                }
            }
            catch (Exception) { }
        }

        void BtnBillPayment_Clicked(object sender, EventArgs e)
        {
            boxBillPayment.BackgroundColor = Color.FromHex("#d88a15");
            boxPaymentReceipt.BackgroundColor = Color.FromHex(Colors.DashBlue);
            billPaymentView.IsVisible = true;
            PaymentReceiptView.IsVisible = false;
        }
        void BtnPaymentReceipt_Clicked(object sender, EventArgs e)
        {
            boxPaymentReceipt.BackgroundColor = Color.FromHex("#d88a15");
            boxBillPayment.BackgroundColor = Color.FromHex(Colors.DashBlue);
            PaymentReceiptView.IsVisible = true;
            billPaymentView.IsVisible = false;
        }
    }
}
