// Stand-in for the Unity Editor (Unity cannot run here): a style; drawn as text, it changes nothing.
using System;

namespace UnityEngine
{
    public class GUIStyle
    {
        public String name;
        public TextAnchor alignment;
        public int fontSize;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            alignment = other.alignment;
            fontSize = other.fontSize;
        }
    }
}
