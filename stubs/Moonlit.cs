/*
 * Stand-in for the Moonlit library and Alibaba Cloud's speech service, which can't be had here:
 * TtsClient.Create makes the speech with Debian's espeak-ng (its Mandarin voice) and lame.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Moonlit
{
    public class MoonlitValidationException : Exception
    {
        public MoonlitValidationException(string message) : base(message)
        {
        }
    }
}

namespace Moonlit.Ali.Tts
{
    public enum MediaFormat
    {
        MP3
    }

    public enum MediaRate
    {
        Rate16k = 16
    }

    public class Token
    {
        public string Id { get; set; }
    }

    public class TokenResponse
    {
        public string Message { get; set; }

        public string ErrMsg { get; set; }

        public Token Token { get; set; }
    }

    public class TtsClient
    {
        public TtsClient(HttpClient httpClient, string appKey, Token token)
        {
        }

        /// <summary>
        /// Moonlit's client sends the app key, token, format and voice to Alibaba Cloud. This stub
        /// ignores them all and always gives espeak-ng's Mandarin voice as lame MP3.
        /// </summary>
        public async Task<byte[]> Create(string text, MediaFormat format, MediaRate rate, string voice)
        {
            var startInfo = new ProcessStartInfo("sh") { RedirectStandardOutput = true };
            startInfo.ArgumentList.Add("-c");
            startInfo.ArgumentList.Add($"espeak-ng -v cmn --stdout -- \"$0\" | lame --quiet --resample {(int)rate} - -");
            startInfo.ArgumentList.Add(text);
            using (var process = Process.Start(startInfo))
            using (var output = new MemoryStream())
            {
                await process.StandardOutput.BaseStream.CopyToAsync(output);
                await process.WaitForExitAsync();
                return output.ToArray();
            }
        }
    }
}
