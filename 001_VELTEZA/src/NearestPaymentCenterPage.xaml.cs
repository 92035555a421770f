/*
 * Lets the user find the nearest payment center either through a CA-number view or through a GPS
 * map, switching between two child views. The active choice's indicator box gets the #d88a15
 * color. On construction it sizes the buttons and picks the view by whether IPreferences holds a
 * CA number, then asks the matching static CurrentInstance to load its content. With no stored CA
 * number the GPS map is used even when the CA button is pressed. On iOS it rewires the shared
 * toolbar back image to pop the detail navigation stack.
 */
using System;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class NearestPaymentCenterPage : ContentPage
    {

        public NearestPaymentCenterPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Strings.BackPage = "";
            SetUserInterface();           
        }

        /// <summary>
        /// Pops the top page of the master-detail Detail if it is a NavigationPage; PopAsync is not
        /// awaited, so only exceptions raised before it yields reach the catch.
        /// </summary>
        void PopPage()
        {
            try
            {
                NavigationPage p = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (p != null)
                    p.PopAsync();
            }
            catch (Exception ex)
            {

            }
        }

        void SetUserInterface()
        {
            // Tablets get 50-unit-tall buttons and the medium named font size on both buttons.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                btnThroughCA.HeightRequest = 50;
                btnThroughGPS.HeightRequest = 50;
                btnThroughCA.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnThroughGPS.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }

            // Each button gets half of the shorter screen side: 360 wide by 640 high gives 180. If
            // width and height are equal, neither branch runs and the width request stays 0.
            double widthByTwo = 0;

            if (App.width > App.height)
            {
                widthByTwo = (App.height / 2);

            }
            else if (App.height > App.width)
            {
                widthByTwo = (App.width / 2);
            }

            btnThroughCA.WidthRequest = widthByTwo;
            btnThroughGPS.WidthRequest = widthByTwo;

            // Defaults to the CA view; the check below may switch it to the map.
            throughCAView.IsVisible = true;
            mapView.IsVisible = false;

            boxThroughGPS.BackgroundColor = Color.FromHex(Colors.DashBlue);
            boxThroughCA.BackgroundColor = Color.FromHex("#d88a15");

            // A null or empty stored CA number selects the GPS map and starts the location lookup;
            // otherwise the CA view is selected and asked to load its map.
            if (string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetCANumber()))
            {
                boxThroughGPS.BackgroundColor = Color.FromHex("#d88a15");
                boxThroughCA.BackgroundColor = Color.FromHex(Colors.DashBlue);
                mapView.IsVisible = true;
                throughCAView.IsVisible = false;

                // The null check skips loading if no MapView has been constructed yet.
                if (MapView.CurrentInstance != null)
                {
                    MapView.CurrentInstance.GetMapView();
                }
            }
            else
            {
                throughCAView.IsVisible = true;
                mapView.IsVisible = false;

                boxThroughGPS.BackgroundColor = Color.FromHex(Colors.DashBlue);
                boxThroughCA.BackgroundColor = Color.FromHex("#d88a15");

                if (ThroughCAView.CurrentInstance != null)
                {
                    ThroughCAView.CurrentInstance.GetMapThroughCA();
                }
            }

            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";


                };

                // Clearing first keeps a single tap handler on the shared back image and replaces
                // any handler another page attached.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }


        /// <summary>
        /// Replaces the whole Detail with a new NavigationPage rooted at the given page, so the
        /// previous detail stack is dropped instead of pushed onto.
        /// </summary>
        void NavigateDetailPage(Page page)
        {
            MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);

        }

        /// <summary>
        /// Uses the same selection logic as SetUserInterface: with no stored CA number, the GPS map
        /// is shown instead of the CA view.
        /// </summary>
        async void ThroughCA_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetCANumber()))
            {
                boxThroughGPS.BackgroundColor = Color.FromHex("#d88a15");
                boxThroughCA.BackgroundColor = Color.FromHex(Colors.DashBlue);
                mapView.IsVisible = true;
                throughCAView.IsVisible = false;

                if (MapView.CurrentInstance != null)
                {
                    MapView.CurrentInstance.GetMapView();
                }
            }
            else
            {
                boxThroughGPS.BackgroundColor = Color.FromHex(Colors.DashBlue);
                boxThroughCA.BackgroundColor = Color.FromHex("#d88a15");

                throughCAView.IsVisible = true;
                mapView.IsVisible = false;

                if (ThroughCAView.CurrentInstance != null)
                {
                    ThroughCAView.CurrentInstance.GetMapThroughCA();
                }
            }
        }

        /// <summary>
        /// Always selects the map regardless of any stored CA number, and restarts the location
        /// lookup on every click.
        /// </summary>
        void ThroughGPS_Clicked(object sender, EventArgs e)
        {
            boxThroughGPS.BackgroundColor = Color.FromHex("#d88a15");
            boxThroughCA.BackgroundColor = Color.FromHex(Colors.DashBlue);
            mapView.IsVisible = true;
            throughCAView.IsVisible = false;

            if (MapView.CurrentInstance != null)
            {
                MapView.CurrentInstance.GetMapView();
            }
        }
    }
}
