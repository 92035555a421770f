/*
 * Talks to an OData service over HTTP, using state held in static properties. Create stores the
 * host, application and security profile, and it must run before AuthenticateAsyncHttpClient,
 * which throws otherwise. A successful registration stores the returned APPCID and the
 * credentials. Every later request sends them as Basic auth plus the X-SMP-APPCID header.
 * WhereAsync and SingleAsync issue GETs and deserialize a JSON node, while
 * PostAsyncHttpNotifications fetches a CSRF token and then posts JSON. Results come back as (data,
 * message) tuples, with exceptions turned into messages.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VELTEZA
{
    public class SAPClientHelper
    {
        /// <summary>
        /// These are static, so values set by Create through any instance are shared by all
        /// instances. AuthenticateAsyncHttpClient throws while any of the three is null.
        /// </summary>
        private static string HostName { get; set; }
        private static string ApplicationName { get; set; }
        private static string SecurityProfile { get; set; }
        public static string APPCID { get; set; }
        public static string CSRFTOKEN { get; set; }

        /// <summary>
        /// Set by AuthenticateAsyncHttpClient after a successful registration. CheckCredentials
        /// treats an empty Username as not registered in memory.
        /// </summary>
        public static string Username { get; set; }
        public static string Password { get; set; }

        public void Create(string hostName, string applicationName, string securityProfile)
        {
            HostName = hostName;
            ApplicationName = applicationName;
            SecurityProfile = securityProfile;
        }

        /// <summary>
        /// With no Username in memory and the stored registration flag false, it registers through
        /// AuthenticateAsyncHttpClient. If Username is set and both values match, it returns true.
        /// Otherwise it registers again and, on success, sets the flag. Any exception returns
        /// false.
        /// </summary>
        public async Task<bool> CheckCredentials(string username, string pwd, string MobileNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(Username))
                {
                    var register = DependencyService.Get<IPreferences>().GetSMPRegistration();
                    if (!register)
                    {
                        return await AuthenticateAsyncHttpClient(username, pwd, MobileNumber);
                    }
                    // With the flag set, true is returned from the flag alone, without checking
                    // the given username or password.
                    return true;
                }
                else
                {
                    if (Username.Equals(username) && Password.Equals(pwd))
                    {
                        return true;
                    }
                    else
                    {
                        if (await AuthenticateAsyncHttpClient(username, pwd, MobileNumber))
                        {
                            DependencyService.Get<IPreferences>().SetSMPRegistration(true);
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Two-step POST: a GET to the same URI with X-CSRF-TOKEN set to FETCH returns a token,
        /// which then replaces FETCH for the POST. Example: HostName "h", resourceUri "Svc" and
        /// filter "Set" give "h/Svc/Set" for both calls.
        /// </summary>
        public async Task<System.Tuple<T, string>> PostAsyncHttpNotifications<T>(string resourceUri, string filter, string payload, string parsingNode = "d")
        {
            try
            {
                var finalURI = HostName + "/" + resourceUri + "/" + filter;

                using (HttpClient client = new HttpClient())
                {
                    string csrfToken = string.Empty;
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes($"{Username}:{Password}")));
                    client.DefaultRequestHeaders.Add("X-SMP-APPCID", APPCID);

                    client.DefaultRequestHeaders.Add("X-CSRF-TOKEN", "FETCH");
                    var response = await client.GetAsync(finalURI).ConfigureAwait(false);

                    // GetValues throws when the header is missing, which reaches the catch and
                    // returns the exception message. An empty or null token instead returns null
                    // rather than a tuple.
                    csrfToken = response.Headers.GetValues("x-csrf-token").FirstOrDefault();

                    if (csrfToken == null || csrfToken.Equals(String.Empty))
                    {
                        return null;
                    }
                    // Removed first because Add would otherwise keep FETCH next to the token as a
                    // second header value.
                    client.DefaultRequestHeaders.Remove("X-CSRF-TOKEN");
                    client.DefaultRequestHeaders.Add("X-CSRF-TOKEN", csrfToken);

                    client.DefaultRequestHeaders.Add("Accept", "application/json");

                    HttpContent content = new StringContent(payload);
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                    HttpResponseMessage postResponse = await client.PostAsync(finalURI, content).ConfigureAwait(false);

                    string result = await postResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Status mapping: 400 returns error.message.value from the body. 403 and any
                    // unlisted code return the raw body. 201 returns the parsingNode (default "d")
                    // deserialized to T with "Success". 204 returns default(T) with "Success".
                    if (postResponse.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        // Drops the first 11 characters and parses the rest as a JSON object. If
                        // the parse or the token lookup fails, the catch returns that error's
                        // message.
                        result = result.Remove(0, 11);
                        var obj = JObject.Parse(result);
                        var message = obj.SelectToken("error.message.value").ToString();
                        return new Tuple<T, string>(default(T), message);
                    }
                    else if (postResponse.StatusCode == System.Net.HttpStatusCode.Forbidden)
                    {
                        return new Tuple<T, string>(default(T), result);
                    }
                    else if (postResponse.StatusCode == System.Net.HttpStatusCode.Created)
                    {
                        var obj = JObject.Parse(result);
                        var jtoken = obj.SelectToken(parsingNode);
                        return new Tuple<T, string>(JsonConvert.DeserializeObject<T>(jtoken.ToString()), "Success");
                    }
                    else if (postResponse.StatusCode == System.Net.HttpStatusCode.NoContent)
                    {
                        return new Tuple<T, string>(default(T), "Success");
                    }
                    else
                    {
                        return new Tuple<T, string>(default(T), result);
                    }
                }
            }
            catch (Exception ex)
            {
                return new Tuple<T, string>(default(T), ex.Message);
            }
        }

        /// <summary>
        /// Builds host/resource/filter. When isFormatJson is set, it appends $format=json with
        /// "&amp;" if resourceUri already contains "?$", or with "?" otherwise. Example:
        /// resourceUri "Bills?$top=5" and filter "x" give "h/Bills?$top=5/x&amp;$format=json".
        /// parsingNode defaults to "d.results".
        /// </summary>
        public async Task<System.Tuple<List<T>, string>> WhereAsync<T>(string resourceUri, string filter, bool isFormatJson = false, string parsingNode = "d.results")
        {
            string responseMessage = string.Empty;
            try
            {
                var query = resourceUri.Contains("?$") ? "&$format=json" : "?$format=json";
                string finalURI = "";

                if (isFormatJson)
                {
                    finalURI = HostName + "/" + resourceUri + "/" + filter + query;
                }
                else
                {
                    finalURI = HostName + "/" + resourceUri + "/" + filter;
                }
                using HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(
                        string.Format("{0}:{1}", Username, Password))));
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                client.DefaultRequestHeaders.Add("X-SMP-APPCID", APPCID);

                HttpResponseMessage response = await client.GetAsync(finalURI).ConfigureAwait(false);

                responseMessage = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                // Any status other than 200 returns a generic message and discards the body. Parse
                // failures below return the same message, and a missing node throws on
                // jtoken.ToString inside the inner try. Network errors return the exception text.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return new Tuple<List<T>, string>(null, "Something went wrong \n Please try again");
                }
                else
                {
                    try
                    {
                        var obj = JObject.Parse(responseMessage);
                        var jtoken = obj.SelectToken(parsingNode);
                        return new Tuple<List<T>, string>(JsonConvert.DeserializeObject<List<T>>(jtoken.ToString()), "");
                    }
                    catch (Exception ex1)
                    {
                        return new Tuple<List<T>, string>(null, "Something went wrong \n Please try again");
                    }

                }
            }
            catch (Exception ex)
            {
                return new Tuple<List<T>, string>(null, ex.Message);
            }
        }

        /// <summary>
        /// Uses the same URI and headers as WhereAsync, but does not check the status code. The
        /// body is always parsed and the node deserialized as a single T. A missing node leaves
        /// jtoken null, so ToString throws and the catch returns default(T) with the exception
        /// message.
        /// </summary>
        public async Task<System.Tuple<T, string>> SingleAsync<T>(string resourceUri, string filter, bool isFormatJson = false, string parsingNode = "d.results")
        {
            var responseMessage = string.Empty;
            try
            {
                var query = resourceUri.Contains("?$") ? "&$format=json" : "?$format=json";
                string finalURI = "";
                if (isFormatJson)
                {
                    finalURI = HostName + "/" + resourceUri + "/" + filter + query;
                }
                else
                {
                    finalURI = HostName + "/" + resourceUri + "/" + filter;
                }
                using HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                        string.Format("{0}:{1}", Username, Password))));
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                client.DefaultRequestHeaders.Add("X-SMP-APPCID", APPCID);

                HttpResponseMessage response = await client.GetAsync(finalURI).ConfigureAwait(false);
                responseMessage = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                var obj = JObject.Parse(responseMessage);
                var jtoken = obj.SelectToken(parsingNode);
                var value = JsonConvert.DeserializeObject<T>(jtoken.ToString());

                return new Tuple<T, string>(value, "");
            }
            catch (Exception ex)
            {
                return new Tuple<T, string>(default(T), ex.Message);
            }
        }
        /// <summary>
        /// Registers a device connection by POSTing an Atom XML entry holding DeviceType and the
        /// phone number, using the given credentials rather than the stored ones. Example: HostName
        /// "h" and ApplicationName "app" give "h/odata/applications/latest/app/Connections".
        /// </summary>
        public async Task<bool> AuthenticateAsyncHttpClient(string username, string password, string MobileNumber)
        {
            // This check is outside the try, so it is the one failure that throws to the caller
            // instead of returning false. CheckCredentials catches it and returns false.
            if (HostName == null || ApplicationName == null || SecurityProfile == null)
            {
                throw new Exception("Please initialize SapClient by calling Create method");
            }

            string connectionsUrl = string.Format("{0}/odata/applications/latest/{1}/Connections", HostName, ApplicationName);
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                        "Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                            string.Format("{0}:{1}", username, password))));

                    var payload = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                                    "<entry xmlns=\"http://www.w3.org/2005/Atom\" xmlns:m=\"http://schemas.microsoft.com/ado/2007/08/dataservices/metadata\" xmlns:d=\"http://schemas.microsoft.com/ado/2007/08/dataservices\">\n" +
                                    "<content type=\"application/xml\">\n" +
                                    "<m:properties>\n" +
                                        "<d:DeviceType>"+ApplicationSettings.DeviceType+"</d:DeviceType>\n" +
                                        "<d:DevicePhoneNumber>" + MobileNumber + " </d:DevicePhoneNumber>\n" +
                                 "</m:properties>\n" +
                                 "</content>\n" +
                                 "</entry>";

                    var content = new StringContent(payload);
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(
                        "application/xml");

                    var response = await client.PostAsync(connectionsUrl, content);
                    // A non-success status returns false and leaves the in-memory credentials, the
                    // APPCID and the stored row unchanged.
                    if (!response.IsSuccessStatusCode) return false;

                    //update variables.
                    APPCID = Parser.getConnectionId(await response.Content.ReadAsStringAsync());
                    // After Parser.getConnectionId reads APPCID from the response body, the
                    // credentials are kept in memory. SQLHelper.InsertDetail then replaces the
                    // stored row with them and the new APPCID.
                    Username = username;
                    Password = password;
                    SQLHelper.InsertDetail(Username, Password, APPCID);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
