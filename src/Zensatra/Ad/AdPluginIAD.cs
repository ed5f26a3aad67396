/*
 * Throws on Awake, so adding this component on Android fails at once.
 */
using System;

namespace Zensatra.Ad
{
	public class AdPluginIAD : AdPluginNative
	{
		protected override void Awake()
		{
			throw new Exception("iAd not support on android");
		}
	}
}
