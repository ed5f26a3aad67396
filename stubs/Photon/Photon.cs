// Stands in for Photon PUN (PhotonNetwork, Room, RoomInfo, PhotonView, PhotonTargets, PunRPC,
// Photon.MonoBehaviour). The server is in-process: its rooms live in memory, shared by the whole
// process, and every answer comes back on a later frame through the callbacks PUN sends to the
// scene's behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
}

public class Room : RoomInfo {
	internal bool visible;
	internal int maxPlayers;
	internal string[] lobbyProps;
	// each player is the PhotonViews its scene held when it came in
	internal List<PhotonView[]> players = new List<PhotonView[]>();

	/// <summary>
	/// The room as the lobby lists it: only the properties named for the lobby.
	/// </summary>
	internal RoomInfo info() {
		RoomInfo r = new RoomInfo();
		r.name = name;
		r.playerCount = playerCount;
		r.open = open;
		r.customProperties = new ExitGames.Client.Photon.Hashtable();
		if(lobbyProps != null) foreach(string k in lobbyProps) if(customProperties.ContainsKey(k)) r.customProperties[k] = customProperties[k];
		return r;
	}
}

public class PhotonView : Photon.MonoBehaviour {
	/// <summary>
	/// Others: the method marked [PunRPC] runs, on a later frame, on each other player's view of the
	/// same name. Nothing is sent when this player is alone or in no room.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		Room rm = PhotonNetwork.room;
		if(rm == null) return;
		foreach(PhotonView[] p in rm.players) {
			if(p == PhotonNetwork.me) continue;
			foreach(PhotonView v in p) if(v.name == name) PhotonNetwork.later(1, () => v.call(methodName, parameters));
		}
	}

	void call(string methodName, object[] parameters) {
		if(this == null) return;
		foreach(UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null && m.IsDefined(typeof(PunRPC), true)) m.Invoke(mb, parameters);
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
	internal static PhotonView[] me;
	static Dictionary<string, Room> rooms = new Dictionary<string, Room>();

	class pump : UnityEngine.MonoBehaviour {
	}
	static pump pm;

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

	public static RoomInfo[] GetRoomList() {
		List<RoomInfo> r = new List<RoomInfo>();
		if(inLobby) foreach(Room rm in rooms.Values) if(rm.visible) r.Add(rm.info());
		return r.ToArray();
	}

	/// <summary>
	/// OnJoinedRoom, or OnPhotonRandomJoinFailed when the room is gone, closed or full by then.
	/// </summary>
	public static bool JoinRoom(string roomName) {
		if(!inLobby) return false;
		later(1, () => {
			Room rm;
			if(!rooms.TryGetValue(roomName, out rm) || !rm.open || rm.playerCount >= rm.maxPlayers) {
				send("OnPhotonRandomJoinFailed");
				return;
			}
			enter(rm);
		});
		return true;
	}

	/// <summary>
	/// A null name gets a new unique one. The lobby lists only the properties named in
	/// propsToListInLobby.
	/// </summary>
	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers,
		ExitGames.Client.Photon.Hashtable customRoomProperties, string[] propsToListInLobby) {
		if(!inLobby) return false;
		later(1, () => {
			string nm = roomName ?? Guid.NewGuid().ToString();
			if(rooms.ContainsKey(nm)) {
				send("OnPhotonCreateRoomFailed");
				return;
			}
			Room rm = new Room();
			rm.name = nm;
			rm.visible = isVisible;
			rm.open = isOpen;
			rm.maxPlayers = maxPlayers;
			rm.lobbyProps = propsToListInLobby;
			rm.customProperties = new ExitGames.Client.Photon.Hashtable();
			if(customRoomProperties != null) foreach(DictionaryEntry e in customRoomProperties) rm.customProperties[e.Key] = e.Value;
			rooms[nm] = rm;
			enter(rm);
		});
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

	static void enter(Room rm) {
		me = Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)), o => (PhotonView)o);
		rm.players.Add(me);
		rm.playerCount = rm.players.Count;
		room = rm;
		inLobby = false;
		send("OnJoinedRoom");
	}

	static void leave() {
		if(room == null) return;
		room.players.Remove(me);
		room.playerCount = room.players.Count;
		if(room.playerCount == 0) rooms.Remove(room.name);
		room = null;
		me = null;
	}
}
