/*
 * Sets up a content page whose heading and five labels come from its XAML, with the stock
 * navigation bar hidden. The constructor builds the XAML, clears the shared Strings.BackPage
 * value, then calls SetHasUserInterface. On iOS that method turns the shared toolbar's back image
 * into this page's back button, which calls PopPage. PopPage removes the top page from the
 * navigation stack held by MasterDetails.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VELTEZA
{
    public partial class ComputerLaptopTips : ContentPage
    {
        public ComputerLaptopTips()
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
                // The as-cast gives null when the detail area is not a NavigationPage, so in that
                // case a back tap does nothing.
                NavigationPage d = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;

                if (d != null)
                {
                    // The returned task is not awaited, so the empty catch only covers exceptions
                    // raised before PopAsync returns.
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
                // ToolbarView.Current is one shared toolbar, so earlier pages' tap handlers are
                // removed first; otherwise a single tap would run each of them and pop more than
                // once.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (dd, ee) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
            // On tablet the heading and the five tip labels all get the Medium named label size.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblcomp.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
               lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl4.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl5.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
    }
}
