// Stand-in for the Unity Editor (Unity cannot run here): the event of the frame being drawn.
namespace UnityEngine
{
    public class Event
    {
        public static Event current = new Event();
        public EventType type = EventType.Repaint;
    }
}
