namespace VELTEZA
{
    /// <summary>
    /// Contract each platform implements; height returns a single double value.
    /// </summary>
    public interface IDeviceSize
    {
        double height();
    }
}
