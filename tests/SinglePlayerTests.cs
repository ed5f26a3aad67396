using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The single-player jobs, each run from the start as example/ runs it (Scene.Build) against the server stand-in:
// taps on the soft keys the screen shows, on the map's points and on the board's squares.
public class SinglePlayerTests
{
	static string dir;

	// boot, title, map: the course's map opens scrolled to its page and its back key goes to the title; a player past
	// stage 4 first chooses the intrusion rule (TITLE_SELECT) and the match type follows the choice
	[Fact]
	public void CourseChoiceOpensMapAndBackReturnsToTitle()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = 4;
			Key(0);
			// no intrusion
			Choose(null, 50);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_TITLE && ascPre.AW_PHASE[ascPre.baseAct] == 256);
			Assert.Equal(400f, ascPre.AW_PX[ascPre.contAct]);
			Map();
			Assert.Equal(18, ascPre.gameType & (128 + 31));
			Assert.Equal(0f, ascPre.AW_PX[ascPre.contAct]);
			Key(0);
			Title();
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}

	// started again on the same save: the same player logs in and the resources of the list are not fetched again
	[Fact]
	public void RestartLogsInSameSaveAndFetchesNothingAgain()
	{
		Boot(() =>
		{
			Title();
			int id = ascPre.userID;
			Dictionary<string, DateTime> files = new Dictionary<string, DateTime>();
			foreach (string f in Directory.GetFiles(dir))
				if (f.EndsWith(".png") || f.EndsWith("banmem.dat")) files[f] = File.GetLastWriteTimeUtc(f);
			Assert.Equal(5, files.Count);
			Host.Reset();
			ascPre.userID = 0;
			Build();
			Title();
			Assert.Equal(id, ascPre.userID);
			Assert.Equal(id, ascPre.recordData[4]);
			Assert.False(ascPre.appContact);
			foreach (KeyValuePair<string, DateTime> f in files) Assert.Equal(f.Value, File.GetLastWriteTimeUtc(f.Key));
		});
	}

	// a match on the first stage: the legal squares are marked, a tap turns the stones it closes in (here onto the
	// key, which opens the items), the computer answers, the free item turns a stone of the computer's, and a
	// retreat ends the match: the result keeps the loss in the records and takes a life
	[Fact]
	public void MatchMoveItemAndRetreatRecordLoss()
	{
		Boot(() =>
		{
			Title();
			Map();
			Point(1);
			Key(1);
			Turn();
			Assert.Equal(4, Count(c => ascPre.checkBoard[c] > 256));
			Assert.NotNull(ascPre.drobal[8]);
			int lives = Lives(), cell = Count(c => ascPre.checkBoard[c] > 256, true);
			Cell(cell);
			Run(() => ascPre.komaVolm[0] == 4, true);
			Assert.Equal(1, ascPre.komaBoard[cell]);
			Assert.Equal(1, ascPre.komaVolm[1]);
			Turn();
			Assert.Equal(1, ascPre.biRock[0]);
			Assert.Equal(6, ascPre.komaVolm[0] + ascPre.komaVolm[1]);
			// the item strip under the board: its first item
			Tap(277, 854);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 5121);
			int target = Count(c => ascPre.checkBoard[c] > 0, true), item = ascPre.useItem;
			Assert.Equal(1, item);
			Assert.Equal(1, ascPre.gma.decoInt(ascPre.recordData[192 + item]));
			Assert.Equal(2, ascPre.komaBoard[target]);
			Cell(target);
			Run(() => ascPre.komaBoard[target] == 1 && ascPre.plSide == 2);
			Turn();
			// the stage's only one: used up, it leaves the list
			Assert.Equal(-1, ascPre.gma.decoInt(ascPre.recordData[192 + item]));
			Key(0);
			Choose("退却");
			Choose("退却する");
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 13104);
			Assert.Equal(0, ascPre.komaVolm[0]);
			Assert.Equal(-4, ascPre.rescStar);
			Assert.Equal(1, ascPre.recordData[64]);
			Assert.Equal(1, ascPre.recordData[73]);
			// the loss on stage 1, for the map to show
			Assert.Equal(65536 * 33, ascPre.recordData[40]);
			Assert.Equal(lives - 1, Lives());
		});
	}

	// a win on stage 12: its square event strikes the last stone of the computer's, the stars are kept, the stage's
	// general is recorded, the piece walks to stage 13 and that stage's gate asks for what it needs
	[Fact]
	public void WinOpensNextStageRecordsGeneralAndGateAsks()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = ascPre.recordData[40] = 11;
			Key(0);
			// no intrusion
			Choose(null, 50);
			Map();
			Point(12);
			Key(1);
			Turn();
			Suspend();
			int last, ev = Saved(out last);
			Resume();
			Cell(ev);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 12848);
			Assert.Equal(0, ascPre.komaBoard[last]);
			Assert.Equal(0, ascPre.backBoard[ev] & 0x1f0000);
			Assert.Equal(4, ascPre.rescStar);
			Assert.Equal(4, ascPre.recordData[1024 + 11] >> 29 & 7);
			Key(2);
			Run(() => Said() == "新たな武将を手に入れました！");
			Tap(320, 480);
			Choose("いいえ");
			Run(() => Has("通行手形 100円"));
			Assert.NotEqual(0, ascPre.gma.pullBusyo(ascPre.gma.convBIDToIDX(ascPre.ply.calStageChara(11))));
			Assert.Equal(12, ascPre.recordData[16]);
			Assert.True(ascPre.gma.onSekisyo(0));
		});
	}

	// a win on the course's last stage: the course is marked done and the ending opens
	[Fact]
	public void LastStageWinOpensEnding()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = ascPre.recordData[40] = 239;
			ascPre.recordData[20] = 19;
			Key(0);
			// no intrusion
			Choose(null, 50);
			Map();
			Point(12);
			Key(1);
			Turn();
			Suspend();
			int last, ev = Saved(out last);
			Resume();
			Cell(ev);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 12848);
			Key(2);
			Run(() => Said() == "新たな武将を手に入れました！");
			Tap(320, 480);
			Choose("いいえ");
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.ENDING_MAIN);
			Assert.Equal(240, ascPre.recordData[16]);
		});
	}

	// a match left by its menu is kept; the title offers it and it comes back as it was, with the pass the computer
	// made still counted (saveBanmen keeps passCount with the locks); deleting it instead costs a life
	[Fact]
	public void SuspendedMatchResumesAsItWasAndDeleteCostsLife()
	{
		Boot(() =>
		{
			Title();
			Map();
			Point(1);
			Key(1);
			Turn();
			Suspend();
			// the first and the last two squares only, so that the computer's stones can't take the player's
			List<int> sq = Squares();
			foreach (int c in sq) ascPre.recordData[0x890 + c] = 0;
			ascPre.recordData[0x890 + sq[0]] = ascPre.recordData[0x890 + sq[sq.Count - 1]] = 1;
			ascPre.recordData[0x890 + sq[1]] = ascPre.recordData[0x890 + sq[sq.Count - 2]] = 2;
			Resume();
			Cell(Count(c => ascPre.checkBoard[c] > 256, true));
			Run(() => ascPre.dipaAct > 0 && ascPre.AW_PHASE[ascPre.baseAct] == 4353);
			Tap(320, 480);
			Turn();
			int[] board = (int[])ascPre.komaBoard.Clone();
			Suspend();
			Assert.Equal(1, ascPre.recordData[5]);
			Assert.NotEqual(0, ascPre.softData[2]);
			Resume();
			Assert.Equal(board, ascPre.komaBoard);
			Assert.Equal(1, typeof(player).GetField("passCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ascPre.ply));
			Suspend();
			int lives = Lives();
			Key(2);
			Choose("いいえ");
			Choose("はい");
			Title();
			Assert.Equal(0, ascPre.recordData[5] & 1);
			Assert.Equal(lives - 1, Lives());
		});
	}

	// with no life left a stage can't start: the game offers lives, the purchase ends unpaid with the game's message,
	// and a life comes back once its time has passed
	[Fact]
	public void NoLivesOffersPurchaseAndRefillWithTime()
	{
		Boot(() =>
		{
			Title();
			Map();
			ascPre.recordData[ascPre.REC_HART] = ascPre.gma.encoInt(0);
			ascPre.recordData[ascPre.REC_HARTIME] = ascPre.gsb.getNowSec();
			Frames(3);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1344);
			Point(1, false);
			Run(() => Has("はい"));
			Assert.StartsWith("ライフがないと出陣できません。", ascPre.mesBuffer[0]);
			Choose("はい");
			Choose("1個\u3000\u3000\u3000\u3000100円");
			Run(() => Said() == "購入できませんでした。");
			Assert.Equal(0, Lives());
			Tap(320, 480);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1344);
			ascPre.recordData[ascPre.REC_HARTIME] -= 1800;
			Frames(2);
			Assert.Equal(1, Lives());
		});
	}

	// the first stage tells its tutorials (tutofix) once: on the map how to start, in the match the rules; both are
	// marked seen
	[Fact]
	public void FirstStageShowsTutorialsAndMarksThemSeen()
	{
		Boot(() =>
		{
			Title();
			Map();
			Assert.Equal(0, ascPre.recordData[2] & (1 << 16));
			Point(1, false);
			Run(() => ascPre.tutoAct > 0);
			Assert.NotEqual(0, ascPre.recordData[2] & (1 << 16));
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1544, true);
			// back to the map and the stage again: no tutorial this time
			Key(0);
			Map();
			Point(1);
			Assert.Equal(0, ascPre.tutoAct);
			Key(1);
			Run(() => ascPre.tutoAct > 0 && ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.FIELD_MAIN);
			Turn();
			Assert.Equal(1, ascPre.recordData[ascPre.REC_SV_SUBTUT] & 1);
		});
	}

	static void Boot(Action test)
	{
		dir = Path.Combine(Path.GetTempPath(), "zensatra-single-" + Guid.NewGuid().ToString("N"));
		GameServer server = new GameServer();
		server.Start();
		string oldServer = Environment.GetEnvironmentVariable("ZENSATRA_SERVER"), oldData = Environment.GetEnvironmentVariable("ZENSATRA_DATA");
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", server.Url);
		Environment.SetEnvironmentVariable("ZENSATRA_DATA", dir);
		try
		{
			ascPre.userID = 0;
			Build();
			test();
		}
		finally
		{
			Host.Reset();
			Environment.SetEnvironmentVariable("ZENSATRA_SERVER", oldServer);
			Environment.SetEnvironmentVariable("ZENSATRA_DATA", oldData);
			server.Stop();
			Directory.Delete(dir, true);
		}
	}

	// the scene, its first frame run (OSC.Start)
	static void Build()
	{
		Scene.Build();
		Models();
		Frames(1);
	}

	// the match's models whose parts the field looks up, and the battle camera on its base (Cbase), as the game's
	// scene holds them (example/Scene.cs doesn't build them yet)
	static void Models()
	{
		GameObject.Find("Battle Camera").transform.SetParent(GameObject.Find("Cbase").transform, false);
		GameObject.Find("Battle Camera").GetComponent<Camera>().farClipPlane = 2000f;
		Model("sekai/BG_model_back", "BG_decoration", "BG_ground_fog", "BG_sky", "BG_Cloudy_sky", "middle_back_sub", "BG_ground/BG_ground_upper", "BG_sea/BG_sea_fade");
		Model("sekai/BG_model_front");
		Model("banmen/game_UI_model", "under_model/under_fish_head/under_black_stone", "under_model/under_fish_head/under_white_stone",
			"upper_model/upper_fish_head/under_black_stone 1", "upper_model/upper_fish_head/under_white_stone 1");
		Model("cloud/BG_cloud_model", "camera_area_guide_cloud").AddComponent<Animation>();
		GameObject m = Model("prefab/masco");
		m.AddComponent<BoxCollider>();
		m.AddComponent<dhold>();
		Model("prefab/lock_effect_model_1P", "key_world_con/key_local_con");
		Model("prefab/lock_effect_model_2P", "key_world_con/key_local_con");
		Model("prefab/battle_start_effect_model");
		Model("prefab/battle_end_effect_model");
		List<string> p = new List<string> { "bind_model/flash_line", "result_effect_root/flash_set/flash_center" };
		foreach (string s in new[] { "perfect_01", "win_03", "win_02", "win_01", "draw_01", "lose_01" }) p.Add("result_effect_root/belt_set/" + s + "_belt");
		foreach (string s in new[] { "perfect_01", "win_03", "win_02", "win_01", "draw_01" })
			foreach (string t in new[] { "A", "B" }) p.Add("result_effect_root/flash_set/text_" + t + "_flash/" + s + "_" + t + "_flash");
		foreach (string s in new[] { "perfect_01", "win_03", "win_02", "win_01", "draw_01", "lose_02", "lose_03", "lose_04" })
			foreach (string t in new[] { "A", "B" }) p.Add("result_effect_root/text_set/text_" + t + "/" + s + "_" + t);
		Model("prefab/result_effect_model", p.ToArray());
		Model("prefab/fortress_clear_effect", "button_con/button_000_on", "fortress_root/fortress_con");
		Model("prefab/cattle_effect", "cattle_model/tail/tail_top");
		string[] b = new string[16], w = new string[16];
		b[0] = "prop_ch_black01";
		w[0] = "prop_ch_white01";
		for (int i = 1; i <= 15; i++)
		{
			b[i] = "prop_ch_black" + i.ToString("00") + "/add_torch_black";
			w[i] = "prop_ch_white" + i.ToString("00") + "/add_torch_white";
		}
		Model("prefab/prop_ch_black_root", b);
		Model("prefab/prop_ch_white_root", w);
		foreach (string s in new[] { "additional_BG_forest_model", "metafab", "gunfab", "effect_fire", "CFX/CFX_GroundExplosion", "CFX/CFX_Thunderbolt", "CFXM_SmokeTrail_lose", "CFX_GroundExplosion_win" })
			Model("prefab/" + s);
	}

	// a model with its named parts (a/b is part b of part a), each drawn with a material of its own; an Animator runs it
	static GameObject Model(string path, params string[] parts)
	{
		GameObject g = Part(null, Path.GetFileName(path));
		foreach (string s in parts)
		{
			Transform t = g.transform;
			foreach (string n in s.Split('/')) t = t.Find(n) ?? Part(t, n).transform;
		}
		g.AddComponent<Animator>();
		Host.RegisterPrefab(path, g);
		return g;
	}

	static GameObject Part(Transform parent, string name)
	{
		GameObject g = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		g.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	// frames as the game sees them; a short sleep lets the server's replies come within the game's frame counts.
	// With tuto, a tutorial window is tapped on as it waits.
	static void Run(Func<bool> done, bool tuto = false)
	{
		for (int i = 0; i < 4000 && !done(); i++)
		{
			if (tuto && ascPre.tutoAct > 0 && i % 12 == 0) Host.Tap(320, 480);
			Host.Frame();
			Thread.Sleep(1);
		}
		Assert.True(done(), "stopped at act " + ascPre.AW_ACTNO[ascPre.baseAct] + " phase " + ascPre.AW_PHASE[ascPre.baseAct]
			+ (ascPre.dipaAct > 0 ? ", dialog " + ascPre.AW_ACTNO[ascPre.dipaAct] + " phase " + ascPre.AW_PHASE[ascPre.dipaAct] : ""));
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Host.Frame();
			Thread.Sleep(1);
		}
	}

	// the title menu, once the notices are tapped away and its first sync with the server has settled
	static void Title()
	{
		Run(() =>
		{
			if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.OSIRASE_MAIN && ascPre.AW_PHASE[ascPre.dipaAct] == 1088)
			{
				Host.Tap(320, 480);
				Frames(2);
			}
			int a = ascPre.AW_ACTNO[ascPre.baseAct];
			return (a == ascPre.TITLE_MAIN || a == ascPre.TITLE_MAIN_R) && ascPre.AW_PHASE[ascPre.baseAct] == 1044 && !ascPre.scanPause && !ascPre.suspTime;
		});
	}

	// the map from the title's first key (or as it is reached), once its sync with the server has settled
	static void Map()
	{
		if (ascPre.AW_ACTNO[ascPre.baseAct] != ascPre.GMAP_TITLE && ascPre.AW_ACTNO[ascPre.baseAct] != ascPre.GMAP_MAIN) Key(0);
		Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 1344 && !ascPre.scanPause && !ascPre.suspTime);
	}

	// a tap on point i of the map's page (point i is stage i of the page); with open, on to the stage's panel
	static void Point(int i, bool open = true)
	{
		int g = (int)typeof(gameMain).GetField("gmapAct", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ascPre.gma);
		int st = ascPre.CUB[1] % 3 * 26 + i * 2;
		Tap(ascPre.AW_FARRAY[g][st] + ascPre.AW_PX[ascPre.contAct] - 40f, ascPre.AW_FARRAY[g][st + 1] + 120f);
		if (open) Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1544, true);
	}

	// the player's turn: the tutorials and the stage's event notice read, the legal squares marked
	static void Turn()
	{
		Run(() =>
		{
			if (ascPre.AW_PHASE[ascPre.baseAct] == 4117 && ascPre.AW_COUNT1[ascPre.baseAct] == 0 && Has("確認"))
			{
				Key(Find("確認"));
			}
			return ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.FIELD_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 4176
				&& ascPre.plSide == 1 && ascPre.tutoAct <= 0 && ascPre.dipaAct <= 0;
		}, true);
	}

	// left by the field menu's 中断, back on the title
	static void Suspend()
	{
		Key(0);
		Choose("中断");
		Title();
	}

	// the title's resume key (2) and はい, on to the player's turn
	static void Resume()
	{
		Key(2);
		Choose("はい");
		Turn();
	}

	// the suspended match's squares (stones or room for one), as the save keeps them
	static List<int> Squares()
	{
		List<int> l = new List<int>();
		for (int c = 0; c < 144; c++)
			if ((ascPre.recordData[0x800 + c] & ascPre.BA_KOMA) != 0 || ascPre.recordData[0x890 + c] != 0) l.Add(c);
		return l;
	}

	// the suspended match set near its end: every square the player's but the stage's event square, the computer's
	// stone above it and the computer's last square; returns the event square and that last square
	static int Saved(out int last)
	{
		List<int> sq = Squares();
		int ev = sq.Find(c => (ascPre.recordData[0x800 + c] & 0x1f0000) >= ascPre.BOV_EVE && (ascPre.recordData[0x800 + c] & 0x1f0000) < ascPre.BOV_KEY);
		foreach (int c in sq) ascPre.recordData[0x890 + c] = 1;
		ascPre.recordData[0x890 + ev] = 0;
		last = sq[sq.Count - 1];
		ascPre.recordData[0x890 + ev - 12] = ascPre.recordData[0x890 + last] = 2;
		return ev;
	}

	static int Count(Func<int, bool> f, bool first = false)
	{
		int n = 0;
		for (int c = 0; c < 144; c++)
		{
			if (!f(c)) continue;
			if (first) return c;
			n++;
		}
		return first ? -1 : n;
	}

	static int Lives()
	{
		return ascPre.gma.decoInt(ascPre.recordData[ascPre.REC_HART]);
	}

	// the text of the open timed dialog
	static string Said()
	{
		for (int i = 0; i < ascPre.AW_ACTNO.Length; i++)
			if (ascPre.AW_BLINK[i] != 0 && ascPre.AW_ACTNO[i] == ascPre.DIALOG_TIME && ascPre.AW_STRING[i] != null) return ascPre.AW_STRING[i][0];
		return null;
	}

	// the soft key shown with this label (or this key data), or -1
	static int Find(string label, int data = -1)
	{
		for (int a = ascPre.skeyArea; a < ascPre.skeyAreEn; a++)
			if (ascPre.softData[a] != 0 && !ascPre.softNoTouch[a] && (data >= 0 ? ascPre.softData[a] == data : ascPre.soft_STR[a] == label)) return a;
		return -1;
	}

	static bool Has(string label, int data = -1)
	{
		return Find(label, data) >= 0 && !ascPre.noTouch;
	}

	// the key with this label (or this key data) once it is shown
	static void Choose(string label, int data = -1)
	{
		Run(() => Has(label, data));
		Key(Find(label, data));
	}

	// a tap on soft key k, in the middle of its box
	static void Key(int k)
	{
		Tap((ascPre.soft_SX[k] + ascPre.soft_EX[k]) / 2f, (ascPre.soft_SY[k] + ascPre.soft_EY[k]) / 2f);
	}

	// a tap at x, y of the game's 640x960 layout (y down), in screen pixels as example/ turns them
	static void Tap(float x, float y)
	{
		float w = Screen.width, h = Screen.height, hoX = 0f, hoY = 0f;
		if (w / h <= 640f / 960f) hoY = (h - w / (640f / 960f)) / 2f;
		else hoX = (w - h * (640f / 960f)) / 2f;
		Host.Tap(hoX + x * (w - hoX * 2f) / 640f, hoY + (ascPre.GAMESC_SIZEY - y) * (h - hoY * 2f) / ascPre.GAMESC_SIZEY);
		Frames(2);
	}

	// a tap on square c of the board, where the battle camera shows it
	static void Cell(int c)
	{
		Vector3 s = ascPre.btCamera.WorldToScreenPoint(ascPre.coliObject[c].transform.position);
		Host.Tap(s.x, s.y);
		Frames(2);
	}
}
