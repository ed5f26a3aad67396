/*
 * AdMob plugin that reuses the mediation setup, then enables smart banners.
 */
using UnityEngine;

namespace Zensatra.Ad
{
	public class AdPluginAdMob : AdPluginAdMobMediation
	{
		protected override void Awake()
		{
			// Must run first, because base.Awake creates adInstance.
			base.Awake();
			adInstance.Call("setSmartBanner", new object[] { true });
		}
	}
}
