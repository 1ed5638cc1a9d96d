// Stand-in for Unity's IMGUI Event: one event per frame, built from the host's input (key or mouse press, else Repaint).
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
		repaint = 7
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public char character;
		public int button;
		public Vector2 mousePosition;

		static Event s_Current = new Event();
		public static Event current { get { return s_Current; } internal set { s_Current = value; } }

		public EventType GetTypeForControl(int controlID) { return type; }
		public void Use() { type = EventType.Used; }
	}
}
