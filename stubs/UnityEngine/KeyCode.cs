// Stand-in for Unity's KeyCode: the keys and mouse buttons the game and its packages name.
namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
		UpArrow, DownArrow, LeftArrow, RightArrow, KeypadEnter,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		BackQuote, Minus, Equals, Comma, Period, Slash,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
