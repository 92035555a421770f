/*
 * Reports portrait or landscape from the default display's rotation rather than from its width and
 * height.
 */
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using VELTEZA.Droid;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(DeviceOrientationImplementation))]
namespace VELTEZA.Droid
{
    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        public DeviceOrientations GetOrientation()
        {
            var windowManager = Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            var rotation = windowManager.DefaultDisplay.Rotation;
            // Only a rotation of 90 or 270 degrees counts as landscape. Both 0 and 180 degrees,
            // upside-down included, return Portrait.
            var isLandscape = rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270;
            if (!isLandscape)
            {
                return DeviceOrientations.Portrait;
            }

            return DeviceOrientations.Landscape;
        }
    }
}
