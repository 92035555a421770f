// Stand-in of Android.App: activities (created and started on the phone's main looper), the
// application context, alert dialogs, notifications and pending intents, as the head calls them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    /// <summary>
    /// An activity: the phone creates it, calls OnCreate, OnStart and OnResume, stops it when another
    /// screen comes on top, and restarts it when that screen goes.
    /// </summary>
    public class Activity : Context
    {
        bool stopped;
        readonly Dictionary<int, View> views = new Dictionary<int, View>();

        public Intent Intent { get; set; }

        /// <summary>The layout given to SetContentView, and the views found in it (for the device's screen).</summary>
        public int ContentView { get; private set; }
        public IEnumerable<View> Views => views.Values;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Only the layout id is recorded in this stub, whereas Android inflates the layout and
        /// creates its views here.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            ContentView = layoutResID;
        }

        /// <summary>
        /// In this stub any id gets a view, created on first lookup and cached, whereas Android
        /// returns null for an id that is not in the layout.
        /// </summary>
        public T FindViewById<T>(int id) where T : View
        {
            if (!views.TryGetValue(id, out View view))
            {
                view = (View)Activator.CreateInstance(typeof(T), this);
                view.Id = id;
                views[id] = view;
            }
            return (T)view;
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.StartActivity(intent, this, requestCode);
        }

        public override void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent, this, -1);
        }

        /// <summary>
        /// In this stub, removal, pause, stop and OnDestroy all run at once inside Finish, whereas
        /// Android only schedules the finish and calls those callbacks later.
        /// </summary>
        public void Finish()
        {
            bool wasTop = Phone.Top == this;
            Phone.Activities.Remove(this);
            Stop();
            OnDestroy();
            if (wasTop && Phone.External == null)
            {
                Phone.Top?.Start(false);
            }
        }

        internal void Start(bool created)
        {
            if (created)
            {
                OnCreate(null);
            }
            else
            {
                OnRestart();
            }
            OnStart();
            OnResume();
            stopped = false;
        }

        internal void Stop()
        {
            if (stopped)
            {
                return;
            }
            stopped = true;
            OnPause();
            OnStop();
        }

        internal void SendActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public void Show()
        {
            Phone.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            Phone.Dialogs.Remove(this);
        }
    }

    /// <summary>An alert dialog on the device's screen; the device's `answer BUTTON` presses a button.</summary>
    public class AlertDialog : Dialog
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string NegativeButton { get; private set; }
        EventHandler<DialogClickEventArgs> negativeHandler;

        public bool Answer(string button)
        {
            if (!string.Equals(button, NegativeButton, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            Dismiss();
            negativeHandler?.Invoke(this, new DialogClickEventArgs(-2));
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.NegativeButton = text;
                dialog.negativeHandler = handler;
                return this;
            }

            public AlertDialog Create()
            {
                return dialog;
            }
        }
    }

    /// <summary>A notification in the device's status bar; the device's `open-notification` sends its intent.</summary>
    public class Notification : Java.Lang.Object
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public bool AutoCancel { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            /// <summary>
            /// The sound is ignored in this stub, whereas Android's builder keeps it for the
            /// notification.
            /// </summary>
            public Builder SetSound(Android.Net.Uri sound)
            {
                return this;
            }

            public Notification Build()
            {
                return notification;
            }
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static NotificationManager FromContext(Context context)
        {
            return new NotificationManager();
        }

        public void Notify(int id, Notification notification)
        {
            Phone.Notifications.RemoveAll(n => n.Key == id);
            Phone.Notifications.Add(new KeyValuePair<int, Notification>(id, notification));
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000
    }

    public class PendingIntent : Java.Lang.Object
    {
        Context context;
        Intent intent;

        /// <summary>
        /// The request code and flags are ignored in this stub, so a OneShot intent can be sent
        /// again; on Android it is cancelled after the first send.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent { context = context, intent = intent };
        }

        public void Send()
        {
            context.StartActivity(intent);
        }
    }
}
