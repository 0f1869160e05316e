// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): path helpers the engine calls.
using System.IO;

namespace Zeta.EnterpriseLibrary.Common.IO
{
    public static class PathHelper
    {
        /// <summary>Joins two paths; an absolute second path is returned as it is.</summary>
        public static string Combine(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1) || IsAbsolutePath(path2))
                return path2;
            return Path.Combine(path1, path2 ?? string.Empty);
        }

        public static bool IsAbsolutePath(string path)
        {
            return !string.IsNullOrEmpty(path) && Path.IsPathRooted(path);
        }

        public static SplitPathInfo SplitPath(string path)
        {
            return new SplitPathInfo(path);
        }
    }

    /// <summary>The parts of a file path.</summary>
    public sealed class SplitPathInfo
    {
        public SplitPathInfo(string path)
        {
            DriveOrShareAndDirectory = Path.GetDirectoryName(path);
        }

        /// <summary>The folder part, drive or share included.</summary>
        public string DriveOrShareAndDirectory { get; private set; }
    }
}
