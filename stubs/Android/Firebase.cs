// Stand-in of Firebase's instance ID (Firebase.Iid): the token the phone issues to the app at its first
// start, kept in the app's data folder, and the base of the service that hears of a new token.
using System;
using System.IO;

namespace Firebase.Iid
{
    /// <summary>The app's instance ID: one token per installation, in $HOME/firebase_iid_token.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        static string TokenFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "firebase_iid_token");

        /// <summary>The token issued to the app, null before the first start.</summary>
        public string Token => File.Exists(TokenFile) ? File.ReadAllText(TokenFile) : null;

        /// <summary>Issues the app's token when it has none yet; true when a new one was issued.</summary>
        public static bool Issue()
        {
            if (File.Exists(TokenFile))
            {
                return false;
            }
            File.WriteAllText(TokenFile, Guid.NewGuid().ToString("N"));
            return true;
        }
    }

    /// <summary>A service for the com.google.firebase.INSTANCE_ID_EVENT action: told when a new token is issued.</summary>
    public class FirebaseInstanceIdService : Java.Lang.Object
    {
        public virtual void OnTokenRefresh()
        {
        }
    }
}
