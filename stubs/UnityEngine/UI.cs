// Stand-in for the Unity engine: Sprite, UnityEngine.UI (Image, Button), UnityEngine.EventSystems and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, pivot = pivot }; }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour
	{
		static List<EventSystem> all = new List<EventSystem>();
		public static EventSystem current { get { all.RemoveAll(e => e == null); foreach (EventSystem e in all) if (e.isActiveAndEnabled) return e; return null; } }
		public EventSystem() { all.Add(this); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public void SetNativeSize()
		{
			if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class Selectable : EventSystems.UIBehaviour { public bool interactable = true; }

	/// <summary>
	/// This Button has no onClick event and handles no clicks, unlike Unity's.
	/// </summary>
	public class Button : Selectable { }
}

namespace UnityEngine.SceneManagement
{
	// the namespace a game file names in a using; nothing of it is called
	public static class SceneManager
	{
	}
}
