/*
 * Markup extension that returns the AppResources string for the key in Text. The culture is chosen
 * once per instance: the device culture when App.CultureCode is empty, otherwise the culture for
 * that code, both through the ILocalize dependency service.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo ci;
        private const string ResourceId = "VELTEZA.Resx.AppResources";

        public TranslateExtension()
        {
            //CultureInfo will be automatically selected on the device
            if (String.IsNullOrEmpty(App.CultureCode))
            {
                ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
            //We're setting it with a specific CultureInfo code
            else
            {
                ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo(App.CultureCode);
            }
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            // A new ResourceManager is created for each lookup, reading from this assembly.
            var resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);

            // A key with no resource falls back to the key text itself.
            return resmgr.GetString(Text, ci) ?? Text;
        }
    }
}
