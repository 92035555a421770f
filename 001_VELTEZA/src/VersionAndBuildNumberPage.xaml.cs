/*
 * Fills two labels with the version and build numbers, taken from the platform implementation of
 * IAppVersionAndBuild that DependencyService resolves.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class VersionAndBuildNumberPage : ContentPage
    {
        public VersionAndBuildNumberPage()
        {
            InitializeComponent();
            lblVersionNumber.Text = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
            lblBuildNumber.Text = DependencyService.Get<IAppVersionAndBuild>().GetBuildNumber();
        }
    }
}
