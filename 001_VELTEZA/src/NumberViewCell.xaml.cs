/*
 * Shows the round-the-clock contact-centre entry with a heading chosen by DashboardPage.Lang and
 * dials the number in lblCall when that label is tapped. The tel URI is built from the label's
 * text at tap time, so whatever text the label holds then is dialled.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumberViewCell : ContentView
    {
        public NumberViewCell()
        {
            InitializeComponent();
            // Any Lang other than "hi", including null, shows the English heading.
            if (DashboardPage.Lang == "hi")
            {
                lbl1.Text = "24 घंटे संपर्क केंद्र";
            }
            else
            {
                lbl1.Text = "24 HOURS SAMPARK KENDRA";
            }

            var tapLandline = new TapGestureRecognizer();
            lblCall.GestureRecognizers.Add(tapLandline);
            tapLandline.Tapped += (d, e) =>
            {
                Device.OpenUri(new Uri("tel:" + lblCall.Text));
            };
        }

        void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblCall.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                lblNumber.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
        }
    }
}
