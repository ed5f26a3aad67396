using System;
using System.IO;
using UnityEngine;
using Xunit;

// gameMain's own rules as the game calls them: the general records.
public class GameMainTests
{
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
