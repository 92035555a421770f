/*
 * Holds shared static values: a private key field filled asynchronously from WebServices, a getter
 * returning a fixed string, and hex colour strings used across the interface.
 */
using System;
using Xamarin.Forms;

namespace VELTEZA
{
    public static class Values
    {
        private static string APIKey = "";

        public static async void getData()
        {


            APIKey = await WebServices.GetAppDBnKey("i");
        }
        public static string GetAPIKey()
        {
            return "YOUR_GOOGLE_API_KEY";
        }
    }

    public class Colors
    {
        public Colors()
        {

        }
        public static string blue = "#1d46b0";
        public static string green = "#72A408";
        public static string DashBlue = "#2B6EB5";
    }
}
