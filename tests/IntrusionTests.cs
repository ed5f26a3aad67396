using UnityEngine;
using Xunit;
using static Play;

// Intrusion (乱入) matching on the map, run as example/ starts the game (Scene.Build) against the server stand-in.
public class IntrusionTests
{
	// past stage 4 the player takes intrusion: the map asks the server for an opponent while a stage is played
	// against the computer; paired with one who never comes, the game makes its Photon room, gives up, leaves it,
	// and the stage goes on against the computer
	[Fact]
	public void IntrusionWithNoOpponentStaysComputerMatch()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = 4;
			Key(0);
			// 乱入あり, then the rule
			Choose(null, 49);
			Choose(null, 52);
			int calm = 0;
			Run(() => (calm = ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_MAIN && Phase() == 1344 && !ascPre.scanPause && !ascPre.suspTime ? calm + 1 : 0) > 40);
			Assert.Equal(128, ascPre.gameType & 128);
			// the server's answer: no one yet, asked again later
			Run(() => ascPre.AW_PHASE[ascPre.cobaAct] == 1026);
			Assert.Equal(512, ascPre.matchMode);
			Point(1);
			Key(1);
			Turn();
			Assert.Equal(ascPre.FIELD_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
			Post("create/top", "userid", "500", "appid", "other", "name", "Other");
			Post("battle/matching", "userid", "500", "type", "" + ascPre.con_mamo_type, "option", "" + ascPre.con_mamo_opt, "targetid", "0", "password", "");
			Run(() => PhotonNetwork.room != null && ascPre.pho.roomPhase > 0);
			Assert.Equal(11, ascPre.cobaMode);
			Assert.Equal("" + ascPre.userID, PhotonNetwork.room.customProperties["1"]);
			Assert.Equal("" + ascPre.overType, PhotonNetwork.room.customProperties["2"]);
			// no guest: the room is left and the search goes on
			Run(() => PhotonNetwork.room == null && ascPre.AW_PHASE[ascPre.cobaAct] == 1026);
			Assert.Equal(512, ascPre.matchMode);
			Assert.Equal(0, ascPre.cobaResult);
			// the stage plays on: a move, the computer's answer
			int n = ascPre.komaVolm[0] + ascPre.komaVolm[1];
			Cell(Count(c => ascPre.checkBoard[c] > 256, true));
			Run(() => ascPre.plSide == 2);
			Turn();
			Assert.True(ascPre.komaVolm[0] + ascPre.komaVolm[1] >= n + 2);
			Assert.Equal(ascPre.FIELD_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}
}
