// Stand-in for the Unity Editor (Unity cannot run here): each control is a numbered line of the frame; nothing is laid out.
using System;

namespace UnityEngine
{
    public class GUILayout
    {
        /// <summary>
        /// Width, Height and the expand options ignore their argument and return an empty option,
        /// unlike Unity, whose option carries the given size or flag.
        /// </summary>
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption();
        }

        public static void Label(String text, params GUILayoutOption[] options)
        {
            UnityEditor.EditorFrame.Control("Label", text);
        }

        public static void Label(String text, GUIStyle style, params GUILayoutOption[] options)
        {
            UnityEditor.EditorFrame.Control("Label", text);
        }

        public static void Box(String text, params GUILayoutOption[] options)
        {
            UnityEditor.EditorFrame.Control("Box", text);
        }

        public static bool Toggle(bool value, String text, params GUILayoutOption[] options)
        {
            return UnityEditor.EditorFrame.Control("Toggle", (value ? "[x] " : "[ ] ") + text) != value;
        }

        public static bool Button(String text, GUIStyle style, params GUILayoutOption[] options)
        {
            return UnityEditor.EditorFrame.Control("Button", text);
        }

        public static void FlexibleSpace()
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
