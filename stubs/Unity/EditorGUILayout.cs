// Stand-in for the Unity Editor (Unity cannot run here): text fields are numbered lines of the frame and return what is typed into them; groups lay nothing out.
using System;
using UnityEngine;

namespace UnityEditor
{
    public class EditorGUILayout
    {
        /// <summary>
        /// Empty here; in Unity these open and close layout groups.
        /// </summary>
        public static void BeginVertical(String style)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static String TextField(String text, params GUILayoutOption[] options)
        {
            text = text ?? "";
            return EditorFrame.Control("TextField", text) ? EditorFrame.Typed : text;
        }

        public static String PasswordField(String password, params GUILayoutOption[] options)
        {
            password = password ?? "";
            return EditorFrame.Control("PasswordField", new String('*', password.Length)) ? EditorFrame.Typed : password;
        }
    }
}
