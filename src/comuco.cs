/*
 * Runs the game's HTTP traffic: four request channels share one in-flight POST, and a separate
 * path downloads resource files to disk. Callers queue a request number on a channel with
 * ConnectStart and keep calling turnConnect, which picks the next queued channel round-robin,
 * starts the Connecting coroutine, and later copies the outcome into comuResult for that channel.
 * Connecting builds a form for the request number, waits for the reply, and hands the bytes to
 * parseReceive. parseReceive turns the status code into a result and unpacks flagged sections
 * straight into shared game state. Results are 1 for success and negative codes for transport,
 * timeout or server errors.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads and writes many fields not declared here, such as userID, recordData and the helpers osc,
/// gsb and gma; StartCoroutine ties it to Unity's MonoBehaviour.
/// </summary>
public class comuco : ascPre
{
	/// <summary>
	/// Per-channel outcome written by turnConnect when a request finishes: 1 on success, a negative
	/// code otherwise; the index is the channel passed to ConnectStart, 0 to 3.
	/// </summary>
	public int[] comuResult = new int[4];
	/// <summary>
	/// Request number waiting on each channel; any value above zero counts as queued, and
	/// turnConnect resets it to 0 once it takes the request.
	/// </summary>
	public int[] comuStack = new int[4];
	/// <summary>
	/// Set to 1 once a channel's request is taken and back to 0 when its result lands in
	/// comuResult.
	/// </summary>
	public int[] comuBusy = new int[4];
	/// <summary>
	/// Channel whose request is in flight, or -1 when none is; only one request runs at a time
	/// across all channels.
	/// </summary>
	private int inCH = -1;
	/// <summary>
	/// Request number of the in-flight call; it selects both the endpoint path and the form fields
	/// in Connecting.
	/// </summary>
	private int urlno;
	private WWW www;
	private WWWForm wwwForm;
	/// <summary>
	/// Outcome of the in-flight call, held until turnConnect copies it into comuResult.
	/// </summary>
	private int inResult;
	private string url = string.Empty;
	/// <summary>
	/// 1 from inConnect until Connecting has parsed a reply or seen an error; turnConnect waits
	/// while it is nonzero.
	/// </summary>
	private int inBusy;
	/// <summary>
	/// Counts turnConnect calls made while the request is busy; reaching 1800 abandons the request.
	/// </summary>
	private int inCount;
	/// <summary>
	/// Channel where the next round-robin scan starts, one past the last channel served.
	/// </summary>
	private int inSide;
	/// <summary>
	/// dowResult holds 1, -102 or a file-write error code once DownRes finishes; dowBusy is 1 until
	/// then.
	/// </summary>
	public int dowResult;
	public int dowBusy;
	private string downName = string.Empty;
	private WWW dowww;
	private string dowurl = string.Empty;
	/// <summary>
	/// Maps the low two bits of a ranking-status byte in parseReceive to the value stored in
	/// monivFlag or monivFold.
	/// </summary>
	private int[] TBL_MONIVFLAG = new int[]
	{
		0,
		3,
		1,
		2
	};

	/// <summary>
	/// True while the channel has a queued request or a taken one whose result is not yet in
	/// comuResult; read comuResult only after this turns false.
	/// </summary>
	public bool busyComu(int ch) { return comuStack[ch] > 0 || comuBusy[ch] > 0; }

	/// <summary>
	/// Queues request number num on channel ch, replacing any number not yet taken there, and runs
	/// one scheduling step at once.
	/// </summary>
	public void ConnectStart(int ch, int num)
	{
		comuStack[ch] = num;
		turnConnect();
	}

	/// <summary>
	/// One scheduling step, meant to be called repeatedly while requests are pending. It first
	/// finishes the in-flight call if it is done or has timed out, then, with nothing running,
	/// starts the next queued channel. Results are delivered only here, so a finished reply sits in
	/// inResult until the next call.
	/// </summary>
	public void turnConnect()
	{
		if (inCH >= 0)
		{
			if (inBusy > 0)
			{
				// On the 1800th call made while busy, the request is abandoned instead of waited
				// on.
				if (++inCount < 1800)
					return;
				try
				{
					// Disposing stops the pending transfer; the catch keeps a failing dispose,
					// including one on a null www, from ending the step.
					www.Dispose();
					www = null;
				}
				catch (Exception)
				{
					www = null;
				}
				if (wwwForm != null)
					wwwForm = null;
				// -100 tells the caller the request timed out.
				inResult = -100;
				inBusy = 0;
			}
			// Reached both after a timeout and on the first call after Connecting clears inBusy;
			// the channel is then free again.
			comuResult[inCH] = inResult;
			comuBusy[inCH] = 0;
			inCH = -1;
		}
		// The scan starts at inSide so channels take turns: with inSide 2 the order is 2, 3, 0, 1,
		// and only the first queued channel is served per call.
		for (int i = 0; i < 4; i++)
		{
			int j = (i + inSide) % 4;
			if (comuStack[j] > 0)
			{
				inCH = j;
				// Environment number of this build: 1 for the live servers, 2 plus SEB[13] for
				// test servers.
				int num = !NETTEST ? 1 : 2 + SEB[13];
				int num2 = recordData[6];
				// The record's stored environment must match, except that 0 accepts any and two
				// test numbers may mix. Example: record 1 with a test build giving 2 fails with
				// -203 and nothing is sent; record 2 with build 3 are both at least 2, so the call
				// proceeds.
				if (num2 > 0 && num2 != num && (num2 < 2 || num < 2))
				{
					// inBusy is still 0 here, so the next turnConnect call delivers -203 at once.
					inResult = -203;
				}
				else
				{
					inConnect(comuStack[j]);
				}
				// The queue slot is cleared and the channel marked busy whether or not a request
				// was sent.
				comuStack[j] = 0;
				comuBusy[j] = 1;
				inSide = (j + 1) % 4;
				break;
			}
		}
	}

	/// <summary>
	/// Endpoint paths indexed by request number; index 0 is empty. Connecting maps request numbers
	/// 101 to 103 onto entries 48 to 50.
	/// </summary>
	private static readonly string[] url_list = new string[]{
		string.Empty,
		"index.php/boot/top",
		"index.php/create/top",
		"index.php/stage/play",
		"index.php/stage/playresult",
		"index.php/friend/list",
		"index.php/friend/apply",
		"index.php/friend/remove",
		"index.php/friend/black",
		"index.php/friend/white",
		"index.php/stage/battle",
		"index.php/stage/btlres",
		"index.php/heart/top",
		"index.php/heart/r",
		"index.php/item/u",
		"index.php/item/pp",
		"index.php/item/p",
		"index.php/save/p",
		"index.php/save/s",
		"index.php/save/l",
		"index.php/user/rn",
		"index.php/user/rg",
		"index.php/user/ubs",
		"index.php/user/rpm",
		"index.php/user/pbs",
		"index.php/user/up",
		"index.php/battle/matching",
		"index.php/battle/start",
		"index.php/battle/finish",
		"index.php/battle/initial",
		"index.php/ranking/list",
		"index.php/user/rm",
		"index.php/user/cg",
		"index.php/save/ref",
		"index.php/stage/areastatus",
		"index.php/heart/s",
		"index.php/chara/list",
		"index.php/chara/data",
		"index.php/stage/playcredit",
		"index.php/access/log",
		"index.php/check/appid",
		"index.php/check/time",
		"index.php/admovie/start",
		"index.php/admovie/end",
		"index.php/admovie/check",
		"index.php/admovie2/check",
		"index.php/admovie2/start",
		"index.php/admovie2/end",
		"index.php/heart/a",
		"index.php/gub/item",
		"index.php/gub/setchara"
	};

	/// <summary>
	/// Resets per-call state before the coroutine starts; inBusy must be 1 before turnConnect runs
	/// again, or that call would treat the request as finished with result 0.
	/// </summary>
	public void inConnect(int num)
	{
		urlno = num;
		inBusy = 1;
		inResult = 0;
		inCount = 0;
		StartCoroutine("Connecting");
	}

	/// <summary>
	/// Builds the POST for urlno, waits for it, then records the outcome. Test builds pick a host
	/// from SEB[13], while live builds send request numbers 26 to 29 to a second host. For numbers
	/// from 101 up the path index is urlno - 101 + 48, so 102 gives entry 49. Every branch sends
	/// appver 134, and most also send userID.
	/// </summary>
	private IEnumerator Connecting()
	{
		url = ((!NETTEST) ? ((urlno < 26 || urlno > 29) ? "https://app.gameserver.example/" : "https://match.gameserver.example/") : ((SEB[13] == 0) ? "https://stg.gameserver.example/" : "https://dev.gameserver.example/")) + url_list[(urlno >= 101) ? (urlno - 101 + 47 + 1) : urlno];
		switch (urlno)
		{
		case 1:
			wwwForm = new WWWForm();
			wwwForm.AddField("userid", userID);
			wwwForm.AddField("appid", termID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("os", 1);
			wwwForm.AddField("stgver", banVer);
			wwwForm.AddField("itmver", itemVer);
			wwwForm.AddField("nwsver", osiVer);
			wwwForm.AddField("evtver", eventVer);
			wwwForm.AddField("pgsver", arrivalVer);
			wwwForm.AddField("araver", areaVer);
			wwwForm.AddField("lefver", hanaVer);
			wwwForm.AddField("chrver", genDouAVer);
			wwwForm.AddField("mode", vsMode);
			www = new WWW(url, wwwForm);
			break;
		case 2:
			wwwForm = new WWWForm();
			wwwForm.AddField("appid", termID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("os", 1);
			wwwForm.AddField("name", userName);
			wwwForm.AddField("cid", con_CID);
			www = new WWW(url, wwwForm);
			break;
		case 3:
			wwwForm = new WWWForm();
			wwwForm.AddField("userid", userID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("mode", vsMode);
			wwwForm.AddField("stage", con_stage);
			wwwForm.AddField("cid", con_CID);
			www = new WWW(url, wwwForm);
			break;
		case 4:
			wwwForm = new WWWForm();
			wwwForm.AddField("userid", userID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("stage", con_stage);
			wwwForm.AddField("own", con_1P);
			wwwForm.AddField("enemy", con_2P);
			wwwForm.AddField("eval", con_item);
			wwwForm.AddField("percent", con_volm);
			www = new WWW(url, wwwForm);
			break;
		case 10:
			wwwForm = new WWWForm();
			wwwForm.AddField("userid", userID);
			wwwForm.AddField("targetid", con_TID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("mode", vsMode);
			wwwForm.AddField("stage", con_stage);
			wwwForm.AddField("cid", con_CID);
			wwwForm.AddField("room", con_room);
			www = new WWW(url, wwwForm);
			break;
		case 11:
			wwwForm = new WWWForm();
			wwwForm.AddField("userid", userID);
			wwwForm.AddField("targetid", con_TID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("stage", con_stage);
			wwwForm.AddField("log", con_log);
			wwwForm.AddField("s", con_1P);
			wwwForm.AddField("tgs", con_2P);
			wwwForm.AddField("c", con_comu);
			wwwForm.AddField("room", con_room);
			wwwForm.AddField("eval", con_item);
			wwwForm.AddField("percent", con_volm);
			www = new WWW(url, wwwForm);
			break;
		case 34:
			wwwForm = new WWWForm();
			wwwForm.AddField("userid", userID);
			wwwForm.AddField("appver", 134);
			wwwForm.AddField("area", con_world);
			wwwForm.AddField("open", con_sopen);
			wwwForm.AddField("cond", con_stype);
			www = new WWW(url, wwwForm);
			break;
		default:
			// These request numbers send only the user id and app version.
			if (urlno == 5 || urlno == 12 || urlno == 17 || urlno == 29 || urlno == 36)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appver", 134);
				www = new WWW(url, wwwForm);
			}
			else if (urlno >= 42 && urlno <= 47)
			{
				// Numbers 42 to 47 share the device fields; 46 adds the chosen target, and 43 and
				// 47 report the result, with item ids only when that result is 1.
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appid", termID);
				wwwForm.AddField("appver", 134);
				wwwForm.AddField("os", 1);
				if (urlno == 46)
				{
					wwwForm.AddField("target", movieSelect);
				}
				else if (urlno == 43 || urlno == 47)
				{
					wwwForm.AddField("result", con_movResult);
					if (con_movResult == 1)
					{
						wwwForm.AddField("itemids", movieItemS);
					}
					wwwForm.AddField("token", movieToken);
				}
				www = new WWW(url, wwwForm);
			}
			else if (urlno == 6 || urlno == 7 || urlno == 8 || urlno == 9 || urlno == 33)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("targetid", con_TID);
				wwwForm.AddField("appver", 134);
				// Only request 9 adds the apply value, taken from con_volm.
				if (urlno == 9)
				{
					wwwForm.AddField("apply", con_volm);
				}
				www = new WWW(url, wwwForm);
			}
			else if (urlno == 13)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appver", 134);
				wwwForm.AddField("v", con_volm);
				www = new WWW(url, wwwForm);
			}
			else if (urlno == 35)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appver", 134);
				wwwForm.AddField("v", con_tbonus);
				www = new WWW(url, wwwForm);
			}
			else if (urlno == 14)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appver", 134);
				wwwForm.AddField("item", con_item);
				wwwForm.AddField("c", con_volm);
				www = new WWW(url, wwwForm);
			}
			else if (urlno == 15)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appver", 134);
				wwwForm.AddField("article", con_arti);
				www = new WWW(url, wwwForm);
			}
			else if (urlno == 16)
			{
				wwwForm = new WWWForm();
				wwwForm.AddField("userid", userID);
				wwwForm.AddField("appver", 134);
				wwwForm.AddField("article", con_arti);
				wwwForm.AddField("recipt", con_reci);
				wwwForm.AddField("trid", con_trid);
				www = new WWW(url, wwwForm);
			}
			else
			{
				switch (urlno)
				{
				case 18:
				{
					// Request 18 uploads the save: osc.saveStream writes into memory and the bytes
					// go out as the binary field s.
					MemoryStream memoryStream = new MemoryStream();
					BinaryWriter outb = new BinaryWriter(memoryStream);
					osc.saveStream(outb, false);
					outb.Flush();
					outb.Close();
					memoryStream.Flush();
					byte[] data = memoryStream.ToArray();
					memoryStream.Close();
					wwwForm = new WWWForm();
					// Takes the user id from recordData[4] rather than userID.
					wwwForm.AddField("userid", recordData[4]);
					wwwForm.AddField("appver", 134);
					wwwForm.AddField("tag", con_tag);
					// A null con_list is sent as an empty string.
					wwwForm.AddField("v", (con_list != null) ? con_list : string.Empty);
					wwwForm.AddField("verval", con_ver);
					wwwForm.AddBinaryData("s", data);
					www = new WWW(url, wwwForm);
					break;
				}
				case 101:
					wwwForm = new WWWForm();
					wwwForm.AddField("userid", userID);
					wwwForm.AddField("appver", 134);
					wwwForm.AddField("v", con_volm);
					wwwForm.AddField("tag", con_tag);
					www = new WWW(url, wwwForm);
					break;
				default:
					switch (urlno)
					{
					case 19:
						wwwForm = new WWWForm();
						wwwForm.AddField("appver", 134);
						wwwForm.AddField("appid", termID);
						wwwForm.AddField("code", con_pass);
						wwwForm.AddField("os", 1);
						www = new WWW(url, wwwForm);
						break;
					case 20:
						wwwForm = new WWWForm();
						wwwForm.AddField("userid", userID);
						wwwForm.AddField("appver", 134);
						wwwForm.AddField("newsids", con_list);
						www = new WWW(url, wwwForm);
						break;
					case 21:
						wwwForm = new WWWForm();
						wwwForm.AddField("userid", userID);
						wwwForm.AddField("appver", 134);
						wwwForm.AddField("giftids", con_list);
						www = new WWW(url, wwwForm);
						break;
					case 31:
						wwwForm = new WWWForm();
						wwwForm.AddField("userid", userID);
						wwwForm.AddField("appver", 134);
						wwwForm.AddField("mailids", con_list);
						www = new WWW(url, wwwForm);
						break;
					case 32:
						wwwForm = new WWWForm();
						wwwForm.AddField("userid", userID);
						wwwForm.AddField("appver", 134);
						wwwForm.AddField("charaids", con_list);
						www = new WWW(url, wwwForm);
						break;
					default:
						switch (urlno)
						{
						case 103:
							wwwForm = new WWWForm();
							wwwForm.AddField("userid", userID);
							wwwForm.AddField("appver", 134);
							wwwForm.AddField("charaids", con_list);
							www = new WWW(url, wwwForm);
							break;
						case 102:
							wwwForm = new WWWForm();
							wwwForm.AddField("userid", userID);
							wwwForm.AddField("appver", 134);
							wwwForm.AddField("item", con_item);
							wwwForm.AddField("v", con_volm);
							www = new WWW(url, wwwForm);
							break;
						default:
							switch (urlno)
							{
							case 22:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("mode", vsMode);
								www = new WWW(url, wwwForm);
								break;
							case 23:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("targetid", con_TID);
								if (con_TFID != null)
								{
									wwwForm.AddField("friendid", con_TFID);
								}
								www = new WWW(url, wwwForm);
								break;
							case 24:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("password", con_pass);
								www = new WWW(url, wwwForm);
								break;
							case 25:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("appid", termID);
								wwwForm.AddField("chara", con_CID);
								wwwForm.AddField("name", userName);
								www = new WWW(url, wwwForm);
								break;
							case 26:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("type", con_mamo_type);
								wwwForm.AddField("option", con_mamo_opt);
								// targetid is 0 unless the type is 3, and password is empty unless
								// the type is 4 and con_pass is set.
								wwwForm.AddField("targetid", (con_mamo_type == 3) ? con_TID : 0);
								wwwForm.AddField("password", (con_mamo_type == 4 && con_pass != null) ? con_pass : string.Empty);
								www = new WWW(url, wwwForm);
								break;
							case 28:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("room", con_mamo_room);
								www = new WWW(url, wwwForm);
								break;
							case 30:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("type", con_rtype);
								www = new WWW(url, wwwForm);
								break;
							case 37:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("charaids", con_list);
								www = new WWW(url, wwwForm);
								break;
							case 38:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("creditid", con_rtype);
								www = new WWW(url, wwwForm);
								break;
							case 39:
								wwwForm = new WWWForm();
								wwwForm.AddField("userid", userID);
								wwwForm.AddField("appid", termID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("os", 1);
								wwwForm.AddField("type", 0);
								www = new WWW(url, wwwForm);
								break;
							case 40:
							case 41:
								wwwForm = new WWWForm();
								wwwForm.AddField("appid", termID);
								wwwForm.AddField("appver", 134);
								wwwForm.AddField("os", 1);
								www = new WWW(url, wwwForm);
								break;
							}
							break;
						}
						break;
					}
					break;
				}
			}
			break;
		}
		// Yielding the WWW resumes the coroutine once the transfer ends. A request number with no
		// branch above leaves www null, so inBusy stays 1 and only the turnConnect timeout ends
		// the call, with -100.
		yield return www;
		// If turnConnect already timed out and cleared www, this finishes without touching
		// inResult.
		if (www != null)
		{
			string error = www.error;
			if (error != null)
			{
				// -102 marks a transport error; the body is not parsed.
				inResult = -102;
				inBusy = 0;
			}
			else
			{
				// parseReceive runs before inBusy drops, so turnConnect never delivers a
				// half-parsed result.
				parseReceive(www.bytes);
				inBusy = 0;
			}
		}
		if (wwwForm != null)
			wwwForm = null;
		if (www != null)
		{
			www.Dispose();
			www = null;
		}
	}

	/// <summary>
	/// Decodes a reply into inResult and shared game state. The layout is positional: a uint16
	/// status, then a fixed series of sections, each led by one flag byte where 0 means absent.
	/// Most sections carry a length that is added to the cursor to find the section end, and the
	/// cursor jumps there after reading, so trailing fields go unread. Flags are read in order, so
	/// the reply must carry each flag byte even for absent sections.
	/// </summary>
	private void parseReceive(byte[] bytes)
	{
		int cursor = 0;
		// An empty body counts as status 999, which falls to the default and gives -101.
		int num = (bytes.Length != 0) ? convertUInt16(bytes, ref cursor) : 999;
		int num2;
		// Status 200 becomes 1; other known statuses map to fixed negative codes and any unknown
		// one to -101.
		switch (num)
		{
		case 200:
			inResult = 1;
			break;
		case 201:
			inResult = -11;
			break;
		case 202:
			inResult = -12;
			break;
		case 203:
			inResult = -13;
			break;
		case 213:
			inResult = -20;
			break;
		case 204:
			inResult = -14;
			break;
		case 205:
			inResult = -15;
			break;
		case 206:
			inResult = -16;
			break;
		case 207:
			inResult = -42;
			break;
		case 208:
			inResult = -43;
			break;
		case 209:
			inResult = -18;
			break;
		case 210:
			inResult = -19;
			break;
		case 500:
			inResult = -101;
			break;
		case 501:
			inResult = -40;
			break;
		case 502:
			inResult = -41;
			break;
		case 503:
			inResult = -44;
			break;
		case 504:
			inResult = -212;
			break;
		case 900:
			inResult = -200;
			break;
		case 901:
			inResult = -202;
			break;
		case 911:
			inResult = -210;
			break;
		case 912:
			inResult = -211;
			break;
		default:
			switch (num)
			{
			case 400:
				inResult = -201;
				break;
			case 410:
				inResult = -45;
				break;
			case 420:
				inResult = -17;
				break;
			default:
				inResult = -101;
				break;
			}
			break;
		}
		// An empty body has no sections, so parsing stops with only the result code set.
		if (bytes.Length == 0)
			return;
		// Settings section: a uint16 record count, each record with its own uint16 length, an
		// int32 key and an int32 value; some keys read further fields after the value.
		if (bytes[cursor++] != 0)
		{
			num2 = convertUInt16(bytes, ref cursor);
			for (int i = 0; i < num2; i++)
			{
				// End of the record, found after its length is read: length 8 with the cursor then
				// at 20 gives 28, just past key and value.
				int num3 = convertUInt16(bytes, ref cursor) + cursor;
				int num4 = convertInt32(bytes, ref cursor);
				int num5 = convertInt32(bytes, ref cursor);
				switch (num4)
				{
				case 110:
					reviewVer = num5;
					reviewLife = convertInt32(bytes, ref cursor);
					Debug.Log((object)("レビュー：" + reviewVer + " / " + reviewLife));
					break;
				case 120:
					hartLimit = convertInt32(bytes, ref cursor);
					break;
				case 140:
					banRcv = num5;
					break;
				case 150:
					itemVer = num5;
					break;
				case 160:
					arrivalVer = num5;
					break;
				case 170:
					areaVer = num5;
					break;
				case 180:
					downurl = convertString(bytes, ref cursor);
					break;
				case 190:
					helpurl = convertString(bytes, ref cursor);
					break;
				case 200:
					osiRcv = num5;
					break;
				case 300:
					eventVer = num5;
					break;
				case 310:
					genDouAVer = num5;
					break;
				case 410:
					supAdress = convertString(bytes, ref cursor);
					break;
				case 420:
					sv_daiuchi = convertInt32(bytes, ref cursor);
					break;
				case 430:
					sv_animal = convertInt32(bytes, ref cursor);
					break;
				case 440:
					sv_refresh = convertInt32(bytes, ref cursor);
					break;
				case 450:
					tokushoVer = num5;
					convertString(bytes, ref cursor);
					break;
				case 460:
					nicoMask = num5;
					break;
				case 500:
					movieHeart = (num5 != 0);
					break;
				case 510:
					movieTaiki = num5;
					break;
				case 520:
					movieKTime = num5;
					break;
				}
				// Jumping to the record end skips unknown keys and any extra bytes.
				cursor = num3;
			}
		}
		int num6;
		// User section with a one-byte length: with that byte at 40 holding 12, the cursor moves
		// to 41 and num6 is 41 + 12 = 53.
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			userID = convertInt32(bytes, ref cursor);
			crcvName = convertString(bytes, ref cursor);
			userFID = convertString(bytes, ref cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			// The heart values go to gma.setHartData; con_hafo also keeps the second one.
			int n = convertUInt16(bytes, ref cursor);
			con_hafo = convertUInt16(bytes, ref cursor);
			int n2 = convertInt32(bytes, ref cursor);
			int n3 = convertInt32(bytes, ref cursor);
			int n4 = convertUInt16(bytes, ref cursor);
			gma.setHartData(n, con_hafo, n2, n3, n4);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			// This section uses an int32 length, and two bytes after it are skipped before the
			// entry count.
			num6 = (convertInt32(bytes, ref cursor) + cursor);
			cursor += 2;
			num2 = convertUInt16(bytes, ref cursor);
			banmem = new short[num2][];
			for (int i = 0; i < num2; i++)
			{
				// Each entry starts with a uint16 header whose high and low bytes set its size:
				// 0x0405 gives 4 * 5 * 2 + 38 = 78 shorts, the header at index 0 and 77 more read.
				int num7 = convertUInt16(bytes, ref cursor);
				int num8 = num7 >> 8;
				int num9 = num8 * (num7 & 0xFF) * 2 + 38;
				banmem[i] = new short[num9];
				banmem[i][0] = (short)num7;
				for (num8 = 1; num8 < num9; num8++)
				{
					banmem[i][num8] = (short)convertUInt16(bytes, ref cursor);
				}
			}
			// The board data is saved under banRcv, set by a 140 settings record, and banVer takes
			// that version so boot requests send it.
			gsb.fsaveBanmem(banRcv);
			banVer = banRcv;
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			// Five bytes per entry: a skipped uint16, one byte stored through encoInt, and two
			// skipped bytes; entries past the end of sekiNorma are read past but not stored.
			num2 = convertUInt16(bytes, ref cursor);
			for (int i = 0; i < num2; i++)
			{
				convertUInt16(bytes, ref cursor);
				if (i < sekiNorma.Length)
				{
					sekiNorma[i] = encoInt(bytes[cursor]);
				}
				cursor++;
				cursor++;
				cursor++;
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Shop list: bbShop counts entries of type 1, and each entry holds a nested option
			// list whose items carry their own uint16 lengths.
			num2 = convertUInt16(bytes, ref cursor);
			bbShop = 0;
			bbType = new int[num2];
			bbItem = new int[num2];
			bbVolm = new int[num2][];
			bbPrice = new int[num2][];
			bbCodeID = new int[num2][];
			bbCode = new string[num2][];
			for (int i = 0; i < num2; i++)
			{
				bbType[i] = convertUInt16(bytes, ref cursor);
				bbItem[i] = convertInt32(bytes, ref cursor);
				if (bbType[i] == 1)
				{
					bbShop++;
				}
				// This string is read only to move the cursor.
				convertString(bytes, ref cursor);
				int num10 = convertUInt16(bytes, ref cursor);
				bbVolm[i] = new int[num10];
				bbPrice[i] = new int[num10];
				bbCode[i] = new string[num10];
				bbCodeID[i] = new int[num10];
				for (int j = 0; j < num10; j++)
				{
					num6 = convertUInt16(bytes, ref cursor);
					num6 += cursor;
					bbVolm[i][j] = convertUInt16(bytes, ref cursor);
					bbPrice[i][j] = convertUInt16(bytes, ref cursor);
					bbCode[i][j] = convertString(bytes, ref cursor);
					bbCodeID[i][j] = convertInt32(bytes, ref cursor);
					cursor = num6;
				}
			}
		}
		if (bytes[cursor++] != 0)
		{
			num2 = convertUInt16(bytes, ref cursor);
			hanaHeal = new int[num2];
			for (int i = 0; i < num2; i++)
			{
				// An id of 1000 marks the index stored in hanaMas; with several such ids the last
				// one wins.
				int num10 = convertUInt16(bytes, ref cursor);
				if (num10 == 1000)
				{
					hanaMas = i;
				}
				hanaHeal[i] = encoInt(bytes[cursor++]);
				cursor++;
				cursor++;
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Read only to move the cursor past pairs of int32 values; nothing is kept.
			num2 = convertUInt16(bytes, ref cursor);
			for (int i = 0; i < num2; i++)
			{
				convertInt32(bytes, ref cursor);
				convertInt32(bytes, ref cursor);
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Entries here are read past using their int32 lengths; nothing is kept.
			num2 = convertUInt16(bytes, ref cursor);
			for (int i = 0; i < num2; i++)
			{
				num6 = convertInt32(bytes, ref cursor);
				num6 += cursor;
				convertInt32(bytes, ref cursor);
				convertUInt16(bytes, ref cursor);
				convertString(bytes, ref cursor);
				convertString(bytes, ref cursor);
				convertString(bytes, ref cursor);
				cursor = num6;
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Friend list: the counters are reset so they reflect only this reply, and statuses 1,
			// 2 and 3 are tallied separately.
			netFriend = convertUInt16(bytes, ref cursor);
			ncouFriend = 0;
			ncouSin = 0;
			ncouSyo = 0;
			ncouOF = 0;
			friendOL = new int[netFriend];
			friendID = new int[netFriend];
			friendSts = new int[netFriend];
			friendBlo = new int[netFriend];
			friendTim = new int[netFriend];
			friendCID = new int[netFriend];
			friendWin = new int[netFriend];
			friendLose = new int[netFriend];
			friendDrawn = new int[netFriend];
			friendRen = new int[netFriend];
			friendName = new string[netFriend];
			for (int i = 0; i < netFriend; i++)
			{
				num6 = (bytes[cursor++] + cursor);
				friendID[i] = convertInt32(bytes, ref cursor);
				friendName[i] = convertString(bytes, ref cursor);
				friendSts[i] = bytes[cursor++];
				switch (friendSts[i])
				{
				case 1:
					ncouSin++;
					break;
				case 2:
					ncouSyo++;
					break;
				case 3:
					ncouFriend++;
					break;
				}
				friendBlo[i] = bytes[cursor++];
				friendOL[i] = convertInt32(bytes, ref cursor);
				friendTim[i] = convertInt32(bytes, ref cursor);
				friendCID[i] = convertInt32(bytes, ref cursor);
				friendWin[i] = convertInt32(bytes, ref cursor);
				friendLose[i] = convertInt32(bytes, ref cursor);
				friendDrawn[i] = convertInt32(bytes, ref cursor);
				// Only status-3 entries that gma.checkOnLine reports as positive count toward
				// ncouOF.
				if (friendSts[i] == 3 && gma.checkOnLine(friendOL[i], friendTim[i]) > 0)
				{
					ncouOF++;
				}
				cursor = num6;
			}
			// The second pass copies status-3 ids in list order into an array sized by the first
			// pass's count, so the two match.
			tFriend = new int[ncouFriend];
			int num11 = 0;
			for (int i = 0; i < netFriend; i++)
			{
				if (friendSts[i] == 3)
				{
					tFriend[num11++] = friendID[i];
				}
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Notice lists use a one-byte count, so at most 255 entries; slot 1 below adds a
			// one-byte parameter, and slot 2 further down adds item triples.
			num2 = bytes[cursor++];
			osiraseID[0] = new int[num2];
			osiraseDate[0] = new int[num2];
			osiraseTitle[0] = new string[num2];
			osiraseMes[0] = new string[num2];
			for (int i = 0; i < num2; i++)
			{
				num6 = convertUInt16(bytes, ref cursor);
				num6 += cursor;
				osiraseID[0][i] = convertInt32(bytes, ref cursor);
				// Dates arrive as strings and gsb.convTime converts them with mode 0.
				osiraseDate[0][i] = gsb.convTime(convertString(bytes, ref cursor), 0);
				osiraseTitle[0][i] = convertString(bytes, ref cursor);
				osiraseMes[0][i] = convertString(bytes, ref cursor);
				cursor = num6;
			}
		}
		if (bytes[cursor++] != 0)
		{
			num2 = bytes[cursor++];
			osiraseID[1] = new int[num2];
			osiraseDate[1] = new int[num2];
			osiraseParam[1] = new int[num2];
			osiraseTitle[1] = new string[num2];
			osiraseMes[1] = new string[num2];
			for (int i = 0; i < num2; i++)
			{
				num6 = convertUInt16(bytes, ref cursor);
				num6 += cursor;
				osiraseID[1][i] = convertInt32(bytes, ref cursor);
				osiraseDate[1][i] = gsb.convTime(convertString(bytes, ref cursor), 0);
				osiraseTitle[1][i] = convertString(bytes, ref cursor);
				osiraseMes[1][i] = convertString(bytes, ref cursor);
				osiraseParam[1][i] = bytes[cursor++];
				cursor = num6;
			}
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			con_log = convertInt32(bytes, ref cursor);
			con_vss = bytes[cursor++];
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			con_trid = convertString(bytes, ref cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			con_acode = convertString(bytes, ref cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			// Save section: the reader covers exactly the uint16 length, and the cursor moves past
			// it whether or not loading succeeds.
			num6 = convertUInt16(bytes, ref cursor);
			MemoryStream input = new MemoryStream(bytes, cursor, num6);
			BinaryReader inb = new BinaryReader(input);
			num6 += cursor;
			if (!osc.loadStream(inb, con_svmode))
			{
				// A failed load overrides even a success status: lsError 0 gives -46, above 0
				// gives -48, below 0 gives -47.
				inResult = ((lsError != 0) ? ((lsError > 0) ? (-48) : (-47)) : (-46));
			}
			inb.Close();
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num2 = bytes[cursor++];
			osiraseID[2] = new int[num2];
			osiraseDate[2] = new int[num2];
			osiraseTitle[2] = new string[num2];
			osiraseMes[2] = new string[num2];
			fuyoItem = new int[num2][];
			for (int i = 0; i < num2; i++)
			{
				num6 = convertUInt16(bytes, ref cursor);
				num6 += cursor;
				osiraseID[2][i] = convertInt32(bytes, ref cursor);
				osiraseDate[2][i] = gsb.convTime(convertString(bytes, ref cursor), 0);
				osiraseTitle[2][i] = convertString(bytes, ref cursor);
				osiraseMes[2][i] = convertString(bytes, ref cursor);
				int num14 = bytes[cursor++];
				// Three int32 values per granted item, stored flat: item j sits at indexes 3j to
				// 3j+2.
				fuyoItem[i] = new int[num14 * 3];
				for (int j = 0; j < num14; j++)
				{
					fuyoItem[i][j * 3] = convertInt32(bytes, ref cursor);
					fuyoItem[i][j * 3 + 1] = convertInt32(bytes, ref cursor);
					fuyoItem[i][j * 3 + 2] = convertInt32(bytes, ref cursor);
				}
				cursor = num6;
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Read past using its one-byte length; nothing is kept.
			num6 = (bytes[cursor++] + cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			con_1line = convertInt32(bytes, ref cursor);
			con_1time = convertInt32(bytes, ref cursor);
			con_1friend = bytes[cursor++];
			con_1ID = convertInt32(bytes, ref cursor);
			con_1chara = convertInt32(bytes, ref cursor);
			con_1name = convertString(bytes, ref cursor);
			con_1FID = convertString(bytes, ref cursor);
			con_getusco1 = convertInt32(bytes, ref cursor);
			con_getusco2 = convertInt32(bytes, ref cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			// Read past using its one-byte length; nothing is kept.
			num6 = (bytes[cursor++] + cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (bytes[cursor++] + cursor);
			match[0] = convertInt32(bytes, ref cursor);
			match[1] = convertInt32(bytes, ref cursor);
			match[2] = convertInt32(bytes, ref cursor);
			match[3] = convertInt32(bytes, ref cursor);
			// The second match value also becomes con_room, which requests 10 and 11 send back as
			// room.
			con_room = match[1];
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num2 = convertUInt16(bytes, ref cursor);
			// A selector of 0 means the player's own ranking status; any other value means two
			// ranking lists follow.
			if (num2 == 0)
			{
				int num12 = bytes[cursor++];
				// Only the low two bits pick the flag, but the whole byte decides whether details
				// follow; 0 clears the entry with id -1.
				monivFlag = TBL_MONIVFLAG[num12 & 3];
				if (num12 == 0)
				{
					monivID = -1;
					monivVolm = 0;
				}
				else
				{
					monivSt = gsb.convTime(convertString(bytes, ref cursor), 0);
					monivEn = gsb.convTime(convertString(bytes, ref cursor), 0);
					monivID = convertInt32(bytes, ref cursor);
					monivVolm = convertInt32(bytes, ref cursor);
					monivTitle = convertString(bytes, ref cursor);
					monivMes = convertString(bytes, ref cursor);
				}
				num12 = bytes[cursor++];
				monivFold = TBL_MONIVFLAG[num12 & 3];
				if (num12 == 0)
				{
					monivIDOld = -1;
					monivVold = 0;
				}
				else
				{
					// For the previous period only the id and value are kept; the dates and texts
					// are read past.
					convertString(bytes, ref cursor);
					convertString(bytes, ref cursor);
					monivIDOld = convertInt32(bytes, ref cursor);
					monivVold = convertInt32(bytes, ref cursor);
					convertString(bytes, ref cursor);
					convertString(bytes, ref cursor);
				}
				rankidNew = gsb.convTime(convertString(bytes, ref cursor), 2);
				// Exactly 18 int32 values follow.
				rankidSelf = new int[18];
				for (int i = 0; i < 18; i++)
				{
					rankidSelf[i] = convertInt32(bytes, ref cursor);
				}
			}
			else
			{
				rankidNew = gsb.convTime(convertString(bytes, ref cursor), 2);
				rankidPart = convertInt32(bytes, ref cursor);
				rankidVolm = new int[2];
				rankidRank = new int[2][];
				rankidScore = new int[2][];
				rankidID = new int[2][];
				rankidCID = new int[2][];
				rankidName = new string[2][];
				for (int j = 0; j < 2; j++)
				{
					num2 = convertUInt16(bytes, ref cursor);
					rankidVolm[j] = num2;
					rankidRank[j] = new int[num2];
					rankidScore[j] = new int[num2];
					rankidID[j] = new int[num2];
					rankidCID[j] = new int[num2];
					rankidName[j] = new string[num2];
					for (int i = 0; i < num2; i++)
					{
						num6 = (bytes[cursor++] + cursor);
						rankidID[j][i] = convertInt32(bytes, ref cursor);
						rankidCID[j][i] = convertInt32(bytes, ref cursor);
						rankidName[j][i] = convertString(bytes, ref cursor);
						rankidRank[j][i] = convertInt32(bytes, ref cursor);
						rankidScore[j][i] = convertInt32(bytes, ref cursor);
						cursor = num6;
					}
				}
			}
		}
		if (bytes[cursor++] != 0)
		{
			// Each end time is converted twice, with modes 0 and 2, into genTadTimeE and
			// genTadDDE.
			genTadVolm = convertUInt16(bytes, ref cursor);
			genTadSer = new int[genTadVolm];
			genTadTimeS = new int[genTadVolm];
			genTadTimeE = new int[genTadVolm];
			genTadDDE = new int[genTadVolm];
			for (int i = 0; i < genTadVolm; i++)
			{
				num6 = convertUInt16(bytes, ref cursor);
				num6 += cursor;
				genTadSer[i] = convertInt32(bytes, ref cursor);
				string s = convertString(bytes, ref cursor);
				genTadTimeS[i] = gsb.convTime(s, 0);
				string s2 = convertString(bytes, ref cursor);
				genTadTimeE[i] = gsb.convTime(s2, 0);
				genTadDDE[i] = gsb.convTime(s2, 2);
				convertString(bytes, ref cursor);
				convertString(bytes, ref cursor);
				cursor = num6;
			}
		}
		if (bytes[cursor++] != 0)
		{
			num2 = convertUInt16(bytes, ref cursor);
			genDouVolm = num2;
			genDouSer = new int[genDouVolm];
			genDouType = new int[genDouVolm];
			genDouID = new int[genDouVolm];
			genDouAI = new int[genDouVolm];
			genDouHou = new int[genDouVolm];
			genDouTimeS = new int[genDouVolm];
			genDouTimeE = new int[genDouVolm];
			genDouDDE = new int[genDouVolm];
			for (int i = 0; i < num2; i++)
			{
				num6 = convertUInt16(bytes, ref cursor);
				num6 += cursor;
				genDouSer[i] = convertInt32(bytes, ref cursor);
				string s3 = convertString(bytes, ref cursor);
				string s4 = convertString(bytes, ref cursor);
				genDouTimeS[i] = gsb.convTime(s3, 0);
				genDouTimeE[i] = gsb.convTime(s4, 0);
				genDouDDE[i] = gsb.convTime(s4, 2);
				// AI, direction and type are set to fixed values here rather than read; the int32
				// after the id is skipped.
				genDouAI[i] = 4;
				genDouHou[i] = 0;
				genDouID[i] = convertInt32(bytes, ref cursor);
				convertInt32(bytes, ref cursor);
				genDouType[i] = 0;
				cursor = num6;
			}
			// Called once after the whole event list is replaced.
			gma.checkOverEvent();
		}
		if (bytes[cursor++] != 0)
		{
			num2 = convertUInt16(bytes, ref cursor);
			for (int i = 0; i < num2; i++)
			{
				num6 = convertUInt16(bytes, ref cursor);
				num6 += cursor;
				// Each entry's first four bytes are skipped; the three counts are stored only when
				// all three arrays are long enough.
				cursor += 4;
				if (i < arrivalAll.Length && i < arrivalLose.Length && i < arrivalWin.Length)
				{
					arrivalAll[i] = convertInt32(bytes, ref cursor);
					arrivalLose[i] = convertInt32(bytes, ref cursor);
					arrivalWin[i] = convertInt32(bytes, ref cursor);
				}
				cursor = num6;
			}
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (convertUInt16(bytes, ref cursor) + cursor);
			svtime = convertInt32(bytes, ref cursor);
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = (convertUInt16(bytes, ref cursor) + cursor);
			// Movie settings: two bytes, a uint16 and a token string; an item list follows only
			// when the first byte is nonzero.
			movieTable = new int[3];
			movieTable[0] = bytes[cursor++];
			movieTable[1] = bytes[cursor++];
			movieTable[2] = convertUInt16(bytes, ref cursor);
			movieToken = convertString(bytes, ref cursor);
			if (movieTable[0] != 0)
			{
				movieILim = convertUInt16(bytes, ref cursor);
				Debug.Log((object)("アイテム境界 " + movieILim));
				num2 = convertUInt16(bytes, ref cursor);
				movieItemBuf = new int[num2 * 2];
				for (int i = 0; i < num2; i++)
				{
					// Of the four int32 fields in each item record, the first and fourth are kept
					// as a pair.
					int num13 = convertUInt16(bytes, ref cursor);
					num13 += cursor;
					movieItemBuf[i * 2] = convertInt32(bytes, ref cursor);
					convertInt32(bytes, ref cursor);
					convertInt32(bytes, ref cursor);
					movieItemBuf[i * 2 + 1] = convertInt32(bytes, ref cursor);
					cursor = num13;
				}
			}
			cursor = num6;
		}
		if (bytes[cursor++] != 0)
		{
			// The nine remaining sections are skipped whole using their uint16 lengths.
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
		if (bytes[cursor++] != 0)
		{
			num6 = convertUInt16(bytes, ref cursor);
			cursor += num6;
		}
	}

	/// <summary>
	/// Starts a download of one resource file; callers poll dowBusy and read dowResult once it is
	/// 0. Name and state are single fields, so one download is tracked at a time.
	/// </summary>
	public void goDownLoad(string name)
	{
		downName = name;
		dowBusy = 1;
		dowResult = 0;
		StartCoroutine("DownRes");
	}

	/// <summary>
	/// Fetches the file from the resource host chosen by NETTEST and writes it to basePath/name,
	/// replacing any existing file.
	/// </summary>
	private IEnumerator DownRes()
	{
		dowurl = (!NETTEST) ? ("http://res.gameserver.example/" + downName) : ("http://stg.gameserver.example/res/" + downName);
		dowww = new WWW(dowurl);
		yield return dowww;
		if (dowww != null)
		{
			string error = dowww.error;
			if (error != null)
			{
				dowResult = -102;
				dowBusy = 0;
			}
			else
			{
				// 1 is set before writing so a failed write can replace it with -1, -2 or -3 by
				// exception type.
				dowResult = 1;
				try
				{
					FileStream fileStream = new FileStream(basePath + "/" + downName, FileMode.Create, FileAccess.Write);
					BinaryWriter outb = new BinaryWriter(fileStream);
					outb.Write(dowww.bytes);
					outb.Flush();
					outb.Close();
				}
				catch (IOException)
				{
					dowResult = -1;
				}
				catch (NullReferenceException)
				{
					dowResult = -2;
				}
				catch (ArgumentException)
				{
					dowResult = -3;
				}
				// dowBusy is cleared after both a successful and a failed write.
				dowBusy = 0;
			}
		}
		if (dowww != null)
		{
			dowww.Dispose();
			dowww = null;
		}
	}

	private byte convertByte(byte[] data, ref int cursor)
	{
		byte result = data[cursor];
		cursor++;
		return result;
	}

	/// <summary>
	/// Reads two bytes at cursor in the machine's byte order and advances by 2; bytes 0x34 0x12
	/// give 0x1234 on little-endian hardware.
	/// </summary>
	private ushort convertUInt16(byte[] data, ref int cursor)
	{
		ushort result = BitConverter.ToUInt16(data, cursor);
		cursor += 2;
		return result;
	}

	/// <summary>
	/// Reads a signed 32-bit value the same way and advances by 4.
	/// </summary>
	private int convertInt32(byte[] data, ref int cursor)
	{
		int result = BitConverter.ToInt32(data, cursor);
		cursor += 4;
		return result;
	}

	/// <summary>
	/// Strings are a uint16 byte length followed by that many UTF-8 bytes: 03 00 61 62 63 gives
	/// "abc" and advances the cursor by 5 on little-endian hardware; length 0 gives an empty
	/// string.
	/// </summary>
	private string convertString(byte[] data, ref int cursor)
	{
		ushort num = convertUInt16(data, ref cursor);
		byte[] array = new byte[num];
		Array.Copy(data, cursor, array, 0, num);
		string result = Encoding.UTF8.GetString(array);
		cursor += num;
		return result;
	}
}
