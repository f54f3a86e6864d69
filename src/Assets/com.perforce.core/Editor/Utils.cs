using System;
using System.IO;

namespace P4Connect
{
    /// <summary>
    /// Paths of the project.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// The full path of a path relative to the project folder; a full path stays as it is.
        /// </summary>
        public static String AssetPathToFullPath(String path)
        {
            return Path.GetFullPath(Path.Combine(Main.RootPath, path));
        }

        public static String AssetPathToLocalPath(String path)
        {
            return path.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// True when dir is parent or lies beneath it.
        /// </summary>
        public static bool IsDirOrValidSubDirectoryOf(String dir, String parent)
        {
            String relative = Path.GetRelativePath(parent, dir);
            return relative != ".." && !relative.StartsWith(".." + Path.DirectorySeparatorChar) && !Path.IsPathRooted(relative);
        }
    }
}
