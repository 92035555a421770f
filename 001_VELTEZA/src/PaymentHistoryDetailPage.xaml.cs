/*
 * Shows one payment's details by formatting its Betzg amount, choosing an icon from its Moptxt
 * text and setting the payment as the page's BindingContext. The navigation bar is hidden. On iOS,
 * the shared toolbar back image is wired to PopPage, which pops the master-detail Detail
 * navigation stack. On tablets, eight labels are enlarged and three grid columns get equal star
 * widths.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class PaymentHistoryDetailPage : ContentPage
    {
     
        public PaymentHistoryDetailPage(ClsPayment obj)
        {
            InitializeComponent();
   
            NavigationPage.SetHasNavigationBar(this, false);
            try
            {
                // The "#.##" format drops trailing zeros and a zero integer part, so 12.50 shows
                // "12.5", 0.5 shows ".5" and 0 shows an empty string.
                double converted = Convert.ToDouble(obj.Betzg);
                lblAmount.Text = converted.ToString("#.##");

                // Matching is exact and case-sensitive, and any unmatched text falls back to the
                // cash icon. If the conversion throws or Moptxt is null, the catch skips this
                // choice and leaves the image as it was.
                if (obj.Moptxt.Equals("Net Banking"))
                {
                    imgModePayment.Source = "net_bnkng_icon.png";
                }
                else if (obj.Moptxt.Equals("Credit Card"))
                {
                    imgModePayment.Source = "crdt_icon.png";
                }
                else if (obj.Moptxt.Equals("Cash Card"))
                {
                    imgModePayment.Source = "cash_icon.png";
                }
                else if (obj.Moptxt.Equals("Cheque"))
                {
                    imgModePayment.Source = "cheque_icon.png";
                }
                else
                {
                    imgModePayment.Source = "cash_icon.png";
                }
            }
            catch (Exception)
            {   
            }
            // This runs after the try block, so the bindings get the payment even when formatting
            // fails.
            BindingContext = obj;

            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (s, e) =>
                {
                    PopPage();
                };

                // The back image is reached through the static ToolbarView.Current, so clearing
                // first leaves only this page's tap handler attached.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGesture);
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblamtheading.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblAmount.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillT.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillType.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblPayDt.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblPayDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblPaymode.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblMdPay.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

                col1.Width = new GridLength(1f, GridUnitType.Star);
                col4.Width = new GridLength(1f, GridUnitType.Star);
                col6.Width = new GridLength(1f, GridUnitType.Star);
            }
        }

        private void PopPage()
        {
            try
            {
                // The pop happens only when Detail is a NavigationPage; otherwise the tap does
                // nothing.
                if (MasterDetails.masterDetailInstatnce.Detail is NavigationPage navigationPage)
                {
                    navigationPage.PopAsync();
                }
            }
            catch (Exception)
            {
               
            }
        }
    }
}
