/*
 * Address helpers; AddRandom appends a random query value so that a browser fetches the file anew.
 */
using System;

namespace Sysato.Utility
{
    public static class UriUtility
    {
        public static string AddRandom(string url)
        {
            return url + (url.Contains('?') ? "&r=" : "?r=") + Guid.NewGuid().ToString("N");
        }
    }
}
