/*
 * Sets up a page that sets its icon, hides the navigation bar, and on iOS wires the shared
 * ToolbarView back image to pop this page. It pops from the NavigationPage held as the detail of
 * MasterDetails.masterDetailInstatnce. Strings.BackPage is set to an empty string when the page is
 * constructed and after each back tap. SetHasUserInterface uses controls that InitializeComponent
 * creates, so the order of the constructor's calls matters.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class LightAndBulbHinPgae : ContentPage
    {
        public LightAndBulbHinPgae()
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
                // Returns null through the as cast when the detail is not a NavigationPage, and no
                // pop happens then.
                NavigationPage navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }

        private void SetHasUserInterface()
        {
            // This runs before the platform checks, so the icon is set on every platform and
            // device type.
            imgIcon.Source = "lightsbulb_icon.png";
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var backTapGestureRecognizer = new TapGestureRecognizer();
                backTapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // Removing earlier recognizers keeps one pop per tap on the shared image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backTapGestureRecognizer);
            }
            // On tablets, six labels use the Large named size.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblLight.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl4.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl5.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}
