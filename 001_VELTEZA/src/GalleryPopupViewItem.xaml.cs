/*
 * Shows one BannerPView item in a gallery popup, sizing its know-more button by device idiom and
 * opening the item's ImageClick link when tapped. Visibility is set again on each binding context
 * change.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryPopupViewItem : ContentView
    {      
        public GalleryPopupViewItem()
        {
            InitializeComponent();
            if (Device.OS == TargetPlatform.iOS)
            {
                this.btnPknowMore.WidthRequest = 65;
                this.btnPknowMore.HeightRequest = 30;
            }
            // Tablets get a button a quarter of App.width wide, so 800 gives 200; phones get a
            // fixed 65 by 30 with font size 10.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.btnPknowMore.HeightRequest = 50;
                this.btnPknowMore.WidthRequest = App.width / 4;
                this.btnPknowMore.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else
            {
                this.btnPknowMore.HeightRequest = 30;
                this.btnPknowMore.WidthRequest = 65;
                this.btnPknowMore.FontSize = 10;
            }
        }

        private void KnowMore_Clicked(object sender, EventArgs e)
        {
            var mi = ((BannerPView)BindingContext);
            // A null or empty link is skipped, so no Uri is built from it.
            if (!string.IsNullOrEmpty(mi.ImageClick))
            {
                Xamarin.Forms.Device.OpenUri(new System.Uri(mi.ImageClick));
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            try
            {
                // Both labels are hidden in every case, and an empty ImageClick also hides
                // lytPInfo. A null or non-BannerPView context throws here, and the catch leaves
                // visibility unchanged.
                if (String.IsNullOrEmpty(((BannerPView)BindingContext).ImageClick))
                {
                    this.lytPInfo.IsVisible = false;
                    this.lblP1.IsVisible = false;
                    this.lblP2.IsVisible = false;
                }
                else
                {
                    this.lblP1.IsVisible = false;
                    this.lblP2.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
