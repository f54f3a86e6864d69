// Stand-in for the Unity Editor (Unity cannot run here): finds the open windows of a type.
using System.Linq;
using UnityEditor;

namespace UnityEngine
{
    public class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>()
        {
            return EditorWindow.Open.OfType<T>().ToArray();
        }
    }
}
