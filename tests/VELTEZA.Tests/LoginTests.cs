/*
 * Checks OTP login against the shared portal. A fresh data folder must reach the dashboard with
 * the number's CAs and keep it after a restart. A failed Smp registration or a failed CA lookup
 * still lands on the dashboard, while a wrong OTP or an empty number stays on the OTP page.
 */
using Xunit;

namespace VELTEZA.Tests
{
    [Collection("phone")]
    public class LoginTests
    {
        readonly Portal portal;

        public LoginTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void OtpLoginOpensTheShellWithTheNumbersCAsAndSurvivesARestart()
        {
            var data = Phone.NewData();
            var dashboard = Phone.Last(Phone.Login(portal, data, Phone.Mobile));
            Assert.Contains("page DashboardPage", dashboard);
            // The picker header reads "[Select CA]" until a CA is picked; "quit" then ends the
            // app, and the next Run restarts it on the same data.
            Assert.Contains("picker pickerCA [Select CA]: 060000000038 | 110000004512", dashboard);
            Assert.Contains("page DashboardPage", Phone.Last(Phone.Run(portal, data, "quit")));
        }

        [Fact]
        public void FailedSmpRegistrationIsReportedOnTheDashboard()
        {
            // Changing the Smp application name makes registration fail, yet login still reaches
            // the dashboard and shows the failure as an alert.
            using (var other = Portal.Edited(json => json.Replace("\"Application\": \"com.consumerapp\"", "\"Application\": \"com.otherapp\"")))
            {
                var dashboard = Phone.Last(Phone.Login(other, Phone.NewData(), Phone.Mobile));
                Assert.Contains("page DashboardPage", dashboard);
                Assert.Contains("alert \"Alert!\": Connection Failed", dashboard);
            }
        }

        [Fact]
        public void ARegisteredPhoneLoggingInAgainOpensTheShell()
        {
            // The CA lookup fails, so the next start asks for the OTP again on the registered phone.
            using (var other = Portal.Edited(json => json.Replace("\"Mobiles\": [\"9123456780\"]", "\"Mobiles\": null")))
            {
                var data = Phone.NewData();
                Assert.Contains("page DashboardPage", Phone.Last(Phone.Login(other, data, Phone.Mobile)));
                Assert.Contains("page DashboardPage", Phone.Last(Phone.Login(other, data, Phone.Mobile)));
            }
        }

        [Fact]
        public void WrongOtpIsRefused()
        {
            var data = Phone.NewData();
            // All six OTP boxes get 0, a code the test expects the portal to refuse.
            var screens = Phone.Run(portal, data, "type entryPhoneNumber 9123456780", "tap btnNext",
                "type edtOne 0", "type edtTwo 0", "type edtThree 0", "type edtfour 0", "type edtFive 0", "type edtSix 0", "tap btnSubmit");
            var last = Phone.Last(screens);
            Assert.Contains("page OtpPage", last);
            Assert.Contains("Invalid OTP", last);
        }

        [Fact]
        public void EmptyNumberIsAskedFor()
        {
            // Tapping Next with no number typed keeps the OTP page behind the alert.
            var last = Phone.Last(Phone.Run(portal, Phone.NewData(), "tap btnNext"));
            Assert.Contains("page OtpPage", last);
            Assert.Contains("alert \"Alert!\": Please Enter Mobile No.", last);
        }
    }
}
