/*
 * Builds a content page from XAML with a heading and three labels, and hides the stock navigation
 * bar. The constructor clears Strings.BackPage and then calls SetHasUserInterface. On iOS the
 * shared toolbar's back image is shown and its tap is bound to PopPage, which pops from the
 * NavigationPage in MasterDetails' detail area.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VELTEZA
{
    public partial class SurroundingPage : ContentPage
    {
        public SurroundingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Strings.BackPage = "";
            SetHasUserInterface();

        }
        private void PopPage()
        {
            try
            {
                // A detail area that is not a NavigationPage gives null here, and the back tap
                // then has no effect.
                NavigationPage d = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;

                if (d != null)
                {
                    // Not awaited, so only exceptions thrown while PopAsync starts are caught and
                    // ignored.
                    d.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }
        private void SetHasUserInterface()
        {
            if (Device.OS.Equals(TargetPlatform.iOS))
            {
                ToolbarView.Current._backImage.IsVisible = true;
                // Clear before Add so handlers left on the shared image by earlier pages cannot
                // also fire.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (dd, ee) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
            // This page has three tip labels, so tablet enlarges only the heading and lbl1 to
            // lbl3.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblSurrndngs.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
    }
}
