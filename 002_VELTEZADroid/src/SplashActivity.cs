/*
 * The launcher activity. It plays a GIF from the assets, then starts MainActivity after three
 * seconds. It also decides whether the app opens on the Alert page, going by the notifNo extra
 * that a tapped notification carries. NoHistory removes it once left, so Back never returns to the
 * splash screen.
 */
using System;
using System.Timers;
using System.IO;

using Android.App;
using Android.OS;
using Android.Content.PM;
using Android.Runtime;
using VELTEZA.Droid;
using Felipecsl.GifImageViewLibrary;
using Plugin.Permissions;
using Android.Content;
using VELTEZA;

namespace VELTEZA.Droid
{
    /// <summary>
    /// Locked to portrait. Orientation and size changes are handled in place, so the activity is
    /// not recreated and the timer is not restarted.
    /// </summary>
    [Activity(Label = "IXVERAConnect", MainLauncher = true, Theme = "@style/MyTheme", NoHistory = true, Exported = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]

    public class SplashActivity : Android.App.Activity
    {
        GifImageView gifImageView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.splash_screen);

            gifImageView = FindViewById<GifImageView>(Resource.Id.gif_image_view);
            // The whole GIF is read into memory before it is handed to the view.
            var stream = Assets.Open("splash.gif");
            byte[] bytes = ConvertFileToByteArray(stream);
            gifImageView.SetBytes(bytes);
            gifImageView.StartAnimation();
            // A System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
            // AutoReset false makes it fire once.
            var timer = new System.Timers.Timer();
            timer.Interval = 3000; // ~3 SECONDSs
            timer.AutoReset = false; //stops it from repeating
            timer.Elapsed += Timer_Elapsed;
            timer.Start();

            try
            {
                // A plain launcher start has no extras, so Extras is null. The exception is caught
                // and CurrentStartPage keeps its previous value.
                var NotificationNo = Intent.Extras.GetInt("notifNo", -1);
                // MainActivity's notifications use numbers 1 to 999, and -1 means the extra is
                // absent. Only a positive number selects the Alert page.
                if (NotificationNo > 0)
                {
                    // Set here during OnCreate, three seconds before MainActivity is started.
                    Strings.CurrentStartPage = PageEnum.Alert;
                }
                else
                {
                    Strings.CurrentStartPage = PageEnum.Blank;
                }
            }
            catch (Exception) { }
        }

        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            StartActivity(typeof(MainActivity));
        }

        /// <summary>
        /// Copies the stream in 16 KB chunks until Read returns 0. A 40 KB file takes three reads
        /// of 16, 16 and 8 KB.
        /// </summary>
        byte[] ConvertFileToByteArray(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Passes the permission results to Plugin.Permissions so its pending requests can
            // complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
