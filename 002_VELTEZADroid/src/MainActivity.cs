using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Plugin.Permissions;
using Xamarin.Forms.Platform.Android;

namespace VELTEZA.Droid
{
    /// <summary>
    /// The Forms activity that SplashActivity starts. It loads the app and hands activity results and
    /// permission answers back to whoever waits for them.
    /// </summary>
    [Activity(Label = "IXVERAConnect", Icon = "@mipmap/icon", Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity current;
        Action<int, Result, Intent> resultCallback;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            current = this;
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // VELTEZA_PORTAL (e.g. http://127.0.0.1:5080) sends every server call to that host instead,
            // paths kept; it must be set before the App creates its SMP client.
            string portal = Environment.GetEnvironmentVariable("VELTEZA_PORTAL");
            if (!string.IsNullOrEmpty(portal))
            {
                URLS.BaseURL_Prod = OnPortal(portal, URLS.BaseURL_Prod);
                URLS.BaseURL_Test_SmartMeter = OnPortal(portal, URLS.BaseURL_Test_SmartMeter);
                ApplicationSettings.PRODUCTION_HOST = OnPortal(portal, ApplicationSettings.PRODUCTION_HOST);
            }

            App.width = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            App.height = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
            LoadApplication(new App());

            // Opened from a notification: the alerts page, once the shell is up.
            if (Strings.CurrentStartPage == PageEnum.Alert && Xamarin.Forms.Application.Current.MainPage is MasterDetails shell)
            {
                shell.SetAlertPage();
            }
        }

        static string OnPortal(string portal, string url)
        {
            return portal.TrimEnd('/') + url.Substring(new System.Uri(url).GetLeftPart(UriPartial.Authority).Length);
        }

        /// <summary>
        /// Starts an activity for a result; OnActivityResult hands the result to the callback.
        /// </summary>
        public void StartActivity(Intent intent, int requestCode, Action<int, Result, Intent> callback)
        {
            resultCallback = callback;
            StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            var callback = resultCallback;
            resultCallback = null;
            callback?.Invoke(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
