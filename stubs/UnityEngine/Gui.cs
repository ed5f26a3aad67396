// Stand-in for the Unity engine: immediate-mode GUI (nothing drawn; Host.PressButton presses a button by label) and the touch-screen keyboard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class GUIStyleState { public Color textColor = Color.black; }

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { }
	}

	public sealed class GUILayoutOption { internal GUILayoutOption(float v) { } }

	public static class GUI
	{
		static List<string> asked = new List<string>(), pressing = new List<string>();
		static bool inGui;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void press(string label) { asked.Add(label); }
		internal static void reset() { asked.Clear(); pressing.Clear(); matrix = Matrix4x4.identity; }
		internal static void begin() { pressing.AddRange(asked); asked.Clear(); inGui = true; }
		internal static void end() { pressing.Clear(); inGui = false; }
		// a button answers true once, in the OnGUI after Host.PressButton named its label
		internal static bool clicked(string label) { return inGui && label != null && pressing.Remove(label); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(w); }
		public static bool Button(string text, params GUILayoutOption[] o) { return GUI.clicked(text); }
		public static bool Button(string text, GUIStyle s, params GUILayoutOption[] o) { return GUI.clicked(text); }
		public static void Label(string text, params GUILayoutOption[] o) { }
		public static void Label(string text, GUIStyle s, params GUILayoutOption[] o) { }
		public static void Space(float px) { }
		public static void BeginHorizontal(params GUILayoutOption[] o) { }
		public static void EndHorizontal() { }
		/// <summary>
		/// Returns the text as given, so a field never changes in this stub, while Unity returns
		/// whatever the user has typed into it.
		/// </summary>
		public static string TextField(string text, params GUILayoutOption[] o) { return text; }
		public static bool Toggle(bool v, string text, params GUILayoutOption[] o) { return GUI.clicked(text) ? !v : v; }
		// a pressed label among the texts selects that entry
		public static int SelectionGrid(int sel, string[] texts, int columns, params GUILayoutOption[] o) { return SelectionGrid(sel, texts, columns, null, o); }
		public static int SelectionGrid(int sel, string[] texts, int columns, GUIStyle s, params GUILayoutOption[] o)
		{
			for (int i = 0; i < texts.Length; i++) if (GUI.clicked(texts[i])) return i;
			return sel;
		}
	}

	public class TouchScreenKeyboard
	{
		static string given;
		static TouchScreenKeyboard last;
		public string text;
		public bool active;
		public bool done, wasCanceled;

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default, true, false, false); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t) { return Open(text, t, true, false, false); }
		/// <summary>
		/// The keyboard type, autocorrection, multiline and secure arguments are ignored here,
		/// while Unity uses them to set up the on-screen keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType t, bool autocorrection, bool multiline, bool secure)
		{
			last = new TouchScreenKeyboard { text = text ?? "", active = true };
			if (given != null) last.take();
			return last;
		}
		void take() { text = given; given = null; done = true; active = false; }

		// the user types the text and closes the keyboard (the open one, or the next one opened)
		internal static void give(string t)
		{
			given = t;
			if (last != null && last.active) last.take();
		}
		internal static void reset() { given = null; last = null; }
	}
}
