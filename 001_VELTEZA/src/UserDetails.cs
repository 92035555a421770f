/*
 * Credential holder whose APPCID is skipped by Newtonsoft.Json through JsonIgnore, so only the
 * other three properties appear in JSON output and only they are filled from JSON input.
 */
using Newtonsoft.Json;

namespace VELTEZA
{
    public class UserDetails
    {
        [JsonIgnore]
        public string APPCID { set; get; }
        public string UserName
        {
            set;
            get;
        }

        public string Password
        {
            set;
            get;
        }

        public string CurrentPassword
        {
            set;
            get;
        }
    }
}
