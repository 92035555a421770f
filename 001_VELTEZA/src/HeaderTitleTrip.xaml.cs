/*
 * Reusable title bar whose layout and label come from its XAML and are styled through write-only
 * properties: Title sets the text, while bgColor and TitleColor take hex colour strings parsed by
 * Color.FromHex.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderTitleTrip : ContentView
    {
        public HeaderTitleTrip()
        {
            InitializeComponent();
            // Tablets get the platform's Medium named label size; other idioms keep the size set
            // in XAML.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblTitle.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
                    
        }

        public string bgColor
        {
            set
            {
                this.lytTitle.BackgroundColor = Color.FromHex(value);
            }
        }
        public string Title
        {
            set
            {
                this.lblTitle.Text = value;
            }

        }
        public string TitleColor
        {
            set
            {
                this.lblTitle.TextColor = Color.FromHex(value);
            }

        }
    }
}
