// Stand-in of the phone itself: what Android keeps outside the app (main looper, activity stack,
// dialogs, status bar, other apps' screens, device values). stubs/Device fills and reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.StandIn
{
    public static class Phone
    {
        /// <summary>The main looper; everything the app does to its UI runs there, in order.</summary>
        public static SynchronizationContext Main;
        public static Thread MainThread;

        /// <summary>Runs after the main looper has emptied its queue (the Forms platform syncs its pages there).</summary>
        public static Action Idle;

        /// <summary>Ends the device (Process.KillProcess).</summary>
        public static Action Kill = () => Environment.Exit(0);

        /// <summary>The activity stack, top last.</summary>
        public static readonly List<Activity> Activities = new List<Activity>();

        /// <summary>Another app's screen on top (an intent no activity of the app handles), null when none.</summary>
        public static string External;
        static Activity externalCaller;
        static int externalRequestCode = -1;

        /// <summary>Open dialogs, top last: AlertDialog, or Forms' AlertArguments and ActionSheetArguments.</summary>
        public static readonly List<object> Dialogs = new List<object>();

        /// <summary>The status bar's notifications, newest last.</summary>
        public static readonly List<KeyValuePair<int, Notification>> Notifications = new List<KeyValuePair<int, Notification>>();

        public static string DeviceId = "358240051111110";
        public static SurfaceOrientation Rotation = SurfaceOrientation.Rotation0;
        public static int WidthPixels = 1080;
        public static int HeightPixels = 1920;
        public static float Density = 2.625f;

        public static Activity Top => Activities.LastOrDefault();

        public static void Post(Action action)
        {
            Main.Post(_ => action(), null);
        }

        /// <summary>The app's [Activity(MainLauncher = true)], started by the device and by the launch intent.</summary>
        public static Type MainLauncher;

        internal static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            Post(() =>
            {
                if (intent.Component != null)
                {
                    Launch(intent.Component, intent);
                    return;
                }
                External = intent.ToString();
                externalCaller = caller;
                externalRequestCode = requestCode;
                Top?.Stop();
            });
        }

        internal static void Launch(Type type, Intent intent)
        {
            External = null;
            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent ?? new Intent();
            if (previous != null)
            {
                previous.Stop();
                if (IsNoHistory(previous))
                {
                    previous.Finish();
                }
            }
            Activities.Add(activity);
            activity.Start(true);
        }

        public static bool IsNoHistory(Activity activity)
        {
            var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(activity.GetType(), typeof(ActivityAttribute));
            return attribute != null && attribute.NoHistory;
        }

        /// <summary>Back on another app's screen: it closes and the app comes back (an asked-for result is Canceled).</summary>
        public static bool CloseExternal()
        {
            if (External == null)
            {
                return false;
            }
            External = null;
            if (externalCaller != null && externalRequestCode >= 0)
            {
                externalCaller.SendActivityResult(externalRequestCode, Result.Canceled, null);
            }
            externalCaller = null;
            externalRequestCode = -1;
            Top?.Start(false);
            return true;
        }
    }
}
