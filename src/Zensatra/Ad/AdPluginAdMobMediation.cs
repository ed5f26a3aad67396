/*
 * Android AdMob mediation plugin: names its Java class, registers test devices in debug builds and
 * forwards the ad unit id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	public class AdPluginAdMobMediation : AdPluginNative
	{
		override public string pluginClassName
		{
			get { return "net.jp.zensatra.ad.AdPluginAdMobMediation"; }
		}

		protected override void Awake()
		{
			base.Awake();

			if (UnityEngine.Debug.isDebugBuild)
			{
				// Runs after base.Awake has created adInstance.
				foreach (var testDevice in AdConfig.adMobTestDevices)
				{
					adInstance.Call("addTestDevice", new object[] { testDevice });
				}
			}
		}

		override public void SetParameter(List<object> parameter)
		{
			base.SetParameter(parameter);

			// parameter[0] must be a string ad unit id; anything else throws InvalidCastException.
			var adUnitId = (string)parameter[0];
			adInstance.Call("setParameter", new object[] { adUnitId });
		}
	}
}
