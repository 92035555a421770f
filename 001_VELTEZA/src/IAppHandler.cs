/*
 * Contract each platform implements: LaunchApp takes a string and reports success asynchronously.
 */
using System.Threading.Tasks;

namespace VELTEZA
{
    public interface IAppHandler
    {
        Task<bool> LaunchApp(string response);
    }
}
