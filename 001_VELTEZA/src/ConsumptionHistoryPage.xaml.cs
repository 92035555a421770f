/*
 * Presents consumption history as either a list or a graph, with two buttons switching between
 * them. The constructor records the instance in a static field, opens a SQLite connection through
 * the dependency service, hides the navigation bar and lays out the page, starting in list view.
 * On Android, the shared toolbar back image pops the page and clears Strings.BackPage.
 */
using System;

using Xamarin.Forms;

namespace VELTEZA
{
    public partial class ConsumptionHistoryPage : ContentPage
    {
        /// <summary>
        /// Connection obtained from the platform ISQLite service when the page is built.
        /// </summary>
        SQLite.SQLiteConnection dbconn;
        public ConsumptionHistoryPage()
        {
            InitializeComponent();
            // Set before any other setup, so other code can reach the page most recently built
            // through CurrentInstance.
            CurrentInstance = this;
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
        }
        public static ConsumptionHistoryPage CurrentInstance;
        /// <summary>
        /// Pops the page.
        /// </summary>
        public void PopPage()
        {
            try
            {
                if (MasterDetails.masterDetailInstatnce.Detail is NavigationPage)
                {
                    ((NavigationPage)MasterDetails.masterDetailInstatnce.Detail).PopAsync();
                }
            }
            catch(Exception ex)
            {
               
            }
        }
        /// <summary>
        /// Sets the user interface.
        /// </summary>
        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => {
                    /* Code to exit from current page returning to back page*/
                    PopPage();
                    // Runs after the pop has been requested, so the reset follows leaving the
                    // page.
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                btnListView.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                btnGraphView.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                btnListView.HeightRequest = 50;
                btnGraphView.HeightRequest = 50;
            }

            // Each toggle button gets half of the shorter screen side. For example, width 360 and
            // height 640 gives 360 / 2 = 180. When width equals height, neither branch runs and
            // the width stays 0.
            double WidthValue = 0;
            if (App.width > App.height)
            {
                WidthValue = App.height / 2d;
            }
            else if (App.height > App.width)
            {
                WidthValue = App.width / 2d;
            }
            btnListView.WidthRequest = WidthValue;
            btnGraphView.WidthRequest = WidthValue;
            ComsuptionListView.IsVisible = true;
            ConsumptionHistory.IsVisible = false;
            // The box under the active view is shown in orange and the other in DashBlue; both
            // click handlers keep this pairing.
            boxListView.BackgroundColor = Color.FromHex("#d88a15");
            boxGraphView.BackgroundColor = Color.FromHex(Colors.DashBlue);
        }
        /// <summary>
        /// Lists the view clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void ListView_Clicked(object sender, EventArgs e)
        {
            boxListView.BackgroundColor = Color.FromHex("#d88a15");
            boxGraphView.BackgroundColor = Color.FromHex(Colors.DashBlue);
            ComsuptionListView.IsVisible = true;
            ConsumptionHistory.IsVisible = false;
        }
        /// <summary>
        /// Graphs the view clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void GraphView_Clicked(object sender, EventArgs e)
        {
            boxGraphView.BackgroundColor = Color.FromHex("#d88a15");
            boxListView.BackgroundColor = Color.FromHex(Colors.DashBlue);
            ComsuptionListView.IsVisible = false;
            ConsumptionHistory.IsVisible = true;
            // Once visible, the graph is rendered through the ConsumptionView instance held in its
            // static CurrentInstance, so that instance must already exist before the graph button
            // is clicked.
            if (ConsumptionHistory != null)
            {
                ConsumptionView.CurrentInstance.ShowGraph();
            }
        }
    }
}
