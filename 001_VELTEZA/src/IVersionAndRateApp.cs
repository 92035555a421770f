/*
 * Gives the app version as a string, and starts rating or upgrading from a URL.
 */
using System.Net.Http;

namespace VELTEZA
{
    public interface IVersionAndRateApp
    { 
        string VersionNumber();

        void RateApp();
        
        void UpgradeApp(string URL);
    }
}
