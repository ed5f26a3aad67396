using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EdaTests {
	static object run(object o, string name, params object[] a) {
		return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, a);
	}

	// A stage from eda's boards (what the server sends as banmem), set up as a match starts:
	// initField, calField, then makeField's initBackData(0) and drawAllBack's makeChipMap.
	[Fact]
	public void stageOpensWithStonesAndLegalMove() {
		GameObject go = new GameObject("eda");
		ascPre.gma = go.AddComponent<gameMain>();
		player ply = go.AddComponent<player>();
		Array.Clear(ascPre.recordData, 0, ascPre.recordData.Length);
		ascPre.banmem = eda.TBL_BANMEN;
		ascPre.gameType = 0;
		ascPre.seleCourse = 1;
		ascPre.seleStage = 14;
		ascPre.recordData[11] = 1;
		run(ply, "initField");
		run(ply, "calField", true);
		ascPre.plSide = ascPre.stSide;
		run(ply, "initBackData", 0);
		run(ply, "makeChipMap", ascPre.backData, -1);
		Assert.Contains(1, ascPre.komaBoard);
		Assert.Contains(2, ascPre.komaBoard);
		Assert.True((bool)run(ply, "checkBitan", ascPre.plSide, false));
	}
}
