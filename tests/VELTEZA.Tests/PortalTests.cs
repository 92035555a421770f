/*
 * Calls each group of server operations through the app's own client classes, WebServices and
 * App.SapClient, rather than through screens. The constructor runs before every test. It
 * initializes headless Xamarin.Forms, points the static production base URL at the portal and
 * creates App.SapClient against it, so each test starts with the client set up again. Tests that
 * read OData sets or post notifications call Register first, since that connection must be
 * authenticated with the credentials the server issues.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>Each family of server calls, through the app's own client classes, against the stand-in.</summary>
    [Collection("phone")]
    public class PortalTests
    {
        readonly Portal portal;

        public PortalTests(Portal portal)
        {
            this.portal = portal;
            Headless.Init();
            URLS.BaseURL_Prod = portal.Url + "/appweb/consumerdetails.asmx/";
            App.SapClient.Create(portal.Url, ApplicationSettings.Application, ApplicationSettings.SecurityProfile);
        }

        [Fact]
        public async Task OtpIsIssuedThenVerifiedOnceAndAWrongOneRefused()
        {
            // Counts the OTPs already issued for the mobile, so WaitForOtp can wait for one beyond
            // that count.
            int known = portal.Otps("9123456780").Length;
            var sent = await WebServices.GenerateOtp("9123456780", "");
            Assert.True(sent.Item1);
            string otp = portal.WaitForOtp("9123456780", known);
            // Picks a code certain to differ from the real one: if the real code is 000000 the
            // wrong one is 111111, otherwise it is 000000.
            string wrong = otp == "000000" ? "111111" : "000000";
            Assert.DoesNotContain("TRUE", await WebServices.VerifyOtp(wrong, "9123456780", ""));
            Assert.Contains("TRUE", await WebServices.VerifyOtp(otp, "9123456780", ""));
            // The same correct code is refused on reuse, so a code verifies only once.
            Assert.DoesNotContain("TRUE", await WebServices.VerifyOtp(otp, "9123456780", ""));
        }

        [Fact]
        public async Task CAListOfAMobile()
        {
            var list = await WebServices.GettingCA(Phone.Mobile, "");
            // Each entry starts with the CA before a '#', so Split('#')[0] keeps just the CA.
            Assert.Equal(new[] { "060000000038", "110000004512" }, list.@string.Select(s => s.Split('#')[0]));
            // A mobile with no CAs gives an empty list, not null.
            Assert.Empty((await WebServices.GettingCA("9000000000", "")).@string);
        }

        static async Task<bool> Register()
        {
            // The ID and password come back Base64-encoded in Item1 and Item2.
            // OtpPage.Base64Decode turns them back before they are used to authenticate with the
            // test mobile.
            var credentials = await WebServices.GetIDPwd();
            return await App.SapClient.AuthenticateAsyncHttpClient(OtpPage.Base64Decode(credentials.Item1), OtpPage.Base64Decode(credentials.Item2), Phone.Mobile);
        }

        [Fact]
        public async Task ODataListNeedsTheRegisteredConnection()
        {
            // Made-up credentials are refused first, so the later success comes from the issued
            // ones.
            Assert.False(await App.SapClient.AuthenticateAsyncHttpClient("someone", "guess", Phone.Mobile));
            Assert.True(await Register());
            var heads = await App.SapClient.WhereAsync<ClsComplaintTypeHead>(URLS.ServiceNoti, "ZHead_DDSet", true);
            // Item1 holds the entities that were read, and their descriptions come back in this
            // order.
            Assert.Equal(new[] { "Billing and Meter Complaints", "Payment", "Supply Related Complaints" }, heads.Item1.Select(h => h.Description));
        }

        [Fact]
        public async Task NotificationIsCreatedThenItsStatusRead()
        {
            Assert.True(await Register());
            var payload = new ClsNotificationPayload { PVkont = "060000000038", PQmart = "Z1", PPriok = "1", PRemark = "Remarks:test", PMobNumber = Phone.Mobile, P_MODE = "Android" };
            // The payload is sent as JSON. The result pairs the parsed ResNotification with a
            // status string.
            var created = await App.SapClient.PostAsyncHttpNotifications<ResNotification>(URLS.BillDetails, "ZMCF_CREATE_NOTIFSet", JsonConvert.SerializeObject(payload), "d");
            Assert.Equal("Success", created.Item2);
            // EReturn is the new notification number, digits only, which feeds the status lookup.
            Assert.Matches("^[0-9]+$", created.Item1.EReturn);
            // The status string is '#'-separated and begins with Valid, then the type and the
            // subtype.
            Assert.StartsWith("Valid#Bill Not Received#Bill Not Received This Month#", await WebServices.GetNotificationStatus(created.Item1.EReturn));
        }
    }
}
