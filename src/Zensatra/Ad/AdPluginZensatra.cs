/*
 * Banner plugin that shows ads from a list of AdInfo records in a Unity AdView, with no native
 * banner. SetParameter copies the records' priorities into a weight list, giving entries whose app
 * is installed a special value checked through a static Java helper. Reload picks one entry with
 * AdManager.ChoiceRandom and loads its banner and click URL into the view. SetParameter must run
 * before CreateBanner and Reload, since it fetches the AdManager and fills the lists they read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	public class AdPluginZensatra : AdPlugin
	{
		/// <summary>
		/// One ad entry; its priority is copied into adPriorities for ChoiceRandom.
		/// </summary>
		public class AdInfo
		{
			public string bannerUrl;
			public string urlScheme;
			public string clickUrl;
			public int priority;
		}

		List<AdInfo> adInfos;
		List<int> adPriorities;
		AdInfo adInfoCurrent;
		AdView adView;
		AdManager adManager;

		void Awake()
		{
			adInfos = new List<AdInfo>();
			adPriorities = new List<int>();
			adInfoCurrent = null;
		}

		override public void SetParameter(List<object> parameter)
		{
			adManager = GetComponent<AdManager>();
			
			// 広告情報を取得
			adInfos = parameter.ConvertAll<AdInfo>(obj => (AdInfo)obj);
			
			// 優先度調整
			int priorityMin = int.MaxValue;
			// Halves the smallest priority to get the value given to installed apps. Example:
			// priorities 4 and 10 give 2. Priorities 1 and 6 give 0, so the value becomes 1 and
			// every priority is doubled to 2 and 12, keeping the installed value at half the
			// smallest. An empty list leaves int.MaxValue / 2.
			adInfos.ForEach(obj => priorityMin = Mathf.Min(priorityMin, obj.priority));
			priorityMin /= 2;
			if (priorityMin == 0)
			{
				priorityMin = 1;
				adInfos.ForEach(obj => obj.priority = obj.priority * 2);
			}

			// インストール済みの場合はさらに優先度を上げる
			foreach (var obj in adInfos)
			{
				// アプリケーションインストール状況をチェック
				if (IsInstalledApp(obj.urlScheme))
				{
					// Each entry's urlScheme is what the Java helper checks for.
					obj.priority = priorityMin;
				}
			}

			// 優先度リストの生成
			adPriorities = adInfos.ConvertAll<int>(obj => obj.priority);
		}
		
		override public void CreateBanner(Position position)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("CreateBanner(" + position + ")");
			}
			// The AdView prefab is loaded and instantiated only once; later calls just reposition
			// the existing view.
			if (adView == null)
			{
				GameObject prefs = (GameObject)Resources.Load("AdView");
				GameObject go = Instantiate(prefs) as GameObject;
				go.transform.SetParent(transform);
				adView = go.GetComponent<AdView>();
			}
			// GetStatusBarHeight returns 0, so no status-bar offset is applied.
			adView.SetPosition(position, GetStatusBarHeight());
			// Completion is reported right away under the id "zensatra", without waiting for any
			// load.
			adManager.OnFinishCreateBanner("zensatra");
		}

		override public void DestroyBanner()
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("DestroyBanner()");
			}
			if (adView != null)
			{
				// After the view is destroyed, UnloadUnusedAssets lets the prefab be freed; the
				// next CreateBanner loads it again.
				Destroy(adView.gameObject);
				adView = null;
				Resources.UnloadUnusedAssets();
			}
		}

		override public void SetVisible(bool visible)
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("SetVisible(" + visible + ")");
			}
			if (adView != null)
			{
				adView.SetVisible(visible);
			}
		}

		override public void Reload()
		{
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.Log("Reload()");
			}
			// A new entry is picked on every reload, even without a view; the load callback
			// reports true or false to the manager as a string.
			SetAdInfoCurrent();
			
			if (adView != null && adInfoCurrent != null)
			{
				adView.LoadAd(adInfoCurrent.bannerUrl, adInfoCurrent.clickUrl, (bool result) => {
					adManager.OnFinishReloadBanner(result.ToString());
				});
			}
		}

		void SetAdInfoCurrent()
		{
			// Any index outside 0 to Count - 1 clears the current entry, so Reload loads nothing.
			int index = Zensatra.Ad.AdManager.instance.ChoiceRandom(adPriorities);
			if (index < 0 || index >= adInfos.Count)
			{
				adInfoCurrent = null;
			}
			else
			{
				adInfoCurrent = adInfos[index];
			}
		}

		bool IsInstalledApp(string packegeId)
		{
			// A Java class wrapper is created and disposed on every call.
			using (AndroidJavaClass cls = new AndroidJavaClass("net.jp.zensatra.ad.AdPluginZensatra"))
			{
				return cls.CallStatic<bool>("isInstalledApp", packegeId);
			}
		}
		
		float GetStatusBarHeight()
		{
			return 0;
		}
	}
}
