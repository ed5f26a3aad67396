/*
 * Requests this device's ad network settings. The post adds OS detail, device model, ad type and
 * screen size to the common fields, and the response fills banner AdInfo entries, the reload time,
 * MovieInfo entries and the movie count. Connect resets all outputs first, so a failed request
 * leaves empty lists, reloadTime 0 and movieCount 1, and missing keys keep these defaults. An
 * unknown network code or a missing per-network key throws, which _Connect catches, leaving
 * success false and the lists possibly part-filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバーへのWebConnector.
/// </summary>
namespace Zensatra.Ad
{
	public class ConnectorGetAdNetwork : Connector
	{
	#region バナー広告

		public class AdInfo
		{
			public AdNetwork.Id			id;
			public int					priority;
			/// <summary>
			/// Contents and order depend on id; GetAdInfo fills them.
			/// </summary>
			public List<object>			parameter = new List<object>();
		}

		public List<AdInfo> adInfos	{ get; private set; }
		public int reloadTime		{ get; private set; }

		public IEnumerator Connect(string adType = "")
		{
			// Reset before the request, so results from an earlier call never carry over.
			adInfos		= new List<AdInfo>();
			reloadTime	= 0;
			movieInfos	= new List<MovieInfo>();
			movieCount	= 1;

			string url = AdConfig.AD_SERVER_URL + "/index.php/get_adnetwork";
			yield return StartCoroutine(
				_Connect(url,
					delegate(Dictionary<string, object> dic)
					{
						// 登録する情報追加
						dic["os_detail"]      = SystemInfo.operatingSystem;
						dic["device_model"]   = SystemInfo.deviceModel;
						dic["ad_type"]        = adType;
						dic["screen_width"]   = Screen.width;
						dic["screen_height"]  = Screen.height;
					},
					ParseResponse));
		}

		void ParseResponse(Dictionary<string, object> msgpackData)
		{
			if (msgpackData.ContainsKey("adnetwork"))
			{
				foreach (object element in (List<object>)msgpackData["adnetwork"])
				{
					AdInfo adInfo = GetAdInfo((Dictionary<string, object>)element);
					adInfos.Add (adInfo);
				}
			}

			// リロード時間
			int time;
			// TryParse keeps 0 for a non-numeric value instead of failing the whole parse, unlike
			// priority, which uses int.Parse and throws.
			if (msgpackData.ContainsKey("reload_time")  &&
				int.TryParse((string)msgpackData["reload_time"], out time))
			{
				reloadTime = time;
			}

			if (msgpackData.ContainsKey("movie"))
			{
				foreach (object element in (List<object>)msgpackData["movie"])
				{
					MovieInfo movieInfo = GetMovieInfo((Dictionary<string, object>)element);
					movieInfos.Add (movieInfo);
				}
			}

			int count;
			if (msgpackData.ContainsKey("movie_cnt")  &&
				int.TryParse((string)msgpackData["movie_cnt"], out count))
			{
				movieCount = count;
			}
		}

		/// <summary>
		/// Parameter order per network: AdMobMediation takes mediation_id; Nend takes api_key, then
		/// spot_id as int; Zensatra takes one AdPluginZensatra.AdInfo per zensatra_ads entry; AdMob
		/// takes banner_ad_unit_id; iAd takes nothing; iMobile takes its three keys in the order
		/// listed.
		/// </summary>
		AdInfo GetAdInfo(Dictionary<string, object> dic)
		{
			AdInfo info = new AdInfo();
			info.priority	= int.Parse((string)dic["priority"]);
			info.id			= AdConfig.Code2Id((string)dic["ad_code"]);
			switch(info.id)
			{
			case AdNetwork.Id.AdMobMediation:	// AdMoMediation
				info.parameter.Add(dic["mediation_id"]);
				break;
			case AdNetwork.Id.Nend:				// Nend
				info.parameter.Add(dic["api_key"]);
				// Converted to int, while the other parameters stay strings.
				info.parameter.Add(int.Parse((string)dic["spot_id"]));
				break;
			case AdNetwork.Id.Zensatra:			// Zensatra
				foreach(object element in (List<object>)dic["zensatra_ads"])
					info.parameter.Add(GetZensatraAdInfo((Dictionary<string, object>)element));
				break;
			case AdNetwork.Id.AdMob:			// AdMob
				info.parameter.Add(dic["banner_ad_unit_id"]);
				break;
			case AdNetwork.Id.iAd:

				break;
			case AdNetwork.Id.iMobile:			// iMobile
				info.parameter.Add(dic["publisher_id"]);
				info.parameter.Add(dic["media_id"]);
				info.parameter.Add(dic["sopt_id"]);
				break;
			default:
				throw new Exception("not supported adInfo.id=" + info.id);
			}
			return info;
		}

		/// <summary>
		/// All four keys are required; a missing one throws KeyNotFoundException.
		/// </summary>
		AdPluginZensatra.AdInfo GetZensatraAdInfo(Dictionary<string, object> dic)
		{
			AdPluginZensatra.AdInfo info = new AdPluginZensatra.AdInfo();
			info.bannerUrl	= (string)dic["image_url"];
			info.clickUrl	= (string)dic["click_url"];
			info.urlScheme	= (string)dic["url_scheme"];
			info.priority	= int.Parse((string)dic["priority"]);
			return info;
		}
	#endregion
	#region 動画広告

		public class MovieInfo
		{
			public AdNetworkMovie.Id	id;
			public int					priority;
			public List<object>			parameter = new List<object>();
		}

		public List<MovieInfo> movieInfos	{ get; private set; }
		/// <summary>
		/// Stays 1 when movie_cnt is absent or not numeric.
		/// </summary>
		public int movieCount	{ get; private set; }

		/// <summary>
		/// UnityAds takes game_id; AdColony takes app_id, then zone_id. Any other id throws.
		/// </summary>
		MovieInfo GetMovieInfo(Dictionary<string, object> dic)
		{
			MovieInfo info = new MovieInfo();
			info.priority	= int.Parse((string)dic["priority"]);
			info.id			= AdConfig.Code2IdMovie((string)dic["movie_code"]);
			switch(info.id)
			{
			case AdNetworkMovie.Id.UnityAds:	// UnityAds
				info.parameter.Add(dic["game_id"]);
				break;
			case AdNetworkMovie.Id.AdColony:	// AdColony
				info.parameter.Add(dic["app_id"]);
				info.parameter.Add(dic["zone_id"]);
				break;
			default:
				throw new Exception("not supported movieInfo.id=" + info.id);
			}
			return info;
		}
	#endregion
	}
}
