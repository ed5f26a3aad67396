/*
 * Stretches an attached RectTransform to the screen's pixel size on Start, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ExpandTransform : MonoBehaviour
{
	void Start ()
	{
		RectTransform rect = GetComponent<RectTransform>();
		if (rect == null)
		{
			return;
		}

		rect.sizeDelta = new Vector2(Screen.width, Screen.height);
	}
}
