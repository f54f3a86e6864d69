// Stand-in for the Unity Editor (Unity cannot run here): a layout option; nothing is laid out, so it holds nothing.
namespace UnityEngine
{
    public class GUILayoutOption
    {
    }
}
