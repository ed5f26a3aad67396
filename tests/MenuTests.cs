using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// The title's menu jobs, each run from the start as example/ runs it (Scene.Build) against the server stand-in.
public class MenuTests
{
	// a gift notice of two pages: shown page by page, its lives added once, the read receipt sent (the server keeps them)
	[Fact]
	public void NoticeGiftAddedOnce()
	{
		Boot(() =>
		{
			server.Post(2, "おわび", "ライフを2つお贈りします。" + new string('\n', 14) + "（2ページ目）", 1, 14, 2);
			int pages = 0, read = 0;
			Unregistered();
			First(0);
			// the title refreshes from the server once after the first sync: the notice is not shown again
			Run(() =>
			{
				if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.OSIRASE_MAIN && ascPre.AW_PHASE[ascPre.dipaAct] == 1088)
				{
					pages++;
					Tap(320, 480);
				}
				if (read == 0 && ascPre.AW_PHASE[ascPre.baseAct] == 1044) read = Lives();
				return read > 0 && ascPre.AW_PHASE[ascPre.baseAct] == 1044 && !ascPre.scanPause;
			});
			Assert.Equal(3, pages);
			Assert.Equal(5 + 1 + 2, read);
			Assert.Equal(5 + 1 + 2, Lives());
		});
	}

	// the friends lobby's invite: the share address with the server's download page goes to the browser, and the
	// day's life for telling friends comes from the server
	[Fact]
	public void InviteOpensShareAddress()
	{
		Boot(() =>
		{
			Title();
			int had = Lives();
			Key(4);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.TOMO_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 512);
			Key(2);
			Run(() => ascPre.dipaAct > 0 && ascPre.skeyAreEn > ascPre.skeyArea + 1);
			Key(ascPre.skeyArea + 1);
			Run(() => Host.OpenedURL != null);
			Assert.StartsWith("https://twitter.com/intent/tweet?text=", Host.OpenedURL);
			Assert.EndsWith(Uri.EscapeDataString("http://app.gameserver.example/download"), Host.OpenedURL);
			Assert.Equal(had + 1, Lives());
		});
	}

	// a purchase in the shop: the count chosen, the server gives the transaction, the billing stand-in answers
	// unpaid and the purchase ends in the code's message with nothing added
	[Fact]
	public void ShopPurchaseEndsUnpaid()
	{
		Boot(() =>
		{
			Title();
			Key(8);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.SHOP_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 1 && ascPre.gma.checkFade(false));
			int item = ascPre.bbItem[Array.IndexOf(ascPre.bbType, 1)] + ascPre.OFFSET_TEMP, had = ascPre.ply.getItemVolm(item);
			ascPre.con_trid = null;
			Tap(320, 190);		// the first row
			Run(Choosing);
			Key(ascPre.skeyArea + 1);
			Run(() => Said() == "購入できませんでした。");
			Assert.Equal(ascPre.DIALOG_BUY, ascPre.AW_ACTNO[ascPre.dipaAct]);
			Assert.False(string.IsNullOrEmpty(ascPre.con_trid));
			Assert.True(ascPre.iabResult < 0);
			Assert.Equal(had, ascPre.ply.getItemVolm(item));
		});
	}

	// a paid purchase of the shop's first row: the billing pays (the test's own call), the server checks the receipt,
	// the game adds the row's amount and uploads its save; installed again on the device, the server's save has them
	[Fact]
	public void ShopPaidPurchaseAddsItems()
	{
		Boot(() =>
		{
			Title();
			Key(8);
			Run(() => At(ascPre.SHOP_MAIN, 1));
			int row = Array.IndexOf(ascPre.bbType, 1), item = ascPre.bbItem[row] + ascPre.OFFSET_TEMP, had = ascPre.ply.getItemVolm(item);
			IABPlugin.testPaid(ascPre.bbCode[row][0]);
			Tap(320, 190);
			Run(Choosing);
			Key(ascPre.skeyArea + 1);
			Run(() => Said() != null && Said().EndsWith("円で購入しました。"));
			Assert.Equal(had + ascPre.bbVolm[row][0], ascPre.ply.getItemVolm(item));
			string dir = Path.Combine(Application.persistentDataPath, "again");
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(Application.persistentDataPath, ".deviceid"), Path.Combine(dir, ".deviceid"));
			Restart(dir);
			Title();
			Assert.Equal(had + ascPre.bbVolm[row][0], ascPre.ply.getItemVolm(item));
		});
	}

	// with the child lock on (set in the settings) the title's shop key says so and the shop stays shut
	[Fact]
	public void ShopLockedByChildLock()
	{
		Boot(() =>
		{
			Title();
			Key(9);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.SETTEI_MAIN && ascPre.setePhase == 1 && ascPre.gma.checkFade(false));
			Key(5);
			Assert.Equal(1, ascPre.SEB[ascPre.SEB_CHILD]);
			Key(0);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.TITLE_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 1044 && ascPre.gma.checkFade(false));
			Key(8);
			Frames(30);
			Assert.StartsWith("チャイルドロックがかかっています。", Said());
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}

	// back from the background the game asks the server's time: with the clock moved by more than an hour since
	// the offset was kept it says so and quits; within the hour it goes on
	[Fact]
	public void ClockMovedOnResumeQuits()
	{
		Boot(() =>
		{
			Title();
			// the device clock put forward 10 minutes since: the offset to the server's time moves by as much
			ascPre.recordData[134] += 600;
			GameObject.Find("Main").SendMessage("OnApplicationPause", false);
			Run(() => !ascPre.resumeTime);
			Assert.False(ascPre.timeAlert);
			Title();
			// and then back 2 hours
			ascPre.recordData[134] -= 600 + 7200;
			GameObject.Find("Main").SendMessage("OnApplicationPause", false);
			Run(() => Said() != null && Said().StartsWith("時間がずれたため"));
			Frames(30);
			Host.Tap(320, 480);
			Run(() => Host.QuitRequested);
			Assert.True(Host.QuitRequested);
		});
	}

	// the transfer: the code the settings give uploads the save (save/s); on a new install the title's transfer
	// loads it by that code (save/l) and the game goes on as that player with the same records
	[Fact]
	public void TransferMovesSaveToNewInstall()
	{
		Boot(() =>
		{
			Title();
			Key(9);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.SETTEI_MAIN && ascPre.setePhase == 1 && ascPre.gma.checkFade(false));
			Key(6);
			Key(7);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.TAKIRO_MAIN && ascPre.setePhase == 18);
			string code = ascPre.con_acode;
			int id = ascPre.userID;
			int[] rec = (int[])ascPre.recordData.Clone();
			Restart(Path.Combine(Application.persistentDataPath, "new"));
			Unregistered();
			Key(1);
			Run(Choosing);
			Key(ascPre.skeyArea + 1);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 340);
			Host.KeyboardText(code);
			Run(Choosing);
			Key(ascPre.skeyArea + 2);
			Run(() => Said() == "引っ越しに成功しました！");
			Assert.Equal(rec, ascPre.recordData);
			Assert.NotEqual(0, rec[ascPre.REC_EVENTBIT] & ascPre.OVS_TRDF);
			Frames(30);
			Host.Tap(320, 480);
			Title();
			Assert.Equal(id, ascPre.userID);
		});
	}

	// a change in the settings (music volume, asking before intrusion matches) is still there after a restart
	[Fact]
	public void SettingsKeptAfterRestart()
	{
		Boot(() =>
		{
			Title();
			Key(9);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.SETTEI_MAIN && ascPre.setePhase == 1 && ascPre.gma.checkFade(false));
			Key(1);
			Key(6);
			Key(0);
			Title();
			int volm = ascPre.SEB[ascPre.SEB_SOUND_VOLM], ev = ascPre.recordData[ascPre.REC_EVENTBIT];
			ascPre.SEB[ascPre.SEB_SOUND_VOLM] = ascPre.recordData[ascPre.REC_EVENTBIT] = -1;
			Restart(Application.persistentDataPath);
			Title();
			Assert.Equal(0, volm);
			Assert.Equal(volm, ascPre.SEB[ascPre.SEB_SOUND_VOLM]);
			Assert.NotEqual(0, ev & ascPre.OVS_TRDF);
			Assert.Equal(ev, ascPre.recordData[ascPre.REC_EVENTBIT]);
		});
	}

	// the support entry of a new install's title writes the mail about moving a save to the address the settings of
	// check/appid's reply give (comuco reads them on its 201 too; a new process has read no address before)
	[Fact]
	public void SupportMailFromTitle()
	{
		Boot(() =>
		{
			ascPre.supAdress = null;
			Unregistered();
			Key(2);
			Assert.StartsWith("mailto:support@gameserver.example?subject=", Host.OpenedURL);
			Assert.Contains("&body=" + Uri.EscapeDataString("引っ越し前の名前とIDをご記入ください。"), Host.OpenedURL);
		});
	}
}
