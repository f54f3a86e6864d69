// Stand-in for the Unity Editor (Unity cannot run here): a frame calls the OnGUI of every open window, and each control adds a numbered line to its text.
// Input, between frames: "type N text" into field N, "click N" on button or toggle N, "click <text>" on the first enabled button with that text.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEditor
{
    public class EditorFrame
    {
        internal static readonly Stack<bool> Disabled = new Stack<bool>();
        private static StringBuilder _text = new StringBuilder();
        private static int _count;
        private static int _target;
        private static String _button;
        internal static String Typed;

        public static String Draw()
        {
            _text = new StringBuilder();
            _count = 0;
            foreach (EditorWindow window in EditorWindow.Open.ToArray())
            {
                Disabled.Clear();
                _text.AppendLine("== " + window.title + " ==");
                try
                {
                    window.Send("OnGUI");
                }
                catch (TargetInvocationException ex)
                {
                    Console.WriteLine(ex.InnerException);
                }
            }
            _target = 0;
            _button = null;
            return _text.ToString();
        }

        public static String Input(String line)
        {
            String[] words = line.Split(' ', 3);
            if (words.Length > 1 && int.TryParse(words[1], out _target))
            {
                Typed = words.Length > 2 ? words[2] : "";
            }
            else if (words[0] == "click")
            {
                _button = line.Substring(5).Trim();
            }
            Draw();
            return Draw();
        }

        internal static bool Control(String kind, String text)
        {
            _count++;
            _text.AppendLine(_count + " " + kind + ": " + text);
            if (Disabled.Contains(true) || (_count != _target && (kind != "Button" || text != _button)))
            {
                return false;
            }
            _target = 0;
            _button = null;
            return true;
        }
    }
}
