/*
 * Stores bytes under a path of the web site and returns the address they are served at.
 */
using System.Threading.Tasks;

namespace Sysato.Utility
{
    public interface IWebFileStore
    {
        Task<string> Set(string path, byte[] bytes);
    }
}
