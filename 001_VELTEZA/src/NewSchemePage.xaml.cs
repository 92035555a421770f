/*
 * Builds a page with no navigation bar and fills _listItem with three scheme entries.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class NewSchemePage 
    {
        /// <summary>
        /// Filled in the constructor. Each entry sets only ImageIcon and Title, and all three share
        /// one icon.
        /// </summary>
        List<ClsEnergyConversTips> _listItem = new List<ClsEnergyConversTips>();

        public NewSchemePage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            _listItem.Add(new ClsEnergyConversTips { ImageIcon = "scheme_icon.png", Title = "Customer Offers & Scheme" });
            _listItem.Add(new ClsEnergyConversTips { ImageIcon = "scheme_icon.png", Title = "AC Replacement Scheme" });
            _listItem.Add(new ClsEnergyConversTips { ImageIcon = "scheme_icon.png", Title = "LED Scheme" });
        }
    }
}
