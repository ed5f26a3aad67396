// The scene the game's Unity project loads, built by the host: the objects OSC.Start looks up, the prefabs the
// code loads and looks into, and where Resources.Load finds the game's data files.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zensatra.Ad;

public static class Scene
{
	// a fresh engine with the game's scene (or the ad sample's) and prefabs; returns the root object
	public static GameObject Build(bool adsample = false)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ZENSATRA_RESOURCES")))
			Environment.SetEnvironmentVariable("ZENSATRA_RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources"));
		Host.Reset();
		Host.RegisterPrefab("Prefab/droidPrefab", new GameObject("droidPrefab", typeof(MeshFilter), typeof(MeshRenderer), typeof(Flatdraw)));
		Host.RegisterPrefab("Prefab/seObject", new GameObject("seObject", typeof(AudioSource)));
		Host.RegisterPrefab("AdView", adView());
		// the title's model, whose Animator the title plays (exgraph.goAnime); its art stays blank
		Host.RegisterPrefab("prefab/title_effect_model_root", new GameObject("title_effect_model_root", typeof(Animator)));
		if (adsample) return new GameObject("ZensatraAdSample", typeof(ZensatraAdSample));

		new GameObject("UI Camera", typeof(Camera), typeof(ViewPortAdjuster));
		new GameObject("Back Camera", typeof(Camera));
		new GameObject("Game Camera", typeof(Camera));
		new GameObject("Battle Camera", typeof(Camera));
		new GameObject("Sub Camera", typeof(Camera), typeof(ViewPortAdjuster));
		new GameObject("Cbase");
		new GameObject("NCore", typeof(PhotonView), typeof(phosap));
		return new GameObject("Main", typeof(AudioSource), typeof(OSC));
	}

	// AdPluginZensatra's banner view: the banner area with its button, and an event system it turns on if none runs
	static GameObject adView()
	{
		GameObject g = new GameObject("AdView");
		AdView v = g.AddComponent<AdView>();
		v.bannerRectT = new GameObject("Banner").AddComponent<RectTransform>();
		v.bannerRectT.SetParent(g.transform, false);
		v.bannerButton = v.bannerRectT.gameObject.AddComponent<Button>();
		v.eventSystem = new GameObject("EventSystem", typeof(EventSystem));
		v.eventSystem.transform.SetParent(g.transform, false);
		v.eventSystem.SetActive(false);
		return g;
	}
}
