using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	/// <summary>
	/// One manager per ad type, each on its own object: fetches the networks from the ad server,
	/// shows the banner of the current network through its AdPlugin and plays the movies.
	/// </summary>
	public class AdManager : MonoBehaviour
	{
		/*******************************************************************************************/
		#region Instance
		/*******************************************************************************************/

		static Dictionary<string, AdManager> instances = new Dictionary<string, AdManager>();

		/// <summary>
		/// The manager of the default ad type "".
		/// </summary>
		public static AdManager instance
		{
			get { return GetInstance(string.Empty); }
		}

		public static AdManager GetInstance(string adType)
		{
			AdManager adManager;
			if (!instances.TryGetValue(adType, out adManager) || adManager == null)
			{
				adManager = new GameObject("AdManager" + adType).AddComponent<AdManager>();
				adManager.adType = adType;
				DontDestroyOnLoad(adManager.gameObject);
				instances[adType] = adManager;
			}
			return adManager;
		}

		string adType;

		void Awake()
		{
			adNetworks	= new List<AdNetwork>();
			movies		= new List<AdNetworkMovie>();
			movieCount	= 1;
		}

		#endregion
		/*******************************************************************************************/
		#region AdNetwork
		/*******************************************************************************************/

		public bool				isInitialized		{ get; private set; }
		public List<AdNetwork>	adNetworks			{ get; private set; }
		public AdNetwork		adNetworkCurrent	{ get; private set; }
		int						reloadTime;

		public void GetAdNetwork()
		{
			StartCoroutine(_GetAdNetwork());
		}

		/// <summary>
		/// isInitialized turns true when the request ends, also when it fails; then the lists are
		/// empty and adNetworkCurrent stays null.
		/// </summary>
		public IEnumerator _GetAdNetwork()
		{
			isInitialized = false;

			ConnectorGetAdNetwork connector = gameObject.AddComponent<ConnectorGetAdNetwork>();
			yield return StartCoroutine(connector.Connect(adType));

			adNetworks	= connector.adInfos.ConvertAll<AdNetwork>(obj => new AdNetwork(obj.id, obj.priority, obj.parameter));
			reloadTime	= connector.reloadTime;
			movies		= connector.movieInfos.ConvertAll<AdNetworkMovie>(obj => new AdNetworkMovie(obj.id, obj.priority, obj.parameter));
			// 優先順位順
			movies.Sort((a, b) => b.priority - a.priority);
			movieCount	= connector.movieCount;
			Destroy(connector);

			int index = ChoiceRandom(adNetworks.ConvertAll<int>(obj => obj.priority));
			SetAdNetworkCurrent(index < 0 ? null : adNetworks[index]);

			isInitialized = true;
		}

		/// <summary>
		/// The next CreateBanner uses this network.
		/// </summary>
		public void SetAdNetworkCurrent(AdNetwork adNetwork)
		{
			adNetworkCurrent = adNetwork;
		}

		/// <summary>
		/// Picks an index with a chance of its weight over the sum; -1 when the weights sum to 0
		/// or less.
		/// </summary>
		public int ChoiceRandom(List<int> weights)
		{
			int sum = 0;
			weights.ForEach(obj => sum += obj);
			if (sum <= 0)
				return -1;

			int r = UnityEngine.Random.Range(0, sum);
			for (int i = 0; i < weights.Count; i++)
			{
				r -= weights[i];
				if (r < 0)
					return i;
			}
			return -1;
		}

		#endregion
		/*******************************************************************************************/
		#region Banner
		/*******************************************************************************************/

		AdPlugin	adPlugin;
		AdNetwork	adPluginNetwork;

		/// <summary>
		/// Adds the plugin of the current network on this object (replacing one of another
		/// network), creates its banner, loads an ad and reloads it every reload_time seconds.
		/// </summary>
		public void CreateBanner(AdPlugin.Position position, bool visible)
		{
			if (adNetworkCurrent == null)
				return;

			if (adPluginNetwork != adNetworkCurrent)
			{
				DestroyBanner();
				if (adPlugin != null)
					Destroy(adPlugin);
				adPluginNetwork	= adNetworkCurrent;
				adPlugin		= (AdPlugin)gameObject.AddComponent(PluginType(adPluginNetwork.id));
				adPlugin.SetParameter(adPluginNetwork.parameter);
			}
			adPlugin.CreateBanner(position);
			adPlugin.SetVisible(visible);
			Reload();

			CancelInvoke("Reload");
			if (reloadTime > 0)
				InvokeRepeating("Reload", reloadTime, reloadTime);
		}

		static Type PluginType(AdNetwork.Id id)
		{
			switch (id)
			{
			case AdNetwork.Id.AdMobMediation:
				return typeof(AdPluginAdMobMediation);
			case AdNetwork.Id.Nend:
				return typeof(AdPluginNend);
			case AdNetwork.Id.Zensatra:
				return typeof(AdPluginZensatra);
			case AdNetwork.Id.AdMob:
				return typeof(AdPluginAdMob);
			case AdNetwork.Id.iAd:
				return typeof(AdPluginIAD);
			case AdNetwork.Id.iMobile:
				return typeof(AdPluginIMobile);
			default:
				throw new Exception("not supported id=" + id);
			}
		}

		public void DestroyBanner()
		{
			CancelInvoke("Reload");
			if (adPlugin != null)
				adPlugin.DestroyBanner();
		}

		public void SetVisible(bool visible)
		{
			if (adPlugin != null)
				adPlugin.SetVisible(visible);
		}

		public void Reload()
		{
			if (adPlugin != null)
				adPlugin.Reload();
		}

		/// <summary>
		/// Called by the plugins, natives through their object name; result is the network code
		/// or "true"/"false".
		/// </summary>
		public void OnFinishCreateBanner(string result)
		{
			if (Debug.isDebugBuild)
				Debug.Log("OnFinishCreateBanner(" + result + ")");
		}

		public void OnFinishReloadBanner(string result)
		{
			bool success;
			bool.TryParse(result, out success);
			AdResult.instance.OnFinishReloadBanner(adPluginNetwork.id, success);
		}

		public void OnClickBanner(string result)
		{
			AdResult.instance.OnClickBanner(adPluginNetwork.id);
		}

		#endregion
		/*******************************************************************************************/
		#region Movie
		/*******************************************************************************************/

		public List<AdNetworkMovie>	movies	{ get; private set; }
		public int					movieCount;

		public void ReadyMovie()
		{
			movies.ForEach(obj => obj.Ready());
		}

		public bool IsReadyMovie()
		{
			return movies.Exists(obj => obj.IsReady());
		}

		/// <summary>
		/// Plays movieCount movies, each time the first ready one in priority order; onFinish gets
		/// false as soon as none is ready or one fails.
		/// </summary>
		public void ShowMovie(Action<bool> onFinish)
		{
			StartCoroutine(_ShowMovie(onFinish));
		}

		IEnumerator _ShowMovie(Action<bool> onFinish)
		{
			bool success = true;
			for (int i = 0; i < movieCount && success; i++)
			{
				AdNetworkMovie movie = movies.Find(obj => obj.IsReady());
				if (movie == null)
				{
					success = false;
					break;
				}

				bool finished = false;
				movie.Show((bool result) => {
					success = result;
					finished = true;
				});
				while (!finished)
					yield return null;
			}

			if (onFinish != null)
				onFinish(success);
		}

		#endregion
	}
}
