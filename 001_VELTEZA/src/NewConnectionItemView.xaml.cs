/*
 * Defines the list cell for new-connection rows, with an enlarged title on tablets, and two plain
 * item classes that each hold an icon file name and a title.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class NewConnectionItemView : ViewCell
    {
        public NewConnectionItemView()
        {
            InitializeComponent();
            SetUserInterface();
        }

        void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblTitle.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }


    /// <summary>
    /// Row data bound to lstItem by NewConnectionPage.
    /// </summary>
    public class ClsNewConnectionItem
    {
        public string ImageIcon { get; set; }
        public string Title { get; set; }
    }

    public class ClsEnergyConversTips
    {
        public string ImageIcon { get; set; }
        public string Title { get; set; }
    }
}
