// Stand-in for the Unity Editor (Unity cannot run here): the project's Assets folder, under the current folder.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public static String dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
        }
    }
}
