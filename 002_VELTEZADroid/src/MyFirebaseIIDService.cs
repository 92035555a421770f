/*
 * Reacts to Firebase instance-ID token refreshes by reading the current token and keeping it in
 * the shared Strings.FCMToken field.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using VELTEZA;
using SQLite;
using Firebase.Iid;

namespace VELTEZA.Droid
{
    [Service(Exported = true), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            // The token is read at refresh time. It is only stored in memory here, so it is lost
            // if the process ends before it is used.
            SendRegistrationToServer(FirebaseInstanceId.Instance.Token);
        }

        /// <summary>
        /// The dashboard saves the token and registers it with RegisterFCMID.
        /// </summary>
        void SendRegistrationToServer(string token)
        {
            Strings.FCMToken = token;
        }
    }
}
