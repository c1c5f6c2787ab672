/*
 * Returns a web address for a text's spoken audio; on a cache miss ITtsClient makes the bytes,
 * IWebFileStore stores them and the address is cached before it is returned.
 */
using Sysato.Utility;
using System;
using System.Threading.Tasks;

namespace Sysato.Tts
{
    public class CacheTtsClient
    {
        private readonly ITtsClient _ttsClient;
        private readonly IWebFileStore _webFileStore;
        private readonly ITtsCache _ttsCache;

        public CacheTtsClient(
            ITtsClient ttsClient, 
            IWebFileStore webFileStore,
            ITtsCache ttsCache)
        {
            _ttsClient = ttsClient;
            _webFileStore = webFileStore;
            _ttsCache = ttsCache;
        }

        public async Task<string> GetTtsFile(string text)
        {
            var entry = await _ttsCache.GetEntry(text);
            if (entry == null)
            {
                var bytes = await _ttsClient.GetTtsFile(text);
                // EscapeDataString turns the text into a single path segment, so "a b" becomes
                // /tts/a%20b.mp3.
                var url = await _webFileStore.Set($"/tts/{Uri.EscapeDataString(text)}.mp3", bytes);
                url = UriUtility.AddRandom(url); 
                // The cached value is the address after AddRandom, so every later hit returns that
                // same address.
                await _ttsCache.SetEntry(text, url);
                return url;
            }
            else
            {
                return entry.Url;
            }
        }
    }
}
