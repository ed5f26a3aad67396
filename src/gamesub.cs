using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>
/// The game's helper component (ascPre.gsb): motion curves, time and day codes, names packed into
/// the record, text helpers, the stage board cache and the soft-key and dialog-box tables.
/// </summary>
public class gamesub : ascPre
{
	/// <summary>
	/// Five ints a box type at the DBOX_* offsets: material, then source origin, source size,
	/// top-left corner size and the start of the bottom-right corner (x&lt;&lt;16|y each). Every
	/// box uses the plain MAB_MONO material with no source art, so it is drawn as a plain quad.
	/// </summary>
	public int[] DIALOG_BOX = new int[DBOX_ADDI_BOX + 5];

	/// <summary>
	/// 40 ints a soft-key id (1-based): [0..8] label offset x,y, material, source rect, size;
	/// [9..17] base offset x,y, material, source rect, size; [18..35] the same pressed; [36..39]
	/// the hit box x1,y1,x2,y2 around the key's position. Built from SKEY_SHAPE.
	/// </summary>
	public int[] SOFTBL_DRAW_GLOBAL = makeSkeyTable();

	// Runs of soft-key ids: the last id of the run, then the width and height of its keys. The
	// sizes fit the spacing at which the screens place them.
	static readonly int[] SKEY_SHAPE = {
		2,180,80,	3,260,80,	4,400,80,	6,160,64,	7,80,80,	8,200,70,	9,180,64,	10,80,80,
		12,100,100,	13,280,80,	23,200,100,	25,100,100,	26,180,80,	30,120,120,	32,100,70,	34,90,90,
		35,64,64,	38,100,80,	41,80,80,	42,210,90,	47,200,90,	50,180,100,	51,200,90,	54,240,90,
		60,100,100,	63,140,90,	SKEY_END_RETURN,100,100
	};

	static int[] makeSkeyTable()
	{
		int[] tb = new int[SKEY_END_RETURN * 40];
		int id = 1;
		for (int i = 0; i < SKEY_SHAPE.Length; i += 3) {
			for (; id <= SKEY_SHAPE[i]; id++) {
				int p = (id - 1) * 40, w = SKEY_SHAPE[i + 1], h = SKEY_SHAPE[i + 2];
				// No label art (text labels come from skeySetM); the base is a MAB_MONO sprite of
				// the key's size, pressed or not.
				tb[p + 2] = tb[p + 20] = -1;
				tb[p + 16] = tb[p + 34] = w;
				tb[p + 17] = tb[p + 35] = h;
				tb[p + 36] = -w / 2;
				tb[p + 37] = -h / 2;
				tb[p + 38] = w / 2;
				tb[p + 39] = h / 2;
			}
		}
		return tb;
	}

	/// <summary>
	/// Bobs soft keys st..st+vol-1 one after another: each hops hei units up and back over spd*2
	/// ticks, then the row rests for wait ticks. ctr[idx] is the caller's tick counter.
	/// </summary>
	public void fuwaSkey(int[] ctr, int idx, int st, int vol, int hei, int spd, int wait)
	{
		int len = spd * 2;
		int t = ctr[idx] % (len * vol + wait);
		ctr[idx] = t + 1;
		for (int i = 0; i < vol; i++) {
			if (softData[st + i] == 0) continue;
			int p = t - i * len;
			osc.offsetSkey(st + i, 2, 0f, (p >= 0 && p < len) ? -hei * Mathf.Sin(p * Mathf.PI / len) : 0f, 0f);
		}
	}

	/// <summary>
	/// Distance after t ticks from speed v with acceleration a. Linear when a is 0.
	/// </summary>
	public float calVero(float a, float v, float t)
	{
		return v * t + a * t * t / 2f;
	}

	/// <summary>
	/// calVero scaled to 0 at t=0 and 1 at t=T.
	/// </summary>
	public float calVeroDev(float a, float v, float t, float T)
	{
		return calVero(a, v, t) / calVero(a, v, T);
	}

	/// <summary>
	/// Two phases: (a,v) up to T, then acceleration b from the speed reached, up to Q. Scaled to 0
	/// at t=0 and 1 at t=Q.
	/// </summary>
	public float calVeroDevSep(float a, float v, float t, float T, float b, float Q)
	{
		float e = calVero(a, v, T), u = v + a * T;
		return ((t <= T) ? calVero(a, v, t) : e + calVero(b, u, t - T)) / (e + calVero(b, u, Q - T));
	}

	/// <summary>
	/// Height of a jump: 0 at t=0, 1 at the top tp, 0 again at T. a adds a straight part to each
	/// side of the arc (0 gives plain parabolas).
	/// </summary>
	public float calThrow(float a, float t, float tp, float T)
	{
		return (t < tp) ? 1f - calVeroDev(1f, a, tp - t, tp) : 1f - calVeroDev(1f, a, t - tp, T - tp);
	}

	/// <summary>
	/// 1-based row of item code it in eda.DTBL_ITEM_LIST (code in the fifth int of a row), or 0.
	/// </summary>
	public int calBICode(int it)
	{
		for (int i = 0; i < eda.DTBL_ITEM_LIST.Length; i += 8) {
			if (eda.DTBL_ITEM_LIST[i + 4] == it) return i / 8 + 1;
		}
		return 0;
	}

	static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Server date text ("yyyy-MM-dd HH:mm:ss", local time). Mode 2 gives the day code as
	/// getDDTime does with the hour in bits 16-20, any other mode the time in getNowSec's seconds.
	/// Text that is no date gives 0.
	/// </summary>
	public int convTime(string str, int mode)
	{
		DateTime dt;
		if (!DateTime.TryParse(str, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dt)) return 0;
		if (mode == 2) return dayCode(dt) | (dt.Hour << 16);
		return (int)(dt.ToUniversalTime() - EPOCH).TotalSeconds;
	}

	/// <summary>
	/// Now in seconds since 1970 (UTC).
	/// </summary>
	public int getNowSec()
	{
		return (int)(DateTime.UtcNow - EPOCH).TotalSeconds;
	}

	public int getNowMin()
	{
		return getNowSec() / 60;
	}

	/// <summary>
	/// Today's day code in local time, as the title and the lives show it: year - 2000 in bits 0-6,
	/// month in bits 7-10, day in bits 11-15.
	/// </summary>
	public int getDDTime()
	{
		return dayCode(DateTime.Now);
	}

	static int dayCode(DateTime dt)
	{
		return (dt.Year - 2000) | (dt.Month << 7) | (dt.Day << 11);
	}

	/// <summary>
	/// Seconds as "mm:ss".
	/// </summary>
	public string makeTimeString(int sec)
	{
		return (sec / 60).ToString("00") + ":" + (sec % 60).ToString("00");
	}

	/// <summary>
	/// The once-a-day slot recordData[pt] holds the day it was last used. Returns today's day code
	/// while it is still open today, else 0; sw marks it used.
	/// </summary>
	public int getUpDate(int pt, bool sw)
	{
		int dd = getDDTime();
		if (recordData[pt] == dd) return 0;
		if (sw) recordData[pt] = dd;
		return dd;
	}

	/// <summary>
	/// A name of len bytes (two a character, two characters an int, first in the upper half) from
	/// rec[ofs...]. It ends at the first 0 character.
	/// </summary>
	public string loadName(int[] rec, int ofs, int len)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < len / 2; i++) {
			int c = (rec[ofs + i / 2] >> (((i & 1) != 0) ? 0 : 16)) & 0xFFFF;
			if (c == 0) break;
			sb.Append((char)c);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Packs str as loadName reads it, cut to len/2 characters, the rest of the area zeroed.
	/// </summary>
	public void storeName(string str, int[] rec, int ofs, int len)
	{
		fillArray(rec, ofs, len / 4, 0);
		for (int i = 0; i < str.Length && i < len / 2; i++) {
			rec[ofs + i / 2] |= str[i] << (((i & 1) != 0) ? 0 : 16);
		}
	}

	/// <summary>
	/// fmt: the low 4 bits give the width, bit 16 pads with '0' instead of spaces. Example: (7, 19)
	/// gives "007".
	/// </summary>
	public string getNumString(int n, int fmt)
	{
		return n.ToString().PadLeft(fmt & 15, ((fmt & 16) != 0) ? '0' : ' ');
	}

	public string getHex(int v, int digits)
	{
		return v.ToString("X" + digits);
	}

	public string getRensyo(int n)
	{
		return n + "連勝";
	}

	/// <summary>
	/// A player ID in groups of three ("123 456 789"), with the "ID:" label unless sw.
	/// </summary>
	public string makeIDString(string fid, bool sw)
	{
		string s = string.Empty;
		for (int i = 0; i < fid.Length; i += 3) {
			s += ((i == 0) ? string.Empty : " ") + fid.Substring(i, Math.Min(3, fid.Length - i));
		}
		return sw ? s : "ID:" + s;
	}

	/// <summary>
	/// A notice cut into pages of 12 lines as the notice window shows them (font 32, DEFD_WIDTH).
	/// </summary>
	public string[] splitText(string str)
	{
		string[] ln = slashText(str, 32, DEFD_WIDTH).Split('\n');
		string[] pg = new string[(ln.Length + 11) / 12];
		for (int i = 0; i < ln.Length; i++) {
			pg[i / 12] = (i % 12 == 0) ? ln[i] : pg[i / 12] + "\n" + ln[i];
		}
		return pg;
	}

	/// <summary>
	/// Breaks lines that would be wider than wd at font size fs, using the font's advance widths
	/// (a glyph the font lacks counts fs). A '^' colour code and its code character take no width.
	/// </summary>
	public string slashText(string str, int fs, float wd)
	{
		StringBuilder sb = new StringBuilder();
		float x = 0f;
		for (int i = 0; i < str.Length; i++) {
			char c = str[i];
			if (c == '\n') {
				x = 0f;
			} else if (c == '^' && i + 1 < str.Length) {
				sb.Append(c);
				c = str[++i];
			} else {
				int g = exg.searchFontCode(c);
				float w = (g < 0) ? fs : tafXad[g] * fs / 32f;
				if (x + w > wd && x > 0f) {
					sb.Append('\n');
					x = 0f;
				}
				x += w;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}

	/// <summary>
	/// The share address of str for service 0 (Twitter), 1 (Facebook) or 2 (LINE).
	/// </summary>
	public string mutString(string str, int sw)
	{
		string s = Uri.EscapeDataString(str);
		if (sw == 0) return "https://twitter.com/intent/tweet?text=" + s;
		if (sw == 1) return "https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString("" + downurl) + "&quote=" + s;
		return "http://line.me/R/msg/text/?" + s;
	}

	/// <summary>
	/// Texts for telling friends: 0 the heading (mail subject), 1 the body with the player's ID and
	/// the download address, 2 the short body for Twitter.
	/// </summary>
	public string getCallText(int n)
	{
		if (n == 0) return "一緒にリバーシで対戦しよう！";
		if (n == 1) return "友達検索で " + makeIDString(userFID, false) + " を入れてね。\n" + downurl;
		return "#リバーシ " + downurl;
	}

	public string getSupportText(int n)
	{
		return getSupportText(n, string.Empty);
	}

	/// <summary>
	/// Support mail body: 0 a general question, 1 moving data to a new device; then the player's
	/// details and ext.
	/// </summary>
	public string getSupportText(int n, string ext)
	{
		return ((n == 0) ? "お問い合わせ内容をご記入ください。" : "引っ越し前の名前とIDをご記入ください。")
			+ "\n\n\n----\nユーザー番号:" + userID + "\n" + makeIDString(userFID, false)
			+ "\nバージョン:" + PROG_VER_H + "\nOS:" + osID + ext;
	}

	/// <summary>
	/// The store page the server names (the same page as an update).
	/// </summary>
	public string getReviewAdress()
	{
		return downurl;
	}

	/// <summary>
	/// null gives the name a downloaded texture is kept under (the file name without its folder);
	/// otherwise ins is added to the name, as "M" gives the mask texture's path.
	/// </summary>
	public string insertFileName(string name, string ins)
	{
		if (ins == null) return name.Substring(name.LastIndexOf('/') + 1);
		return name + ins;
	}

	/// <summary>
	/// Loads the cached stage boards into banmem. Returns their version, or 0 when there is no
	/// readable cache.
	/// </summary>
	public int floadBanmem()
	{
		string fn = basePath + "/banmem.dat";
		if (!File.Exists(fn)) return 0;
		try {
			using (BinaryReader fr = new BinaryReader(File.OpenRead(fn))) {
				int ver = fr.ReadInt32();
				short[][] bm = new short[fr.ReadUInt16()][];
				for (int i = 0; i < bm.Length; i++) {
					bm[i] = new short[fr.ReadUInt16()];
					for (int j = 0; j < bm[i].Length; j++) bm[i][j] = fr.ReadInt16();
				}
				banmem = bm;
				return ver;
			}
		} catch (IOException) {
			return 0;
		}
	}

	/// <summary>
	/// Saves banmem with version ver: the version, the board count, then each board's length and
	/// values.
	/// </summary>
	public void fsaveBanmem(int ver)
	{
		using (BinaryWriter fw = new BinaryWriter(File.Create(basePath + "/banmem.dat"))) {
			fw.Write(ver);
			fw.Write((ushort)banmem.Length);
			for (int i = 0; i < banmem.Length; i++) {
				fw.Write((ushort)banmem[i].Length);
				for (int j = 0; j < banmem[i].Length; j++) fw.Write(banmem[i][j]);
			}
		}
	}
}
