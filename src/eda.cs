// 固定データ（アイテム・武将・イベントの表）
public class eda {
	// 盤面チップ（drawMapChip用。4個=UV、8個=UV+板の大きさ+ずらし）
	public static float[] DTBL_BACK_BOARD = makeChip(47, 4);
	public static float[] DTBL_BACK_OVER = makeChip(31, 8);
	public static float[] DTBL_BACK_EVENT = makeChip(12, 8);
	public static float[] DTBL_SHADOW_EVENT = makeChip(12, 8);
	public static float[] DTBL_MOVEAREA = makeChip(2, 8);
	// 駒（色0,色1のUV）
	public static float[] DTBL_KOMA_BOARD = {0, 0, 128, 0};
	// 破片（U,V,W,H）×10 後半5個は雪
	public static int[] TBL_CRUSH_OBJ = {
		0,960,40,40, 40,960,32,32, 72,960,24,24, 96,960,40,24, 136,960,24,40,
		0,1000,40,40, 40,1000,32,32, 72,1000,24,24, 96,1000,40,24, 136,1000,24,40,
	};
	// アイテム 1行8個：U,V,W,H,アイテム番号,0,0,0（行番号＝アイテム番号）
	public static int[] DTBL_ITEM_LIST = new int[16 * 8];
	// アプリ終了ダイアログのキー位置（はい,未使用,いいえ）
	public static int[] SOFTBL_POS_AEND = {170, 880, 320, 1500, 470, 880};

	// 段位
	public static int[] TBL_REN_NORMA = {3, 5, 7, 10, 15, 20, 30, 50, 75, 100};
	/// <summary>
	/// This holds eleven titles against TBL_REN_NORMA's ten thresholds. TBL_REN_CLASS also has
	/// eleven entries, and its first two are both 0.
	/// </summary>
	public static string[] STB_REN_TITLE = {"無段", "初段", "二段", "三段", "四段", "五段", "六段", "七段", "八段", "九段", "名人"};
	public static int[] TBL_REN_CLASS = {0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9};

	public static string[] STB_COURSE_NAME = {"天下統一", "鬼の陣"};
	public static string[] STB_GATE_NAME = new string[32];
	public static string STR_COMU_AWAY = "通信相手との接続が切れました。\nここからはコンピューターが相手です。";

	// アイテム 名前,説明
	public static string[] STB_SHOPITEM = {
		"炎", "草地を焼きはらう", "調略", "敵の駒を寝返らせる", "火薬玉", "地面を壊す", "予備", "",
		"牛", "牛を走らせる", "予備", "", "予備", "", "予備", "",
		"丸太", "柵を立てる", "落石", "岩を落とす", "橋", "川に橋をかける", "予備", "",
		"予備", "", "予備", "", "ライフ", "対戦に使う", "封印石", "アイテム欄の封印",
	};
	// イベント 名前,説明（イベント番号-1）
	public static string[] STB_EVENT = {
		"落雷", "雷が落ちる", "寝返り", "駒が寝返る", "洪水", "水があふれる", "豪雪", "雪が積もる",
		"暴れ牛", "牛が走る", "地変小", "地面が動く", "地変大", "地面が大きく動く", "落石", "岩が落ちる",
		"爆発", "地面が吹き飛ぶ", "乱心", "どこかの駒が寝返る", "金ドクロ", "難所", "雪山", "雪山ができる",
	};

	// 武将 0-4：初期武将
	public static string[] STB_BUSYO_NAME_INIT = {"若武者", "姫武者", "僧兵", "忍者", "軍師"};
	public static string[] STB_BUSYO_DATA_INIT = {"若い武者", "姫の武者", "寺の兵", "影の者", "策の者"};
	// 256-315：城主（316-375は鬼･付き）
	public static string[] STB_BUSYO_NAME = new string[60];
	public static string[] STB_BUSYO_DATA = new string[60];
	public static string[] STB_BUSYO_ENDING = new string[60];
	public static string[] STB_BUSYO_ENDING2 = new string[60];
	// ステージ番号%4が0-2の相手 [stg%4][stg/4]
	public static string[][] STB_BUSYO_NAME_Z = {new string[60], new string[60], new string[60]};
	// 512-：動物武将（592-は戦･付き）
	public static string[] STB_BUSYO_NAME_ANIMAL = {
		"猿", "犬", "猫", "狐", "狸", "熊", "猪", "鹿", "兎", "馬", "牛", "虎",
		"狼", "鷹", "鷲", "鶴", "亀", "蛙", "蛇", "鯉", "鼠", "羊", "鶏", "龍",
		"象", "獅子", "豹", "河童", "天狗", "猫又", "鵺", "麒麟", "鳳凰", "獏", "白蛇",
	};
	public static string[] STB_BUSYO_DATA_ANIMAL = new string[35];

	static string[] STB_Z_HEAD = {"足軽頭", "侍大将", "家老"};

	/// <summary>
	/// The static constructor fills the tables that are declared empty. The field initializers,
	/// including every makeChip call, run before its body, and both finish before any static member
	/// of eda is first used.
	/// </summary>
	static eda() {
		int i;
		for (i = 0; i < 16; i++) {
			// Item i gets a 100x100 tile: U = (i & 7) * 100 and V = 300 + (i >> 3) * 100. For
			// example, item 10 gives U 200 and V 400. Slot 4 holds i itself, and slots 5 to 7 stay
			// 0.
			DTBL_ITEM_LIST[i * 8] = (i & 7) * 100;
			DTBL_ITEM_LIST[i * 8 + 1] = 300 + (i >> 3) * 100;
			DTBL_ITEM_LIST[i * 8 + 2] = DTBL_ITEM_LIST[i * 8 + 3] = 100;
			DTBL_ITEM_LIST[i * 8 + 4] = i;
		}
		for (i = 0; i < 32; i++) STB_GATE_NAME[i] = "関守" + (i + 1);
		for (i = 0; i < 60; i++) {
			STB_BUSYO_NAME[i] = "城主" + (i + 1);
			// Three castle lords share a region: i = 0 to 2 give region 1, and i = 5 gives region
			// 2.
			STB_BUSYO_DATA[i] = "第" + (i / 3 + 1) + "地方の城主";
			STB_BUSYO_ENDING[i] = STB_BUSYO_NAME[i] + "は降参した";
			STB_BUSYO_ENDING2[i] = "鬼･" + STB_BUSYO_ENDING[i];
			// Row j pairs head j of STB_Z_HEAD with the number i + 1, so [1][0] becomes 侍大将1.
			for (int j = 0; j < 3; j++) STB_BUSYO_NAME_Z[j][i] = STB_Z_HEAD[j] + (i + 1);
		}
		for (i = 0; i < 35; i++) STB_BUSYO_DATA_ANIMAL[i] = STB_BUSYO_NAME_ANIMAL[i] + "の武将";
	}

	// n個のチップをテクスチャに64ドット間隔で並べる
	static float[] makeChip(int n, int skip) {
		float[] d = new float[n * skip];
		for (int i = 0; i < n; i++) {
			// Chips go sixteen to a row in 64-pixel steps: chip 17 lands at U 64, V 64, and chip
			// 46 lands at U 896, V 128.
			d[i * skip] = (i & 15) * 64;
			d[i * skip + 1] = (i >> 4) * 64;
			d[i * skip + 2] = d[i * skip + 3] = 64;
			// With eight floats per chip, slots 4 and 5 both get 70, and slots 6 and 7 stay 0.
			// With four floats per chip, only U, V and the 64x64 size are written.
			if (skip == 8) d[i * skip + 4] = d[i * skip + 5] = 70;
		}
		return d;
	}
}
