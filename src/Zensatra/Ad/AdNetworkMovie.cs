using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	/// <summary>
	/// A movie network from get_adnetwork. Show reports the show and its end to AdResult.
	/// </summary>
	public class AdNetworkMovie
	{
		/// <summary>
		/// AdResult saves the id as a byte, so the order stays fixed.
		/// </summary>
		public enum Id
		{
			UnityAds,
			AdColony,
		}

		public Id			id;
		public int			priority;
		public List<object>	parameter;

		public AdNetworkMovie(Id id, int priority, List<object> parameter)
		{
			this.id			= id;
			this.priority	= priority;
			this.parameter	= parameter;
		}

		/// <summary>
		/// Unity Ads takes its game from the project settings; AdColony is set up with app_id and
		/// zone_id.
		/// </summary>
		public void Ready()
		{
			switch (id)
			{
			case Id.UnityAds:
				if (Advertisement.isSupported)
					Advertisement.allowPrecache = true;
				break;
			case Id.AdColony:
				AdColony.Configure(AdConfig.appVersion, (string)parameter[0], (string)parameter[1]);
				break;
			}
		}

		public bool IsReady()
		{
			switch (id)
			{
			case Id.UnityAds:
				return Advertisement.isSupported && !Advertisement.isShowing;
			case Id.AdColony:
				return AdColony.IsVideoAvailable((string)parameter[1]);
			}
			return false;
		}

		public void Show(Action<bool> onFinish)
		{
			AdResult.instance.OnShowMovie(id);
			switch (id)
			{
			case Id.UnityAds:
				ShowOptions options = new ShowOptions();
				options.resultCallback = (ShowResult result) => Finish(result == ShowResult.Finished, onFinish);
				Advertisement.Show(null, options);
				break;
			case Id.AdColony:
				AdColony.OnVideoFinished = (bool shown) => Finish(shown, onFinish);
				AdColony.ShowVideoAd((string)parameter[1]);
				break;
			}
		}

		void Finish(bool success, Action<bool> onFinish)
		{
			AdResult.instance.OnFinishMovie(id, success);
			if (onFinish != null)
				onFinish(success);
		}
	}
}
