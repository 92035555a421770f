/*
 * Hosts a browser view whose source is set to a fixed web address once InitializeComponent has
 * created it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class WebPage : ContentPage
    {
        public WebPage()
        {
            InitializeComponent();
            Browser.Source = "http://www.google.co.in";
        }

        /// <summary>
        /// The body is empty, so navigation goes ahead unchanged.
        /// </summary>
        protected void webOnNavigating(object sender, WebNavigatingEventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
