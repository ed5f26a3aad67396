// Stand-in for the Unity engine: touches, mouse and keys, fed by Host.Tap and Host.Back.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, Home = 278, Menu = 319 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Vector2> taps = new List<Vector2>();
		static List<Touch> touches = new List<Touch>();
		static bool backAsked, escape;
		static Vector3 mouse;
		static bool down, held;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButton(int b) { return b == 0 && held; }
		public static bool GetKey(KeyCode k) { return k == KeyCode.Escape && escape; }

		internal static void tap(float x, float y) { taps.Add(new Vector2(x, y)); }
		internal static void back() { backAsked = true; }
		internal static void reset() { taps.Clear(); touches.Clear(); backAsked = escape = down = held = false; mouse = Vector3.zero; }

		// a tap given before a frame is down in that frame and released (touch Ended) in the next; taps queue up
		internal static void frame()
		{
			escape = backAsked;
			backAsked = false;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++) { Touch t = touches[i]; t.phase = TouchPhase.Ended; touches[i] = t; }
			down = held = false;
			if (taps.Count > 0 && touches.Count == 0)
			{
				Vector2 p = taps[0];
				taps.RemoveAt(0);
				touches.Add(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began });
				mouse = new Vector3(p.x, p.y, 0);
				down = held = true;
			}
		}
	}
}
