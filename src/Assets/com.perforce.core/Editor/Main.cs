/*
 * Derives the project's folders from Unity's Assets path: RootPath is its parent and ProjectName
 * is that parent's last segment, so /work/Game/Assets gives /work/Game and Game.
 */
using System;
using System.IO;
using UnityEngine;

namespace P4Connect
{
    /// <summary>
    /// The project's folders.
    /// </summary>
    public class Main
    {
        public static String DataPath
        {
            get { return Application.dataPath; }
        }

        public static String RootPath
        {
            get { return Path.GetDirectoryName(DataPath); }
        }

        public static String ProjectName
        {
            get { return Path.GetFileName(RootPath); }
        }
    }
}
