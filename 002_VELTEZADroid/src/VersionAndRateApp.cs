/*
 * Opens the store or a given link and reports the installed version name, always going through
 * MainActivity.current. The two openers add the same launch flags and ignore any failure to start
 * the target.
 */
using System;
using VELTEZA.Droid;
using Android.Content;
using Android.Content.PM;
using Android.Telephony;
using Xamarin.Forms;
using Android.Net;

[assembly: Dependency(typeof(VersionAndRateApp))]
namespace VELTEZA.Droid
{
    public class VersionAndRateApp : IVersionAndRateApp
    {
        public void RateApp()
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse("market://details?id=" + MainActivity.current.ApplicationContext.PackageName);
            Android.Content.Intent intent = new Android.Content.Intent("android.intent.action.VIEW", uri);

            const int FLAG_ACTIVITY_MULTIPLE_TASK = 0x8000000; // added to support < API 21
            const int FLAG_ACTIVITY_NEW_DOCUMENT = 0x80000; // added to support < API 21

            // NoHistory keeps the opened page out of the back stack. The extra flags ask for it to
            // open in a separate task.
            intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.MultipleTask | (ActivityFlags)FLAG_ACTIVITY_NEW_DOCUMENT | (ActivityFlags)FLAG_ACTIVITY_MULTIPLE_TASK); // added to support < 21
            
            try
            {
                // If no app can handle the link, the exception is dropped and nothing visible
                // happens.
                MainActivity.current.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }
        public void UpgradeApp(string url)
        {
            // The URL is used as given. An invalid or unhandled link ends in the empty catch
            // below.
            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Android.Content.Intent intent = new Android.Content.Intent("android.intent.action.VIEW", uri);

            const int FLAG_ACTIVITY_MULTIPLE_TASK = 0x8000000; // added to support < API 21
            const int FLAG_ACTIVITY_NEW_DOCUMENT = 0x80000; // added to support < API 21

            intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.MultipleTask | (ActivityFlags)FLAG_ACTIVITY_NEW_DOCUMENT | (ActivityFlags)FLAG_ACTIVITY_MULTIPLE_TASK); // added to support < 21

            try
            {
                MainActivity.current.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public string VersionNumber()
        {
            var context = MainActivity.current.ApplicationContext;
            // Returns the versionName from the manifest. SQLite_android compares it with "1.10".
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }
    }
}
