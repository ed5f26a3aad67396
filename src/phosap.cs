/*
 * Tracks Photon lobby and room progress in lobbyPhase and roomPhase and exchanges small integer
 * payloads with the other players by RPC. Each payload is tagged with bits in sw. Sending clears
 * those bits in ansBack. Receiving sets them in ansCore and stores values in ansBuf, and backAns
 * clears the local ansCore bits and sets them in the sender's ansBack. m_photonView is assigned in
 * OnJoinedRoom.
 */
using UnityEngine;

public class phosap : Photon.MonoBehaviour {
	public int   lobbyPhase;
	public int   roomPhase;
	public int   ansCore,ansBack;
	public int[] ansBuf = new int[5];
	public string rcvStr;
	private PhotonView m_photonView;

    private void OnJoinedLobby(){
		Debug.Log("Join-Lobby NowLobbyPhase:" + lobbyPhase);
		lobbyPhase = 1;
		ansCore = ansBack = 0;
    }
	private void OnReceivedRoomListUpdate(){
		Debug.Log("CALLBACK LIST. NowLobbyPhase:" + lobbyPhase);
		if(lobbyPhase == 1)lobbyPhase = 2;
	}

    private void OnPhotonRandomJoinFailed(){
		Debug.Log("No-Room");
		roomPhase = -1;
    }

    private void OnJoinedRoom(){
		Debug.Log("Join-Room NowRoomPhase:" + roomPhase);
		lobbyPhase = 0;
		roomPhase  = 1;
		m_photonView = this.GetComponent<PhotonView>();
		ansCore = ansBack = 0;
    }

	private void OnLeftRoom(){
		Debug.Log("Exit-Room NowRoomPhase:" + roomPhase);
		if(roomPhase > 0)roomPhase = 0;//ゲーム中に予期せず部屋を抜けた
	}

	///////////////////////////////////////////////////////
	//データ送信 d1～d4:-1は読まれない.back:送信済みstatus
	public void sendAnsData(int sw,int d1,int d2,int d3,int d4){
		ansBack &= ~sw;
		// Outside a room nothing is sent, but the ansBack bits are still cleared.
		if(PhotonNetwork.room != null)m_photonView.RPC("rAnsD4",PhotonTargets.Others,sw,d1,d2,d3,d4);
	}
	//d1だけ送信
	public void sendAnsData(int sw,int d1){
		ansBack &= ~sw;
		if(PhotonNetwork.room != null)m_photonView.RPC("rAnsD1",PhotonTargets.Others,sw,d1);
	}
	//受信した事を送信元に伝える
	public void backAns(int sw){
		ansCore &= ~sw;
		if(PhotonNetwork.room != null)m_photonView.RPC("aAns",PhotonTargets.Others,sw);
	}
	//文字列バイナリ転送
	public void sendString(int sw,int d1,int d2,int d3,int d4,string str){
		ansBack &= ~sw;
		if(PhotonNetwork.room != null)m_photonView.RPC("rcvString",PhotonTargets.Others,sw,d1,d2,d3,d4,str);
	}
//---rcv
	[PunRPC] void rAnsD4(int sw,int d1,int d2,int d3,int d4){
		ansCore |= sw;
		// Each of the low four bits independently selects which of d1 to d4 is stored, and 0x10
		// has no effect on ansBuf here.
		if((sw & 0x01) != 0)ansBuf[0] = d1;
		if((sw & 0x02) != 0)ansBuf[1] = d2;
		if((sw & 0x04) != 0)ansBuf[2] = d3;
		if((sw & 0x08) != 0)ansBuf[3] = d4;
	}
	[PunRPC] void rAnsD1(int sw,int d1){
		ansCore |= sw;
		// Only the lowest set bit chooses the slot: sw 0x06 stores d1 in ansBuf[1], while both
		// bits are still set in ansCore.
		if((sw & 0x01) != 0)ansBuf[0] = d1;
		else if((sw & 0x02) != 0)ansBuf[1] = d1;
		else if((sw & 0x04) != 0)ansBuf[2] = d1;
		else if((sw & 0x08) != 0)ansBuf[3] = d1;
		else if((sw & 0x10) != 0)ansBuf[4] = d1;
	}
	[PunRPC] void aAns(int sw){
		ansBack |= sw;//受け取ったデータ
	}
	[PunRPC] void rcvString(int sw,int d1,int d2,int d3,int d4,string str){
		ansCore    |= sw;
		ansBuf[0 ]  = d1;
		ansBuf[1 ]  = d2;
		ansBuf[2 ]  = d3;
		ansBuf[3 ]  = d4;
		rcvStr      = str;
	}
}
