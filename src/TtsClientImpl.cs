/*
 * Fetches a speech-service access token through the Aliyun SDK with the account keys, then passes
 * the text, that token and the API key to TtsClient and returns the MP3 bytes. A new SDK client
 * and a new token are created on every call, and nothing is kept between calls.
 */
using Aliyun.Acs.Core;
using Aliyun.Acs.Core.Profile;
using Microsoft.Extensions.Http;
using Moonlit;
using Moonlit.Ali.Tts;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Sysato.Tts
{
    public class TtsClientImpl : ITtsClient
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly string _region;
        private readonly string _accessKey;
        private readonly string _accessKeySecret;
        private readonly string _apiKey;

        public TtsClientImpl(
            IHttpClientFactory httpClientFactory,
            string region, 
            string accessKey,
            string accessKeySecret,
            string apiKey)
        {
            _httpClientFactory = httpClientFactory;
            _region = region;
            _accessKey = accessKey;
            _accessKeySecret = accessKeySecret;
            _apiKey = apiKey;
        }

        public async Task<byte[]> GetTtsFile(string text)
        {
            // The region and key pair build the SDK profile, which is used only to sign the token
            // request.
            var clt = new DefaultAcsClient(DefaultProfile.GetProfile(_region, _accessKey, _accessKeySecret));
            var clientRequest = new CommonRequest();
            clientRequest.Domain = "nls-meta.cn-shanghai.aliyuncs.com";
            clientRequest.Version = "2019-02-28";
            clientRequest.Action = "CreateToken";

            var ret = clt.GetCommonResponse(clientRequest);
            var tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(ret.Data);
            
            // 获取token
            if (!string.IsNullOrEmpty(tokenResponse.Message))
            {
                throw new MoonlitValidationException(tokenResponse.Message);
            }

            // A non-empty Message or ErrMsg throws MoonlitValidationException before any speech
            // request is sent.
            if (!string.IsNullOrEmpty(tokenResponse.ErrMsg))
            {
                throw new MoonlitValidationException(tokenResponse.ErrMsg);
            }

            var ttsClient = new TtsClient(_httpClientFactory.CreateClient(), _apiKey, tokenResponse.Token);
            
           // Requests MP3 at a 16k rate, which matches the .mp3 path that CacheTtsClient stores
           // the bytes under.
           return await ttsClient.Create(text, MediaFormat.MP3, MediaRate.Rate16k, "Xiaoxue");
        }
    }
}
