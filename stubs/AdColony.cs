// Stands in for the AdColony movie-ad SDK's Unity plugin (AdNetworkMovie's "adcolony" network).
// No ad service is reached and nothing is drawn: a zone given to Configure counts as available, and
// showing it ends at once with OnVideoFinished(true), as a movie watched to the end.
using System;
using System.Collections.Generic;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;

	static List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones.AddRange(zoneIds);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return zones.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId)
	{
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}
}
