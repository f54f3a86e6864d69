// Stand-in for the Unity Editor (Unity cannot run here): a window keeps to the list of open windows, whose messages (OnGUI, OnDestroy) are called by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    public class EditorWindow
    {
        internal static readonly List<EditorWindow> Open = new List<EditorWindow>();
        public String name;
        public String title;
        public Vector2 minSize;

        public static T GetWindow<T>(String title) where T : EditorWindow
        {
            T window = Open.OfType<T>().FirstOrDefault();
            if (window == null)
            {
                window = Activator.CreateInstance<T>();
                window.title = title;
                Open.Add(window);
            }
            return window;
        }

        public void Close()
        {
            if (Open.Remove(this))
            {
                Send("OnDestroy");
            }
        }

        public void Focus()
        {
        }

        public void Repaint()
        {
        }

        internal void Send(String message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }
}
