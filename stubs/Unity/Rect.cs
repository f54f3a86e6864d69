// Stand-in for the Unity Editor (Unity cannot run here): a place on screen; nothing is laid out, so every one is empty.
namespace UnityEngine
{
    public struct Rect
    {
        public float y;
        public Vector2 size;
    }
}
