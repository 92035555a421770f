/*
 * Serves IDeviceImei by reading the device ID from Android's telephony service.
 */
using System;
using VELTEZA.Droid;
using Android.Telephony;
using Xamarin.Forms;
 
[assembly: Dependency(typeof(IMEIService))]
namespace VELTEZA.Droid
{
    public class IMEIService : IDeviceImei
    {
        public string GetIMEI()
        {
            try
            {
                TelephonyManager manager = (TelephonyManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.TelephonyService);
                return manager.DeviceId;  // for IMEI of Sim/GSM/UMTS devices. Uses IMEI if availablE
            }
            catch (Exception)
            {
                // Any exception while getting the service or reading the ID gives an empty string,
                // not an error.
                return "";
            }
        }
    }
}
