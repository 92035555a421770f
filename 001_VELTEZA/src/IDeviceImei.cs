/*
 * Contract each platform implements; GetIMEI returns its value as a string.
 */
namespace VELTEZA
{
    public interface IDeviceImei
    {
        string GetIMEI();
    }
}
