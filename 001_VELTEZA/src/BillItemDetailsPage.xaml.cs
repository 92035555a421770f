/*
 * Shows the details of one bill, supplied as the page's binding object. The constructor builds the
 * XAML controls, adjusts label fonts by device and platform, binds the bill and fills the amount
 * label directly from its total. On Android, the shared toolbar back image is wired to pop this
 * page off the master-detail navigation stack.
 */
using System;

using Xamarin.Forms;

namespace VELTEZA
{
    public partial class BillItemDetailsPage : ContentPage
    {
        /// <summary>
        /// Only defers to the base class; no page-specific work happens on appearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// Pops the page.
        /// </summary>
        void PopPage()
        {
            // Any exception raised while requesting the pop is caught and ignored, so a tap never
            // propagates an error out of the gesture handler.
            try
            {

                // The pop only happens when the master-detail Detail is a NavigationPage;
                // otherwise the tap does nothing.
                if (MasterDetails.masterDetailInstatnce.Detail is NavigationPage)
                {
                    ((NavigationPage)MasterDetails.masterDetailInstatnce.Detail).PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Sets the user interface.
        /// </summary>
        private void SetUserInterface()
        {
            // Tablets get the Large named size on every heading and value label, whatever the
            // platform; Android is checked only when the device is not a tablet.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblHeading.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblAmount.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBill.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblDDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblDeuDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillN.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblbillnumber.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillB.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillBasis.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblFrDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblFromDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblTodt.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbltoDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillU.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillUnit.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblStus.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblBillStatus.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
            else if (Device.OS == TargetPlatform.Android)
            {
                // Android phones get fixed point sizes through SetFont instead of named sizes.
                SetFont();
            }
            // This check is separate from the idiom branch, so Android tablets also get the
            // back-button wiring.
            if (Device.OS == TargetPlatform.Android)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => {
                    /* Code to exit from current page returning to back page*/
                    PopPage();
                };
                // The toolbar back image is shared across pages, so its recognizers are cleared
                // first; otherwise handlers added by earlier pages would also fire on a tap.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

        }
        /// <summary>
        /// Sets the font.
        /// </summary>
        private void SetFont()
        {
            // Only the value labels and the amount are resized: values become 12 and the amount
            // becomes 20, so it stands out. Caption labels keep their XAML sizes.
            lblBillStatus.FontSize = 12;
            lblbillnumber.FontSize = 12;
            lblBillBasis.FontSize = 12;
            lblFromDate.FontSize = 12;
            lbltoDate.FontSize = 12;
            lblBillUnit.FontSize = 12;
            lblBillDate.FontSize = 12;
            lblDeuDate.FontSize = 12;
            lblAmount.FontSize = 20;
        }
        public BillItemDetailsPage(ClsBillDetails obj)
        {
            // Must run first, because SetUserInterface and the amount assignment use the labels it
            // creates.
            InitializeComponent();
            SetUserInterface();
            BindingContext = obj;
            NavigationPage.SetHasNavigationBar(this, false);
            // The amount label is filled from the bill's total in code, not through the binding.
            lblAmount.Text = obj.Totamount;
        }
    }
}
