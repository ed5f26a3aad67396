// Stands in for the game's servers: the game server comuco.cs posts to (app./match./stg./dev.gameserver.example,
// index.php/...; little-endian binary replies as comuco.parseReceive reads them), the resource host
// (res.gameserver.example: slist.txt and the files it names) and the ad server the ad library posts MsgPack to
// (adserver.example). Listens on 127.0.0.1 only; the WWW stand-in sends the *.example hosts here (ZENSATRA_SERVER).
// Every answer is worked out from the request and a small in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MsgPack;

public partial class GameServer
{
	// index.php/... paths in comuco's request-number order (comuco.url_list, 101- follow 47)
	static readonly string[] PATHS = {
		"", "boot/top", "create/top", "stage/play", "stage/playresult", "friend/list", "friend/apply", "friend/remove",
		"friend/black", "friend/white", "stage/battle", "stage/btlres", "heart/top", "heart/r", "item/u", "item/pp",
		"item/p", "save/p", "save/s", "save/l", "user/rn", "user/rg", "user/ubs", "user/rpm", "user/pbs", "user/up",
		"battle/matching", "battle/start", "battle/finish", "battle/initial", "ranking/list", "user/rm", "user/cg",
		"save/ref", "stage/areastatus", "heart/s", "chara/list", "chara/data", "stage/playcredit", "access/log",
		"check/appid", "check/time", "admovie/start", "admovie/end", "admovie/check", "admovie2/check",
		"admovie2/start", "admovie2/end", "heart/a", "gub/item", "gub/setchara"
	};
	// reply sections in parseReceive's order, 1-based (0 is the status)
	const int CFG = 1, USER = 2, HART = 3, BAN = 4, SEKI = 5, SHOP = 6, HANA = 7, FRIEND = 10, NEWS = 11, MAIL = 12,
		LOG = 13, TRID = 14, ACODE = 15, SAVE = 16, GIFT = 17, ONE = 19, MATCH = 21, RANK = 22, ARRIVAL = 25,
		TIME = 26, MOVIE = 27, SECTIONS = 36;
	const int HAFO = 5, CHARGE = 1800, HARTLIMIT = 99;

	class user
	{
		public int id, chara, mode, lives = HAFO, wins, score;
		public long seen, since;
		public string appid, name, fid, code, token;
		public byte[] save;
		public Dictionary<int, int> best = new Dictionary<int, int>();
		// other user id -> {status (1 applied, 2 applied to me, 3 friends), I block them, wins, losses, draws}
		public Dictionary<int, int[]> rel = new Dictionary<int, int[]>();
		// notices: [0] news, [1] mail, [2] gifts
		public List<note>[] notes = { new List<note>(), new List<note>(), new List<note>() };
	}
	class note { public int id, param; public string date, title, mes; public int[] items = new int[0]; }
	class wait { public int id, type, opt, target, room, host, guest; public string pass; public long at; }

	HttpListener lis;
	Thread th;
	Random rnd = new Random();
	Dictionary<int, user> users = new Dictionary<int, user>();
	Dictionary<string, int> devices = new Dictionary<string, int>();
	Dictionary<string, int[]> trids = new Dictionary<string, int[]>();
	Dictionary<int, int[]> logs = new Dictionary<int, int[]>();
	List<wait> waits = new List<wait>();
	List<KeyValuePair<int, note>> posted = new List<KeyValuePair<int, note>>();
	HashSet<int>[][] arrival = new HashSet<int>[3][];
	int seq = 100, rooms;
	byte[] png;
	List<int[]> shop = new List<int[]>();
	int banver;

	public string Url { get; private set; }

	public int Start(int port = 0)
	{
		if(port == 0){
			TcpListener t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
		}
		for(int i = 0; i < 3; i++){
			arrival[i] = new HashSet<int>[ascPre.ALL_STAGE * 2];
			for(int j = 0; j < arrival[i].Length; j++) arrival[i][j] = new HashSet<int>();
		}
		// shop rows {item, type}: every item the item list describes, then the pass and the streak keeper
		for(int i = 0; i < eda.STB_SHOPITEM.Length / 2; i++)
			if(eda.STB_SHOPITEM[i * 2 + 1].Length > 0) shop.Add(new int[]{i, 1});
		shop.Add(new int[]{ascPre.EI_SEKISYO, 0});
		shop.Add(new int[]{ascPre.EI_RENSYO, 0});
		// the boards' version follows their content, so a cached copy of other boards is replaced
		foreach(short[] b in StageBoards.TBL_BANMEN) foreach(short s in b) banver = (banver * 31 + s) & 0xffff;
		banver = banver % 900 + 100;
		png = new UnityEngine.Texture2D(320, 50).EncodeToPNG();
		Post(2, "ようこそ", "ライフを1つお贈りします。", 1, 14, 1);
		lis = new HttpListener();
		lis.Prefixes.Add("http://127.0.0.1:" + port + "/");
		lis.Start();
		Url = "http://127.0.0.1:" + port;
		th = new Thread(loop);
		th.IsBackground = true;
		th.Start();
		return port;
	}

	public void Stop()
	{
		if(lis != null) lis.Close();
		lis = null;
	}

	void loop()
	{
		HttpListener l = lis;
		while(l.IsListening){
			HttpListenerContext c;
			try { c = l.GetContext(); } catch(Exception) { return; }
			byte[] r = null;
			int st = 500;
			try {
				MemoryStream m = new MemoryStream();
				c.Request.InputStream.CopyTo(m);
				lock(this) r = serve(c.Request.Headers["X-Example-Host"] ?? "", c.Request.Url.AbsolutePath, c.Request.ContentType, m.ToArray());
				st = r != null ? 200 : 404;
			} catch(Exception e) {
				Console.Error.WriteLine("GameServer: " + e);
				r = null;
			}
			try {
				c.Response.StatusCode = st;
				// the length told first: the reply goes out in one piece, with no closing chunk left to wait on
				c.Response.ContentLength64 = r != null ? r.Length : 0;
				if(r != null) c.Response.OutputStream.Write(r, 0, r.Length);
				c.Response.Close();
			} catch(Exception) {
				// the game gave up waiting
			}
		}
	}

	byte[] serve(string host, string path, string type, byte[] body)
	{
		if(path.StartsWith("/photon/")) return photon(path.Substring(8), body);
		if(host.EndsWith("adserver.example")) return ad(path, body);
		if(host.StartsWith("res.") || path.StartsWith("/res/")) return res(path.Substring(path.LastIndexOf('/') + 1));
		if(!path.StartsWith("/index.php/")) return null;
		int no = Array.IndexOf(PATHS, path.Substring(11));
		if(no <= 0) return null;
		return game(no > 47 ? no - 48 + 101 : no, form(type, body));
	}

	// the resource list names a few blank images, each served as it is asked for
	byte[] res(string name)
	{
		if(name == "slist.txt"){
			StringBuilder s = new StringBuilder();
			for(int i = 1; i <= 4; i++) s.Append("001 additional_BG_0" + i + ".png\r\n");
			return Encoding.ASCII.GetBytes(s + "END\r\n");
		}
		return name.StartsWith("additional_BG_") ? png : null;
	}

	//////// the game server

	byte[] game(int no, Dictionary<string, object> f)
	{
		byte[][] sec = new byte[SECTIONS + 1][];
		int st = 200;
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		user u;
		users.TryGetValue(n(f, "userid"), out u);
		if(u != null) u.seen = now;
		int tid = n(f, "targetid"), add = 0;
		user t;
		users.TryGetValue(tid, out t);
		switch(no){
		case 1:
		case 2:
			// only create/top makes a new player; boot/top takes on again a player that an earlier run
			// of this stand-in made (its players are kept in memory only)
			if(u == null && no == 1 && n(f, "userid") <= 0){ st = 201; break; }
			if(u == null) u = make(n(f, "userid"), s(f, "appid"), s(f, "name"));
			else if(u.appid != s(f, "appid")){
				st = 504;		// moved to another device by its transfer code
				break;
			}
			u.mode = n(f, "mode");
			u.seen = now;
			if(no == 2) u.chara = n(f, "cid");
			sec[CFG] = config();
			sec[USER] = usr(u);
			sec[HART] = hart(u, now, 0);
			if(n(f, "stgver") != banver) sec[BAN] = ban();
			sec[SEKI] = bin(w => {
				w.Write((ushort)40);
				// gate k of a course asks for 3 to 7 wins, more further on
				for(int i = 0; i < 40; i++){ w.Write((ushort)i); w.Write((byte)(3 + i % 20 / 4)); w.Write((ushort)0); }
			});
			sec[SHOP] = catalogue();
			sec[HANA] = bin(w => {
				// petal kinds 1-12: seconds off the refill (0: one life); the last row (code 1000) is the level
				byte[] heal = {5, 10, 15, 20, 30, 40, 0, 60, 90, 120, 0, 0, 2};
				w.Write((ushort)heal.Length);
				for(int i = 0; i < heal.Length; i++){ w.Write((ushort)(i < 12 ? i + 1 : 1000)); w.Write(heal[i]); w.Write((ushort)0); }
			});
			sec[FRIEND] = friends(u, now);
			for(int i = 0; i < 3; i++) sec[i == 2 ? GIFT : NEWS + i] = notes(u, i);
			sec[ARRIVAL] = arrivals();
			sec[TIME] = time(now);
			sec[MOVIE] = movie(u);
			break;
		case 3:
		case 10:
			if(u == null){ st = 201; break; }
			u.mode = n(f, "mode");
			u.chara = n(f, "cid");
			int sn = stage(n(f, "stage"));
			if(sn >= 0) arrival[0][sn].Add(u.id);
			if(no == 10 && t != null && t != u){
				logs[++seq] = new int[]{u.id, tid};
				sec[LOG] = log(u, tid, seq);
			}
			break;
		case 4:
			if(u == null){ st = 201; break; }
			int rn = stage(n(f, "stage")), ev = n(f, "eval");
			if(rn >= 0) arrival[n(f, "own") > n(f, "enemy") ? 2 : 1][rn].Add(u.id);
			// the ranking score is the sum of the best stars of each stage
			int bs;
			u.best.TryGetValue(n(f, "stage"), out bs);
			if(ev > bs){ u.best[n(f, "stage")] = ev; u.score += ev - bs; }
			// a loss or a draw (no stars) costs a life; the game then reads its lives with heart/top
			if(ev <= 0) spend(u, now, 1);
			break;
		case 11:
			if(u == null){ st = 201; break; }
			int me = n(f, "s"), he = n(f, "tgs"), lg = n(f, "log");
			if(t != null && t != u && logs.Remove(lg)){
				// both games of an online match report it: the other's log of it is closed too, so it counts once
				foreach(int k in new List<int>(logs.Keys)) if(logs[k][0] == tid && logs[k][1] == u.id) logs.Remove(k);
				rel(u, tid)[me > he ? 2 : (me < he ? 3 : 4)]++;
				rel(t, u.id)[me < he ? 2 : (me > he ? 3 : 4)]++;
				if(me > he) u.wins++;
			}
			// a loss or a draw costs the reporting player a life, as a stage's does; each game reports for itself
			if(me <= he) spend(u, now, 1);
			sec[LOG] = log(u, tid, lg);
			break;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			if(u == null){ st = 201; break; }
			if(no > 5 && (t == null || t == u)){ st = 501; break; }
			if(no == 6 || (no == 9 && n(f, "apply") != 0)){
				if(no == 9) rel(u, tid)[1] = 0;
				int[] a = rel(u, tid), b = rel(t, u.id);
				// a request to someone who asked me first makes friends
				if(b[1] == 0 && a[0] != 3){
					a[0] = b[0] == 1 ? 3 : 1;
					b[0] = b[0] == 1 ? 3 : 2;
				}
			}else if(no == 7 || no == 8 || no == 9){
				rel(u, tid)[0] = rel(t, u.id)[0] = 0;
				rel(u, tid)[1] = no == 8 ? 1 : 0;
			}
			sec[FRIEND] = friends(u, now);
			break;
		case 12:
		case 13:
		case 35:
		case 101:
			if(u == null){ st = 201; break; }
			refill(u, now);
			if(no == 13) spend(u, now, n(f, "v"));
			else if(no == 35) u.since -= n(f, "v");
			else if(no == 101) add = n(f, "v");
			u.lives += add;
			sec[HART] = hart(u, now, add);
			break;
		case 15:
			if(u == null){ st = 201; break; }
			if(row(n(f, "article")) < 0){ st = 205; break; }
			string id = "T" + u.id + "-" + (++seq);
			trids[id] = new int[]{u.id, n(f, "article")};
			sec[TRID] = blk(w => str(w, id));
			break;
		case 16:
			int[] tr = null;
			// a receipt counts only for the transaction given for that article, and only as the billing stand-in
			// issues it for that article's product (the product id it hands to onPurchaseSuccessed)
			if(u == null || !trids.TryGetValue(s(f, "trid"), out tr) || tr[0] != u.id || tr[1] != n(f, "article")
					|| s(f, "recipt") != product(tr[1])){
				st = 420;
				break;
			}
			trids.Remove(s(f, "trid"));
			int[] sr = shop[row(tr[1])];
			if(sr[0] == 14){
				refill(u, now);
				u.lives += vol(tr[1] % 100);
			}
			break;
		case 18:
			if(u == null){ st = 201; break; }
			u.save = (byte[])f["s"];
			if(u.code == null){
				string c;
				do c = code(); while(find(x => x.code == c) != null);
				u.code = c;
			}
			sec[ACODE] = blk(w => str(w, u.code));
			break;
		case 19:
			user o = find(x => x.code != null && x.code == s(f, "code"));
			if(o == null){ st = 207; break; }
			// a code moves the save once, to the device that asked; that device goes on as the user
			o.code = null;
			o.appid = s(f, "appid");
			devices[o.appid] = o.id;
			sec[SAVE] = blk16(w => w.Write(o.save));
			break;
		case 33:
			if(t != null && t.save != null) sec[SAVE] = blk16(w => w.Write(t.save));
			break;
		case 40:
			int dv;
			// a device no player was made on is unknown
			if(devices.TryGetValue(s(f, "appid"), out dv)) sec[USER] = usr(users[dv]);
			else st = 201;
			// comuco reads the settings whatever the status: a new install gets them too
			sec[CFG] = config();
			break;
		case 41:
			sec[TIME] = time(now);
			break;
		case 20:
		case 21:
		case 31:
			if(u == null){ st = 201; break; }
			List<string> ids = new List<string>(s(f, no == 20 ? "newsids" : (no == 21 ? "giftids" : "mailids")).Split(','));
			List<note> rd = u.notes[no == 20 ? 0 : (no == 31 ? 1 : 2)];
			// a gift's lives are the player's once the game says it was read
			refill(u, now);
			foreach(note e in rd.FindAll(x => ids.Contains("" + x.id)))
				for(int i = 0; i + 2 < e.items.Length; i += 3) if(e.items[i] == 1 && e.items[i + 1] == 14) u.lives += e.items[i + 2];
			rd.RemoveAll(x => ids.Contains("" + x.id));
			break;
		case 22:
			if(u != null) u.mode = n(f, "mode");
			break;
		case 23:
			if(f.ContainsKey("friendid")) t = find(x => x.fid == s(f, "friendid"));
			if(u == null || t == null){ st = 501; break; }
			user q = t;
			sec[ONE] = blk(w => {
				w.Write(q.mode);
				w.Write((int)(now - q.seen));
				w.Write((byte)get(u, q.id)[0]);
				w.Write(q.id);
				w.Write(q.chara);
				str(w, q.name);
				str(w, q.fid);
				w.Write(q.score);
				w.Write(q.wins);
			});
			break;
		case 25:
			if(u == null){ st = 201; break; }
			u.name = s(f, "name");
			u.chara = n(f, "chara");
			sec[USER] = usr(u);
			break;
		case 26:
			if(u == null){ st = 201; break; }
			sec[MATCH] = matching(u, f, now);
			break;
		case 28:
		case 29:
			waits.RemoveAll(x => x.id == n(f, "userid"));
			break;
		case 30:
			if(u == null){ st = 201; break; }
			sec[RANK] = ranking(u);
			break;
		case 42:
		case 46:
			if(u == null){ st = 201; break; }
			u.token = code();
			sec[MOVIE] = movie(u);
			break;
		case 43:
		case 47:
			if(u == null){ st = 201; break; }
			// a finished movie with the token it was started with gives its life reward here
			string[] it = (s(f, "itemids") + ":").Split(':');
			int sec2;
			if(n(f, "result") == 1 && u.token != null && u.token == s(f, "token") && it[0] == "14" && int.TryParse(it[1], out sec2)){
				refill(u, now);
				if(sec2 >= CHARGE) add = 1;
				else u.since -= sec2;
			}
			u.token = null;
			refill(u, now);
			u.lives += add;
			sec[HART] = hart(u, now, add);
			sec[MOVIE] = movie(u);
			break;
		case 44:
		case 45:
			if(u == null){ st = 201; break; }
			sec[MOVIE] = movie(u);
			break;
		default:
			// access log, item use, generals got, area opened, stage credit: nothing the game reads back
			break;
		}
		return bin(w => {
			w.Write((ushort)st);
			for(int i = 1; i <= SECTIONS; i++){
				w.Write((byte)(sec[i] != null ? 1 : 0));
				if(sec[i] != null) w.Write(sec[i]);
			}
		});
	}

	user make(int id, string appid, string name)
	{
		user u = new user();
		bool fresh = id <= 0;
		if(fresh) while(users.ContainsKey(id = ++seq));
		u.id = id;
		u.appid = appid;
		u.name = name != "" ? name : "ゲスト";
		u.fid = u.id.ToString("D9");
		// a player taken on again has had the notices posted before
		if(fresh) foreach(KeyValuePair<int, note> p in posted) u.notes[p.Key].Add(p.Value);
		users[u.id] = u;
		devices[appid ?? ""] = u.id;
		return u;
	}

	/// <summary>
	/// A notice as the operator posts it, to every player and each one made later: kind 0 news, 1 mail, 2 gift
	/// (items: type, id, count each; type 1 an item, 14 lives).
	/// </summary>
	public void Post(int kind, string title, string mes, params int[] items)
	{
		note g = new note();
		g.date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		g.title = title;
		g.mes = mes;
		g.items = kind == 2 ? items : new int[0];
		lock(this){
			g.id = ++seq;
			posted.Add(new KeyValuePair<int, note>(kind, g));
			foreach(user u in users.Values) u.notes[kind].Add(g);
		}
	}

	user find(Predicate<user> p)
	{
		foreach(user u in users.Values) if(p(u)) return u;
		return null;
	}

	static readonly int[] none = new int[5];
	int[] get(user u, int id) { int[] r; return u.rel.TryGetValue(id, out r) ? r : none; }
	int[] rel(user u, int id)
	{
		int[] r;
		if(!u.rel.TryGetValue(id, out r)) u.rel[id] = r = new int[5];
		return r;
	}

	string code()
	{
		const string cs = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		char[] c = new char[12];
		for(int i = 0; i < c.Length; i++) c[i] = cs[rnd.Next(cs.Length)];
		return new string(c);
	}

	// comuco's stage number (stage + 1 + course * 1000) as the index of arrivalAll
	static int stage(int no)
	{
		int i = no / 1000 * ascPre.ALL_STAGE + no % 1000 - 1;
		return i >= 0 && i < ascPre.ALL_STAGE * 2 ? i : -1;
	}

	void refill(user u, long now)
	{
		if(u.lives >= HAFO){ u.since = 0; return; }
		long k = (now - u.since) / CHARGE;
		if(k <= 0) return;
		u.lives = (int)Math.Min(HAFO, u.lives + k);
		u.since = u.lives >= HAFO ? 0 : u.since + k * CHARGE;
	}

	// the lives refilled to now, then v of them spent
	void spend(user u, long now, int v)
	{
		refill(u, now);
		if(u.lives >= HAFO && u.lives - v < HAFO) u.since = now;
		u.lives = Math.Max(0, u.lives - v);
	}

	byte[] config()
	{
		return bin(w => {
			w.Write((ushort)6);
			w.Write(cfg(120, 0, HARTLIMIT));
			w.Write(cfg(140, banver, null));
			w.Write(cfg(180, 0, "http://app.gameserver.example/download"));
			w.Write(cfg(410, 0, "support@gameserver.example"));
			w.Write(cfg(460, 100, null));
			w.Write(cfg(500, 1, null));
		});
	}

	// the shop's article ids: row * 100 + tier
	int row(int article) { int r = article / 100 - 1; return r >= 0 && r < shop.Count && article % 100 < 3 ? r : -1; }
	static int vol(int tier) { return tier == 0 ? 1 : tier * 5; }
	string product(int article) { return "item" + shop[row(article)][0] + "_" + vol(article % 100); }

	//////// reply sections

	byte[] cfg(int key, int val, object extra)
	{
		return blk16(w => {
			w.Write(key);
			w.Write(val);
			if(extra is int) w.Write((int)extra);
			if(extra is string) str(w, (string)extra);
		});
	}

	byte[] usr(user u) { return blk(w => { w.Write(u.id); str(w, u.name); str(w, u.fid); }); }

	byte[] hart(user u, long now, int add)
	{
		refill(u, now);
		return blk(w => {
			w.Write((ushort)u.lives);
			w.Write((ushort)HAFO);
			w.Write(u.lives < HAFO ? (int)(CHARGE - (now - u.since)) : 0);
			w.Write(CHARGE);
			w.Write((ushort)add);
		});
	}

	// the stage boards (StageBoards.cs)
	byte[] ban()
	{
		byte[] b = bin(w => {
			w.Write((ushort)0);
			w.Write((ushort)StageBoards.TBL_BANMEN.Length);
			foreach(short[] s in StageBoards.TBL_BANMEN) foreach(short v in s) w.Write(v);
		});
		return bin(w => { w.Write(b.Length); w.Write(b); });
	}

	byte[] catalogue()
	{
		return bin(w => {
			w.Write((ushort)shop.Count);
			for(int i = 0; i < shop.Count; i++){
				int it = shop[i][0], tiers = it < 1000 ? 3 : 1;
				w.Write((ushort)shop[i][1]);
				w.Write(it);
				str(w, it < 1000 ? eda.STB_SHOPITEM[it * 2] : "");
				w.Write((ushort)tiers);
				for(int j = 0; j < tiers; j++){
					int k = j;
					w.Write(blk16(x => {
						x.Write((ushort)vol(k));
						x.Write((ushort)(vol(k) * 100 - k * 50));
						str(x, product((i + 1) * 100 + k));
						x.Write((i + 1) * 100 + k);
					}));
				}
			}
		});
	}

	byte[] friends(user u, long now)
	{
		List<byte[]> l = new List<byte[]>();
		foreach(KeyValuePair<int, int[]> r in u.rel){
			user o = users[r.Key];
			int blo = r.Value[1] | get(o, u.id)[1] * 2;
			if(r.Value[0] == 0 && (blo & 1) == 0) continue;
			l.Add(blk(w => {
				w.Write(o.id);
				str(w, o.name);
				w.Write((byte)r.Value[0]);
				w.Write((byte)blo);
				w.Write(o.mode);
				w.Write((int)(now - o.seen));
				w.Write(o.chara);
				w.Write(r.Value[2]);
				w.Write(r.Value[3]);
				w.Write(r.Value[4]);
			}));
		}
		return bin(w => { w.Write((ushort)l.Count); foreach(byte[] b in l) w.Write(b); });
	}

	byte[] notes(user u, int k)
	{
		List<note> l = u.notes[k];
		return bin(w => {
			w.Write((byte)l.Count);
			foreach(note e in l){
				w.Write(blk16(x => {
					x.Write(e.id);
					str(x, e.date);
					str(x, e.title);
					str(x, e.mes);
					if(k == 1) x.Write((byte)e.param);
					if(k == 2){
						x.Write((byte)(e.items.Length / 3));
						foreach(int v in e.items) x.Write(v);
					}
				}));
			}
		});
	}

	byte[] log(user u, int tid, int no) { return blk(w => { w.Write(no); w.Write((byte)get(u, tid)[0]); }); }

	byte[] arrivals()
	{
		int c = 0;
		for(int i = 0; i < arrival[0].Length; i++) if(arrival[0][i].Count > 0) c = i + 1;
		return bin(w => {
			w.Write((ushort)c);
			for(int i = 0; i < c; i++){
				int k = i;
				w.Write(blk16(x => {
					x.Write(k / ascPre.ALL_STAGE * 1000 + k % ascPre.ALL_STAGE + 1);
					x.Write(arrival[0][k].Count);
					x.Write(arrival[1][k].Count);
					x.Write(arrival[2][k].Count);
				}));
			}
		});
	}

	byte[] time(long now) { return blk16(w => w.Write((int)now)); }

	// a movie is always in stock; its reward is one of the items below 14 the item list describes, or time off the refill
	byte[] movie(user u)
	{
		return blk16(w => {
			w.Write((byte)1);
			w.Write((byte)20);
			w.Write((ushort)600);
			str(w, u.token ?? "");
			w.Write((ushort)5);
			List<int[]> l = shop.FindAll(r => r[0] < 14 && r[1] == 1);
			w.Write((ushort)l.Count);
			foreach(int[] r in l) w.Write(blk16(x => { x.Write(r[0]); x.Write(0); x.Write(0); x.Write(10); }));
		});
	}

	// two players asking with the same type, option and password (or naming each other) are put in one room
	byte[] matching(user u, Dictionary<string, object> f, long now)
	{
		waits.RemoveAll(x => now - x.at > 60);
		wait me = waits.Find(x => x.id == u.id);
		if(me == null){
			me = new wait();
			me.id = u.id;
			waits.Add(me);
		}
		me.at = now;
		if(me.room == 0){
			me.type = n(f, "type");
			me.opt = n(f, "option");
			me.target = n(f, "targetid");
			me.pass = s(f, "password");
			wait o = waits.Find(x => x != me && x.room == 0 && x.type == me.type && x.opt == me.opt && x.pass == me.pass
				&& x.target == (me.target != 0 ? u.id : 0) && (me.target == 0 || me.target == x.id));
			if(o != null){
				me.room = o.room = ++rooms;
				me.host = o.host = o.id;
				me.guest = o.guest = u.id;
			}
		}
		wait m = me;
		return blk(w => { w.Write(m.room != 0 ? 2 : 1); w.Write(m.room); w.Write(m.host); w.Write(m.guest); });
	}

	byte[] ranking(user u)
	{
		List<user> all = new List<user>(users.Values);
		all.Sort((a, b) => b.score - a.score);
		List<user> mine = all.FindAll(x => x == u || get(u, x.id)[0] == 3);
		return bin(w => {
			w.Write((ushort)1);
			str(w, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			w.Write(all.IndexOf(u) + 1);
			foreach(List<user> l in new List<user>[]{ all.GetRange(0, Math.Min(50, all.Count)), mine }){
				w.Write((ushort)l.Count);
				for(int i = 0; i < l.Count; i++){
					user x = l[i];
					int rk = i + 1;
					w.Write(blk(y => { y.Write(x.id); y.Write(x.chara); str(y, x.name); y.Write(rk); y.Write(x.score); }));
				}
			}
		});
	}

	//////// the ad server: MsgPack maps through the game's own BoxingPacker, every number sent as text

	byte[] ad(string path, byte[] body)
	{
		BoxingPacker bp = new BoxingPacker();
		if(!path.StartsWith("/index.php/")) return path.StartsWith("/banner/") ? png : null;
		Dictionary<object, object> q = body.Length > 0 ? (Dictionary<object, object>)bp.Unpack(body) : null;
		Dictionary<string, object> r = new Dictionary<string, object>();
		if(path == "/index.php/get_adnetwork" && q != null){
			Dictionary<string, object> z = new Dictionary<string, object>();
			z["image_url"] = "http://adserver.example/banner/1.png";
			z["click_url"] = "http://adserver.example/click/1";
			z["url_scheme"] = "banner1";
			z["priority"] = "10";
			Dictionary<string, object> a = new Dictionary<string, object>();
			a["ad_code"] = "zensatra";
			a["priority"] = "10";
			a["zensatra_ads"] = new object[]{z};
			r["adnetwork"] = new object[]{a};
			r["reload_time"] = "30";
			Dictionary<string, object> m1 = new Dictionary<string, object>();
			m1["movie_code"] = "unity_ads";
			m1["priority"] = "10";
			m1["game_id"] = "1";
			Dictionary<string, object> m2 = new Dictionary<string, object>();
			m2["movie_code"] = "adcolony";
			m2["priority"] = "5";
			m2["app_id"] = "app1";
			m2["zone_id"] = "zone1";
			r["movie"] = new object[]{m1, m2};
			r["movie_cnt"] = "1";
		}else if(!path.StartsWith("/index.php/exec_ad_result") || q == null) return null;
		return bp.Pack(r);
	}

	//////// request forms (urlencoded, or multipart when the save is attached) and the reply writer

	static Dictionary<string, object> form(string type, byte[] body)
	{
		Dictionary<string, object> f = new Dictionary<string, object>();
		if(type != null && type.StartsWith("multipart/form-data")){
			byte[] sep = Encoding.ASCII.GetBytes("--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"'));
			int p = find(body, sep, 0);
			while(p >= 0){
				int h = p + sep.Length + 2, d = find(body, Encoding.ASCII.GetBytes("\r\n\r\n"), h), e;
				if(d < 0 || (e = find(body, sep, d)) < 0) break;
				string head = Encoding.UTF8.GetString(body, h, d - h);
				int ni = head.IndexOf("name=") + 5;
				string name = head.Substring(ni).Split(';', '\r')[0].Trim('"');
				byte[] v = new byte[e - 2 - (d + 4)];
				Array.Copy(body, d + 4, v, 0, v.Length);
				f[name] = head.Contains("filename") ? (object)v : Encoding.UTF8.GetString(v);
				p = e;
			}
		}else{
			foreach(string kv in Encoding.UTF8.GetString(body).Split('&')){
				int i = kv.IndexOf('=');
				if(i > 0) f[Uri.UnescapeDataString(kv.Substring(0, i).Replace('+', ' '))] = Uri.UnescapeDataString(kv.Substring(i + 1).Replace('+', ' '));
			}
		}
		return f;
	}

	static int find(byte[] b, byte[] k, int from)
	{
		for(int i = from; i <= b.Length - k.Length; i++){
			int j = 0;
			while(j < k.Length && b[i + j] == k[j]) j++;
			if(j == k.Length) return i;
		}
		return -1;
	}

	static string s(Dictionary<string, object> f, string k) { object v; return f.TryGetValue(k, out v) ? v as string ?? "" : ""; }
	static int n(Dictionary<string, object> f, string k) { int v; int.TryParse(s(f, k), out v); return v; }

	static byte[] bin(Action<BinaryWriter> a)
	{
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		a(w);
		w.Flush();
		return m.ToArray();
	}
	// a record after its length: one byte, or two
	static byte[] blk(Action<BinaryWriter> a) { byte[] b = bin(a); return bin(w => { w.Write((byte)b.Length); w.Write(b); }); }
	static byte[] blk16(Action<BinaryWriter> a) { byte[] b = bin(a); return bin(w => { w.Write((ushort)b.Length); w.Write(b); }); }
	static void str(BinaryWriter w, string v) { byte[] b = Encoding.UTF8.GetBytes(v ?? ""); w.Write((ushort)b.Length); w.Write(b); }
}
