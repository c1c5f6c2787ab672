/*
 * Tests of CacheTtsClient, with this class as its client, store and cache, and of TtsClientImpl.
 */
using Microsoft.Extensions.DependencyInjection;
using Moonlit;
using Sysato.Utility;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Sysato.Tts.Tests
{
    public class TtsTests : ITtsClient, IWebFileStore, ITtsCache
    {
        /// <summary>
        /// Counts calls to the inner client, so a cache hit must leave it unchanged.
        /// </summary>
        private int _made;
        /// <summary>
        /// One shared array, so Set can check with Assert.Same that the client's bytes reach the
        /// store as the same instance.
        /// </summary>
        private readonly byte[] _bytes = { 1 };
        private readonly Dictionary<string, TtsCachedEntry> _entries = new Dictionary<string, TtsCachedEntry>();

        Task<byte[]> ITtsClient.GetTtsFile(string text)
        {
            _made++;
            return Task.FromResult(_bytes);
        }

        Task<string> IWebFileStore.Set(string path, byte[] bytes)
        {
            Assert.Same(_bytes, bytes);
            return Task.FromResult("http://host" + path);
        }

        Task<TtsCachedEntry> ITtsCache.GetEntry(string text)
        {
            return Task.FromResult(_entries.GetValueOrDefault(text));
        }

        Task ITtsCache.SetEntry(string text, string url)
        {
            _entries[text] = new TtsCachedEntry { Text = text, Url = url };
            return Task.CompletedTask;
        }

        [Fact]
        public async Task CacheTtsClientStoresOnMissAndReadsOnHit()
        {
            // This instance serves as speech client, store and cache at once.
            var client = new CacheTtsClient(this, this, this);
            var url = await client.GetTtsFile("a b");
            // Expects the text escaped into the path, the store's prefix in front, and a random r
            // query value after it.
            Assert.StartsWith("http://host/tts/a%20b.mp3?r=", url);
            // Equal only if the second call returns the cached address, random value included,
            // rather than storing anew.
            Assert.Equal(url, await client.GetTtsFile("a b"));
            await client.GetTtsFile("c");
            // Two distinct texts give two syntheses; the repeated "a b" added none.
            Assert.Equal(2, _made);
        }

        [Fact]
        public async Task TtsClientImplReturnsMp3OrThrowsWhenTokenIsRefused()
        {
            var httpClientFactory = new ServiceCollection().AddHttpClient().BuildServiceProvider()
                .GetRequiredService<IHttpClientFactory>();
            // Non-empty key and secret make the Aliyun stub grant a token; the Moonlit stub then
            // needs espeak-ng and lame installed.
            var bytes = await new TtsClientImpl(httpClientFactory, "cn-shanghai", "key", "secret", "app").GetTtsFile("你好");
            Assert.True(bytes.Length > 1000);
            // An MPEG audio frame begins with the sync byte 0xFF.
            Assert.Equal(0xFF, bytes[0]);
            // An empty key makes the Aliyun stub answer a Message without a Token, which must
            // surface as MoonlitValidationException.
            var refused = new TtsClientImpl(httpClientFactory, "cn-shanghai", "", "secret", "app");
            await Assert.ThrowsAsync<MoonlitValidationException>(() => refused.GetTtsFile("你好"));
        }
    }
}
