/*
 * Platform contract: ResizeImage turns image bytes and a width and height into new bytes
 * asynchronously.
 */
using System.Threading.Tasks;

namespace VELTEZA
{
    public interface ICompress
    {
        Task<byte[]> ResizeImage(byte[] imageData, float width, float height);
    }
}
