/*
 * Implements ILocalize for Android and registers it with the Xamarin.Forms DependencyService
 * through the assembly attribute. The phone's UI culture is captured when an instance is created,
 * so SetLocale can restore it after ChangeLocale switches to another code. Both set the default
 * for new threads and for the calling thread only; an unknown code makes new CultureInfo throw.
 */
using System.Globalization;
using System.Threading;
using VELTEZA.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(Localize))]
namespace VELTEZA.Droid
{
    /// <summary>
    /// The language of the app's texts: "hi" when the dashboard switches to Hindi, else the phone's.
    /// </summary>
    public class Localize : ILocalize
    {
        readonly CultureInfo phoneCulture = CultureInfo.CurrentUICulture;

        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.CurrentUICulture;
        }

        public CultureInfo GetCurrentCultureInfo(string code)
        {
            return new CultureInfo(code);
        }

        public void ChangeLocale(string code)
        {
            SetUICulture(new CultureInfo(code));
        }

        public void SetLocale()
        {
            SetUICulture(phoneCulture);
        }

        static void SetUICulture(CultureInfo culture)
        {
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
