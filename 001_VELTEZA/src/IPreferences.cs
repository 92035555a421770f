/*
 * Declares app settings as setter and getter pairs: account numbers, the mobile number, login, OTP
 * and registration flags, FCM token data, a database value, an API key, and banner dates and
 * flags. It also declares calls that open device settings or close the app. Each setter has a
 * matching getter, though some pairs differ in name or casing.
 */
namespace VELTEZA
{
    public interface IPreferences
    {
        /// <summary>
        /// These actions return nothing, unlike the paired accessors below.
        /// </summary>
        void OpenInternetSetting();
        void OpenGpsSetting();
        void SetAuthenticate(bool flag);

        bool GetAuthentication();

        void SetCANumber(string _ca);

        void SetBPNumber(string _BP);

        void SetContractNumber(string Contract);

        string GetContractNumber();

        string GetBPNumber();

        string GetCANumber();
        void setMeterNumber(string meter);

        string GetMeterNumber();
        void SetMobileNo(string MobileNo);

        string GetMobileNo();
        void SetOtpValidation(bool flag);

        bool GetOTPValidation();
        bool GetSMPRegistration();

        void SetSMPRegistration(bool flag);
        /// <summary>
        /// Dates pass as strings, so their format is left to the callers and the implementer.
        /// </summary>
        void SetBannerDate(string date);

        string GetBannerDate();
        void CloseApp();
        void PutCredentialsFlag(bool flag);
        bool GetCredentialsFlag();

        void SetBpMeterRefereshDate(string date);
        string GetBPMeterRefreshDate();

        void SetFCMRegistration(bool flag);
        bool GetFCMTokenFlag();
        void SetFCMKey(string key);
        string GetFCMKey();


        void SetDB(string db);
        string GetDB();
        void SetAPIKey(string key);
        string GetAPIKey();

        void SetPBannerDate(string date);
        string GetPBannerDate();

        void SetPBannerClose(bool flag);
        bool GetPBannerClose();

        void SetPBannerDisplay(bool flag);
        bool GetPBannerDisplay();
        void SetIsAppUpgrade(bool flag);
        bool GetIsAppUpgrade();
    }
}
