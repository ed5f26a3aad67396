// The start: does the engine host's part for the game (or its ad sample) and no more. Builds the scene, starts
// the game-server stand-in on 127.0.0.1, runs the engine stand-in's loop at 30 frames a second with the taps,
// back keys and button presses given, prints where the game is and, at the end, the soft keys to tap. Lines typed
// while it runs (tap X Y, back, text TEXT, press LABEL, keys) are done before the next frame. With --server it
// uses another game's server stand-in, so that the two games meet online.
//
//   dotnet run --project example -- [--frames N] [--tap FRAME X Y]... [--back FRAME]... [--text FRAME TEXT]...
//                                   [--data DIR] [--server URL] [--adsample [--press FRAME LABEL]...]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Zensatra.Ad;

public static class Program
{
	static int Main(string[] args)
	{
		int frames = 300;
		bool adsample = false;
		string url = null;
		// frame -> what the player does before that frame
		Dictionary<int, List<Action>> acts = new Dictionary<int, List<Action>>();
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
				case "--frames": frames = int.Parse(args[++i]); break;
				case "--data": Environment.SetEnvironmentVariable("ZENSATRA_DATA", args[++i]); break;
				case "--adsample": adsample = true; break;
				case "--server": url = args[++i]; break;
				case "--tap":
					{
						int f = int.Parse(args[++i]);
						float x = float.Parse(args[++i], CultureInfo.InvariantCulture), y = float.Parse(args[++i], CultureInfo.InvariantCulture);
						at(acts, f, () => Host.Tap(x, y));
						break;
					}
				case "--back": at(acts, int.Parse(args[++i]), Host.Back); break;
				case "--press":
					{
						int f = int.Parse(args[++i]);
						string label = args[++i];
						at(acts, f, () => Host.PressButton(label));
						break;
					}
				case "--text":
					{
						int f = int.Parse(args[++i]);
						string text = args[++i];
						at(acts, f, () => Host.KeyboardText(text));
						break;
					}
				default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: example [--frames N] [--tap FRAME X Y]... [--back FRAME]... [--text FRAME TEXT]... [--data DIR] [--server URL] [--adsample [--press FRAME LABEL]...]");
			return 2;
		}

		GameServer server = null;
		if (url == null)
		{
			server = new GameServer();
			server.Start();
			url = server.Url;
		}
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", url);
		Console.WriteLine("server stand-in: " + url + ", save folder: " + Application.persistentDataPath);
		GameObject root = Scene.Build(adsample);
		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) typed.Enqueue(l); }) { IsBackground = true }.Start();

		// the process numbers by the names ascPre gives them (TINIT_MAIN to TUTO_MAIN)
		Dictionary<int, string> names = new Dictionary<int, string>();
		bool on = false;
		foreach (FieldInfo fi in typeof(ascPre).GetFields())
		{
			on |= fi.Name == "TINIT_MAIN";
			if (on && fi.IsLiteral && fi.FieldType == typeof(int) && !names.ContainsKey((int)fi.GetRawConstantValue())) names[(int)fi.GetRawConstantValue()] = fi.Name;
			if (fi.Name == "TUTO_MAIN") break;
		}
		string seen = null;
		int f0 = 0;
		Stopwatch clock = Stopwatch.StartNew();
		for (; f0 < frames && !Host.QuitRequested; f0++)
		{
			List<Action> todo;
			if (acts.TryGetValue(f0, out todo)) foreach (Action a in todo) a();
			string line;
			while (typed.TryDequeue(out line)) command(line.Trim().Split(' ', 2));
			Host.Frame();
			// the base act (the screen) and the dialog over it, or the ad sample's screen and ad managers, when they change
			string now = adsample ? sample(root) : ascPre.baseAct == 0 ? null : "act " + show(names, ascPre.baseAct) + (ascPre.dipaAct > 0 ? ", dialog " + show(names, ascPre.dipaAct) : "");
			if (now != seen) Console.WriteLine("frame " + f0 + ": " + (seen = now));
			// 30 frames a second, as OSC.Awake asks
			int wait = (int)((f0 + 1) * 1000L / 30 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
		Console.WriteLine(Host.QuitRequested ? "the game quit at frame " + f0 : "ran " + f0 + " frames");
		if (Host.OpenedURL != null) Console.WriteLine("last opened URL: " + Host.OpenedURL);
		if (!adsample) keys();
		if (server != null) server.Stop();
		return 0;
	}

	static void command(string[] c)
	{
		try
		{
			switch (c[0])
			{
			case "tap":
				string[] xy = c[1].Split(' ');
				Host.Tap(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
				break;
			case "back": Host.Back(); break;
			case "text": Host.KeyboardText(c[1]); break;
			case "press": Host.PressButton(c[1]); break;
			case "keys": keys(); break;
			default: throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("? tap X Y, back, text TEXT, press LABEL, keys");
		}
	}

	static string show(Dictionary<int, string> names, int ix)
	{
		string n;
		int act = ascPre.AW_ACTNO[ix];
		return act + " (" + (names.TryGetValue(act, out n) ? n : "0x" + act.ToString("X")) + ") phase " + ascPre.AW_PHASE[ix];
	}

	static string sample(GameObject root)
	{
		const BindingFlags PRIV = BindingFlags.NonPublic | BindingFlags.Instance;
		ZensatraAdSample z = root.GetComponent<ZensatraAdSample>();
		string s = "ad sample " + typeof(ZensatraAdSample).GetField("state", PRIV).GetValue(z), movie = (string)typeof(ZensatraAdSample).GetField("movieResult", PRIV).GetValue(z);
		if (movie.Length > 0) s += " (movie " + movie + ")";
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(AdManager)))
		{
			AdManager m = (AdManager)o;
			s += ", " + m.name + (!m.isInitialized ? " loading" : m.adNetworkCurrent == null ? " no network" : " on " + m.adNetworkCurrent.id);
			if (m.gameObject.GetComponentsInChildren<AdView>(false).Length > 0) s += " with banner";
		}
		return s;
	}

	static void at(Dictionary<int, List<Action>> acts, int f, Action a)
	{
		if (!acts.ContainsKey(f)) acts[f] = new List<Action>();
		acts[f].Add(a);
	}

	// the soft keys a tap can hit now (OSC.touch_refresh/arsoft), with their boxes in screen pixels as Host.Tap takes them
	static void keys()
	{
		// OSC.Start's letterbox of the 640x960 layout, and touconX/touconY turned round (screen y counts up)
		float w = Screen.width, h = Screen.height, hoX = 0f, hoY = 0f;
		if (w / h <= 640f / 960f) hoY = (h - w / (640f / 960f)) / 2f;
		else hoX = (w - h * (640f / 960f)) / 2f;
		Func<float, float> sx = x => hoX + x * (w - hoX * 2f) / 640f;
		Func<float, float> sy = y => hoY + (ascPre.GAMESC_SIZEY - y) * (h - hoY * 2f) / ascPre.GAMESC_SIZEY;
		Console.WriteLine("soft keys (screen pixels, y up)" + (ascPre.noTouch ? ", touch is off now:" : ":"));
		int shown = 0;
		for (int a = ascPre.skeyArea; a < ascPre.skeyAreEn; a++)
		{
			if (ascPre.softData[a] == 0 || ascPre.softNoTouch[a] || (ascPre.suspTime && a < 15)) continue;
			float x0 = sx(ascPre.soft_SX[a]), x1 = sx(ascPre.soft_EX[a]), y0 = sy(ascPre.soft_EY[a]), y1 = sy(ascPre.soft_SY[a]);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  key {0,3} {1,-14} x {2:0}..{3:0} y {4:0}..{5:0}  tap {6:0} {7:0}",
				a, ascPre.soft_STR[a] ?? "", x0, x1, y0, y1, (x0 + x1) / 2f, (y0 + y1) / 2f));
			shown++;
		}
		if (shown == 0) Console.WriteLine("  (none)");
		// in a match, on this player's turn, the squares a piece may be put on
		if (ascPre.AW_ACTNO[ascPre.baseAct] != ascPre.FIELD_MAIN || ascPre.AW_PHASE[ascPre.baseAct] != 4176 || ascPre.plSide != 1) return;
		for (int c = 0; c < 144; c++)
		{
			if (ascPre.checkBoard[c] <= 256) continue;
			Vector3 p = ascPre.btCamera.WorldToScreenPoint(ascPre.coliObject[c].transform.position);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  square {0,3} row {1,2} column {2,2}  tap {3:0} {4:0}", c, c / 12, c % 12, p.x, p.y));
		}
	}
}
