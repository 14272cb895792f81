// Stand-in for the engine's Input: one pointer (mouse button 0) fed by the host through
// EngineHost.SetPointer. Press and release edges are taken once a frame, at the start of the frame.
// No touches, keys, axes or other buttons.
namespace UnityEngine
{
	public static class Input
	{
		static Vector2 _position;
		static bool _pointerDown;
		static bool _down;
		static bool _wasDown;

		public static Vector3 mousePosition { get { return _position; } }

		public static bool GetMouseButton(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down && !_wasDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !_down && _wasDown; }

		internal static void SetPointer(Vector2 position, bool down)
		{
			_position = position;
			_pointerDown = down;
		}

		internal static void Reset()
		{
			_position = Vector2.zero;
			_pointerDown = _down = _wasDown = false;
		}

		internal static void BeginFrame()
		{
			_wasDown = _down;
			_down = _pointerDown;
		}
	}
}
