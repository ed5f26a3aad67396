/*
 * Abstract MonoBehaviour contract for every ad network plugin: configure with a parameter list,
 * then create, show or hide, reload and destroy a banner.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	/// <summary>
	/// 広告プラグインのインターフェース
	/// </summary>
	abstract public class AdPlugin : MonoBehaviour
	{
		/// <summary>
		/// AdPluginNative sends these values to native code as integers, Top being 0 and
		/// BottomRight 5, so the order matters.
		/// </summary>
		public enum Position
		{
			Top,
			Bottom,
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight
		};

		abstract public void SetParameter(List<object> parameter);
		abstract public void CreateBanner(Position position);
		abstract public void DestroyBanner();
		abstract public void SetVisible(bool visible);
		abstract public void Reload();
	}
}
