// Stand-in for the Unity Editor (Unity cannot run here): a window that draws a PopupWindowContent.
using UnityEngine;

namespace UnityEditor
{
    public class PopupWindow : EditorWindow
    {
        private PopupWindowContent _content;

        public static void Show(Rect activatorRect, PopupWindowContent windowContent)
        {
            PopupWindow window = GetWindow<PopupWindow>("Popup");
            window._content = windowContent;
            windowContent.editorWindow = window;
            windowContent.OnOpen();
        }

        private void OnGUI()
        {
            _content.OnGUI(new Rect());
        }

        private void OnDestroy()
        {
            _content.OnClose();
        }
    }
}
