// Stand-in for the Unity Editor (Unity cannot run here): the console log, printed to standard output.
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Unity writes to the Editor console instead.
        /// </summary>
        public static void Log(Object message)
        {
            Console.WriteLine(message);
        }
    }
}
