/*
 * Receives push broadcasts, turns each into a title and a message, and saves it as a ClsAlerts
 * row. It then shows the message as a system notification when the app is in the background, or as
 * a dialog otherwise. A "message" extra takes priority. Without one, the title and body come from
 * the gcm.notification extras. Any exception in this path drops the message silently.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;

using Xamarin.Forms;
using VELTEZA.Droid;
using Android.Media;
using VELTEZA;
using SQLite;

namespace VELTEZA.Droid
{
    /// <summary>
    /// Only senders holding the SEND permission can deliver here, and only RECEIVE intents carrying
    /// the listed category match.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { "com.ixvera" })]
    public class MsgReciever : WakefulBroadcastReceiver
    {
        // Opened once per receiver instance. GetConnection returns null when setup fails, in which
        // case the Insert below throws and the catch ends processing.
        SQLiteConnection dbcon = new SQLite_android().GetConnection();
        public override void OnReceive(Context context, Intent intent)
        {
            TextMessge data = null;
            try
            {
                var message = intent.GetStringExtra("message");
                // from other service
                if (string.IsNullOrEmpty(message))
                {
                    data = new TextMessge();
                    var Title = intent.GetStringExtra("gcm.notification.title");
                    // A missing or empty title falls back to the fixed app title, so contentTitle
                    // is never empty after this.
                    if (string.IsNullOrEmpty(Title))
                        data.contentTitle = "IXVERA-Connect";
                    else
                        data.contentTitle = Title;
                    if (string.IsNullOrEmpty(data.contentTitle))
                        data.contentTitle = intent.GetStringExtra("gcm.notification.title");

                    // The body can be null when the extra is absent. The alert is still saved and
                    // shown with no text.
                    data.message = intent.GetStringExtra("gcm.notification.body");
                }
                else
                {
                    data = new TextMessge { contentTitle = "IXVERA-Connect", message = message };
                }
                //save notification

                ClsAlerts cl = new ClsAlerts();
                cl.Title = data.contentTitle;
                cl.Time = DateTime.Now;
                cl.Message = data.message;
                dbcon.Insert(cl);
                // The alert is stored before the choice below, so it stays in the alerts table
                // whichever way it is shown.
                if (Strings.CurrentAppState == AppState.Background)
                {
                    SendNotification(context, data);
                }
                else
                {
                    ShowAlertDialog(context, data);
                }
            }
            catch (Exception)
            {
            }
        }

        // Refreshes the toolbar's count first, ignoring any failure, and then builds a dialog on
        // MainActivity.current. That activity must exist for the dialog to show.
        void ShowAlertDialog(Context cr, TextMessge data)
        {
            try
            {
                if (ToolbarView.Current != null)
                {
                    ToolbarView.Current.SetCount();
                }
            }
            catch { }
            AlertDialog.Builder alert = new AlertDialog.Builder(MainActivity.current);
            alert.SetTitle(data.contentTitle);
            alert.SetMessage(data.message);
            // Only the builder is disposed here. The dialog closes through the button's normal
            // dismiss behaviour.
            alert.SetNegativeButton("Ok", (senderAlert, args) =>
            {
                alert.Dispose();
            });
            Dialog dialog = alert.Create();
            dialog.Show();
        }
        void SendNotification(Context ctx, TextMessge data)
        {

            Random random = new Random();
            // The number from 1 to 999 is the notification ID, the pending intent's request code and
            // the "notifNo" extra that SplashActivity checks. Two messages with the same number share
            // one notification, and the newer one replaces the older.
            int notifyto = random.Next(1, 1000);

            // A tap opens SplashActivity. With ClearTop, any activities above an existing
            // SplashActivity are removed. The notifNo extra later makes the splash screen choose
            // the Alert page.
            var intent = new Intent(ctx, typeof(SplashActivity));
            var b = new Bundle();
            b.PutInt("notifNo", notifyto);
            intent.PutExtras(b);
            intent.AddFlags(ActivityFlags.ClearTop);
            // OneShot lets the pending intent fire only once. A second tap on a stale copy does
            // nothing.
            PendingIntent pendingIntent = PendingIntent.GetActivity(ctx, notifyto, intent, PendingIntentFlags.OneShot);
            Notification.Builder builder = new Notification.Builder(ctx)
                .SetSmallIcon(Resource.Mipmap.icon)
                .SetContentTitle(data.contentTitle)
                .SetContentText(data.message)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));

            NotificationManager notificationManager = NotificationManager.FromContext(ctx);
            notificationManager.Notify(notifyto, builder.Build());
        }

        // Only contentTitle and message are read or written in this file.
        public class TextMessge
        {
            public string tickerText { get; set; }
            public string contentTitle { get; set; }
            public string message { get; set; }
            public string NotificationType { get; set; }
            public string ImageURL { get; set; }
        }
    }
}
