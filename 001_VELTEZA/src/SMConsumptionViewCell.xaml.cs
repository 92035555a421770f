/*
 * Formats one list row: it shows the time for daily readings or the date for monthly ones, and
 * collapses rows whose consumption text contains "KVA". Those rows stay in the source, so the list
 * view can pair them with their visible partner on tap.
 */
using Xamarin.Forms;
using System;

namespace VELTEZA
{
    public partial class SMConsumptionViewCell : ViewCell
    {
        public SMConsumptionViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
                try
                {
                    ClsSmartMeterConsumption item = (ClsSmartMeterConsumption)BindingContext;
                    if (item != null)
                    {
                        if (item.Daily)
                        {
                            lblGDate.Text = item.Time;
                        }
                        // If both flags are set, this later check wins and the date is shown.
                        if (item.Monthly)
                        {
                            lblGDate.Text = item.Date;
                        }
                    }
                // A null item or null Consumption throws here, and the empty catch leaves the row
                // as it is.
                if (item.Consumption.Contains("KVA"))
                {
                    View.IsVisible = false;
                    // Hiding alone can leave space in the list; zero height and margin collapse
                    // the row completely.
                    View.HeightRequest =0;
                View.Margin = new Thickness(0);
                }
                }
                catch (Exception)
                {

                }
            }
        }
}
