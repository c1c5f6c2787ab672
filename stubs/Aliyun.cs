/*
 * Stand-in for the Aliyun SDK core and its token service, which can't be had here: GetCommonResponse
 * refuses when the access key id or the secret is empty and otherwise answers a new token.
 */
using Aliyun.Acs.Core.Profile;
using System;

namespace Aliyun.Acs.Core
{
    public class CommonRequest
    {
        public string Domain { get; set; }

        public string Version { get; set; }

        public string Action { get; set; }
    }

    public class CommonResponse
    {
        public string Data { get; set; }
    }

    public class DefaultAcsClient
    {
        private readonly DefaultProfile _profile;

        public DefaultAcsClient(DefaultProfile profile)
        {
            _profile = profile;
        }

        public CommonResponse GetCommonResponse(CommonRequest request)
        {
            if (string.IsNullOrEmpty(_profile.AccessKeyId) || string.IsNullOrEmpty(_profile.AccessKeySecret))
            {
                return new CommonResponse { Data = "{\"Message\":\"Specified access key is not found.\"}" };
            }
            return new CommonResponse { Data = $"{{\"ErrMsg\":\"\",\"Token\":{{\"Id\":\"{Guid.NewGuid():N}\"}}}}" };
        }
    }
}

namespace Aliyun.Acs.Core.Profile
{
    public class DefaultProfile
    {
        public string AccessKeyId { get; private set; }

        public string AccessKeySecret { get; private set; }

        public static DefaultProfile GetProfile(string regionId, string accessKeyId, string accessKeySecret)
        {
            return new DefaultProfile { AccessKeyId = accessKeyId, AccessKeySecret = accessKeySecret };
        }
    }
}
