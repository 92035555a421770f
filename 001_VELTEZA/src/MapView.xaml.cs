/*
 * Gets the device's current GPS position and loads a nearest-payment map page for it into the
 * embedded web view, in Hindi or English depending on DashboardPage.Lang. On Android it first
 * checks location permission and requests it if denied. It then checks that geolocation is
 * enabled, shows a loading dialog during a 10-second position request, and builds the URL from the
 * coordinates. The static CurrentInstance lets a hosting page start GetMapView without holding a
 * reference. LoadingLabel is shown when the URL is set and while the web view navigates, and
 * hidden once navigation completes.
 */
using System;
using System.Globalization;
using Acr.UserDialogs;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Geolocator;

namespace VELTEZA
{
    public partial class MapView : ContentView
    {
        /// <summary>
        /// Holds the most recently constructed MapView; each constructor call overwrites it, and it
        /// stays null until one is built.
        /// </summary>
        public static MapView CurrentInstance = null;

        public MapView()
        {
            InitializeComponent();

            CurrentInstance = this;
        }

        /// <summary>
        /// Entry point for host pages; it starts GetMap without awaiting it, so the caller returns
        /// before the location is known.
        /// </summary>
        public void GetMapView()
        {
            GetMap();
        }

        public async void GetMap()
        {
            string lat = string.Empty;
            string lng = string.Empty;
            try
            {
                // Permission checks run only on Android; on other platforms control goes straight
                // to the geolocation check.
                if (Device.OS == TargetPlatform.Android)
                {
                    var locResult = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                    // Only a Denied status triggers a request; any other status, such as Unknown,
                    // falls through to the geolocation check.
                    if (locResult == PermissionStatus.Denied)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });
                        locResult = results[Permission.Location];

                        // If the user still denies, the method returns with no message and the web
                        // view keeps its previous source.
                        if (locResult == PermissionStatus.Denied)
                        {
                            return;
                        }
                    }
                }

                if (!CrossGeolocator.Current.IsGeolocationEnabled)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        UserDialogs.Instance.Alert("कृपया GPS सक्षम करें।", "चेतावनी", "ठीक है");
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("Please Enable GPS", "Alert!", "OK");
                    }
                   

                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        UserDialogs.Instance.ShowLoading("वर्तमान स्थान प्राप्त कर रहा है।");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Getting Current Location");
                    }
                    

                    // Waits up to 10 seconds; any exception here goes to the catch, which also
                    // hides the loading dialog.
                    var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10), null);
                    UserDialogs.Instance.HideLoading();

                    if (position != null)
                    {
                        // Invariant culture keeps a dot as the decimal separator, so a latitude of
                        // 26.85 is written "26.85" and not "26,85" under a comma locale.
                        lat = position.Latitude.ToString(CultureInfo.InvariantCulture);
                        lng = position.Longitude.ToString(CultureInfo.InvariantCulture);


                        if (DashboardPage.Lang == "hi")
                        {
                            // The latitude is appended directly after the constant and the
                            // longitude after "&lg=", so 26.85 and 80.95 give
                            // URLS.NearestPayMapHin + "26.85&lg=80.95".
                            string url = URLS.NearestPayMapHin + lat + "&lg=" + lng;
                            webView.Source = url;
                            // Shown together with the new source so the label is up from the
                            // start; Handle_Navigated hides it when loading ends.
                            LoadingLabel.IsVisible = true;
                        }
                        else
                        {
                            string url = URLS.NearestPayMap + lat + "&lg=" + lng;
                            webView.Source = url;
                            LoadingLabel.IsVisible = true;
                        }

                    }
                }



            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // Any failure in the permission, geolocation or position steps ends here with an
                // English-only prompt; accepting it calls the platform OpenGpsSetting service.
                bool openSettings = await UserDialogs.Instance.ConfirmAsync("Please Enable GPS", "Alert!", "Open Setting", "No");

                if (openSettings)
                {
                    DependencyService.Get<IPreferences>().OpenGpsSetting();
                }
            }


        }

        void Handle_Navigating(object sender, WebNavigatingEventArgs e)
        {
            LoadingLabel.IsVisible = true;
        }

        void Handle_Navigated(object sender, WebNavigatedEventArgs e)
        {
            LoadingLabel.IsVisible = false;
        }

    }
}
