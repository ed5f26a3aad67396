using System;
using UnityEngine;
using Xunit;

public class GamesubTests {
	static gamesub make() {
		ascPre.gsb = new GameObject("gsb").AddComponent<gamesub>();
		return ascPre.gsb;
	}

	// The user name as the title keeps it (recordData 24, 12 bytes): back the same, REC_MYCHARA untouched.
	[Fact]
	public void nameStoredAndLoadedThroughRecord() {
		gamesub g = make();
		ascPre.recordData[ascPre.REC_MYCHARA] = 7;
		g.storeName("信長ABC", ascPre.recordData, 24, 12);
		Assert.Equal("信長ABC", g.loadName(ascPre.recordData, 24, 12));
		g.storeName("秀吉", ascPre.recordData, 24, 12);
		Assert.Equal("秀吉", g.loadName(ascPre.recordData, 24, 12));
		Assert.Equal(7, ascPre.recordData[ascPre.REC_MYCHARA]);
	}

	// A server date of now reads as now in getNowSec's seconds, and as today's day code with its hour
	// as the lives' "期間限定" line unpacks it.
	[Fact]
	public void convTimeAgreesWithNow() {
		gamesub g = make();
		DateTime dt = DateTime.Now;
		string now = dt.ToString("yyyy-MM-dd HH:mm:ss");
		Assert.InRange(g.getNowSec() - g.convTime(now, 0), 0, 2);
		int dd = g.convTime(now, 2);
		Assert.Equal(g.getDDTime(), dd & 0xffff);
		Assert.Equal(new[] { dt.Year, dt.Month, dt.Day, dt.Hour }, new[] { (dd & 127) + 2000, (dd >> 7) & 15, (dd >> 11) & 31, (dd >> 16) & 31 });
	}

	// The daily life present (slot 22): open until committed, then shut for the day.
	[Fact]
	public void getUpDateOpensOnceADay() {
		gamesub g = make();
		ascPre.recordData[22] = 0;
		Assert.True(g.getUpDate(22, false) > 0);
		Assert.True(g.getUpDate(22, true) > 0);
		Assert.Equal(0, g.getUpDate(22, false));
	}
}
