/*
 * Renders one carousel banner bound to a BannerView and shows the know-more layout only when the
 * banner has an ImageClick link. OnBindingContextChanged toggles lytInfo on that link, and
 * KnowMore_Clicked opens the same link through the device. The constructor sizes btnknowMore by
 * platform and idiom.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalaryViewItem : ContentView
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            try
            {
                // A null context makes the ImageClick access throw, and a non-BannerView context
                // fails the cast; either exception is swallowed, leaving visibility unchanged.
                var obj = (BannerView)BindingContext;
                if (String.IsNullOrEmpty(obj.ImageClick))
                {
                    lytInfo.IsVisible = false;
                    // lbl1 and lbl2 are hidden in both branches; only lytInfo depends on the link.
                    lbl1.IsVisible = false;
                    lbl2.IsVisible = false;
                }
                else
                {
                    lytInfo.IsVisible = true;
                    lbl1.IsVisible = false;
                    lbl2.IsVisible = false;
                }
            }
            catch (Exception) { }

        }

        public GalaryViewItem()
        {
            InitializeComponent();

            if (Device.OS == TargetPlatform.iOS)
            {
                btnknowMore.WidthRequest = 65;
                btnknowMore.HeightRequest = 30;
            }

            // This block runs after the iOS block and overwrites its sizes; on an iOS phone, for
            // example, the width ends as 60, not 65.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                btnknowMore.HeightRequest = 50;
                btnknowMore.WidthRequest = App.width / 4;
                btnknowMore.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else
            {
                btnknowMore.HeightRequest = 30;
                btnknowMore.WidthRequest = 60;
                btnknowMore.FontSize = 7;
            }
        }
        void KnowMore_Clicked(object sender, EventArgs e)
        {
            var obj = (BannerView)BindingContext;

            // An ImageClick that is not an absolute URI makes the Uri constructor throw, and this
            // handler has no catch.
            if (!String.IsNullOrEmpty(obj.ImageClick))
                Device.OpenUri(new Uri(obj.ImageClick));
        }
    }
}
