/*
 * i-mobile plugin that forwards three string ids, for publisher, media and spot, to its Java
 * class, logging them in debug builds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	public class AdPluginIMobile : AdPluginNative
	{
		override public string pluginClassName
		{
			get { return "net.jp.zensatra.ad.AdPluginImobile"; }
		}

		override public void SetParameter(List<object> parameter)
		{
			base.SetParameter(parameter);
			
			// Expects at least three strings in this order; a shorter list throws
			// ArgumentOutOfRangeException, and a non-string element throws InvalidCastException.
			var publisherId = (string)parameter[0];
			var mediaId = (string)parameter[1];
			var spotId = (string)parameter[2];
			
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("SetParameter(publisherId=" + publisherId + ",mediaId=" + mediaId + ",soptId=" + spotId + ")");
			}
			
			adInstance.Call("setParameter", new object[] { publisherId, mediaId, spotId });
		}
	}
}
