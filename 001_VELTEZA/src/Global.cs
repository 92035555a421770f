using System.Collections.Generic;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using VELTEZA;
using Rg.Plugins.Popup.Services;
using Plugin.Settings;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using System.Net.Http;
using Rg.Plugins.Popup.Animations.Base;

namespace VELTEZA
{
    public static class Global
    {
        /// <summary>
        /// Static and writable, so any code may change or replace this app-wide list; starts empty.
        /// </summary>
        public static List<BannerView> bannerViews = new List<BannerView>();
    }
}
