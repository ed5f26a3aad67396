// The Photon stand-in's server (stubs/Photon/Photon.cs), part of the game-server stand-in: the rooms, their
// properties and the RPCs in transit for every game that uses this server stand-in. Requests and answers are
// JSON (/photon/list, create, join, leave, rpc, poll); a player is the id its game sends, and one not heard
// from for 10 seconds has left its room.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class GameServer
{
	class proom { public string name; public bool visible, open; public int max; public Hashtable props; public ArrayList lobby; public Dictionary<string, ArrayList> inbox = new Dictionary<string, ArrayList>(); }
	Dictionary<string, proom> prooms = new Dictionary<string, proom>();
	Dictionary<string, long> heard = new Dictionary<string, long>();

	byte[] photon(string op, byte[] body)
	{
		Hashtable q = (Hashtable)MiniJSON.jsonDecode(Encoding.UTF8.GetString(body));
		string me = (string)q["me"];
		long now = Environment.TickCount64;
		heard[me] = now;
		foreach(proom r in new List<proom>(prooms.Values))
			foreach(string p in new List<string>(r.inbox.Keys))
				if(now - heard[p] > 10000) leave(r, p);
		proom rm;
		prooms.TryGetValue(q["room"] as string ?? "", out rm);
		object a = null;
		switch(op){
		case "list":
			ArrayList l = new ArrayList();
			foreach(proom r in prooms.Values) if(r.visible) l.Add(info(r, true));
			a = l;
			break;
		case "create":
			if(rm != null) break;
			rm = new proom{ name = (string)q["room"], visible = (bool)q["visible"], open = (bool)q["open"], max = Convert.ToInt32(q["max"]),
				props = (Hashtable)q["props"], lobby = (ArrayList)q["lobby"] };
			prooms[rm.name] = rm;
			goto case "join";
		case "join":
			if(rm == null || !rm.open || rm.inbox.Count >= rm.max) break;
			rm.inbox[me] = new ArrayList();
			a = info(rm, false);
			break;
		case "leave":
			if(rm != null) leave(rm, me);
			break;
		case "rpc":
			if(rm != null) foreach(KeyValuePair<string, ArrayList> p in rm.inbox) if(p.Key != me) p.Value.Add(q["call"]);
			break;
		case "poll":
			if(rm == null || !rm.inbox.ContainsKey(me)) break;
			Hashtable h = info(rm, false);
			h["calls"] = rm.inbox[me];
			rm.inbox[me] = new ArrayList();
			a = h;
			break;
		}
		return Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(a));
	}

	// the room as a player sees it, or as the lobby lists it: then only the properties named for the lobby
	Hashtable info(proom r, bool listed)
	{
		Hashtable p = new Hashtable();
		foreach(DictionaryEntry e in r.props) if(!listed || r.lobby.Contains(e.Key)) p[e.Key] = e.Value;
		return new Hashtable{ {"name", r.name}, {"count", r.inbox.Count}, {"open", r.open}, {"props", p} };
	}

	// the room is gone once its last player has left
	void leave(proom r, string p)
	{
		r.inbox.Remove(p);
		if(r.inbox.Count == 0) prooms.Remove(r.name);
	}
}
