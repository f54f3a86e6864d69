// Stand-in for the Unity Editor (Unity cannot run here): a control inside a disabled group ignores input.
namespace UnityEditor
{
    public class EditorGUI
    {
        public static void BeginDisabledGroup(bool disabled)
        {
            EditorFrame.Disabled.Push(disabled);
        }

        public static void EndDisabledGroup()
        {
            EditorFrame.Disabled.Pop();
        }
    }
}
