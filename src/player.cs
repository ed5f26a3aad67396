/*
 * Declares the state of the player class, which derives from ascPre. It holds integer mode, index
 * and bit-flag constants, fixed lookup tables of offsets, orderings and display strings, and
 * mutable counters, flags, arrays and object references. No method is declared here. Every field
 * without an initializer starts at its C# default of zero, false or null. Jagged arrays such as
 * itemLID, riverArray or bitanKobMan get only their outer level here, so their inner arrays stay
 * null until assigned.
 */
using UnityEngine;

public partial class player : ascPre
{
    /// <summary>
    /// The constants fall into hex ranges. 256, 320 and 384 are 0x100, 0x140 and 0x180. The SIDE
    /// group runs from 0x400 to 0x460. The BASE group counts up from 0x1000 in steps of 0x10, so
    /// 4176 is 0x1050.
    /// </summary>
    const int PHP_MFIELD_RESTART = 256;
    const int PHP_MFIELD_RESTART_CHANGE = 320;
    const int PHP_MFIELD_INSTAGE = 384;

    const int PHP_MFIELD_SIDE = 1024;
    const int PHP_MFIELD_SIDE_A = 1088;
    const int PHP_MFIELD_SIDE_B = 1120;

    const int PHP_MFIELD_BASE_SET = 4096;
    const int PHP_MFIELD_BASE_FTUTO = 4112;
    const int PHP_MFIELD_BASE_SET_S = 4128;
    const int PHP_MFIELD_BASE_ECO = 4144;
    const int PHP_MFIELD_BASE_SETU = 4160;
    const int PHP_MFIELD_BASE = 4176;
    const int PHP_MFIELD_PASS = 4352;
    const int PHP_MFIELD_ILIST = 5120;
    const int PHP_MFIELD_IMOVE = 5376;
    const int PHP_MFIELD_SETTI = 6144;
    const int PHP_MFIELD_DELAY = 7168;
    const int PHP_MFIELD_TEND = 12288;
    const int PHP_MFIELD_RYOU = 12544;
    const int PHP_MFIELD_RWIN = 12800;
    const int PHP_MFIELD_RLOSE = 13056;
    const int PHP_MFIELD_RDRAW = 13312;
    const int PHP_MFIELD_REBAT = 14336;
    const int PHP_MFIELD_RECOMU = 14592;
    const int PHP_MFIELD_ENDCOMU = 14848;
    const int PHP_MFIELD_COMU = 16384;
    const int PHP_MFIELD_RETRY= 16640;
    const int PHP_MFIELD_MENU = 20480;
			
    /// <summary>
    /// OK_ITEM_USE is 0 and the NG_ITEM codes run from 1 to 6, so any nonzero value from this set
    /// is an NG code.
    /// </summary>
    const int OK_ITEM_USE = 0;
    const int NG_ITEM_POS = 1;
    const int NG_ITEM_RAIN = 2;
    const int NG_ITEM_ZERO = 3;
    const int NG_ITEM_RIVER = 4;
    const int NG_ITEM_STGVOL = 5;
    const int NG_ITEM_COMU = 6;

    const int ILPOS_X = 230;
    const int ILPOS_Y = 0;
    const int ILSTEP_X = 94;

    int mdAction;
    int tePoint;
    int tePosX;
    int tePosY;
    int bitaPoint;

    int boardOnPos;
    int boardKomaDet;
    int wait1P;
    int wait2P;
    int overCPU;
    int fixCPU;
    int passCount;

    int ilTouch;

    int aiEvent;
    int hikacan;
    int winMode;
    int futicou;

    int adjuOrg;
    float adjuOx;
    float adjuOy;
    float adjuTx;
    float adjuTy;
    int talkSide;
    int talkTP;
    int talkWA;
    int konote;

    private int[] futidata;
	
    const int WAIT_COMUP = 1800;
	
    const int MARST_NEAR = 1;
    const int MARST_ANEAR = 2;
    const int MARST_CENTER = 3;
    const int MARST_AFAR = 4;
    const int MARST_FAR = 5;
    /// <summary>
    /// Ten ints; the first and fourth pairs are identical at 60, 937.
    /// </summary>
    private int[] SOFTBL_POS_FIELD = {
		60, 937, 500, 935, 590, 935, 60, 937, 0, 1500
    };

    private int bitanStatus;
    private GameObject[] tenkoObject;
    private Material tenkoMaterial;
    private Material tenkoMaterial2;
    private int[] tenkoCont;
    private float[] tenkoPos;
    const int NANCO_0 = 0;
    const int NANCO_1 = 1;
    const int NANCO_2 = 2;
    const int NANCO_3 = 3;
    const int NANCO_4 = 4;

    const int DOFI_BACK = 0;
    const int DOFI_UIMODEL = 4;
    const int DOFI_BOYA = 7;
    const int DOFI_AREA = 8;
    const int DOFI_PANEL = 10;
    const int DOFI_KAIMAKU = 12;
    const int DOFI_BAN = 14;
    const int DOFI_REFX = 15;
    const int DOFI_BOSS = 16;
    const int DOFI_HIKACAN = 17;
    const int DOFI_ADDBG = 18;
    const int DOFI_TAI_L = 20;
    const int DOFI_TAI_R = 21;
    const int DOFIP_UE = 30;
    const int DOFIP_SITA = 55;
	
    const int DFP_OYA = 0;
    const int DFP_LOYA = 1;
    const int DFP_ILW = 2;
    const int DFP_ILROCK = 5;
    const int DFP_CHARA = 9;
    const int DFP_ARROW = 10;
    const int DFP_NAME = 12;
    const int DFP_VOL = 13;
    const int DFP_TIME = 14;
    const int DFP_GAUGE = 17;

    private GameObject[] taimane;
    private float tePosDotX;
    private float tePosDotY;
    private float mzBase;
    private float mzTop;
    private float mzHeight;
    private float bOrtho;
    private float bsizeX;
    private float bsizeY;
    private int crushPat;
    private int passSaisen;
    private int passMenu;
    private int coudPos;
    private int coudPosBK;
    private bool passCase;
    private bool passItem;
    private bool ecoMode;
    private bool isTend;
    private bool batRebat;
    private bool batSekito;
    private int rebatBut;
    private int[] aisup;
    private int fikeysw;
	
    private int isEffect;

    /// <summary>
    /// FIK_PAUSE and FIK_KILL are the separate bits 0x100 and 0x200, and the MD_ values are the
    /// single bits 1 through 32. Values within each set can be combined with bitwise OR in one int
    /// and tested with AND.
    /// </summary>
    const int FIK_PAUSE = 256;
    const int FIK_KILL = 512;
    const int MD_COUNTD = 1;
    const int MD_MOVEAREA = 2;
    const int MD_BITAN = 4;
    const int MD_TEXANIME = 8;
    const int MD_ILANIME = 16;
    const int MD_TENKO = 32;
    /// <summary>
    /// Each DORES_ value is a byte offset divided by 4 to give an int index, so 68/4 is 17 and
    /// 240/4 is 60. SIZEOF_DORES stays at 128 undivided. DORES_BOSS and DORES_ANS both resolve to
    /// index 44.
    /// </summary>
    const int SIZEOF_DORES = 128;
    const int DORES_BACK = 0/4;
    const int DORES_STAGE = 68/4;
    const int DORES_TURN = 80/4;
    const int DORES_SENYU = 104/4;
    const int DORES_NEW = 108/4;
    const int DORES_TEBU = 112/4;
    const int DORES_PYOKO = 116/4;
    const int DORES_VS = 120/4;
    const int DORES_READY = 148/4;
    const int DORES_ITEM_M = 152/4;
    const int DORES_BOSS = 176/4;
    const int DORES_ANS = 176/4;
    const int DORES_STAR = 216/4;
    const int DORES_ITEM = 240/4;

    int aevFlag;

    int subTuto;
    /// <summary>
    /// Nine x,y pairs whose second value climbs by 64 from 0 to 448, after which the last pair
    /// repeats 0,128.
    /// </summary>
    float[] DTBL_GUN_CHIBI = {
                0,0, 0,64, 0,128, 0,192, 0,256, 0,320,
                0,384, 0,448, 0,128};
    /// <summary>
    /// Fourteen x,y offsets, mirrored left to right in pairs such as (-17,-16) and (17,-16). Each
    /// TBL_GUN_ATUMARE row also has fourteen entries.
    /// </summary>
    float[] TBL_GUNPOS = {
        0,-23,		 -17,-16,17,-16,  0,-8,
        -26,-5,26,-5,-13,2,13,2,-27,9,
        27,9,0,11,	-16,21,16,21,
        0,28
    };
    /// <summary>
    /// Four rows of eight values.
    /// </summary>
    float[] TBL_CRUSH_ATTACK = {
        -35, -25, 5, 30, 35, 25, -5, -30,
        -5, -30, -35, -25, 5, 30, 35, 25,
        -35, -30, -5, 25, 35, 30, 5, -25,
        5, -25, -35, -30, -5, 25, 35, 30,
    };
    /// <summary>
    /// Two inner tables, each holding fourteen value pairs.
    /// </summary>
    int[][] TBL_CRUSH_GUN_DIR = {
        new int[] {752,640,  728,1296,
                	800,864,  760,880,
                	720,384,  808,912,
                744,1120, 776,896,
                736,1088, 784,1152,
                740,576,  764,1248,
                792,960,  780,1024
        },
        new int[] {784, 896, 744,1312,
                772,656, 776,368,
                712,768, 784,656,
                736,864, 816,1216,
                756,784, 772,1328,
                780,608, 748,992,
                788,496, 764,1104,
        },
    };

    byte[] TBL_KUBOTI_DATA = {6,0, 3,4, 2,1, 5,12, 11,8, 7,14, 9,13, 15,10,
    };
    byte[] TBL_IKADA_DATA = {0,1, 4,5, 3,2, 7,6, 12,13, 8,9, 15,14, 11,10,
    };

    /// <summary>
    /// Every bitan array has an outer size of 8, the same as the entry count of TBL_BITANX and
    /// TBL_BITANY. The inner arrays of the jagged ones start null.
    /// </summary>
    int[] bitanPhase = new int[8];
    int[] bitanCount = new int[8];
    int[] bitanStar = new int[8];
    float[] bitanEPosDX = new float[8];
    int[][] bitanKobMan = new int[8][];
    int[][] bitanKobType = new int[8][];
    int[][] bitanKobRange = new int[8][];
    int[][] bitanKobStep = new int[8][];
    int[][] bitanKobAct = new int[8][];
    int[][][] bitanKobData = new int[8][][];
    int[][][] bitanKobPhase = new int[8][][];
    float[][][] bitanKobPosX = new float[8][][];
    float[][][] bitanKobPosY = new float[8][][];
    float[][][] bitanKobDltX = new float[8][][];
    float[][][] bitanKobInitX = new float[8][][];
    float[][][] bitanKobInitY = new float[8][][];
    GameObject[][][] bitanObject = new GameObject[8][][];

    /// <summary>
    /// Read with TBL_BITANY at the same index, each entry is a step (dx, dy) to one of eight
    /// neighbours. Index 0 is (1,0), 2 is (0,1), 4 is (-1,0) and 6 is (0,-1), and the odd indexes
    /// are the diagonals between them.
    /// </summary>
    int[] TBL_BITANX = {
        1, 1, 0,-1,
        -1,-1, 0, 1
    };
    int[] TBL_BITANY = {
        0, 1, 1, 1,
        0,-1,-1,-1
    };

    /// <summary>
    /// This array and the ones below declared with size 2 each hold one slot for index 0 and one
    /// for index 1.
    /// </summary>
    int[] noulev = new int[2];
    int[] nouhou = new int[2];

    int[] itemLMAX = new int[2];
    int[][] itemLID = new int[2][];
    int[][] itemUse = new int[2][];
    int[][] itemBuy = new int[2][];
    int[][] itemLig = new int[2][];
    int idxItem;
    int waitItem;
    int evTo2P;
    GameObject[][] itemLGO = new GameObject[2][];

    GameObject[] paneko = new GameObject[4];

    int[] drenTurn = new int[2];
    int[] drenPhase = new int[2];
    int[] drenCount = new int[2];

    int riverLine;
    int[] riverPhase;
    int[] riverLong;
    int[][] riverArray;
    int[][] riverWork;
    GameObject[][] riverObject;

    int tubuKeyJ, lp;

    /// <summary>
    /// Ten ascending values from 0 to 38.
    /// </summary>
    int[] TBL_DELHYO_WAIT = {
        0, 5, 8, 16, 20, 24, 28, 32, 34, 38
    };
    /// <summary>
    /// The first row is the identity. The second row swaps 1 and 2 and leaves 0 and 3 unchanged.
    /// </summary>
    int[] TBL_CONV_KOMA = {
        0, 1, 2, 3,
        0, 2, 1, 3
    };

    /// <summary>
    /// Seven rows of fourteen values, the same width as the rows of TBL_GUN_MARUN and
    /// TBL_GUN_ATUMARE.
    /// </summary>
    int[] TBL_GUN_UNIT = {
        0,   6, 6,   10, 10,   13, 13,  16, 20,   20, 24,   24, 28,   28,
        0,   6, 6,   10, 10,   15, 15, 20, 24,   24, 30,  30, 40, 40,
        0,   6, 6,   12, 12,   18, 18,  14, 26,   26, 32,   32, 40,   40,
        33,  29, 29,  25, 25, 22, 22,  25, 18,   18, 12,   12, 8,   8,
        0, -8, 8,   -15, 15,-23, 23,   0, -25,  25, -30, 30,-33, 33,
        26, 29, 29, 22, 22, 12, 12,  26, 29, 29, 22, 22, 12, 12,
        0, -8, 8,   -24, 24, -16, 16,  0, -8, 8,   -24, 24, -16, 16,
    };
    int[] TBL_GUN_MARUN = {
        0,   -5, -5,   -12, -12, -15, -15,	 -20, -22, -22, -26, -26, -33, -33,
        0, -10, 10,	 -15, 15, -5, 5, 	  0, -20, 20,	 -16, 16,  -8,  8,
        0,  -6, -6,   -15, -15, -20, -20,	 0, -6, -6,   -15, -15, -20, -20,
        0, -10, 10,	 -15, 15, -5, 5, 	  0, -20, 20,	 -16, 16,  -8,  8,
    };
    /// <summary>
    /// Each of the eight rows contains 0 to 13 exactly once, so every row is a permutation of
    /// fourteen indexes.
    /// </summary>
    int[] TBL_GUN_ATUMARE = {
                7,5,9,2,12,10,3,13,0,11,1,4,8,6,
                12,9,13,5,11,7,8,10,2,6,1,3,0,4,
                13,12,11,9,8,7,6,10,5,4,2,1,0,3,
                11,13,8,12,4,9,6,10,7,1,5,3,2,0,
                6,8,4,11,1,10,3,7,13,0,12,2,9,5,
                1,4,0,8,2,6,5,3,11,9,10,7,13,12,
                0,1,2,4,5,6,7,3,8,9,11,10,13,12,
                2,0,5,1,7,3,9,4,12,6,8,13,10,11,
            };

    byte[] TBL_HANPA_BUSYO = {
        3, 4, 2, 0, 0, 1, 5, 0
    };

    /// <summary>
    /// Seventeen image names: a base set of five, a second set of six and a third set of six.
    /// </summary>
    string[] STB_BUSYO_IMAGE = {
        "busyo_m", "busyo_f", "busyo_b", "busyo_j", "busyo_q",
        "busyo_m2", "busyo_f2", "busyo_k", "busyo_j2", "busyo_q2", "busyo_b2",
        "busyo_m3", "busyo_f3", "busyo_k3", "busyo_j3", "busyo_q3", "busyo_b3"
    };

    float[] OTB_SENJOU = {
        0, -82, -1, 0,
        280, 1906,
        78, 38, 78, 38
    };
    /// <summary>
    /// The first ten values equal OTB_SENJOU. The next ten repeat the same layout of four values,
    /// then two, then four.
    /// </summary>
    float[] OTB_SENJOU2 = {
        0, -82, -1, 0,
        280, 1906,
        78, 38, 78, 38,
        0, -140, -10, 0,
        526, 1986,
        56, 56, 56, 56,
    };
    /// <summary>
    /// The terrain labels are flat ground, water and forest. The weather labels are clear, rain,
    /// snow, clear winter sky and night.
    /// </summary>
    string[] STB_TIKEI = {"平地","水","森"};
    string[] STB_TENKI = {"晴","雨","雪","冬晴","夜"};
    /// <summary>
    /// Nine result words ordered from worst to best. Indexes 0 to 3 are defeats: complete, crushing
    /// twice, then narrow. Indexes 4 to 8 are wins: narrow twice, comfortable, overwhelming, then
    /// complete.
    /// </summary>
    public string[] STB_WINLOSE = {
        "完敗", "惨敗","惨敗","惜敗", "辛勝","辛勝","快勝","圧勝","完勝"
    };

    float startTime;
    ReversiAI ai;
    bool isThinking = false;
    bool flgCalcGeo, flgCalcEve;
}
