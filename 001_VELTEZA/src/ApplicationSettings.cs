/*
 * Picks the host, application id, security profile and technical credentials from one compile-time
 * environment value, and labels the running device for callers. Every environment-dependent
 * property switches on the same readonly field on each read, so they agree with each other, and
 * none caches its result. DeviceType does not depend on the environment and asks Xamarin.Forms for
 * the platform and idiom.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    public static class ApplicationSettings
    {

        /// <summary>
        /// Public and not readonly, unlike the other settings, so code anywhere can reassign it;
        /// HOST reads it on every call, so while in Production a new value shows up in later reads.
        /// </summary>
        public static string PRODUCTION_HOST = "https://smp.consumer-portal.example";

        static string PRODUCTION_APP = "com.consumerapp";
        static string PRODUCTION_PROFILE = "SAPAuth";

        static string DEVELOPMENT_HOST = "http://smd.consumer-portal.example";

        /// <summary>
        /// Starts and ends with a slash, so it can sit between a host without a trailing slash and
        /// a resource name.
        /// </summary>
        static string CommonURL = "/odata/applications/latest/";

        static string DEVELOPMENT_APP = "com.consumerapp";
        static string DEVELOPMENT_PROFILE = "SAPAuth";

        static string TechUserDev = "";
        static string TechPwdDev = "";

        /// <summary>
        /// Readonly and set to Production, so every switch below takes its Production branch;
        /// choosing another environment means editing this initializer and rebuilding.
        /// </summary>
        public static readonly Environments environment = Environments.Production;

        public static string TechUser
        {
            get
            {
                // Development and any enum member not listed both yield the development field; the
                // same fallback pattern repeats in every property below.
                switch (environment)
                {
                    case Environments.Production:
                        return "";
                    case Environments.Development:
                        return TechUserDev;
                    default:
                        return TechUserDev;
                }
            }
        }
        public static string TechPWD
        {
            get
            {
                switch (environment)
                {
                    case Environments.Production:
                        return "";
                    case Environments.Development:
                        return TechPwdDev;
                    default:
                        return TechPwdDev;
                }
            }
        }

        public static string HOST
        {
            get
            {
                switch (environment)
                {
                    case Environments.Production:
                        return PRODUCTION_HOST;
                    case Environments.Development:
                        return DEVELOPMENT_HOST;
                    default:
                        return DEVELOPMENT_HOST;
                }
            }
        }

        public static string Application
        {
            get
            {
                switch (environment)
                {
                    case Environments.Production:
                        return PRODUCTION_APP;
                    case Environments.Development:
                        return DEVELOPMENT_APP;
                    default:
                        return DEVELOPMENT_APP;
                }
            }
        }
        public static string SecurityProfile
        {
            get
            {
                switch (environment)
                {
                    case Environments.Production:
                        return PRODUCTION_PROFILE;
                    case Environments.Development:
                        return DEVELOPMENT_PROFILE;
                    default:
                        return DEVELOPMENT_PROFILE;
                }
            }
        }


        public static string DeviceType
        {
            get
            {
                // An iOS phone gives iPhone, and any other iOS idiom, tablet or not, gives iPad;
                // Android gives Android; every other platform falls out of the switch to Other.
                switch (Device.OS)
                {
                    case TargetPlatform.iOS:
                        return Device.Idiom == TargetIdiom.Phone ? "iPhone" : "iPad";
                    case TargetPlatform.Android:
                        return "Android";
                }

                return "Other";
            }
        }

    }
}
