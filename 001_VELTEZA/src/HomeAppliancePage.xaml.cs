/*
 * Builds a content page from XAML that has a heading and five labels, with the stock navigation
 * bar hidden. The constructor clears the shared Strings.BackPage value and then runs
 * SetHasUserInterface. On iOS that method makes the shared toolbar's back image visible and binds
 * its tap to PopPage, which pops the current page off the NavigationPage held in the detail area
 * of MasterDetails. On tablets it also sets the label font sizes.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VELTEZA
{
    public partial class HomeAppliancePage : ContentPage
    {
        public HomeAppliancePage()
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

                // When the detail is not a NavigationPage, the cast above yields null and nothing
                // is popped.
                if (d != null)
                {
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
                // Dropping the previous recognizers keeps exactly one back handler on the shared
                // image; stacked handlers from earlier pages would each pop a page.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (dd, ee) =>
                {
                    PopPage();
                    // Cleared again after the pop, so the shared value is empty whichever page was
                    // on top.
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
            // Tablet enlarges the heading and the five tip labels to the Medium named size.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblHomew.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl4.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbl5.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
    }
}
