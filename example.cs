/*
 * Builds an HTTP client factory from an empty service collection and a TtsClientImpl for region
 * cn-shanghai, with the Aliyun key, secret and app key read from environment variables. It then
 * wraps that client in CacheTtsClient, giving one LocalStore as both its cache and its web file
 * store. Each argument is turned into speech or found in the cache, and its address is printed.
 */
#:project src/Sysato.Tts.csproj
#:property Nullable=disable
/*
 * Example: prints CacheTtsClient's address for each argument, caching in memory and storing in wwwroot.
 */
using Microsoft.Extensions.DependencyInjection;
using Sysato.Tts;
using Sysato.Utility;

var httpClientFactory = new ServiceCollection().AddHttpClient().BuildServiceProvider()
    .GetRequiredService<IHttpClientFactory>();
var ttsClient = new TtsClientImpl(httpClientFactory, "cn-shanghai",
    Environment.GetEnvironmentVariable("ALIYUN_ACCESS_KEY"),
    Environment.GetEnvironmentVariable("ALIYUN_ACCESS_KEY_SECRET"),
    Environment.GetEnvironmentVariable("ALIYUN_APP_KEY"));
var store = new LocalStore();
var client = new CacheTtsClient(ttsClient, store, store);
foreach (var text in args)
{
    Console.WriteLine(await client.GetTtsFile(text));
}

class LocalStore : ITtsCache, IWebFileStore
{
    private readonly Dictionary<string, TtsCachedEntry> _entries = new Dictionary<string, TtsCachedEntry>();

    public Task<TtsCachedEntry> GetEntry(string text)
    {
        // A text that was never set gives null.
        return Task.FromResult(_entries.GetValueOrDefault(text));
    }

    public Task SetEntry(string text, string url)
    {
        _entries[text] = new TtsCachedEntry { Text = text, Url = url };
        return Task.CompletedTask;
    }

    public async Task<string> Set(string path, byte[] bytes)
    {
        // The path starts with a slash (the tests expect "/tts/a%20b.mp3"), so the file lands
        // under wwwroot relative to the current directory.
        var file = "wwwroot" + path;
        // Without this, WriteAllBytesAsync throws on the first run, when wwwroot/tts does not
        // exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        await File.WriteAllBytesAsync(file, bytes);
        return "http://localhost:8080" + path;
    }
}
