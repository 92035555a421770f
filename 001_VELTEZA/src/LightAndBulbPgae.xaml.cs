/*
 * Builds a content page from XAML, sets its icon image, and hides the stock navigation bar. The
 * constructor clears Strings.BackPage before calling SetHasUserInterface. On iOS,
 * SetHasUserInterface reuses the shared toolbar's back image as a back button that calls PopPage,
 * and PopPage pops the NavigationPage in the detail area of MasterDetails. Label fonts are
 * enlarged only on the Desktop idiom.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VELTEZA
{
    public partial class LightAndBulbPgae : ContentPage
    {
        public LightAndBulbPgae()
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
                NavigationPage d = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;

                if (d != null)
                {
                    // PopAsync runs without await, so an error it reports later through its task
                    // never reaches this catch.
                    d.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }
        private void SetHasUserInterface()
        {
            // Loaded from a file name, so the image must ship with each platform's resources under
            // exactly this name.
            imgIcon.Source = ImageSource.FromFile("lightsbulb_icon.png");
             
            if (Device.OS.Equals(TargetPlatform.iOS))
            {
                ToolbarView.Current._backImage.IsVisible = true;
                // The toolbar is shared between pages, so old tap handlers are cleared before this
                // page adds its own.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (dd, ee) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
            // The check is for Desktop, not Tablet, so on tablets and phones these labels keep the
            // sizes set in XAML.
            if (Device.Idiom == TargetIdiom.Desktop)
            {
                lblLight.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                 lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                 lbl2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                 lbl3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl4.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl5.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
    }
}
