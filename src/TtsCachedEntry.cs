/*
 * Cache record pairing a text with the web address of its audio.
 */
using Sysato.Utility;

namespace Sysato.Tts
{
    public class TtsCachedEntry
    {
        public string Text { get; set; }

        public string Url { get; set; }
    }
}
