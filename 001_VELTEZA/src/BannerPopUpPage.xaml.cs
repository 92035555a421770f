/*
 * Shows a banner in a popup page whose close button is visible only when App.IsClosable is true.
 * Tapping the background or the tapped element just pops the popup. The close button also calls
 * SetPBannerClose(true) through IPreferences and sets App.closedPopup to "Closed" before popping.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using String = System.String;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BannerPopUpPage : PopupPage
    {
        public BannerPopUpPage()
        {
            InitializeComponent();

            this.lblHidden.Focus();

            // Both branches set visibility, so the button always matches App.IsClosable as read
            // when the page is constructed.
            if (!App.IsClosable)
            {
                btnClosePopUp.IsVisible = false;
            }
            else
            {
                btnClosePopUp.IsVisible = true;
            }
        }

        public void PopupPage_BackgroundClicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IPreferences>().SetPBannerClose(true);
            App.closedPopup = "Closed";
            PopupNavigation.Instance.PopAsync();
        }
    }
}
