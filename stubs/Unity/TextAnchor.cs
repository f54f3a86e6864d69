// Stand-in for the Unity Editor (Unity cannot run here): where a text is placed.
namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
    }
}
