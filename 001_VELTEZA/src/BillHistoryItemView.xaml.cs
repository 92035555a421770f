/*
 * Displays one bill-history row: when a bill is bound, its total amount is copied into a label,
 * and on tablets the date and amount labels use the small named font size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class BillHistoryItemView : ViewCell
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast assumes the list binds ClsBillDetails items; any other binding context type
            // throws here.
            ClsBillDetails bill = (ClsBillDetails)BindingContext;
            lblAmount.Text = bill.Totamount;
        }
        public BillHistoryItemView()
        {
            InitializeComponent();
            SetUserInterface();
        }
        private void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblBillDate.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                lblAmountValue.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
        }
    }
}
