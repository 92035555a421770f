/*
 * Checks which first page the app reaches from a given data directory. A fresh directory shows the
 * splash activity and then the OTP login page, while saved preferences that already mark the
 * number verified lead straight to the dashboard shell. Each run ends with "quit" once startup is
 * done.
 */
using System.IO;
using Xunit;

namespace VELTEZA.Tests
{
    [Collection("phone")]
    public class StartTests
    {
        readonly Portal portal;

        public StartTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void NewPhoneShowsSplashThenLogin()
        {
            var screens = Phone.Run(portal, Phone.NewData(), "quit");
            Assert.Contains("activity SplashActivity (layout splash_screen)", screens);
            var login = Phone.Last(screens);
            Assert.Contains("page OtpPage", login);
            Assert.Contains("entry entryPhoneNumber", login);
        }

        [Fact]
        public void VerifiedNumberOpensTheShell()
        {
            var data = Phone.NewData();
            // The shared-preferences file is written by hand before the phone starts, with otpflag
            // and Auth both true; the test expects this to skip login.
            Directory.CreateDirectory(Path.Combine(data, "shared_prefs"));
            File.WriteAllText(Path.Combine(data, "shared_prefs", "com.ixvera_preferences.xml"),
                "<map><boolean name=\"otpflag\" value=\"true\" /><boolean name=\"Auth\" value=\"true\" /></map>");
            var shell = Phone.Last(Phone.Run(portal, data, "quit"));
            Assert.Contains("page DashboardPage", shell);
            Assert.Contains("menu: Home", shell);
        }
    }
}
