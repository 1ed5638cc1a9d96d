// Stand-in for Unity's IMGUI Event: one event per frame, built from the host's input (key or mouse press, else Repaint).
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16,
		repaint = 7
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public char character;
		public int button;
		public Vector2 mousePosition;
		public Vector2 delta;
		public bool shift, control, alt;

		static Event s_Current = new Event();
		public static Event current { get { return s_Current; } set { s_Current = value ?? new Event(); } }

		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type >= EventType.MouseDown && type <= EventType.MouseDrag; } }

		public EventType GetTypeForControl(int controlID) { return type; }
		public void Use() { type = EventType.Used; }

		public override string ToString() { return "Event:" + type + (isKey ? " " + keyCode : ""); }
	}
}
