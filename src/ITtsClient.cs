/*
 * Turns text into raw audio bytes, which CacheTtsClient uploads and caches.
 */
using System.Threading.Tasks;

namespace Sysato.Tts
{
    public interface ITtsClient
    {
        Task<byte[]> GetTtsFile(string text);
    }
}
