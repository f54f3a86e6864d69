// Stand-in for the Unity Editor (Unity cannot run here): nothing is laid out, so the last control's place is empty.
namespace UnityEngine
{
    public class GUILayoutUtility
    {
        public static Rect GetLastRect()
        {
            return new Rect();
        }
    }
}
