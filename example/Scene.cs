// The scene the game's Unity project loads, built by the host: the objects OSC.Start looks up, the prefabs the
// code loads and looks into, and where Resources.Load finds the game's data files.
using System;
using System.Collections.Generic;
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
		GameObject battle = new GameObject("Battle Camera", typeof(Camera));
		new GameObject("Sub Camera", typeof(Camera), typeof(ViewPortAdjuster));
		// the battle camera sits on its base (player.btSync moves the base and places the camera on it), far
		// enough to see the largest board
		battle.transform.SetParent(new GameObject("Cbase").transform, false);
		battle.GetComponent<Camera>().farClipPlane = 2000f;
		models();
		new GameObject("NCore", typeof(PhotonView), typeof(phosap));
		return new GameObject("Main", typeof(AudioSource), typeof(OSC));
	}

	// the match's models whose parts the field looks up (a/b is part b of part a); each part is drawn with a
	// material of its own and an Animator runs the model; their art stays blank
	static void models()
	{
		model("sekai/BG_model_back", "BG_decoration", "BG_ground_fog", "BG_sky", "BG_Cloudy_sky", "middle_back_sub", "BG_ground/BG_ground_upper", "BG_sea/BG_sea_fade");
		model("banmen/game_UI_model", "under_model/under_fish_head/under_black_stone", "under_model/under_fish_head/under_white_stone",
			"upper_model/upper_fish_head/under_black_stone 1", "upper_model/upper_fish_head/under_white_stone 1");
		model("cloud/BG_cloud_model", "camera_area_guide_cloud").AddComponent<Animation>();
		// a square of the board: what a tap's ray hits, its square number in dhold
		GameObject m = model("prefab/masco");
		m.AddComponent<BoxCollider>();
		m.AddComponent<dhold>();
		model("prefab/lock_effect_model_1P", "key_world_con/key_local_con");
		model("prefab/lock_effect_model_2P", "key_world_con/key_local_con");
		model("prefab/cattle_effect", "cattle_model/tail/tail_top");
		model("prefab/fortress_clear_effect", "button_con/button_000_on", "fortress_root/fortress_con");
		List<string> p = new List<string> { "bind_model/flash_line", "result_effect_root/flash_set/flash_center" };
		foreach (string s in new[] { "perfect_01", "win_03", "win_02", "win_01", "draw_01", "lose_01" }) p.Add("result_effect_root/belt_set/" + s + "_belt");
		foreach (string s in new[] { "perfect_01", "win_03", "win_02", "win_01", "draw_01" })
			foreach (string t in new[] { "A", "B" }) p.Add("result_effect_root/flash_set/text_" + t + "_flash/" + s + "_" + t + "_flash");
		foreach (string s in new[] { "perfect_01", "win_03", "win_02", "win_01", "draw_01", "lose_02", "lose_03", "lose_04" })
			foreach (string t in new[] { "A", "B" }) p.Add("result_effect_root/text_set/text_" + t + "/" + s + "_" + t);
		model("prefab/result_effect_model", p.ToArray());
		string[] b = new string[16], w = new string[16];
		b[0] = "prop_ch_black01";
		w[0] = "prop_ch_white01";
		for (int i = 1; i <= 15; i++)
		{
			b[i] = "prop_ch_black" + i.ToString("00") + "/add_torch_black";
			w[i] = "prop_ch_white" + i.ToString("00") + "/add_torch_white";
		}
		model("prefab/prop_ch_black_root", b);
		model("prefab/prop_ch_white_root", w);
		foreach (string s in new[] { "sekai/BG_model_front", "prefab/battle_start_effect_model", "prefab/battle_end_effect_model", "prefab/additional_BG_forest_model",
				"prefab/metafab", "prefab/gunfab", "prefab/effect_fire", "prefab/CFX/CFX_GroundExplosion", "prefab/CFX/CFX_Thunderbolt",
				"prefab/CFXM_SmokeTrail_lose", "prefab/CFX_GroundExplosion_win" })
			model(s);
	}

	static GameObject model(string path, params string[] parts)
	{
		GameObject g = part(null, Path.GetFileName(path));
		foreach (string s in parts)
		{
			Transform t = g.transform;
			foreach (string n in s.Split('/')) t = t.Find(n) ?? part(t, n).transform;
		}
		g.AddComponent<Animator>();
		Host.RegisterPrefab(path, g);
		return g;
	}

	static GameObject part(Transform parent, string name)
	{
		GameObject g = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		g.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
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
