/*
 * Per-text store of audio addresses; CacheTtsClient treats a null GetEntry result as a miss.
 */
using System.Threading.Tasks;

namespace Sysato.Tts
{
    public interface ITtsCache
    {
        Task<TtsCachedEntry> GetEntry(string text);

        Task SetEntry(string text, string url);
    }
}
