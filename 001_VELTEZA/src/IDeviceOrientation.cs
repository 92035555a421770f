/*
 * Contract each platform implements, reporting the current orientation as a DeviceOrientations
 * value.
 */
namespace VELTEZA
{
    public interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
    }
}
