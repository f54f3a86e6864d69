// Stand-in for the Unity Editor (Unity cannot run here): what a popup window draws.
using UnityEngine;

namespace UnityEditor
{
    public abstract class PopupWindowContent
    {
        public EditorWindow editorWindow { get; internal set; }

        public abstract void OnGUI(Rect rect);

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }
    }
}
