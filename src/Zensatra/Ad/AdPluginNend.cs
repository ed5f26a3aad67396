/*
 * Nend plugin that passes an API key string and an integer spot id to its Java class.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	public class AdPluginNend : AdPluginNative
	{
		override public string pluginClassName
		{
			get { return "net.jp.zensatra.ad.AdPluginNend"; }
		}

		override public void SetParameter(List<object> parameter)
		{
			base.SetParameter(parameter);
			
			var apiKey = (string)parameter[0];
			// parameter[1] must be a boxed int; a string or a long throws InvalidCastException
			// when unboxed.
			var spotId = (int)parameter[1];
			
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("SetParameter(" + apiKey + ", " + spotId + ")");
			}
			
			adInstance.Call("setParameter", new object[] { apiKey, spotId });
		}
	}
}
