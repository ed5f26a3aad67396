// Stands in for Photon PUN (PhotonNetwork, Room, RoomInfo, PhotonView, PhotonTargets, PunRPC,
// Photon.MonoBehaviour). The rooms, their properties and the RPCs in transit are kept by the game-server
// stand-in (stubs/GameServer/PhotonRooms.cs), reached over HTTP at ZENSATRA_SERVER as the game's own requests
// are, so the games that share one server stand-in meet in its rooms. Every answer comes back on a later
// frame through the callbacks PUN sends to the scene's behaviours.
using System;
using System.Collections;
using System.Globalization;
using System.Net.Http;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute {
}

public enum PhotonTargets {
	Others,
}

public class RoomInfo {
	public string name;
	public int playerCount;
	public bool open;
	public ExitGames.Client.Photon.Hashtable customProperties;

	// as the server stand-in sends it
	internal RoomInfo(Hashtable a) {
		name = (string)a["name"];
		playerCount = Convert.ToInt32(a["count"]);
		open = (bool)a["open"];
		customProperties = new ExitGames.Client.Photon.Hashtable();
		foreach(DictionaryEntry e in (Hashtable)a["props"]) customProperties[e.Key] = e.Value;
	}
}

public class Room : RoomInfo {
	internal Room(Hashtable a) : base(a) {
	}
}

public class PhotonView : Photon.MonoBehaviour {
	/// <summary>
	/// Others: the method marked [PunRPC] runs, on a later frame, on each other player's view of the
	/// same name. Nothing is sent when this player is in no room.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		if(PhotonNetwork.room == null) return;
		Hashtable q = new Hashtable();
		q["call"] = new ArrayList { name, methodName, new ArrayList(parameters) };
		PhotonNetwork.ask("rpc", q);
	}

	internal void call(string methodName, ArrayList args) {
		foreach(UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null || !m.IsDefined(typeof(PunRPC), true)) continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] v = new object[ps.Length];
			for(int i = 0; i < v.Length; i++) v[i] = Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
			m.Invoke(mb, v);
		}
	}
}

public static class PhotonNetwork {
	// kept as set; this server sends nothing on a schedule
	public static int sendRate;
	public static int sendRateOnSerialize;
	public static string playerName;

	public static bool connected { get; private set; }
	public static Room room { get; private set; }
	static bool inLobby;
	// this game on the server stand-in
	static readonly string me = Guid.NewGuid().ToString("N");
	static readonly HttpClient http = new HttpClient();

	class pump : UnityEngine.MonoBehaviour {
		// in a room, each frame: its players and properties as the server keeps them, and the RPCs sent here
		void Update() {
			if(room == null) return;
			Hashtable a = ask("poll", null) as Hashtable;
			if(a == null) {
				// the server has no place for this player in the room any more
				room = null;
				send("OnLeftRoom");
				return;
			}
			room = new Room(a);
			foreach(ArrayList c in (ArrayList)a["calls"])
				foreach(UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
					if(o.name == (string)c[0]) ((PhotonView)o).call((string)c[1], (ArrayList)c[2]);
		}
	}
	static pump pm;

	// a request to the server stand-in, with this player and its room; its answer, or null when there is none
	internal static object ask(string op, Hashtable q) {
		string url = Environment.GetEnvironmentVariable("ZENSATRA_SERVER");
		if(string.IsNullOrEmpty(url)) return null;
		q = q ?? new Hashtable();
		q["me"] = me;
		if(room != null) q["room"] = room.name;
		try {
			HttpResponseMessage r = http.Send(new HttpRequestMessage(HttpMethod.Post, url + "/photon/" + op) {
				Content = new StringContent(MiniJSON.jsonEncode(q), Encoding.UTF8)
			});
			return MiniJSON.jsonDecode(r.Content.ReadAsStringAsync().Result);
		} catch(HttpRequestException) {
			return null;
		}
	}

	internal static void later(int frames, Action a) {
		if(pm == null) pm = new GameObject("PhotonMono").AddComponent<pump>();
		pm.StartCoroutine(wait(frames, a));
	}
	static IEnumerator wait(int frames, Action a) {
		int f = Time.frameCount + frames;
		while(Time.frameCount < f) yield return null;
		a();
	}
	// as PUN does: the message goes to every active object, whoever implements it
	static void send(string msg) {
		foreach(GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) g.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Connects and goes into the lobby: OnJoinedLobby, then OnReceivedRoomListUpdate a frame later.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion) {
		if(connected) return false;
		later(1, () => { connected = inLobby = true; send("OnJoinedLobby"); });
		later(2, () => send("OnReceivedRoomListUpdate"));
		return true;
	}

	/// <summary>
	/// At once; answers still on their way are dropped, and a room this player was in is left
	/// (OnLeftRoom on a later frame).
	/// </summary>
	public static void Disconnect() {
		if(pm != null) pm.StopAllCoroutines();
		bool inRoom = room != null;
		leave();
		connected = inLobby = false;
		if(inRoom) later(1, () => send("OnLeftRoom"));
	}

	/// <summary>
	/// The rooms that are visible, with only the properties named for the lobby.
	/// </summary>
	public static RoomInfo[] GetRoomList() {
		ArrayList l = inLobby ? ask("list", null) as ArrayList : null;
		if(l == null) return new RoomInfo[0];
		return Array.ConvertAll(l.ToArray(), a => new RoomInfo((Hashtable)a));
	}

	/// <summary>
	/// OnJoinedRoom, or OnPhotonRandomJoinFailed when the room is gone, closed or full by then.
	/// </summary>
	public static bool JoinRoom(string roomName) {
		if(!inLobby) return false;
		later(1, () => enter(ask("join", new Hashtable { { "room", roomName } }), "OnPhotonRandomJoinFailed"));
		return true;
	}

	/// <summary>
	/// A null name gets a new unique one. The lobby lists only the properties named in
	/// propsToListInLobby.
	/// </summary>
	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers,
		ExitGames.Client.Photon.Hashtable customRoomProperties, string[] propsToListInLobby) {
		if(!inLobby) return false;
		Hashtable q = new Hashtable { { "room", roomName ?? Guid.NewGuid().ToString() }, { "visible", isVisible }, { "open", isOpen },
			{ "max", maxPlayers }, { "props", customRoomProperties ?? new Hashtable() }, { "lobby", propsToListInLobby ?? new string[0] } };
		later(1, () => enter(ask("create", q), "OnPhotonCreateRoomFailed"));
		return true;
	}

	/// <summary>
	/// OnLeftRoom on a later frame; the room is gone once its last player has left.
	/// </summary>
	public static bool LeaveRoom() {
		if(room == null) return false;
		later(1, () => {
			leave();
			send("OnLeftRoom");
		});
		return true;
	}

	static void enter(object a, string failed) {
		if(a == null) {
			send(failed);
			return;
		}
		room = new Room((Hashtable)a);
		inLobby = false;
		send("OnJoinedRoom");
	}

	static void leave() {
		if(room == null) return;
		ask("leave", null);
		room = null;
	}
}
