/*
 * Builds the side-menu page. It fills the menu list, shows the stored mobile number, and exposes
 * itself and its list through static and public fields so MasterDetails can subscribe to menu
 * taps. Tapping the sync area closes the menu and asks the current dashboard to update its data.
 */
using System;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class MasterPage : ContentPage
    {
        public static MasterPage Current;
        public ListView _lstvMenu;
        public static string MobileNo;
        public MasterPage()
        {
            InitializeComponent();
            Title = "Menu";

            FillMenu();
            lstvMenu.ItemsSource = Globals.GetMenuList();

            lblMobile.Text = DependencyService.Get<IPreferences>().GetMobileNo();
            MobileNo = lblMobile.Text;

            Current = this;
            _lstvMenu = lstvMenu;

            var tapRC = new TapGestureRecognizer();
            lytSync.GestureRecognizers.Add(tapRC);
            tapRC.Tapped += TapSync_Tapped;
        }

        public void FillMenu()
        {
            lstvMenu.ItemsSource = Globals.GetMenuList();
        }

        private void BtnSync_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the menu in both cases; the update runs only when a dashboard instance exists. It
        /// goes through the static MasterDetails handle, so that page must already have been built.
        /// </summary>
        void TapSync_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (DashboardPage.CurrentInstace == null)
                {
                    MasterDetails.masterDetailInstatnce.IsPresented = false;
                    return;
                }

                MasterDetails.masterDetailInstatnce.IsPresented = false;

                DashboardPage.CurrentInstace.UpdatingData();
            }
            catch (Exception ex)
            {

            }

        }
    }

    public class ClsMenu
    {
        public string Icon { get; set; }
        public string Title { get; set; }
    }


}
