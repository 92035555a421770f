/*
 * Implements IPreferences as getter and setter pairs over Android's default SharedPreferences, one
 * key per value. A missing key reads as an empty string or false. Every setter writes through this
 * instance's editor and calls Apply at once, so each value is stored on its own. A pair only works
 * while both methods use the same key string, and keys are case-sensitive. The class also ends the
 * process and opens two system settings screens through MainActivity.current.
 */
using Android.App;
using Android.Content;
using VELTEZA.Droid;
using Application = Android.App.Application;
using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(Preferencess))]
namespace VELTEZA.Droid
{
    public class Preferencess : IPreferences
    {
        /// <summary>
        /// Static, so it is created once from the application context, and every instance reads the
        /// same store.
        /// </summary>
        static ISharedPreferences pref = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Application.Context);
        /// <summary>
        /// Each instance has its own editor, but all of them write to the shared preferences above.
        /// </summary>
        ISharedPreferencesEditor edit = pref.Edit();
        public void CloseApp()
        {
            // Ends the process at once rather than finishing activities, so no further app code
            // runs after this call.
            Process.KillProcess(Process.MyPid());
        }

        public bool GetAuthentication()
        {
            // Before SetAuthenticate has run, this reads false.
            return pref.GetBoolean("Auth", false);
        }

        public string GetBannerDate()
        {
            // The key "BanerDate" must stay identical to the one in SetBannerDate.
            return pref.GetString("BanerDate", "");
        }
        public string GetPBannerDate()
        {
            return pref.GetString("pbannerDate", "");
        }
        public bool GetPBannerClose()
        {
            // "PopupBannerCLose" is matched exactly, capital L included, by SetPBannerClose.
            return pref.GetBoolean("PopupBannerCLose", false);
        }
        public bool GetPBannerDisplay()
        {
            return pref.GetBoolean("PopupBannerDisplay", false);
        }
        public string GetBPMeterRefreshDate()
        {
            // Shares "BPRefreshDate" with SetBpMeterRefereshDate.
            return pref.GetString("BPRefreshDate", "");
        }

        public string GetBPNumber()
        {
            return pref.GetString("BP", "");
        }

        public string GetCANumber()
        {
            return pref.GetString("CANum", "");
        }

        public string GetContractNumber()
        {
            return pref.GetString("ContractNum", "");
        }

        public bool GetCredentialsFlag()
        {
            return pref.GetBoolean("credentialflag", false);
        }

        public string GetFCMKey()
        {
            return pref.GetString("fcmkey", "");
        }

        public bool GetFCMTokenFlag()
        {
            // The "FCMTokenFlag" key is written by SetFCMRegistration, not by a method with a
            // matching name.
            return pref.GetBoolean("FCMTokenFlag", false);
        }

        public string GetMeterNumber()
        {
            return pref.GetString("meter", "");
        }

        public string GetMobileNo()
        {
            return pref.GetString("mobileNo", "");
        }

        public bool GetOTPValidation()
        {
            return pref.GetBoolean("otpflag", false);
        }

        public bool GetSMPRegistration()
        {
            return pref.GetBoolean("SMPReg", false);
        }

        public void OpenGpsSetting()
        {

            // Opens the location settings screen. This needs MainActivity.current to be set.
            var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            MainActivity.current.StartActivity(intent);
        }

        public void OpenInternetSetting()
        {
            // Opens the general settings screen, not a network-specific one.
            var intent = new Intent(Android.Provider.Settings.ActionSettings);
            MainActivity.current.StartActivity(intent);
        }

        public void PutCredentialsFlag(bool flag)
        {
            edit.PutBoolean("credentialflag", flag);
            // Apply updates the in-memory values at once and writes to disk in the background,
            // without returning success or failure.
            edit.Apply();
        }

        public void SetAuthenticate(bool flag)
        {
            edit.PutBoolean("Auth", flag);
            edit.Apply();
        }
        public void SetPBannerClose(bool flag)
        {
            edit.PutBoolean("PopupBannerCLose", flag);
            edit.Apply();
        }
        public void SetPBannerDisplay(bool flag)
        {
            edit.PutBoolean("PopupBannerDisplay", flag);
            edit.Apply();
        }
        public void SetIsAppUpgrade(bool flag)
        {
            // Read back by GetIsAppUpgrade under the same key.
            edit.PutBoolean("IsAppUpgrade", flag);
            edit.Apply();
        }
        public bool GetIsAppUpgrade()
        {
            return pref.GetBoolean("IsAppUpgrade", false);
        }
        public void SetPBannerDate(string date)
        {
            edit.PutString("pbannerDate", date);
            edit.Apply();
        }
        public  void SetBannerDate(string date)
        {
            edit.PutString("BanerDate", date);
            edit.Apply();
        }
        public void SetBpMeterRefereshDate(string date)
        {
            edit.PutString("BPRefreshDate", date);
            edit.Apply();
        }

        public void SetBPNumber(string _BP)
        {
            edit.PutString("BP",_BP);
            edit.Apply();
        }

        public void SetCANumber(string _ca)
        {
            edit.PutString("CANum", _ca);
            edit.Apply();
        }

        public void SetContractNumber(string Contract)
        {
            edit.PutString("ContractNum", Contract);
            edit.Apply();
        }

        public void SetFCMKey(string key)
        {
            edit.PutString("fcmkey", key);
            edit.Apply();
        }

        public void SetFCMRegistration(bool flag)
        {
            edit.PutBoolean("FCMTokenFlag", flag);
            edit.Apply();
        }

        public void setMeterNumber(string meter)
        {
            edit.PutString("meter", meter);
            edit.Apply();
        }

        public void SetMobileNo(string MobileNo)
        {
            edit.PutString("mobileNo", MobileNo);
            edit.Apply();
        }

        public void SetOtpValidation(bool flag)
        {
            edit.PutBoolean("otpflag", flag);
            edit.Apply();
        }

        public void SetSMPRegistration(bool flag)
        {
            edit.PutBoolean("SMPReg", flag);
            edit.Apply();
        }
        public void SetDB(string db)
        {
            // SQLite_android.GetConnection stores the database file name here on first use, and
            // every later connection reuses it.
            edit.PutString("DB", db);
            edit.Apply();
        }
        public string GetDB()
        {
            // An empty result tells SQLite_android that no database name has been chosen yet.
            return pref.GetString("DB", "");
        }
        public void SetAPIKey(string key)
        {
            edit.PutString("APIKey", key);
            edit.Apply();
        }
        public string GetAPIKey()
        {
            return pref.GetString("APIKey", "");
        }
    }
   
}
