/*
 * Header that pairs an image with a title label, each set through a write-only property; on
 * tablets it enlarges the label and adds space around the pair.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderTitleView : ContentView
    {
        public HeaderTitleView()
        {
            InitializeComponent();

            // On tablets the label uses the Large named size, with 20 units of space above the
            // image and 20 below the label.
            if (Device.Idiom == TargetIdiom.Tablet)
            { 
                lblTitle.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                imgTitle.Margin = new Thickness(0, 20, 0, 0);
                lblTitle.Margin = new Thickness(0, 0, 0, 20);
            }
        }

        public string ImageSource
        {
            set
            {
                this.imgTitle.Source = value;
            }

        }
        public string TitleName
        {
            set
            {
                this.lblTitle.Text = value;
            }

        }
    }
}
