// Stands in for the game server's stage boards: the ALL_STAGE boards it sends as banmem (boot/top, create/top),
// which the game plays and caches; the game itself holds none.
using System;

public static class StageBoards {
	// サーバーの盤面（banmem）の形のステージ盤面 ALL_STAGE面
	// [0]幅<<8|高さ [1]左端<<8|上端 [2]アイテム有効ビット [3-5]個数4bitずつ [6]地形|天候<<8 [7]遅延
	// [8]思考(上位:通常,下位:鬼) [9]呆け(同) [10-37]イベント14個 [38-]マス下位16bit 続けて上位(bit16-23,駒bit8-9)
	public static short[][] TBL_BANMEN = new short[ascPre.ALL_STAGE][];

	static int[] TBL_BAN_TENKI = {0, 1, 0, 4, 3, 2};
	// 面の無料アイテム（最初は寝返り＝調略、続いて炎・火薬玉・牛）
	static int[] TBL_BAN_ITEM = {1, 0, 2, 4};

	static StageBoards() {
		for (int i = 0; i < ascPre.ALL_STAGE; i++) TBL_BANMEN[i] = makeBan(i);
	}

	// 盤：60面ごとに6,8,10,12マス、3面に1つは横+2。4面ごとに平地/外周草/四隅川/木4本。中央に4駒、鍵と落雷
	static short[] makeBan(int st) {
		int s = 6 + Math.Min(st / 60, 3) * 2;
		int w = (st % 3 == 2 && s < 12) ? s + 2 : s, h = s;
		int r = w * h, p = st / 4 % 4, n = Math.Min(1 + st / 48, 4), x, y, c;
		short[] b = new short[38 + r * 2];
		b[0] = (short)((w << 8) | h);
		b[1] = (short)(((12 - w) / 2 << 8) | (12 - h) / 2);
		for (c = 0; c < n; c++) {
			b[2] |= (short)(1 << TBL_BAN_ITEM[c]);
			b[3] |= (short)((1 + st / 120) << (c * 4));
		}
		b[6] = (short)(st / 12 % 3 | TBL_BAN_TENKI[st / 12 % 6] << 8);
		b[8] = (short)((1 + st / 80) << 8 | (2 + st / 120));
		b[9] = (short)((20 - st / 12) << 8 | (10 - st / 24));
		for (y = 0; y < h; y++) {
			for (x = 0; x < w; x++) {
				c = 0x10;
				bool ex = x == 0 || x == w - 1, ey = y == 0 || y == h - 1;
				if (p == 1 && (ex || ey)) c = 0x20;
				else if (p == 2 && ex && ey) c = 0x50;
				else if (p == 3 && (x == 1 || x == w - 2) && (y == 1 || y == h - 2)) c = 0x410;
				b[38 + y * w + x] = (short)c;
				if ((x == w / 2 - 1 || x == w / 2) && (y == h / 2 - 1 || y == h / 2))
					b[38 + r + y * w + x] = (short)((((x == w / 2) == (y == h / 2)) ? 2 : 1) << 8);
			}
		}
		// 鍵（0x1f）は中央左上の初手のマス、イベント0番（落雷）は中央左下のマス
		b[10] = 1;
		b[38 + r + (h / 2 - 2) * w + w / 2 - 1] = 0x1f;
		b[38 + r + (h / 2 + 1) * w + w / 2 - 1] = 0x11;
		return b;
	}
}
