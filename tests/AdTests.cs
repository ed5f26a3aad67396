using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensatra.Ad;

public class AdTests
{
	[Fact]
	public void ChoiceRandomPicksByWeight()
	{
		Host.Reset();
		AdManager m = AdManager.instance;
		Assert.Equal(-1, m.ChoiceRandom(new List<int>()));
		Assert.Equal(-1, m.ChoiceRandom(new List<int> { 0, 0 }));
		Assert.Equal(1, m.ChoiceRandom(new List<int> { 0, 5, 0 }));
		int[] n = new int[2];
		for (int i = 0; i < 4000; i++)
			n[m.ChoiceRandom(new List<int> { 1, 3 })]++;
		Assert.InRange(n[1], 2800, 3200);
	}

	// GetAdNetwork from the server stand-in, then a banner of its network: its load is queued by AdResult.
	[Fact]
	public void BannerAfterGetAdNetworkQueuesResult()
	{
		Host.Reset();
		GameServer server = new GameServer();
		server.Start();
		string old = Environment.GetEnvironmentVariable("ZENSATRA_SERVER");
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", server.Url);
		try
		{
			string path = (string)typeof(AdResult).GetField("path", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// the path is fixed when AdResult is first used, maybe in an earlier test's data folder
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.Delete(path);
			AdConfig.Init("test", utilLib.BundleVersion);
			GameObject view = new GameObject("AdView");
			AdView v = view.AddComponent<AdView>();
			v.bannerRectT = new GameObject("banner").AddComponent<RectTransform>();
			v.bannerRectT.SetParent(view.transform);
			v.bannerButton = v.bannerRectT.gameObject.AddComponent<Button>();
			v.eventSystem = new GameObject("EventSystem");
			v.eventSystem.transform.SetParent(view.transform);
			Host.RegisterPrefab("AdView", view);

			AdManager m = AdManager.instance;
			m.GetAdNetwork();
			Run(() => m.isInitialized);
			Assert.Equal(AdNetwork.Id.Zensatra, m.adNetworkCurrent.id);

			AdResult.instance.resultSendMode = AdConfig.ResultSendMode.InBoot;
			m.CreateBanner(AdPlugin.Position.Bottom, true);
			Run(() => File.Exists(path));
			byte[] b = File.ReadAllBytes(path);
			Assert.Equal(1, BitConverter.ToInt32(b, 0));
			Assert.Equal((byte)AdNetwork.Id.Zensatra, b[5]);
		}
		finally
		{
			Environment.SetEnvironmentVariable("ZENSATRA_SERVER", old);
			server.Stop();
		}
	}

	static void Run(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.ElapsedMilliseconds < 10000)
			Host.Frame();
	}
}
