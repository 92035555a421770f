/*
 * Registers an Android IAppHandler with the Xamarin.Forms dependency service. It opens one fixed
 * package if it can be launched, or else opens that package's store listing when asked. The
 * returned task is already completed.
 */
using System;
using System.Threading.Tasks;
using VELTEZA;
using VELTEZA.Droid;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(OpenAppAndroid))]
namespace VELTEZA.Droid
{
public class OpenAppAndroid:IAppHandler
{
    public string appURI;

    Task<bool> IAppHandler.LaunchApp(string response)
    {
        var isSuccess = true;
        // The "&hl=en" suffix adds a language parameter to the store link's query after the
        // package id.
        string appName = "com.ixvera.commchat"+"&hl=en";
        var launchApp = Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage("com.ixvera.commchat");
        if (launchApp != null)
        {
            launchApp.AddFlags(Android.Content.ActivityFlags.NewTask);
            Xamarin.Forms.Forms.Context.StartActivity(launchApp);
        }
        else if(response=="install")
        {
            launchApp = new Android.Content.Intent(Android.Content.Intent.ActionView);
            launchApp.AddFlags(Android.Content.ActivityFlags.NewTask);
            launchApp.SetData(Uri.Parse("market://details?id=" + appName));
            Xamarin.Forms.Forms.Context.StartActivity(launchApp);
        }
        else
        {
            // Reached only when no launch intent exists and response is not exactly "install",
            // since the comparison is case-sensitive.
            isSuccess=false;
        }
        return Task.FromResult(isSuccess);
    }
}
}
