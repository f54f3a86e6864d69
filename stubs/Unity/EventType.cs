// Stand-in for the Unity Editor (Unity cannot run here): the kinds of event; every frame here is a repaint.
namespace UnityEngine
{
    public enum EventType
    {
        Repaint,
    }
}
