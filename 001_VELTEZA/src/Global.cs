/*
 * Keeps one shared static list of BannerView items, which starts empty when the class is first
 * used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using VELTEZA;
using System.Net.Http;

namespace VELTEZA
{
    public static class Global
    {
        public static List<BannerView> bannerViews = new List<BannerView>();
    }
}
