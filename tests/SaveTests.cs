using System;
using UnityEngine;
using Xunit;

// The save file's upgrade path as OSC's loader runs it.
public class SaveTests
{
	// a v14 save's stride-8 entries are compacted to stride 4, each keeping its own data
	[Fact]
	public void V14SaveKeepsDistinctEntries()
	{
		Play.With(() =>
		{
			Array.Clear(ascPre.recordData, 0, ascPre.recordData.Length);
			for (int i = 0; i < 48; i++) ascPre.recordData[3120 + i] = 1000 + i;
			for (int i = 0; i < 40; i++) ascPre.recordData[3080 + i] = 2000 + i;
			ascPre.osc.convSaveData(14);
			for (int e = 1; e <= 4; e++)
				for (int j = 0; j < 4; j++)
				{
					Assert.Equal(1008 + e * 8 + j, ascPre.recordData[3176 + e * 4 + j]);
					Assert.Equal(2000 + e * 8 + j, ascPre.recordData[3080 + e * 4 + j]);
				}
		});
	}
}
