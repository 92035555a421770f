/*
 * Contract each platform implements, returning the version and build numbers as strings.
 */
namespace VELTEZA
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
