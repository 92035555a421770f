/*
 * Language picker handler that switches the app culture between Hindi and the default, then
 * rebuilds the page.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }

        public void OnPickerChanged(object sender, System.EventArgs args)
        {
            if (pkrLanguage.Items[pkrLanguage.SelectedIndex].Trim() == "हिन्दी")
            {
                DependencyService.Get<ILocalize>().ChangeLocale("hi");
                App.CultureCode = "hi";
            }
            else
            {
                DependencyService.Get<ILocalize>().SetLocale();
                App.CultureCode = string.Empty;
            }

            // The new page goes beneath this one and this one is popped, so the stack depth stays
            // the same.
            HomePage eHomePage = new HomePage();
            Navigation.InsertPageBefore(eHomePage, this);
            Navigation.PopAsync();
        }
    }
}
