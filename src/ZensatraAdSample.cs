/*
 * IMGUI test screen that switches between a top menu, a banner panel and a movie panel.
 * LoadAdNetwork waits for the default AdManager, then loads the separate "zensatra" manager,
 * readies movies and finally sets initialized. It runs from Start and again on entering a panel
 * while not initialized. Changing the environment or app code clears initialized, so the next
 * panel entry reloads. The banner panel drives the manager picked by the menu button: the default
 * one for the top slot, the "zensatra" one for the bottom.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Zensatra.Ad;

public class ZensatraAdSample : MonoBehaviour
{
	enum State
	{
		Top,
		Banner,
		Movie,
	}

	State state;
	AdManager adTop, adBottom;
	AdManager adCurrent;
	AdPlugin.Position position;
	/// <summary>
	/// Set only at the end of LoadAdNetwork; both panels show a loading label until then.
	/// </summary>
	bool initialized;

	/// <summary>
	/// Key of the second AdManager instance, used by the bottom banner and loaded after the default
	/// one.
	/// </summary>
	private const string AD_TYPE_BOTTOM = "zensatra";

	// gui
	string[] envStrings = { "Development", "Staging", "Production" };
	bool visibleBanner = true;
	string[] adNetworks = null;
	int movieCountSelected;
	string movieResult = string.Empty;
	/// <summary>
	/// Choices for how many movies ShowMovie plays; movieCountSelected indexes into this array.
	/// </summary>
	string[] movieCountStrings = { "1", "2", "3" };

	/// <summary>
	/// Virtual GUI resolution that OnGUI scales to the real screen.
	/// </summary>
	public float width = 320;
	public float height = 480;
	
	void Start()
	{
		// CP提供の案件
		if (string.IsNullOrEmpty(AdConfig.appCode))
		{
			// Falls back to a sample app code only when none is set yet.
			AdConfig.Init("sample", "1.0.0");
		}
		StartCoroutine(LoadAdNetwork());
	}
	
	public void SetGUIMatrix(float width, float height)
	{
		// Scales the GUI so a layout designed for width by height fills the screen; e.g. 320 by
		// 480 on a 640 by 960 screen scales both axes by 2.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / width, Screen.height / height, 1));
	}
	void OnGUI()
	{
		SetGUIMatrix(width, height);
		GUILayout.Space(100);
		
		switch (state)
		{
		case State.Top:
			OnGUI_Top();
			break;
		case State.Banner:
			OnGUI_Banner();
			break;
		case State.Movie:
			OnGUI_Movie();
			break;
		}
	}

	void OnGUI_Top()
	{
		//
		// 環境
		//
		GUIStyle toggleStyle = new GUIStyle("Toggle");
		toggleStyle.normal.textColor = Color.black;
		// The grid index maps straight to AdConfig.Env, so envStrings must stay in the enum's
		// order.
		var newEnv = (AdConfig.Env)GUILayout.SelectionGrid((int)AdConfig.env, envStrings, 3, toggleStyle);
		if (newEnv != AdConfig.env)
		{
			AdConfig.env = newEnv;
			initialized = false;
		}
		
		//
		// appcode
		//
		GUILayout.Space(10);
		// Every edit re-initializes AdConfig with the new code and clears initialized, so ad
		// networks reload on the next panel entry.
		string newAppcode = GUILayout.TextField(AdConfig.appCode);
		if (newAppcode != AdConfig.appCode)
		{
			AdConfig.Init(newAppcode, "1.0.0");
			initialized = false;
		}
		
		//
		// ボタン
		//
		GUILayout.Space(10);
		if (GUILayout.Button("上部の広告", GUILayout.MinWidth(width)))
		{
			adCurrent = AdManager.instance;
			position = AdPlugin.Position.Top;
			state = State.Banner;
			// Loads only when not yet initialized; the banner panel shows the loading label
			// meanwhile.
			if (!initialized)
			{
				StartCoroutine(LoadAdNetwork());
			}
		}
		GUILayout.Space(10);
		if (GUILayout.Button("下部の広告", GUILayout.MinWidth(width)))
		{
			// The bottom slot uses the separate "zensatra" manager, not the default instance.
			adCurrent = AdManager.GetInstance(AD_TYPE_BOTTOM);
			position = AdPlugin.Position.Bottom;
			state = State.Banner;
			if (!initialized)
			{
				StartCoroutine(LoadAdNetwork());
			}
		}
		GUILayout.Space(10);
		if (GUILayout.Button("動画広告", GUILayout.MinWidth(width)))
		{
			state = State.Movie;
			if (!initialized)
			{
				StartCoroutine(LoadAdNetwork());
			}
		}
		GUILayout.Space(10);
		if (GUILayout.Button("キャッシュクリア", GUILayout.MinWidth(width)))
		{
			Caching.CleanCache();
			Debug.Log("CleanCache!!");
		}
		GUILayout.Space(10);
	}
	
	IEnumerator LoadAdNetwork()
	{
		initialized = false;
		movieResult = string.Empty;
		
		// 一般的な案件
		var adManager = AdManager.instance;
		// Starts the fetch on the default manager, then polls once per frame until it reports
		// isInitialized.
		adManager.GetAdNetwork();
		// ロード完了を待つ
		while (!adManager.isInitialized)
		{
			yield return null;
		}
		
		// zensatra単体出稿
		var adManagerBottom = AdManager.GetInstance(AD_TYPE_BOTTOM);
		// The bottom manager's fetch coroutine runs to completion here, so both managers are ready
		// before movies are prepared.
		yield return StartCoroutine(adManagerBottom._GetAdNetwork());
		
		adManager.ReadyMovie();
		// Selects the manager's current movie count in the grid; a count not in movieCountStrings
		// gives -1, so no cell is selected.
		movieCountSelected = Array.IndexOf(movieCountStrings, adManager.movieCount.ToString());
		initialized = true;
	}
	
	void OnGUI_Banner()
	{
		if (!initialized)
		{
			GUILayout.Label("広告会社取得中");
			return;
		}
		
		// 広告情報
		string[] adnwStrings = adCurrent.adNetworks.ConvertAll<string>(obj => obj.id.ToString()).ToArray();
		// Buttons are labelled with each network's id; the current network's index selects its
		// button, and picking another switches the manager to that network.
		int current = adCurrent.adNetworks.IndexOf(adCurrent.adNetworkCurrent);
		int selected = GUILayout.SelectionGrid(current, adnwStrings, 2);
		if (current != selected)
		{
			adCurrent.SetAdNetworkCurrent(adCurrent.adNetworks[selected]);
		}
		
		//
		// ボタン
		//
		GUILayout.Space(10);
		if (GUILayout.Button("バナー作成"))
		{
			// visibleBanner is passed along so the banner can stay hidden right after creation.
			adCurrent.CreateBanner(position, visibleBanner);
		}
		visibleBanner = GUILayout.Toggle(visibleBanner, "作成後に表示するフラグ");
		GUILayout.Space(10);
		if (GUILayout.Button("バナー破棄"))
		{
			adCurrent.DestroyBanner();
		}
		GUILayout.Space(10);
		if (GUILayout.Button("バナー表示"))
		{
			adCurrent.SetVisible(true);
		}
		GUILayout.Space(10);
		if (GUILayout.Button("バナー非表示"))
		{
			adCurrent.SetVisible(false);
		}
		GUILayout.Space(10);
		if (GUILayout.Button("リロード"))
		{
			adCurrent.Reload();
		}
		GUILayout.Space(10);
		if (GUILayout.Button("戻る"))
		{
			state = State.Top;
		}
		GUILayout.Space(10);
	}
	
	void OnGUI_Movie()
	{
		GUIStyle labelStyle = new GUIStyle("Label");
		labelStyle.normal.textColor = Color.black;
		if (!initialized)
		{
			GUILayout.Label("広告会社取得中", labelStyle);
			return;
		}
		
		// Movies always use the default manager, whatever banner slot was chosen.
		AdManager adManager = AdManager.instance;
		
		// 動画の設定
		if (adManager.IsReadyMovie())
		{
			int newCount = GUILayout.SelectionGrid(movieCountSelected, movieCountStrings, movieCountStrings.Length);
			if (newCount != movieCountSelected)
			{
				movieCountSelected = newCount;
				// Parses the chosen label back into movieCount; e.g. index 2 gives 3.
				adManager.movieCount = int.Parse(movieCountStrings[movieCountSelected]);
			}
			if (GUILayout.Button(string.Format("優先順位で{0}回再生", adManager.movieCount)))
			{
				// The callback only records overall success for the result label.
				adManager.ShowMovie((bool success) => {
					movieResult = string.Format("{0}",
						(success ? "Success" : "Failed")
					);
				});
			}
		}
		else
		{
			// Placeholder shown while movies are not ready; pressing it does nothing.
			if (GUILayout.Button("準備中"))
			{
			}
		}
		GUILayout.Space(10);
		
		// 優先順位順
		List<AdNetworkMovie> movies = adManager.movies;
		// Lists every movie network with its priority; each ready one can be played on its own.
		foreach (var movie in movies)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(movie.priority + ":" + movie.id + "", labelStyle);
			if (movie.IsReady())
			{
				if (GUILayout.Button("再生"))
				{
					// The id is captured before Show so the callback can name the movie that
					// finished.
					var movieName = movie.id.ToString();
					movie.Show((success) => {
						movieResult = string.Format("{0}({1})",
							(success ? "Success" : "Failed"),
							movieName
						);
					});
				}
			}
			else
			{
				if (GUILayout.Button("準備中"))
				{
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
		}
		
		// 結果報告
		GUILayout.Label("動画結果：" + movieResult, labelStyle);
		
		// top
		GUILayout.Space(10);
		if (GUILayout.Button("戻る"))
		{
			// Returns to the menu without destroying banners or stopping playback.
			state = State.Top;
		}
		GUILayout.Space(10);
	}
}
