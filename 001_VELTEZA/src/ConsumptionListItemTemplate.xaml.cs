/*
 * List cell for one consumption entry; once its XAML is loaded, tablets get larger date and
 * reading labels.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class ConsumptionListItemTemplate : ViewCell
    {
        public ConsumptionListItemTemplate()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the labels it resizes.
            SetUSerInterface();
        }

        private void SetUSerInterface()
        {

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblGDate.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblGReading.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}
