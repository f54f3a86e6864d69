// Stand-in for the Unity Editor (Unity cannot run here): the Editor's styles.
using UnityEngine;

namespace UnityEditor
{
    public class EditorStyles
    {
        public static GUIStyle miniButton = new GUIStyle();
    }
}
