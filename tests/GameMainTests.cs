using System;
using System.IO;
using UnityEngine;
using Xunit;

// gameMain's own rules as the game calls them: lives and the general records.
public class GameMainTests
{
	// the server fills the lives; the field spends one, which starts the wait for the next, and the
	// life comes back once that time has passed
	[Fact]
	public void LifeSpentComesBackAfterCharge()
	{
		Play.With(() =>
		{
			ascPre.recordData[ascPre.REC_GENTAD_DEND] = 0;
			ascPre.tbonus = ascPre.gma.encoInt(0);
			ascPre.gma.setHartData(5, 5, 0, 1800, 0);
			Assert.Equal(-1, ascPre.gma.chargeHart());
			Assert.True(ascPre.gma.needHart(5));

			ascPre.ply.lostHart(false);
			Assert.False(ascPre.gma.needHart(5));
			Assert.True(ascPre.gma.needHart(4));
			Assert.InRange(ascPre.gma.chargeHart(), 1795, 1800);

			ascPre.recordData[ascPre.REC_HARTIME] -= 1800;
			Assert.Equal(-1, ascPre.gma.chargeHart());
			Assert.True(ascPre.gma.needHart(5));
		});
	}

	// a general won on the map is recorded, survives the save file and reads back; others stay unowned
	[Fact]
	public void GeneralRecordSurvivesSave()
	{
		Play.With(() =>
		{
			ascPre.osc.initScenarioSave();
			ascPre.gma.getBusyo(256 + 60 + 7, 3);
			MemoryStream ms = new MemoryStream();
			ascPre.osc.saveStream(new BinaryWriter(ms), true);
			Array.Clear(ascPre.recordData, 0, ascPre.recordData.Length);
			ascPre.dTiming = 0;
			Assert.True(ascPre.osc.loadStream(new BinaryReader(new MemoryStream(ms.ToArray())), 0));

			gameMain g = ascPre.gma;
			Assert.Equal(3, g.pullBusyo(g.convBIDToIDX(256 + 60 + 7)));
			Assert.Equal(1, g.pullBusyo(g.convBIDToIDX(0)));
			Assert.Equal(1, g.pullBusyo(g.convBIDToIDX(512)));
			Assert.Equal(0, g.pullBusyo(g.convBIDToIDX(256 + 7)));
			Assert.Equal(256 + 60 + 7, g.convIDXToBID(g.convBIDToIDX(256 + 60 + 7)));
		});
	}
}
