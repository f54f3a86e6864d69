// Stand-in for the Unity Editor (Unity cannot run here): the skin in use.
using System;

namespace UnityEngine
{
    public class GUI
    {
        public static GUISkin skin = new GUISkin();

        public static void FocusControl(String name)
        {
        }
    }
}
