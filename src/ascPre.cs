/*
 * Holds the game's shared constants and static state, and the low-level helpers the rest of the
 * game calls through it. At its centre is a task scheduler: 66 slots in parallel AW_ arrays, with
 * a free list and eight priority levels threaded through AW_FLINK and AW_BLINK. moveAct sends each
 * task to a handler on gma, ply or tut by the high byte of its action. Around it sit pooled
 * drawing objects, game-to-scene coordinate conversion, sprite and colour updates, fades, layered
 * soft keys, typewriter text, a file queue and sound-request bookkeeping, all sharing static
 * fields, so initActSystem must precede makeAct and skeyReset the skey calls.
 */
using UnityEngine;
using System;
using System.Collections;
using Photon;
using ExitGames.Client.Photon;
using System.Security.Cryptography;

/// <summary>
/// Almost every member is static; the helper methods are instance methods that work on the static
/// fields, so they behave the same on any instance except encoInt and decoInt, which read this
/// instance's tables.
/// </summary>
public class ascPre : UnityEngine.MonoBehaviour
{
	//ビルドスイッチ(ON/OFFは紛らわしいので使わない)
	public const bool RECORD_HOLD = true;	//記録はホールドNG(NGにして記録は可能にする)
	public const bool SPLASH_ON = true;		//GREEのスプラッシュを使う
	public const bool ON_TIME = true;		//タイムホールドを起こす
	public const bool CONTINUE_OPEN = true;	//全開コンティニュー可能
	public const bool BACK_COMU = true;		//領地戦バックアップ有効
	public const bool WIN_REVIEW = false;	//レビュー
	public const bool WIN_CALL = false;		//Windowsプレゼント
	public const bool MOVIE_FREE = false;	//1話購入不要

	public const int PROG_VER_H = 134;

	public const int SAVED_VER_H = 20;
	public const int SAVED_VER_H_LOW = 14;

	public const int USERNAME_AREA = 12;
	public const int VSNAME_AREA   = 16;

	public const int AREA_STAGE  = 12;
	/// <summary>
	/// 240 stages are 20 groups of AREA_STAGE 12; arrivalAll, arrivalWin and arrivalLose hold two
	/// entries per stage, 480 each.
	/// </summary>
	public const int ALL_STAGE   = 240;
	public const int OPEN_NEWLEV = ALL_STAGE;
	public const int RANLIM_OFF  = 4;

	/// <summary>
	/// Evaluates to 2400, the same value as CPU2P_LIMIT.
	/// </summary>
	public const int TIME2P_LIMIT = 40*60;

	public const int CPU2P_LIMIT  = 40*60;

	public const int TIME_COUNTD  = 60;

	/// <summary>
	/// The five thresholds rise from 20 to 85 in the order L2, L, plain, W, W2.
	/// </summary>
	public const int STG_NORMA_L2 = 20;
	public const int STG_NORMA_L  = 30;
	public const int STG_NORMA    = 50;
	public const int STG_NORMA_W  = 70;
	public const int STG_NORMA_W2 = 85;

	/// <summary>
	/// transUnityPos and setObjectPos shift x by 320, half of this width, and flip y around
	/// CAM_SIZE 480, half of GAMESC_SIZEY, so game point (320, 480) lands on the scene origin.
	/// </summary>
	public const float GAMESC_SIZEX = 640;
	public const float GAMESC_SIZEY = 960;

	public const float SAPSC_SIZEX  = 720;
	public const float SAPSC_SIZEY  = 1280;
	public const float BESTSC_SIZEY = 1136;

	/// <summary>
	/// setOrtho scales the camera by oo / CAM_SIZE, so passing CAM_SIZE itself leaves the
	/// adjuster's base size unchanged.
	/// </summary>
	public const float CAM_SIZE  = 480;

	public const float WIPE_SIZEX = 720;
	public const float WIPE_SIZEY = 1280;
	public const float WIPE_SIZEX_H = 360;
	public const float WIPE_SIZEY_H = 640;

	public const float CLICAM_X    = 3000;

	public const int  UI_LAYER   = 10;

	/// <summary>
	/// Evaluates to 440, 40 less than CAM_SIZE.
	/// </summary>
	public const float BCAM_BZ   = CAM_SIZE - 40;

	/// <summary>
	/// skeyReset uses UPKEEP as the default z of soft keys; DOWNKEEP works out to 804.
	/// </summary>
	public const float UPKEEP = 100;
	public const float DOWNKEEP = UPKEEP + 704;

	/// <summary>
	/// Colours here are 0xRRGGBB ints that makeColor splits into 0..1 channels; DIMO_RED 0xE00000
	/// gives red 224/255 with zero green and blue.
	/// </summary>
	public const int DIMO_COLOR   = 0x603000;
	public const int DIMO_WHITE   = 0xFFFFFF;
	public const int DIMO_RED     = 0xE00000;
	public const int DIMO_GREEN   = 0x006000;

	public const int TOCOL_SHADOW = 0x000000;
	public const int TOCOL_ALPHA  = 152;
	public const int TOCOL_ALPHA2 = 80;

	public const int DBUT_COLOR_N = 0x804000;
	public const int DBUT_COLOR_P = 0xC06000;

	public const int BAND_SIZE  = 0  ;
	public const int BAND_POS   = 1  ;
	public const int BAND_PRE   = 2  ;
	public const int BAND_PIV   = 3  ;
	public const int BAND_ILIST = 5  ;
	public const int BAND_TIKEI = 6  ;
	public const int BAND_DELAY = 7  ;
	public const int BAND_AI    = 8  ;
	public const int BAND_EVENT = 10 ;
	public const int BAND_DATA  = 38 ;

	public const int SEKAI_HEITI = 0  ;
	public const int SEKAI_UMI   = 1  ;
	public const int SEKAI_MORI  = 2  ;
	public const int TENKI_HARE  = 0 ;
	public const int TENKI_AME   = 1 ;
	public const int TENKI_YUKI  = 2 ;
	public const int TENKI_FUYU  = 3 ;
	public const int TENKI_YORU  = 4 ;

	public const int REM_TFONT    = 0 ;
	public const int REM_KAGE     = 1 ;
	public const int REM_YCOMMON  = 2 ;
	public const int REM_ITCOMO   = 3 ;
	public const int REM_ADDCOMO  = 4 ;
	public const int REM_BLIGHT   = 5 ;
	public const int REM_FLIGHT   = 6 ;
	public const int REM_TITLE    = 7 ;
	public const int REM_TSEL     = 8 ;
	public const int REM_REMOJI   = 9 ;
	public const int REM_ENDING   = 10 ;
	public const int REM_UI01     = 11 ;
	public const int REM_TSLOGO   = 12 ;
	public const int REM_GMAP1    = 13 ;
	public const int REM_GMAP2    = 14 ;
	public const int REM_GMAP_POP = 15 ;
	public const int REM_RESULT   = 16 ;
	public const int REM_HEI_A    = 17 ;
	public const int REM_HEI2_A   = 18 ;
	public const int REM_ISHI_A   = 19 ;
	public const int REM_BI_ANIME2 = 22 ;
	public const int REM_FKAO     = 23 ;
	public const int REM_GAMEUI   = 24 ;
	public const int REM_ADDBG01  = 25 ;
	public const int REM_ADDBG02  = 26 ;
	public const int REM_ADDBG03  = 27 ;
	public const int REM_ADDBG04  = 28 ;

	public const int CUT_MATERIAL = 0xFFF;

	/// <summary>
	/// Must stay a power of two: filoSet wraps the write index with &amp; (FILELOAD_MAX - 1), which
	/// with 64 is &amp; 63.
	/// </summary>
	public const int   FILELOAD_MAX = 64;
	public const int   LOAD_IMAGE   = 0x10000000;
	public const int   LOAD_TABLE   = 0x30000000;
	/// <summary>
	/// 1073741824 is 0x40000000, so LOAD_SOUND, ERASE_SOUND and ADD_SOUND come out as 0x50000000,
	/// 0x60000000 and 0x70000000, above the 0x10000000 and 0x30000000 image and table codes.
	/// </summary>
	public const int   BASE_SOUND   = 1073741824 ;
	public const int   LOAD_SOUND   = BASE_SOUND + 0x10000000 ;
	public const int   ERASE_SOUND  = BASE_SOUND + 0x20000000 ;
	public const int   ADD_SOUND    = BASE_SOUND + 0x30000000 ;
	public const int   OVS_TRNS     = 0x00100000;
	public const int   OVS_TRDF     = 0x00200000;
	public const int   OVS_SPMASK   = 0x00300000;
	public const int   OVS_DFMASK   = 0x00400000;
	public const int   OVS_ANIME    = 0x00500000;
	public const int   OVS_MULTI    = 0x00600000;
	public const int   MAB_GAME     = 6;

	/// <summary>
	/// matbox, mirbox and matype each hold MATERIAL_MAX slots; the MAB_ values are slot numbers,
	/// several sharing one slot (MAB_FIELD, MAB_GMAP and MAB_DATASC are all 16), and
	/// cutGameMaterial frees every slot from MAB_GAME 6 up to 39.
	/// </summary>
	public const int   MATERIAL_MAX = 40;
	public const int   MAB_BASE   = 0 ;
	public const int   MAB_MONO   = 0 ;
	public const int   MAB_TFONT  = 1;
	public const int   MAB_ITCOMO = 3 ;
	public const int   MAB_ADDCOMO= 4 ;
	public const int   MAB_RESULT = 6 ;
	public const int   MAB_TBOT   = 7 ;
	public const int   MAB_CHARA  = 10;
	public const int   MAB_FIELD  = 16;
	public const int   MAB_GMAP   = 16;
	public const int   MAB_DATASC = 16;
	public const int   MAB_TITLE  = 18;
	public const int   MAB_BANIME = 20;
	public const int   MAB_KAGE   = 28;
	public const int   MAB_ADDBG  = 17;

	public const int   AB_KANRI  = 8;
	/// <summary>
	/// AB_KOSU sizes every AW_ task array; makeAct never returns slot 0, gives out slots 1 to
	/// AB_NORMAL - 1 (60) from the free list, and uses slots from AB_NORMAL up only for priorities
	/// of 0x300 and above.
	/// </summary>
	public const int   AB_KOSU   = 66;
	public const int   AB_NORMAL = 61;
	public const int   AK_HEAVY  = 4 * 192;

	public const int SFR_VOLM = 20;
	public const int SFR0 = 0 ;
	public const int SFR1 = 1 ;
	public const int SFR2 = 2 ;
	public const int SFR3 = 3 ;
	public const int SFR4 = 4 ;
	public const int SFR5 = 5 ;
	public const int SFR6 = 6 ;
	public const int SFR7 = 7 ;
	public const int SFR8 = 8 ;
	public const int SFR9 = 9 ;

	public const int TASK_LEV0 = 0;
	public const int TASK_LEV1 = 1;
	public const int TASK_LEV2 = 2;
	public const int TASK_LEV3 = 3;
	public const int TASK_LEV4 = 4;
	public const int TASK_LEV5 = 5;
	public const int TASK_LEV6 = 6;
	public const int TASK_LEV7 = 7;

	/// <summary>
	/// Draw levels run from DLEV_BASE 500 down to DLEV_WIPE 10; DLEV_MOVE and DLEV_CRUSH share 435,
	/// and DLEV_BUY and DLEV_DIALOG share 70.
	/// </summary>
	public const int DLEV_BASE	 = 500;
	public const int DLEV_BG	 = 480;
	public const int DLEV_BOARD	 = 460;
	public const int DLEV_GUN	 = 455;
	public const int DWIDTH_GUN	 =   5;
	public const int DLEV_MOVE	 = 435;
	public const int DLEV_CRUSH	 = 435;
	public const int DLEV_IL	 = 300;
	public const int DLEV_FRONT	 = 140;
	public const int DLEV_LAP	 = 100;
	public const int DLEV_BUY	 =  70;
	public const int DLEV_DIALOG =  70;
	public const int DLEV_SYSTEM =  40;
	public const int DLEV_TUTO	 =  20;
	public const int DLEV_WIPE	 =  10;

	public const int  GLCON_MODEL  = 80;
	public const int  GLCON_WALL   = 100;
	public const int  GLCON_FACE   = -35;
	public const int  GLCON_NAME   = -40;
	public const int  GLCON_STONE  = -50;
	public const int  GLCON_FUKI   = -55;
	public const int  GLCON_ITEM   = -10;
	public const int  GLCON_KEY    = -45;
	public const int  GLCON_TIME   =   0;
	public const int  GLCON_SKEY   = -15;
	public const int  GLCON_SHADOW =   5;

	/// <summary>
	/// Component codes for tuneDroid and addCustomComp; COMPO_SPRITE 0 attaches no extra component,
	/// and a pooled object is reused only when its Flatdraw.useComp equals the requested code.
	/// </summary>
	public const int   COMPO_SPRITE = 0;
	public const int   COMPO_NUMBER = 1;
	public const int   COMPO_VARWIN = 2;
	public const int   COMPO_FREE   = 3;
	public const int   COMPO_MOJIDA = 4;

	public const int   DBOX_DIALOG_WAKU     = 20;
	public const int   DBOX_DIALOG_YUKA     = 25;
	public const int   DBOX_DIALOG_YUKARED  = 30;

	public const int   DBOX_COMO_LIGHT = 35;
	public const int   DBOX_COMO_DARK  = 40;

	public const int   DBOX_PBOX_BLUE  = 45;

	public const int   DBOX_TGU_B      = 50;
	public const int   DBOX_TGU_F      = 55;
	public const int   DBOX_TGU_H      = 60;

	public const int   DBOX_DATASC_SBB = 65;
	public const int   DBOX_DATASC_SBF = 70;
	public const int   DBOX_DATASC_MAKIB = 75;
	public const int   DBOX_DATASC_MAKIF = 80;

	public const int   DBOX_DATASC_YOKOMAKI = 85;
	public const int   DBOX_DATASC_YOKOMI   = 90;

	public const int   DBOX_DATASC_BOYA_B  = 100;
	public const int   DBOX_DATASC_NAME_A = 105;
	public const int   DBOX_DATASC_NAME_B = 110;
	public const int   DBOX_DATASC_MIDA   = 115;
	public const int   DBOX_DATASC_TSHA   = 120;

	public const int   DBOX_DATASC_SHOPBAR= 125;

	public const int   DBOX_DATASC_KAO   = 130;
	public const int   DBOX_RESULT_STAGE = 135;
	public const int   DBOX_RESULT_ITBOX = 140;

	public const int   DBOX_BANMEN_MAKI  = 145;
	public const int   DBOX_BANMEN_MAMA  = 150;
	public const int   DBOX_ADDI_BOX   = 155;

	public const int   SYNCOU  = 60;

	public const int   TANIME_DEF_IDLE = 0;
	public const int   TANIME_EX_IDLE  = 8;
	public const int   TANIME_CHANGE   = 20;
	public const int   TANIME_TOUCH    = 32;
	public const int   TANIME_WALK     = 44;

	public const int   FASET_AUTO     = 0x100000;
	public const int   FASET_NORMAL   = 0;
	public const int   FASET_YOROKOBI = 0x11111;
	public const int   FASET_IKARI    = 0x22002;
	public const int   FASET_IYA      = 0x22222;
	public const int   FASET_WARAI    = 0x11113;
	public const int   FASET_YANCHA   = 0x220;
	public const int   FASET_KETUI    = 0x22111;
	public const int   FASET_IYOKU    = 0x11002;

	public const int   TUMES_FIRST     = 0;
	public const int   TUMES_1P_ROCK   = 1;
	public const int   TUMES_2P_ROCK   = 2;
	public const int   TUMES_PASSIN    = 5;
	public const int   TUMES_FRIEND_BAT= 6;
	public const int   TUMES_GAI_TURN  = 7;
	public const int   TUMES_TOUCHEV   = 8;
	public const int   TUMES_TIME_OUT  = 9;
	public const int   TUMES_SEKISYO_BATTLE = 10;
	public const int   BIT_TUTO_FIRST   = 0;
	public const int   BIT_TUTO_1P_ROCK = 1;
	public const int   BIT_TUTO_2P_ROCK = 2;

	/// <summary>
	/// Sizes softData and every soft_ array; the RAYKEY values split these 31 keys into a base
	/// layer and two overlay layers.
	/// </summary>
	public const int   VOLM_SKEY = 31;
	/// <summary>
	/// Key codes stored in softData, where 0 means no key; the DBUTA codes reuse the DBUT numbers 2
	/// to 4.
	/// </summary>
	public const int   SKEY_NULL = 0;
	public const int   SKEY_BASE = 1;
	public const int   SKEY_SPACE = 1;
	public const int   SKEY_DBUT_NAR = 2;
	public const int   SKEY_DBUT_MID = 3;
	public const int   SKEY_DBUT_WIDE = 4;
	public const int   SKEY_DBUTA_NAR = 2;
	public const int   SKEY_DBUTA_MID = 3;
	public const int   SKEY_DBUTA_WIDE = 4;
	public const int   SKEY_HBUT_NOR = 5;
	public const int   SKEY_HBUT_WIDE = 6;
	public const int   SKEY_NICO = 7;
	public const int   SKEY_WKEY_TIGHT = 8;
	public const int   SKEY_WKEY_TOMO = 9;
	public const int   SKEY_NICOG = 10;
	public const int   SKEY_GM_RETURN = 11;
	public const int   SKEY_GM_SHOP = 12;
	public const int   SKEY_MOJIBOX = 13;
	public const int   SKEY_RES_MODORU = 14;
	public const int   SKEY_RES_YAMERU = 15;
	public const int   SKEY_RES_REBAT = 16;
	public const int   SKEY_RES_REBAT_L = 17;
	public const int   SKEY_RES_SUSUMU = 18;
	public const int   SKEY_RES_SUSUMU_L = 19;
	public const int   SKEY_RES_KAKUNIN = 20;
	public const int   SKEY_RES_KAISEN = 21;
	public const int   SKEY_RES_SENKOU = 22;
	public const int   SKEY_RES_KOUKOU = 23;
	public const int   SKEY_RES_TUBU = 24;
	public const int   SKEY_RES_SINS = 25;
	public const int   SKEY_HENBAN = 26;
	public const int   SKEY_RB_TWIT = 27;
	public const int   SKEY_LOB_KET = 31;
	public const int   SKEY_LOB_NEI = 32;
	public const int   SKEY_DATA_MODORU = 33;
	public const int   SKEY_DATA_REF = 34;
	public const int   SKEY_DIA_CLOSE = 35;
	public const int   SKEY_BAN_MENU = 36;
	public const int   SKEY_BAN_CANCEL = 37;
	public const int   SKEY_BAN_MODORU = 38;
	public const int   SKEY_BAN_SMALL = 39;
	public const int   SKEY_BAN_BIG = 40;
	public const int   SKEY_BAN_CLOSE = 41;
	public const int   SKEY_TITLE_GAME = 42;
	public const int   SKEY_TITLE_HGAME = 43;
	public const int   SKEY_TITLE_FRIEND = 44;
	public const int   SKEY_TITLE_NEW = 45;
	public const int   SKEY_TITLE_AGAIN = 46;
	public const int   SKEY_TITLE_CALL = 47;
	public const int   SKEY_TITLE_RANFRI = 48;
	public const int   SKEY_TITLE_RAN = 49;
	public const int   SKEY_TITLE_NORAN = 50;
	public const int   SKEY_TITLE_SAIKAI = 51;
	public const int   SKEY_TITLE_ITEMP = 52;
	public const int   SKEY_TITLE_ITEMNP = 53;
	public const int   SKEY_TITLE_U = 55;
	public const int   SKEY_TITLE_GAME_S = 61;
	public const int   SKEY_TITLE_HGAME_S = 62;
	public const int   SKEY_TITLE_FRIEND_S = 63;
	public const int   SKEY_RANK_TIME = 64;
	public const int   SKEY_RANK_WORLD = 65;
	public const int   SKEY_END_RETURN = 66;

	public const int   SKEYP_0 = 0;
	public const int   SKEYP_1 = 1;
	public const int   SKEYP_2 = 2;
	public const int   SKEYP_3 = 3;
	public const int   SKEYP_4 = 4;
	public const int   SKEYP_5 = 5;
	public const int   SKEYP_6 = 6;
	public const int   SKEYP_7 = 7;
	public const int   SKEYP_8 = 8;
	public const int   SKEYP_9 = 9;
	public const int   SKEYP_10 = 10;
	public const int   SKEYP_11 = 11;
	public const int   SKEYP_12 = 12;
	public const int   SKEYP_13 = 13;
	public const int   SKEYP_14 = 14;
	/// <summary>
	/// Layer bounds for skeyOverStart and skeyOverEnd: keys 0 to 14 form the base layer, 15 to 22
	/// the first overlay and 23 to 30 the second, eight keys each, and RAYKEY_3 equals VOLM_SKEY.
	/// </summary>
	public const int   RAYKEY_0 = 0;
	public const int   RAYKEY_1 = 15;
	public const int   RAYKEY_2 = 23;
	public const int   RAYKEY_3 = 31;

	/// <summary>
	/// Flags ORed above the low byte of a key code; skeySetRoot strips SKA_STOP and SKA_DOWN after
	/// reading them, while the other flags stay in the stored value.
	/// </summary>
	public const int   SKA_FLIP = 0x100;
	public const int   SKA_PON  = 0x200;
	public const int   SKA_STOP = 0x400;
	public const int   SKA_DOWN = 0x800;
	public const int   SKA_DARK = 0x1000;
	public const int   SKA_NOUI = 0x2000;

	public const float RE_TUMY = 570;

	/// <summary>
	/// Indices into the 32-entry SEB settings array; setSoundVolume turns SEB[SEB_SE_VOLM] into an
	/// AudioSource volume by dividing by 5, and playSELow picks SEB_SOUND_VOLM or SEB_SE_VOLM per
	/// request.
	/// </summary>
	public const int   SEB_VOLM       = 32;
	public const int   SEB_SOUND_VOLM = 0;
	public const int   SEB_SE_VOLM    = 1;
	public const int   SEB_CRANK      = 2;
	public const int   SEB_VIB        = 3;
	public const int   SEB_LFREE      = 4;
	public const int   SEB_IFREE      = 5;
	public const int   SEB_AITEST     = 6;
	public const int   SEB_AITEST2    = 7;
	public const int   SEB_STFREE     = 8;
	public const int   SEB_DEBMA1     = 9;
	public const int   SEB_PROTECT    = 11;
	public const int   SEB_KAFREE     = 12;
	public const int   SEB_SVSELE     = 13;
	public const int   SEB_DEBNEXT    = 14;
	public const int   SEB_FPS        = 15;
	public const int   SEB_QUICK      = 16;
	public const int   SEB_CHILD      = 17;
	public const int   SEB_AIHOU      = 18;
	public const int   SEB_AIHOU2     = 19;
	public const int   SEB_BANOFF     = 20;
	public const int   SEB_EXP        = 28;

	public const int   CUB_VOLM     = 32;
	public const int   CUB_GMAP     = 1;
	public const int   CUB_BUSYOS   = 2;
	public const int   CUB_HELP     = 8;
	public const int   CUB_SENSE    = 14;
	public const int   CUB_SETE     = 15;
	public const int   CUB_RANKPAGE = 16;
	public const int   CUB_RANKPOS  = 17;
	public const int   CUB_SEKION   = 23;
	public const int   CUB_ZDEB1    = 24;
	public const int   CUB_ZDEB2    = 25;
	public const int   CUB_ZDEB3    = 26;
	public const int   CUB_ZDEB4    = 27;
	public const int   CUB_ZDEB5    = 28;
	public const int   CUB_ZDEB6    = 29;

	/// <summary>
	/// Fixed-point ones: a fade counts as finished once fadeStep reaches OF12, 0x1000.
	/// </summary>
	public const int   OF16 = 0x10000;
	public const int   OF12 = 0x1000;

	/// <summary>
	/// Bit 0x80, set in FADEOUT and clear in FADEIN, is what setFade and checkFade test to decide
	/// whether cutting a fade short hides the wipe or holds it at full strength.
	/// </summary>
	public const int   FADEIN   = 1;
	public const int   FADEOUT  = 0x81;
	public const int   FADEOFF  = 0;
	public const int   FTYPE_UD = 0;
	public const int   FTYPE_LR = 1;

	/// <summary>
	/// Selects how setObjectPos converts coordinates: GEOMODE_0 passes them through, GEOMODE_1
	/// negates y, GEOMODE_2 also shifts x by -320 and measures y down from CAM_SIZE.
	/// </summary>
	public const int   GEOMODE_0 = 0;
	public const int   GEOMODE_1 = 1;
	public const int   GEOMODE_2 = 2;

	/// <summary>
	/// recordData holds RECDATA_SIZE ints; the REC_ values are int offsets into it, and the SIZEOF_
	/// values are block lengths that line up with the next offset.
	/// </summary>
	public const int   RECDATA_SIZE    = 4096;
	public const int   REC_BOOT_COUNT  = 1;
	public const int   REC_TUTOBIT     = 2;
	public const int   BIT_TUTO_GAI_N      = 0;
	public const int   BIT_TUTO_FRIEND_BAT = 8;
	public const int   BIT_TUTO_SEKISYO    = 10;
	public const int   BIT_TUTO_GAI_TURN   = 16;
	public const int   BIT_TUTO_HART_LOW   = 18;
	public const int   BIT_TUTO_AWAY       = 19;
	public const int   BIT_PTUTO_TIMEOUT   = 0;
	public const int   REC_EVENTBIT    = 3;
	public const int   BIT_EVENT_CONEW    = 0;
	public const int   BIT_EVENT_BGET     = 1;
	public const int   BIT_EVENT_AROCK    = 2;
	public const int   BIT_EVENT_OROCK    = 4;
	public const int   BIT_EVENT_DGATE    = 6;
	public const int   BIT_EVENT_EWATCH   = 8;
	public const int   BIT_EVENT_RENTITLE = 20;
	public const int   BIT_EVENT_NORAN    = 21;
	public const int   REC_USERID      = 4;
	public const int   REC_TEPS        = 5;
	public const int   REC_SERVER      = 6;
	public const int   REC_REVIEW_VER  = 7;
	public const int   REC_SVBACK      = 8;
	public const int   REC_AGAINS      = 10;
	public const int   REC_USESIDE     = 11;
	public const int   REC_TOUCHBIT    = 12;
	public const int   REC_TOUCHBITC   = 13;
	public const int   BIT_TUTO_TOUCHEV = 0;
	public const int   BIT_TUTO_BEVE    = 0;
	public const int   REC_OPEN_ROAD   = 15;
	public const int   REC_MAX_STAGE   = 16;
	public const int   REC_BEGIREN     = 18;
	public const int   REC_FRID        = 19;
	public const int   REC_AREAOP      = 20;
	public const int   REC_UPDATE1     = 22;
	public const int   REC_TOKUSHO     = 23;
	public const int   REC_NAME        = 24;
	public const int   REC_MYCHARA     = 30;
	public const int   REC_SVTIME      = 31;
	public const int   REC_STAR        = 32;
	public const int   REC_HART        = 33;
	public const int   REC_HARTIME     = 34;
	public const int   REC_LASTAR      = 35;
	public const int   REC_REVIEW      = 36;
	public const int   REC_SEKITO      = 37;
	public const int   REC_STAGE       = 40;
	public const int   REC_WINLOSE     = 42;
	public const int   REC_ANIMAL      = 44;
	public const int   REC_SAUWAIT     = 46;
	public const int   REC_SCORE       = 48;
	public const int   REC_OLDTITLE    = 51;
	public const int   REC_BEGIN       = 52;
	public const int   REC_TIME_LONG   = 53;
	public const int   REC_TIME_SHORT  = 54;
	public const int   REC_TIME_TOTAL  = 55;
	public const int   REC_COU_CWIN    = 56;
	public const int   REC_CBAT_MREN   = 58;
	public const int   REC_CBAT_REN    = 59;
	public const int   REC_COU_RETMAX  = 60;
	public const int   REC_COU_CLEAR   = 63;
	public const int   REC_COU_PLY     = 64;
	public const int   REC_COU_PAR     = 65;
	public const int   REC_COU_KEY     = 66;
	public const int   REC_COU_NOIT    = 67;
	public const int   REC_COU_KAN     = 68;
	public const int   REC_COU_TES     = 70;
	public const int   REC_COU_WIN     = 72;
	public const int   REC_COU_LOSE    = 73;
	public const int   REC_CBAT_PLY    = 80;
	public const int   REC_CBAT_PAR    = 81;
	public const int   REC_CBAT_KEY    = 82;
	public const int   REC_CBAT_NOIT   = 83;
	public const int   REC_CBAT_KAN    = 84;
	public const int   REC_CBAT_TES    = 86;
	public const int   REC_CBAT_WIN    = 88;
	public const int   REC_CBAT_LOSE   = 89;
	public const int   REC_CFRE_PLY    = 96;
	public const int   REC_CFRE_PAR    = 97;
	public const int   REC_CFRE_KEY    = 98;
	public const int   REC_CFRE_NOIT   = 99;
	public const int   REC_CFRE_KAN    = 100;
	public const int   REC_CFRE_TES    = 102;
	public const int   REC_CFRE_WIN    = 104;
	public const int   REC_CFRE_LOSE   = 105;
	public const int   REC_GATE_COU    = 108;
	public const int   REC_GATE_COU2   = 109;
	public const int   REC_GATE_WIN    = 110;
	public const int   REC_GATE_LOSE   = 111;
	public const int   REC_HANABIRA    = 112;
	public const int   REC_MPASS       = 128;
	public const int   REC_OFTIME      = 134;
	/// <summary>
	/// The two 32-int item blocks run 192 to 223 and 224 to 255, ending where REC_BUSYO starts.
	/// </summary>
	public const int   REC_BITEM_1     = 192;
	public const int   REC_BITEM_2     = 224;
	public const int   SIZEOF_BITEM    = 32;
	public const int   OFFSET_TEMP     = 16;
	public const int   MASKOF_BITEM    = 15;
	/// <summary>
	/// The block at REC_BUSYO is SIZEOF_BUSYO_REC 420 ints long, ending at 675, before the
	/// REC_GENDOU_ fields at 768.
	/// </summary>
	public const int   REC_BUSYO       = 256;
	public const int   OFFSET_YUMEI    = 20;
	public const int   UNIT_YUMEI      = 60;
	public const int   OFFSET_YUMEI_END= 140;
	public const int   OFFSET_DOUBUTU  = 260;
	public const int   UNIT_DOUBUTU    = 80;
	public const int   SIZEOF_BUSYO_REC= 420;
	public const int   BID_HAVE_NEW    = 256;
	public const int   REC_GENDOU_DEND = 768;
	public const int   REC_GENDOU_SER  = 769;
	public const int   REC_GENDOU_ID   = 770;
	public const int   REC_GENDOU_AI   = 771;
	public const int   REC_GENDOU_HOU  = 772;
	public const int   REC_GENDOU_WIN  = 773;
	public const int   REC_GENDOU_LOSE = 774;
	public const int   REC_GENDOU_RESTA= 775;
	public const int   REC_GENDOU_START= 776;
	public const int   REC_GENDOU_END  = 777;
	public const int   REC_GENDOU_STAGE= 778;
	public const int   REC_GENDOU_DISP = 779;
	public const int   REC_GENTAD_DEND = 784;
	public const int   REC_GENTAD_SER  = 786;
	public const int   REC_GENTAD_VER  = 788;
	public const int   REC_GENTAD_ID   = 790;
	public const int   REC_GENTAD_END  = 792;
	public const int   REC_GENTAD_DISP = 794;
	public const int   REC_GENTAD_STA  = 796;
	public const int   REC_RENLIST     = 896;
	public const int   REC_BATLOG      = 1024;
	/// <summary>
	/// The 288 ints from 2048 up to REC_SV_TYPE 2336 equal 2 × BOARD_FULL.
	/// </summary>
	public const int   REC_SV_BOARD    = 2048;
	public const int   REC_SV_TYPE     = 2336;
	public const int   REC_SV_STAGE    = 2337;
	public const int   REC_SV_STSIDE   = 2338;
	public const int   REC_SV_PLSIDE   = 2339;
	public const int   REC_SV_GORG     = 2340;
	public const int   REC_SV_CHARA    = 2341;
	public const int   REC_SV_TIKEI    = 2342;
	public const int   REC_SV_ROCK     = 2343;
	public const int   REC_SV_DELAY    = 2344;
	public const int   REC_SV_SEED     = 2345;
	public const int   REC_SV_GOVER    = 2346;
	public const int   REC_SV_AI       = 2347;
	public const int   REC_SV_HOU      = 2349;
	public const int   REC_SV_WLIST    = 2350;
	public const int   REC_SV_PREITEM  = 2351;
	public const int   REC_SV_NAME     = 2352;
	public const int   REC_SV_BOCAT    = 2356;
	public const int   REC_SV_DOTSZ    = 2357;
	public const int   REC_SV_AEVENT   = 2358;
	public const int   REC_SV_SUBTUT   = 2359;
	public const int   REC_SV_BTURN    = 2360;
	public const int   REC_SV_BTIME    = 2361;
	public const int   REC_SV_WINMODE  = 2362;
	public const int   REC_SV_EFFECT   = 2363;
	public const int   REC_SV_AIEVENT  = 2364;
	public const int   REC_SV_EVENT    = 2368;
	public const int   REC_SV_TIT      = 2384;
	public const int   REC_SV_BACK     = 2560;
	/// <summary>
	/// Each block is SIZEOF_GOPEN 96 ints: 3072 + 96 = 3168 = REC_GOPEN2, and 3168 + 96 = 3264 =
	/// REC_FKEEP.
	/// </summary>
	public const int   REC_GOPEN       = 3072;
	public const int   REC_GOPEN2      = 3168;
	public const int   SIZEOF_GOPEN    = 96;
	public const int   GOPEN_VOL       = 0;
	public const int   GOPEN_TIME      = 1;
	public const int   GOPEN_CPU       = 2;
	public const int   GOPEN_COMU      = 3;
	public const int   GOPEN_NORMA     = 5;
	public const int   GOPEN_DATA      = 8;
	public const int   SIZEOF_GODATA   = 4;
	public const int   GODATA_CID      = 0;
	public const int   GODATA_NAME     = 1;
	public const int   REC_FKEEP       = 3264;
	public const int   REC_FKEEPV      = 3312;
	public const int   REC_END_DAY     = 3328;
	public const int   REC_END_BAT     = 3448;

	public const int   IKI_KONLY  = 0;
	public const int   IKI_APPEND = 500;
	public const int   ICO_NORMAL     = 0;
	public const int   ICO_VSB_ONE    = 100;
	public const int   ICO_VSB_TURN   = 200;
	public const int   ICO_VSB_FONE   = 300;
	public const int   ICO_VSB_FTURN  = 400;
	public const int   ICO_VSB_BREAKQ = 800;

	/// <summary>
	/// moveAct dispatches on action &amp; MASK_ACTNO; MASK_ACTPHASE keeps the low byte, the number
	/// within a group.
	/// </summary>
	public const int   MASK_ACTNO    = 0xFF00;
	public const int   MASK_ACTPHASE = 0xFF;
	public const int   AS_PROG_MASK  = 0xF00;
	public const int   AS_DRAW_MASK  = 0xF000;
	public const int   PAUSE_NONE    = 0xFF00;
	public const int   PAUSE_SYSTEM  = 0x1100;
	public const int   PAUSE_WINDOW  = 0x7300;
	/// <summary>
	/// Task status bits in AW_ASTS; each _W value is the _D bit plus the plain bit, so AS_SYSTEM_W
	/// 0x1100 is AS_SYSTEM_D | AS_SYSTEM, the same value as PAUSE_SYSTEM.
	/// </summary>
	public const int   AS_SKEEP      = 0x40;
	public const int   AS_EFFECT     = 0x80;
	public const int   AS_SYSTEM     = 0x100;
	public const int   AS_WINDOW     = 0x200;
	public const int   AS_CHARA      = 0x400;
	public const int   AS_SYSTEM_D   = 0x1000;
	public const int   AS_WINDOW_D   = 0x2000;
	public const int   AS_CHARA_D    = 0x4000;
	public const int   AS_SYSTEM_W   = 0x1100;
	public const int   AS_WINDOW_W   = 0x2200;
	public const int   AS_CHARA_W    = 0x4400;
	public const int   AS_BIT_DTASK  = 0xF000;
	/// <summary>
	/// When set in a task's status, clearAct first calls the task's handler with phase PHP_ACTEND,
	/// and nextProcess saves the base task's action in baseOld before replacing it.
	/// </summary>
	public const int   AD_WANTEND    = 0x10000;
	/// <summary>
	/// Depth of procStack; pushProc does not check it, so callers must keep at most 16 entries
	/// pushed.
	/// </summary>
	public const int   PROCESS_STACK = 16;
	public const int   PL_LOCAL0 = 0;
	public const int   PL_LOCAL1 = 1;
	public const int   PL_LOCAL2 = 2;
	public const int   PL_LOCAL3 = 3;
	/// <summary>
	/// ACT_DELETE and BASE_CLEAR are option bits of a nextProcess mode, EFFECT_ACT is an option bit
	/// of a makeAct type, and MASK_ACTFIX (0x3FFFFFFF) strips the top two bits, EFFECT_ACT
	/// included, before an action is stored.
	/// </summary>
	public const int   ACT_DELETE  = 0x20000000;
	public const int   BASE_CLEAR  = 0x10000000;
	public const int   EFFECT_ACT  = 0x40000000;
	public const int   MASK_ACTFIX = 0x3FFFFFFF;

	/// <summary>
	/// Action groups: the value after MASK_ACTNO selects the handler in moveAct; AGROUP_1 and
	/// ACTNO_GAME share 0x2000, and AGROUP_2 and ACTNO_UNIT share 0x4000.
	/// </summary>
	public const int   AGROUP_0     = 0x100;
	public const int   ACTNO_TITLE  = 0x200;
	public const int   ACTNO_LOBBY  = 0x300;
	public const int   ACTNO_MENU   = 0x400;
	public const int   ACTNO_SUB    = 0x600;
	public const int   ACTNO_STAT   = 0x800;
	public const int   AGROUP_1     = 0x2000;
	public const int   ACTNO_GAME   = 0x2000;
	public const int   ACTNO_FIELD  = 0x2200;
	public const int   ACTNO_DATA   = 0x2400;
	public const int   ACTNO_CONF   = 0x2600;
	public const int   ACTNO_SHOP   = 0x2800;
	public const int   ACTNO_COMU   = 0x2A00;
	public const int   AGROUP_2     = 0x4000;
	public const int   ACTNO_UNIT   = 0x4000;
	public const int   ACTNO_EFFECT = 0x4200;
	public const int   ACTNO_TUTO   = 0x5000;

	public const int    TINIT_MAIN   = ACTNO_TITLE;

	/// <summary>
	/// Inside a group the low byte numbers the process: TITLE_MAIN is 0x200 + 10 = 0x20A.
	/// </summary>
	public const int    TITLE_MAIN   = ACTNO_TITLE + 10 ;
	public const int    TITLE_MAIN_R = TITLE_MAIN + 1 ;
	public const int    TITLE_MAIN_U = TITLE_MAIN + 2 ;
	public const int    TITLE_DEMO   = ACTNO_TITLE + 30 ;
	public const int    TITLE_SELECT = ACTNO_TITLE + 40 ;
	public const int    DOWNLOAD_RES = TITLE_SELECT + 10 ;

	/// <summary>
	/// 768 is 0x300 and 769 is 0x301, both in the ACTNO_LOBBY group.
	/// </summary>
	public const int    LOBBY_MAIN   = 768 ;
	public const int    TOMO_MAIN    = 769 ;

	/// <summary>
	/// Decimal ids that fall in the ACTNO_SUB group: 1546 is 0x60A, and 0x60A &amp; 0xFF00 = 0x600
	/// sends it to gma.procSub.
	/// </summary>
	public const int    DIALOG_TIME   = 1546;
	public const int    DIALOG_SELECT = 1547;
	public const int    DIALOG_ERASE  = 1548;
	public const int    DIALOG_BUY    = 1556;
	public const int    DIALOG_REVIEW = 1557;

	public const int    COMUBAT_TEAM  = 1566;
	public const int    COMUBAT_QA    = 1567;

	public const int    COUNT_DOWN    = 1576 ;

	public const int    TELOP_MAIN    = 1577 ;
	public const int    OSIRASE_MAIN  = 1586 ;

	public const int    COMUSEQ_MAIN  = 1596;

	/// <summary>
	/// 1766 is 0x6E6, also in ACTNO_SUB; the escape and next-scene ids below run from 1776 to 1784,
	/// and GAME_ESCAPE_END equals NEXT_SCENE_IS.
	/// </summary>
	public const int    GAME_DROID    = 1766;
	public const int    RESULT_DROID  = GAME_DROID + 1 ;

	public const int    GAME_ESCAPE   = GAME_DROID + 10 ;
	public const int    GAME_ESCAPE_S = GAME_ESCAPE + 1 ;
	public const int    GAME_ESCAPE_I = GAME_ESCAPE + 2 ;
	public const int    GAME_ESCAPE_IS= GAME_ESCAPE + 3 ;
	public const int    NEXT_SCENE    = GAME_ESCAPE + 5 ;
	public const int    NEXT_SCENE_S  = GAME_ESCAPE + 6 ;
	public const int    NEXT_SCENE_I  = GAME_ESCAPE + 7 ;
	public const int    NEXT_SCENE_IS = GAME_ESCAPE + 8 ;

	public const int    GAME_ESCAPE_END = GAME_ESCAPE + 8;

	public const int    GMAP_MAIN    = ACTNO_GAME + 10 ;
	public const int    GMAP_ENDGAME = GMAP_MAIN + 1 ;
	public const int    GMAP_TITLE   = GMAP_MAIN + 2 ;
	/// <summary>
	/// 8212 is 0x2014, in the ACTNO_GAME group with GMAP_MAIN 0x200A; 8222 and 8232 step on by ten.
	/// </summary>
	public const int    GMAP_HANA    = 8212 ;
	public const int    GMAP_KUMO    = 8222 ;
	public const int    GMAP_REMOJI  = 8232 ;

	public const int    SETTEI_MAIN  = ACTNO_CONF + 0 ;
	public const int    TAKIRO_MAIN  = ACTNO_CONF + 10 ;

	public const int    BUSYO_LIST   = ACTNO_DATA + 0 ;
	public const int    BUSYO_SELDIA = ACTNO_DATA + 1 ;
	public const int    SENSEKI_LIST = ACTNO_DATA + 10 ;
	public const int    SENSEKI_TANIN= ACTNO_DATA + 11 ;

	public const int    SHOP_MAIN    = ACTNO_DATA + 20 ;
	public const int    FIRST_CHARA  = ACTNO_DATA + 30 ;
	public const int    RANKING_MAIN = ACTNO_DATA + 40 ;
	public const int    RANKING_RETURN =RANKING_MAIN + 1 ;
	public const int    ENDING_MAIN  = ACTNO_DATA + 50 ;

	public const int    COBACT_BACK  = ACTNO_COMU + 0 ;

	public const int    FIELD_MAIN   = ACTNO_FIELD + 0 ;
	public const int    FIELD_CONTINUE = ACTNO_FIELD + 5 ;
	public const int    DMODE_MAIN   = ACTNO_FIELD + 10 ;
	public const int    HELL_HART    = ACTNO_FIELD + 20;

	/// <summary>
	/// CRUSH_MAIN is 0x400A in the ACTNO_UNIT group, and every id derived from it up to WATCH_MAP
	/// 0x405A stays below 0x4100, so all of them reach ply.procUnit.
	/// </summary>
	public const int    CRUSH_MAIN   = ACTNO_UNIT + 10 ;
	public const int    CRUSH_SETTI  = CRUSH_MAIN + 5 ;
	public const int    CRUSH_STAR   = CRUSH_MAIN + 10 ;
	public const int    BIMOVE_MAIN  = CRUSH_MAIN + 20 ;

	public const int    EVMOVE_MAIN = CRUSH_MAIN + 30 ;
	public const int    SUIBOTU_MAIN= CRUSH_MAIN + 40 ;
	public const int    EVENT_JUMP  = CRUSH_MAIN + 50 ;
	public const int    USEKEY_MAIN = CRUSH_MAIN + 51 ;
	public const int    EFFECT_ITEM = CRUSH_MAIN + 60 ;

	public const int    EFFECT_EVENT = CRUSH_MAIN + 65 ;
	public const int    EFFECT_TURN = CRUSH_MAIN + 70;
	public const int    WATCH_MAP	= CRUSH_MAIN + 80;

	public const int    TUTO_MAIN   = ACTNO_TUTO + 0 ;

	/// <summary>
	/// Phase values passed to a handler in place of its stored phase; clearAct uses PHP_ACTEND.
	/// </summary>
	public const int    PHP_SUBCALL = 0xF000;
	public const int    PHP_ACTEND  = 0xFFFF;

	public const int    COL_WHITE   = 0xFFFFFF ;
	public const int    COL_BLACK   = 0x000000 ;
	public const int    COL_FADE1   = 0xFFFFFF ;
	public const int    COL_FADE2   = 0x041804 ;

	public const int   ANC_NULL   = 0 ;

	/// <summary>
	/// Anchor bits: bits 0 and 1 pick the horizontal anchor and bits 2 and 3 the vertical one, so
	/// ANC_HVCENTER 0x0A is HCENTER | VCENTER; higher bits are flips, rotations and options.
	/// </summary>
	public const int   ANC_LEFT   = 0x00 ;
	public const int   ANC_RIGHT  = 0x01 ;
	public const int   ANC_HCENTER= 0x02 ;
	public const int   ANC_TOP    = 0x00 ;
	public const int   ANC_BOTTOM = 0x04 ;
	public const int   ANC_VCENTER= 0x08 ;
	public const int   ANC_HVCENTER=0x0a;
	public const int   ANC_HFLIP  = 0x10 ;
	public const int   ANC_VFLIP  = 0x20 ;
	public const int   ANC_HVFLIP = 0x30 ;
	public const int   ANC_ROT180 = ANC_HVFLIP ;
	public const int   ANC_ROT90  = 0x40 ;
	public const int   ANC_FROT90 = 0x50 ;
	public const int   ANC_ROT270 = 0x60 ;
	public const int   ANC_FROT270= 0x70 ;
	public const int   ANC_CENTER = 0x80 ;
	public const int   ANC_AOFF   = 0x1000 ;
	public const int   ANC_SLAVE  = 0x4000 ;
	public const int   ANC_UI     = 0x8000 ;

	/// <summary>
	/// Evaluates to 0x8A.
	/// </summary>
	public const int   ANC_ALLCENTER = ANC_CENTER + ANC_HVCENTER;

	/// <summary>
	/// These names reuse bits already taken above (0x10 is also ANC_HFLIP, 0x40 ANC_ROT90), so
	/// which meaning applies depends on the routine that reads the anchor.
	/// </summary>
	public const int   ANC_HALL   = 0x10;
	public const int   ANC_MINI   = 0x40;

	public const int   ANC_WALL   = 0x0010;
	public const int   ANC_COLOR  = 0x0020;
	public const int   ANC_NOSIZE = 0x0040;
	public const int   ANC_SLIDE  = 0x0080;

	public const int   ANC_OUTY   = 0x0020;
	public const int   ANC_PCENTER= 0x0040;
	public const int   ANC_UPICK  = 0x0080;

	public const int   ANC_UV2    = 0x0010 ;

	public const int   TEXOM_TRACE = 200 ;
	public const int   TEXOM_MULTIA= 100 ;
	public const int   TEXOM_OVER  = 0 ;
	public const int   TEXOM_TRANS = -1 ;
	public const int   TEXOM_ADD   = -2 ;
	public const int   TEXOM_HALF  = -3 ;
	public const int   TEXOM_DARK  = -4 ;
	public const int   TEXOM_LIGHT = -5 ;
	public const int   TEXOM_ALPHA = -6 ;
	public const int   TEXOM_MULTI = -7 ;

	public const int   DEFPRI_SE = 5 ;

	/// <summary>
	/// Sound request flags: id &amp; SF_NUM_MASK is the sound number, SF_BUFFER routes the volume
	/// to the music setting in playSELow, and SF_FORCE makes playBGM_W restart a track that is
	/// already current.
	/// </summary>
	public const int   SF_NUM_MASK = 511 ;
	public const int   SF_DATA_MASK = 255 ;
	public const int   SF_BUFFER   = 256 ;
	public const int   SF_FORCE    = 512 ;

	/// <summary>
	/// Number of sound-effect tracks: seo and every SE_ array hold four entries.
	/// </summary>
	public const int   SE_TRACK_VOLM = 4;
	public const int   SECH0 = 0;
	public const int   SECH1 = 1;
	public const int   SECH2 = 2;
	public const int   SECH3 = 3;

	/// <summary>
	/// These ids all have the SF_BUFFER bit (256) set, so a playSELow request with one of them uses
	/// the music volume setting.
	/// </summary>
	public const int   BGM_GAME_VO   = 256;
	public const int   BGM_BOSS      = 257;
	public const int   BGM_ENDING    = 258;
	public const int   BGM_TITLE     = 259;
	public const int   BGM_RESULT_W  = 260;
	public const int   BGM_RESULT_L  = 261;
	public const int   D_BGMVOLM     = 6;

	public const int   FAN_BATTLE_LOSE = 0;
	public const int   FAN_BATTLE_WIN  = 1;
	public const int   FAN_HAPPY       = 2;
	/// <summary>
	/// Slot numbers into soundData: effects 3 to 36, short voices 37 to 43, BGM_1 and BGM_2 at 44
	/// and 45 and voices 46 to 48; SDATABUF_VOLM 49 is one past the last.
	/// </summary>
	public const int   SDBASE_SE    = 3;
	public const int   SE_CANCEL    = 3;
	public const int   SE_DECIDE    = 4;
	public const int   SE_COUNT     = 5;
	public const int   SE_KIRA      = 6;
	public const int   SE_LIGHT     = 7;
	public const int   SE_BOWAN     = 8;
	public const int   SE_CHA       = 9;
	public const int   SE_BAKUDAN   = 10;
	public const int   SE_CCHANGE   = 11;
	public const int   SE_FIRE      = 12;
	public const int   SE_FIRE2     = 13;
	public const int   SE_FUSUMA    = 14;
	public const int   SE_FUSUMA_O  = 15;
	public const int   SE_GORO      = 16;
	public const int   SE_ITEMGET   = 17;
	public const int   SE_IWA       = 18;
	public const int   SE_KOUZUI    = 19;
	public const int   SE_POWER     = 20;
	public const int   SE_SUN       = 21;
	public const int   SE_UNROCK    = 22;
	public const int   SE_USI       = 23;
	public const int   SE_USIRUN    = 24;
	public const int   SE_REGI      = 25;
	public const int   SE_TOKERU    = 26;
	public const int   SE_TOUKA     = 27;
	public const int   SE_LEAF      = 28;
	public const int   SE_LEAFPO    = 29;
	public const int   SE_RAFT      = 30;
	public const int   SE_WINGOOD   = 31;
	public const int   SE_TENPEN    = 32;
	public const int   SE_WOOD      = 33;
	public const int   SE_ZOOMIN    = 34;
	public const int   SE_ZOOMOUT   = 35;
	public const int   SE_TITLELOGO = 36;
	public const int   SDBASE_VO    = 37;
	public const int   VO_KECHA     = 37;
	public const int   VO_SYUTU     = 38;
	public const int   VO_WA        = 39;
	public const int   VO_ATA_KURO  = 40;
	public const int   VO_ATA_SIRO  = 41;
	public const int   VO_AT2_SIRO  = 42;
	public const int   VO_KEYGET    = 43;
	public const int   BGM_1        = 44;
	public const int   BGM_2        = 45;
	public const int   VOIBASE      = 46;
	public const int   VO_01        = 46;
	public const int   VO_02        = 47;
	public const int   VO_03        = 48;
	public const int   SOUPAR_ALL   = 46;
	public const int   VOICE_BASE   = 46;
	public const int   SDATABUF_VOLM = 49;
	public const int   SE_TAP       = 4;

	/// <summary>
	/// Photon custom property keys are kept as one-character strings.
	/// </summary>
	public const string  PROP_KEY_PLAYER_NAME = "0";
	public const string  PROP_KEY_PLAYER_ID   = "1";
	public const string  PROP_KEY_PLAY_MODE   = "2";
	public const string  PROP_KEY_PLAY_AREA   = "3";
	public const string  PROP_KEY_PLAY_REN    = "4";
	public const string  PROP_KEY_PLAY_PASS   = "5";

	public const int COBA_NONE    = 0;
	public const int COBA_JOIN    = 1;
	public const int COBA_JOIN_A  = 2;
	public const int COBA_MATCH_N = 10;
	public const int COBA_MATCH_P = 11;
	public const int COBA_MATCH_C = 12;
	public const int COBA_MATCH_A = 13;

	/// <summary>
	/// Option bits; DIPAW_SKIP and DIPAW_BOYA reuse 0x400 and 0x200, and DIPAW_YOKOM 0x9000 is
	/// DIPAW_MOVIESW | DIPAW_YOKOS.
	/// </summary>
	public const int   DIPAW_SHADOW = 0x100 ;
	public const int   DIPAW_RED    = 0x200 ;
	public const int   DIPAW_BAT    = 0x400 ;
	public const int   DIPAW_TAP     = 0x800 ;
	public const int   DIPAW_YOKOS  = 0x1000 ;
	public const int   DIPAW_YOKO3  = 0x2000 ;
	public const int   DIPAW_LEFT    =  0x4000 ;
	public const int   DIPAW_MOVIESW =  0x8000 ;
	public const int   DIPAW_YOKOM  =  0x9000 ;
	public const int   DIPAW_PLUS   = 0x10000 ;
	public const int   DIPAW_SKEY     = 0x20000 ;
	public const int   DIPAW_OTOSO   = 0x40000 ;
	public const int   DIPAW_EXT      = 0x10000000 ;

	public const int   DIPAW_SKIP    = 0x400 ;
	public const int   DIPAW_BOYA    = 0x200 ;

	public const int   DIPAWS_SKEY   = 0x40000000 ;
	public const int   DIPAWS_SKEY2  = 0x20000000 ;

	public const int   COSEQW_LIFE   = 1024 ;
	public const int   COSEQW_TRANS  = 2048 ;
	public const int   COSEQW_MARU   = 4096 ;
	public const int   COSEQW_SHADOW = 8192;
	public const int   COSEQW_BAN    =16384 ;

	public const float DEFD_WIDTH    = 560;

	public const int   DOPARES_VOLM = 20 ;
	public const int   DOPA_OYA     = 1;

	public const int   DOPA_TEXT    = 8 ;
	public const int   DOPA_TAP     = 9 ;
	public const int   DOPA_RES     = 10 ;

	public const int   MGP0 = 0 ;
	public const int   MGP1 = 1 ;
	public const int   MGP2 = 2 ;
	public const int   MGP3 = 3 ;
	public const int   MGP_VOLM = 4 ;

	public const int   DONA_HART  = 0 ;
	public const int   DONA_SCRBAR= 20;

	/// <summary>
	/// GTP codes sit inside the five low bits kept by GTM_DETAIL; GTM_COMODE 0x7FF keeps those plus
	/// GTB_TOMO, GTB_KAKIN, GTB_TUTA and GTB_ZAN, while the bits from 0x1000 up lie outside both
	/// masks.
	/// </summary>
	public const int   GTP_NONE    = 0x000 ;
	public const int   GTP_GATE    = 0x010 ;
	public const int   GTP_BAT     = 0x011 ;
	public const int   GTP_SCE     = 0x012 ;
	public const int   GTP_LOB     = 0x013 ;

	public const int   GTB_TOMO   = 0x02 ;

	public const int   GTM_DETAIL = 0x01f;

	public const int   GTB_KAKIN  = 0x040 ;
	public const int   GTB_TUTA   = 0x080 ;
	public const int   GTB_ZAN    = 0x100 ;

	public const int   GTM_COMODE = 0x7ff;

	public const int   GTB_ECO   = 0x1000 ;
	public const int   GTB_COMU  = 0x2000 ;
	public const int   GTB_INP   = 0x4000 ;

	public const int   GTB_AWAY  = 0x8000 ;

	public const int   GAP_TITLE = 16;
	public const int   GAP_TITLE_ME2 = 18;
	public const int   GAP_TITLE_ME3 = 19;
	public const int   GAP_TITLE_END = 31;

	public const int   GAP_GMAIN = 128;
	public const int   GAP_INGAME= GAP_GMAIN+16;

	public const int   GMD_GMAP   = 0;
	public const int   GMD_STAGE  = 1;
	public const int   GMD_BANMEN = 2;
	public const int   GMD_RESULT = 3;

	public const int   L_TIME_GOLD  = 0;
	public const int   L_TIME_ZUKAN = 2;

	public const int   ALL_COCHA   = 4;

	public const int   COCHA_TIME   = 0;
	public const int   COCHA_MAIN   = 1;
	public const int   COCHA_MATCH  = 2;
	public const int   COCHA_MODE   = 3;

	/// <summary>
	/// Request codes; NUM_CON_END equals the last regular code, CON_ADCO_END 47, and codes from 101
	/// (NUM_CON_DEBUG) up form a separate range.
	/// </summary>
	public const int   CON_BOOT       = 1;
	public const int   CON_MAKE_USER  = 2;
	public const int   CON_START_STAGE= 3;
	public const int   CON_END_STAGE  = 4;
	public const int   CON_GET_FLIST  = 5;
	public const int   CON_OK_FRIEND  = 6;
	public const int   CON_NG_FRIEND  = 7;
	public const int   CON_ADD_BLIST  = 8;
	public const int   CON_DEL_BLIST  = 9;
	public const int   CON_START_BATTLE = 10;
	public const int   CON_END_BATTLE   = 11;
	public const int   CON_GET_HEART    = 12;
	public const int   CON_SUB_HEART    = 13;
	public const int   CON_SUB_ITEM     = 14;
	public const int   CON_PBUY_ITEM    = 15;
	public const int   CON_BUY_ITEM     = 16;
	public const int   CON_GET_ACODE    = 17;
	public const int   CON_SV_SAVE      = 18;
	public const int   CON_SV_LOAD      = 19;
	public const int   CON_CORE_OSI     = 20;
	public const int   CON_CORE_FUYO    = 21;
	public const int   CON_SND_VSMODE   = 22;
	public const int   CON_GET_1LIST    = 23;
	public const int   CON_GET_SIDE     = 24;
	public const int   CON_SND_USER     = 25;
	public const int   CON_BATMAT_GO    = 26;
	public const int   CON_BATMAT_EN    = 28;
	public const int   CON_BATMAT_INIT  = 29;
	public const int   CON_RANKING      = 30;
	public const int   CON_CORE_KOSI    = 31;
	public const int   CON_CORE_CHARA   = 32;
	public const int   CON_SV_GET       = 33;
	public const int   CON_SND_AREA     = 34;
	public const int   CON_SND_TBONUS   = 35;
	public const int   CON_GET_BUSLIST  = 36;
	public const int   CON_GET_BUSDATA  = 37;
	public const int   CON_SND_ENDING   = 38;
	public const int   CON_CONTACT      = 39;
	public const int   CON_CHECK_AGAIN  = 40;
	public const int   CON_CHECK_TIME   = 41;
	public const int   CON_ADMO_START   = 42;
	public const int   CON_ADMO_END     = 43;
	public const int   CON_ADMO_CHECK   = 44;
	public const int   CON_ADCO_CHECK   = 45;
	public const int   CON_ADCO_START   = 46;
	public const int   CON_ADCO_END     = 47;

	public const int   NUM_CON_DEBUG    = 100+1 ;
	public const int   CON_ADD_HEART    = 101;
	public const int   CON_ADD_ITEM     = 102;
	public const int   CON_REF_ANIMAL   = 103;

	public const int   NUM_CON_END      = 47;

	/// <summary>
	/// Result codes fall in bands: 0 and 1 at the top, -11 to -48 derived from CRKAT_NG_OKDATA,
	/// -100 to -102 from CRKAT_NG_RETRY and -200 to -212 from CRKAT_NG_NORETRY.
	/// </summary>
	public const int   CORET_NONE   =0;
	public const int   CORET_GOOD   =1;

	public const int   CRKAT_NG_OKDATA = -1;
	/// <summary>
	/// CORET_NO_DATA is -11 and the nine codes after it run down to CORET_OVER_BLOCK -20; the
	/// second set starts at CORET_NO_USER -40 and ends at CORET_SVD_OVER -48.
	/// </summary>
	public const int   CORET_NO_DATA = CRKAT_NG_OKDATA -10;
	public const int   CORET_EMPTY_HART = CORET_NO_DATA - 1;
	public const int   CORET_OVER_FRIEND= CORET_NO_DATA - 2;
	public const int   CORET_LOW_ITEM   = CORET_NO_DATA - 3;
	public const int   CORET_BUY_OUT    = CORET_NO_DATA - 4;
	public const int   CORET_OVER_ITEM  = CORET_NO_DATA - 5;
	public const int   CORET_REC_ERROR  = CORET_NO_DATA - 6;
	public const int   CORET_OVER_FRIEND2P= CORET_NO_DATA - 7;
	public const int   CORET_USED_PASSWORD= CORET_NO_DATA - 8;
	public const int   CORET_OVER_BLOCK = CORET_NO_DATA - 9;
	public const int   CORET_NO_USER     = CRKAT_NG_OKDATA - 39;
	public const int   CORET_NG_WORD    = CRKAT_NG_OKDATA - 40;
	public const int   CORET_CODE_ERROR1= CRKAT_NG_OKDATA - 41;
	public const int   CORET_CODE_ERROR2= CRKAT_NG_OKDATA - 42;
	public const int   CORET_NG_ITEM    = CRKAT_NG_OKDATA - 43;
	public const int   CORET_DB_ERROR   = CRKAT_NG_OKDATA - 44;
	public const int   CORET_SVD_ERROR  = CRKAT_NG_OKDATA - 45;
	public const int   CORET_SVD_UNDER  = CRKAT_NG_OKDATA - 46;
	public const int   CORET_SVD_OVER   = CRKAT_NG_OKDATA - 47;

	public const int   CRKAT_NG_RETRY  = -100;
	public const int   CORET_ERROR     = CRKAT_NG_RETRY ;
	public const int   CORET_SV_ERROR  = CRKAT_NG_RETRY - 1;
	public const int   CORET_DEVICE_ERROR= CRKAT_NG_RETRY - 2;

	public const int   CRKAT_NG_NORETRY = -200;
	public const int   CORET_SV_MENTE   = CRKAT_NG_NORETRY;
	public const int   CORET_Q_ERROR   = CRKAT_NG_NORETRY -1;
	public const int   CORET_VERSION   = CRKAT_NG_NORETRY -2;
	public const int   CORET_TARGET_ERROR= CRKAT_NG_NORETRY -3;
	public const int   CORET_BAN_NAME    = CRKAT_NG_NORETRY -10;
	public const int   CORET_BAN_OUT     = CRKAT_NG_NORETRY -11;
	public const int   CORET_OLD_TERM    = CRKAT_NG_NORETRY -12;

	/// <summary>
	/// MASK_CMBMODE 3 recovers the base mode from the larger codes: CMB_SCE_LIM 130 &amp; 3 = 2 =
	/// CMB_SCE, CMB_BAT_ALL 193 &amp; 3 = 1 = CMB_BAT, and CMB_FROOM 131 &amp; 3 = 3 = CMB_FRIEND.
	/// </summary>
	public const int   CMB_NONE     = 0;
	public const int   CMB_SCE      = 2;
	public const int   CMB_SCE_NO   = 2;
	public const int   CMB_SCE_LIM  = CMB_SCE_NO + 128;
	public const int   CMB_SCE_ALL  = CMB_SCE_NO + 192;
	public const int   CMB_BAT      = 1;
	public const int   CMB_BAT_LIM  = CMB_BAT + 128;
	public const int   CMB_BAT_ALL  = CMB_BAT + 192;

	public const int   CMB_FRIEND    = 3;
	public const int   CMB_FROOM     = CMB_FRIEND + 128;

	public const int   MASK_CMBMAKE = 0x20C3 ;
	public const int   MASK_CMBMODE = 0x3;

	public const int   CMBA_DOUBUTU  = 0x4000;

	public const int   COD_WAIT = 90;

	public const int   MAMO_NONE     = 0;
	public const int   MAMO_INIT = 0x100;
	public const int   MAMO_GO   = 0x200;
	public const int   MAMO_END  = 0x400;
	public const int   MAMO_RESTART = 0x500;
	public const int   MAMO_ENDSTART = 0x600;

	/// <summary>
	/// A 12 × 12 board, so BOARD_FULL is 144 cells.
	/// </summary>
	public const int BSIZE = 12;
	public const int BOARD_FULL = BSIZE * BSIZE;
	public const int KOFFSET = 35;

	/// <summary>
	/// Seven board layers, numbered 0 to 6 by the names below.
	/// </summary>
	public const int VOLM_BLAY = 5 + 1 + 1 ;
	public const int BLAY_DODAI = 0 ;
	public const int PANLAY_UNDER = 1 ;
	public const int PANLAY_OVER= 2 ;
	public const int PANLAY_EVENT=3 ;
	public const int PANLAY_OBJ = 4 ;

	public const int   BLAY_CROSS = 5 ;
	public const int   BLAY_KOMA  = 6 ;

	/// <summary>
	/// Cell bits: BMASK_TIK keeps the low byte, BMASK_SOB the 0xF00 nibble holding the BOV_
	/// objects, and BMASK_EOB the 0x1F0000 bits used by the event and key values.
	/// </summary>
	public const int BOA_ALL    = 0x30FFFFFF;
	public const int BOA_NULL   = 0;
	public const int BOA_ARETI  = 0x10;
	public const int BOA_KUSA   = 0x20;
	public const int BOA_KUBO   = 0x40;
	public const int BOA_KAWA   = 0x50;
	public const int BOA_IKA    = 0x60;
	public const int BOV_SAKU   = 0x100;
	public const int BOV_GAKI   = 0x200;
	public const int BOV_HASI   = 0x300;
	public const int BOV_KI     = 0x400;
	public const int BOV_IWA    = 0x500;
	public const int BOV_YUKI   = 0x600;
	public const int BOV_ATYU   = 0x700;
	/// <summary>
	/// BOV_EVE is BBIT_ECO | BOV_EVEP (0x110000), and BOV_KEY 0x1F0000 is BBIT_ECO with all four
	/// BMASK_EVN bits set.
	/// </summary>
	public const int BBIT_ECO   = 0x100000;
	public const int BOV_EVE    = 0x110000;
	public const int BOV_EVEP   = 0x10000;
	public const int BOV_KEY    = 0x1F0000;
	public const int EVNUM_KEY  = 15;
	public const int DSNUM_KEY  = 11;
	public const int BMASK_TIK  = 0xFF;
	public const int BMASK_SOB  = 0xF00;
	public const int BMASK_EOB  = 0x1F0000;
	public const int BMASK_EVN  = 0xF0000;
	public const int BMASK_MOVE = 0xF000;
	public const int BMASK_TYPE = 0xF0;
	public const int BMASK_KUBO = 0xE0;

	/// <summary>
	/// Flags from bit 24 up, above every BMASK_ range.
	/// </summary>
	public const int BA_FIRE   = 0x1000000;
	public const int BA_BREAK  = 0x2000000;
	public const int BA_KOMA   = 0x4000000;
	public const int BA_SETTI  = 0x8000000;
	public const int BA_BEFORE = 0x10000000;
	public const int BA_CROSS  = 0x20000000;

	public const int BI_FIRE   = 0;
	public const int BI_NEGA   = 1;
	public const int BI_KAYA   = 2;
	public const int BI_USI    = 4;
	/// <summary>
	/// (1 &lt;&lt; 3) | n gives 8, 9 and 10.
	/// </summary>
	public const int BI_SAKU   = (0x01 << 3) | 0x00;
	public const int BI_GAKI   = (0x01 << 3) | 0x01;
	public const int BI_HASI   = (0x01 << 3) | 0x02;
	public const int BI_HART   = 0xe;
	public const int BI_ROCK   = 0xf;

	public const int EI_SEKISYO= 1001;
	public const int EI_RENSYO = 1002;

	public const int BE_THUNDER = 1;
	public const int BE_FIRE    = 2;
	public const int BE_WATER   = 3;
	public const int BE_SNOW    = 4;
	public const int BE_USI     = 5;
	public const int BE_IKADA   = 6;
	public const int BE_TENPEN  = 7;
	public const int BE_IWA     = 8;
	public const int BE_BAKU    = 9;
	public const int BE_CHO     = 10;
	public const int BE_KEY     = 11;
	public const int BE_ATYU    = 12;

	/// <summary>
	/// Evaluate to 8 and 10.
	/// </summary>
	public const int AEV_TENPEN = BE_TENPEN + 1;
	public const int AEV_NEGA   = BE_BAKU   + 1;

	public const int AEV_ANIMAL = 24;
	public const int AEV_RESULT = 25;
	public const int AEV_ITEM   = 26;
	public const int AEV_EFFECT = 27;

	public const int BQU_BACK = 2500;
	public const int BQU_BASE = 3000;
	public const int BI_QUE   = 50;

	public const int S1P = 1;
	public const int S2P = 2;
	public const int COPHA_GAME = 0x0100;
	public const int COPHA_EXIT = 0x0200;
	public const int COPHA_END  = 0x0300;
	public const int AI_MUNOU  = 51;

	/// <summary>
	/// TESTSW, NETTEST and VER_DISP copy !IS_RELEASE once, when the class is initialised; changing
	/// IS_RELEASE later does not change them.
	/// </summary>
	public static bool IS_RELEASE = true;
	public static bool TESTSW = !IS_RELEASE;
	public static bool NETTEST = !IS_RELEASE;
	public static bool VER_DISP = !IS_RELEASE;
	public static bool SAVE_EDIT = false;
	public static int READ_ID = 0;
	public static bool OTAMESI = false;
	public static int OVER_ID = 0;
	public static bool SOUND_ACTIVE = true;
	public static int WIPE_TYPE = 1;
	public static int itemVer = 0;

	public static int banRcv = 0;
	public static int banVer = 0;
	public static short[][] banmem = null;
	/// <summary>
	/// Material slots indexed by the MAB_ numbers; cutGameMaterial hands slots MAB_GAME and up to
	/// osc.cutMaterial.
	/// </summary>
	public static Material[] matbox = new Material[MATERIAL_MAX];
	public static int[] mirbox = new int[MATERIAL_MAX];
	public static int[] matype = new int[MATERIAL_MAX];
	public static Color[] focol = new Color[20];
	/// <summary>
	/// One object per sound-effect track; the sound methods stop and read seo[i].audio, so every
	/// entry must be assigned before they run.
	/// </summary>
	public static GameObject[] seo = new GameObject[SE_TRACK_VOLM];
	public static int lobbyIn = 0;
	public static int cobaAct = 0;
	public static int[] backCV = new int[4];
	public static int[] aiteMax = new int[4];
	public static int[] limStage = new int[4];
	public static int[] holdAns = new int[5];
	/// <summary>
	/// Scratch values shared across methods: setObjectPos, overObjectPos, traceObject and setCamera
	/// build positions in mesvec3 and gobou returns its result in mesvec2, so a caller must read a
	/// result before the next such call.
	/// </summary>
	public static Vector2 mesvec2 = new Vector2();
	public static Vector3 mesvec3 = new Vector3();
	public static Vector3 tmpvec3 = new Vector3();
	public static bool mesbool= false;
	public static string tmpstr;
	/// <summary>
	/// tuneDroid writes this as the local rotation of a reused drawing object.
	/// </summary>
	public static Quaternion quazero;
	public static Quaternion mesqua = new Quaternion();
	public static GameObject calco1 = null;
	public static GameObject calco2 = null;
	public static GameObject prfdroid = null;
	public static GameObject prfSE = null;
	public static GameObject droidOya = null;
	public static GameObject[] wob = new GameObject[2];
	public static int svsWait = 0;
	public static int unuseCount = 0;
	public static int dipaAct = 0;
	public static int codAct = 0;
	public static int modeAct = 0;
	public static int coseqAct = 0;
	public static int telopAct = 0;
	public static int comawari = 0;
	public static int tafVolm=0;
	public static int tafJvol=0;
	public static int[] tafCode = null;
	public static float[] tafTeX = null;
	public static float[] tafTeY = null;
	public static float[] tafSzX = null;
	public static float[] tafSzY = null;
	public static float[] tafOfX = null;
	public static float[] tafOfY = null;
	public static float[] tafXad = null;
	public static TouchScreenKeyboard keyboard = null;
	public static string intext;
	public static GameObject oya = null;
	public static OSC osc = null;
	public static GameObject uicame = null;
	public static GameObject gacame = null;
	public static GameObject sucame = null;
	public static GameObject bacame = null;
	public static GameObject btcame = null;
	public static GameObject cbase = null;
	public static GameObject maligh = null;
	public static GameObject sbligh = null;
	public static Camera gaCamera = null;
	public static Camera baCamera = null;
	public static Camera btCamera = null;
	public static Camera uiCamera = null;
	public static ViewPortAdjuster via = null;
	public static float gaOrtho = 0.0f;
	public static float reoffy  = 0.0f;
	public static float baoffy  = 0.0f;
	public static gameMain gma = null;
	public static exgraph exg = null;
	public static gamesub gsb = null;
	public static player ply = null;
	public static tutofix tut = null;
	public static comuco cmc = null;
	public static GameObject ncore = null;
	public static phosap pho = null;
	public static PhotonView phv = null;
	public static RoomInfo[] roomList = null;
	public static ExitGames.Client.Photon.Hashtable roomhat = null;
	public static ExitGames.Client.Photon.Hashtable tmphat = null;
	public static Room nowRoom = null;
	public static Room tmpRoom = null;
	public static string[] roomP_Name = null;
	public static int[] roomP_ID = null;
	public static int[] roomP_Mode = null;

	public static int matTarget = 0;
	public static int matStage = 0;
	public static int cobaMode = COBA_NONE;
	public static int cobaResult = 0;
	public static int cobaAnser  = 0;
	public static int cobaSeed   = 0;
	public static int cobaSide   = 0;
	public static int retryMode  = 0;
	public static int retryAnser = 0;
	public static int retryPoint = 0;
	public static int aiteRetry  = 0;
	public static int timeShock  = 0;
	public static int aiteID     = 0;
	public static int aiteChara  = 0;
	public static int aiteOpen   = 0;

	public static int aiteMode = 0;
	public static int aiteRenZ = 0;
	public static int aiteRenF = 0;
	public static int aiteRenT = 0;
	public static int kottiRenZ= 0;
	public static int kottiRenF= 0;

	public static string aiteName;
	public static string aiteItem;
	public static string holdStr;

	public delegate void cteamFunc(int res);
	public static cteamFunc cteam1P=null;
	public static cteamFunc cteam2P=null;
	public static int cteamAct= 0;
	public static int cteamMode=0;
	public static int cteamSelY=0;
	public static int cteamSelN=0;
	public static int cteamRes=0;
	public static string[] cteamStr=null;
	public static int cteamWait=0;
	public static int needFriend= 0;

	public static int powerTuto = 0 ;
	public static int useSide = 0;
	public static Material wipMat = null;

	public static float turnTime;

	public static int setePhase = 0;
	public static int seteMode =0;

	public static int dipaRet = 0;
	public static int modeData;
	public static float modePosX;
	public static float modePosY;

	public static int parsouVolm;
	public static int totsouVolm;
	public static int jglMode =0;
	public static int jglCH = 0;
	public static int jglNum = 0;
	public static float foVolm = 0;
	public static float foDown = 0;

	public static int delayBGM;
	public static int delayCount;
	public static int delayLoop;

	public static int BGM_Now    = 0;
	public static int BGM_Next   = 0;
	public static int BGM_Req    = 0;
	public static int BGM_Loop   = 0;
	public static int BGM_Volm   = 0;
	public static int BGM_Phase  = 0;
	public static int BGM_Data   = 0;
	public static bool soundLock = false;
	public static bool BGM_Playing=false;

	/// <summary>
	/// Per-track effect state for tracks 0 to 3: SE_Now is the current sound, SE_Req the pending
	/// request, SE_Pri its priority, SE_Volm the SEB index giving its volume, and SE_Phase gets 3
	/// on every stop in this class.
	/// </summary>
	public static int[] SE_Now   = new int[SE_TRACK_VOLM];
	public static int[] SE_Req   = new int[SE_TRACK_VOLM];
	public static int[] SE_Pri   = new int[SE_TRACK_VOLM];
	public static int[] SE_PriNow= new int[SE_TRACK_VOLM];
	public static int[] SE_Phase = new int[SE_TRACK_VOLM];
	public static int[] SE_Data  = new int[SE_TRACK_VOLM];
	public static int[] SE_Volm  = new int[SE_TRACK_VOLM];
	public static int[] BGM_Buffer=new int[2];
	public static bool[] SE_Loop  = new bool[SE_TRACK_VOLM];
	public static bool[] SE_Playing=new bool[SE_TRACK_VOLM];
	/// <summary>
	/// Loaded clips indexed by the sound slot numbers; entries from parsouVolm to totsouVolm - 1
	/// are the extra ones delPlusSound releases.
	/// </summary>
	public static AudioClip[] soundData = new AudioClip[SDATABUF_VOLM];
	public static GameObject[] sob = new GameObject[124];

	public static float tuX = 0;
	public static float tuY = 0 ;
	public static float dltX = 0;
	public static float dltY = 0 ;
	public static float accX = 0;
	public static float accY = 0 ;
	public static int tuOn = 0 ;
	public static int EVT_PINCH = 0 ;
	public static  float tuTime   = 0 ;
	public static bool EVT_DOWN = false;
	public static bool EVT_DROP = false;
	public static bool EVT_FLIC = false;
	public static bool TAP_UP = false;
	public static bool TAP_TON= false;
	public static bool noTouch	= false ;
	public static bool suspTime = false;

	/// <summary>
	/// softData holds each key's current code (0 = none) and the soft_ arrays its drawing and touch
	/// state, all indexed by key number.
	/// </summary>
	public static int[] softData = new int[VOLM_SKEY];
	public static int[][] softDD = new int[VOLM_SKEY][];
	public static int[] skeyDrawD;
	public static float skeyDefZ;
	public static float[] keepDefZ = new float[2];
	public static int[] keyfuwa = new int[1];
	public static bool[] ON_SOFT = new bool[VOLM_SKEY], OFF_SOFT = new bool[VOLM_SKEY], TAP_SOFT = new bool[VOLM_SKEY];
	public static bool[] tapHold = new bool[VOLM_SKEY];
	public static bool[] softNoTouch = new bool[VOLM_SKEY];
	public static float[] soft_CX = new float[VOLM_SKEY];
	public static float[] soft_CY = new float[VOLM_SKEY];
	public static float[] soft_CZ = new float[VOLM_SKEY];
	public static float[] soft_TX = new float[VOLM_SKEY];
	public static float[] soft_TY = new float[VOLM_SKEY];
	public static float[] soft_TZ = new float[VOLM_SKEY];
	public static float[] soft_OFX = new float[VOLM_SKEY];
	public static float[] soft_OFY = new float[VOLM_SKEY];
	public static float[] soft_OFZ = new float[VOLM_SKEY];
	public static float[] soft_OBX = new float[VOLM_SKEY];
	public static float[] soft_OBY = new float[VOLM_SKEY];
	public static float[] soft_OBZ = new float[VOLM_SKEY];
	public static float[] soft_TSZ = new float[VOLM_SKEY];
	public static float[] soft_NSZ = new float[VOLM_SKEY];
	public static float[] soft_SX = new float[VOLM_SKEY];
	public static float[] soft_SY = new float[VOLM_SKEY];
	public static float[] soft_EX = new float[VOLM_SKEY];
	public static float[] soft_EY = new float[VOLM_SKEY];
	public static int[] soft_AT = new int[VOLM_SKEY];
	public static int[] soft_CSZ = new int[VOLM_SKEY];
	public static int[] soft_COL = new int[VOLM_SKEY];
	public static int[] soft_COL2 = new int[VOLM_SKEY];
	public static float[] soft_FSX = new float[VOLM_SKEY];
	public static float[] soft_FSY = new float[VOLM_SKEY];
	public static float[] soft_CR = new float[VOLM_SKEY];
	public static float[] soft_XM = new float[VOLM_SKEY];
	public static string[] soft_STR = new string[VOLM_SKEY];

	/// <summary>
	/// skeyArea..skeyAreEn is the active key range; skeyCheSt..skeyCheEn is the narrower window
	/// checkTouchNoSoft scans, kept around the nonzero keys by skeySetRoot and makeSkeyCheck.
	/// </summary>
	public static int skeyArea = 0, skeyAreEn = 0;
	public static int skeyCheSt = 0, skeyCheEn = 0;

	public static float[] megaX = new float[4];
	public static float[] megaY = new float[4];
	public static float[] megaUnLimX = new float[4];
	public static float[] megaUnLimY = new float[4];
	public static float[] megaOvLimX = new float[4];
	public static float[] megaOvLimY = new float[4];
	public static float[] megaUnNotX = new float[4];
	public static float[] megaUnNotY = new float[4];
	public static float[] megaOvNotX = new float[4];
	public static float[] megaOvNotY = new float[4];
	public static float[] megaSpeX = new float[4];
	public static float[] megaSpeY = new float[4];
	public static float[] megaAreaX = new float[4];
	public static float[] megaAreaY = new float[4];
	public static float[] megaAreaW = new float[4];
	public static float[] megaAreaH = new float[4];
	public static float[] megaBrk = new float[4];
	public static float[] megaTPX = new float[4];
	public static float[] megaTPY = new float[4];
	public static float[] megaGPX = new float[4];
	public static float[] megaGPY = new float[4];
	public static float[] megaMarg = new float[4];
	public static float[] megaRet = new float[4];
	public static int   [] megaMode = new int[4];

	public static int megaTouch = 0, megaFocus = 0;
	public static Material[] megaMat;

	/// <summary>
	/// Ring queue of file codes: filoSet writes at fileEnd, the queue is empty when fileRead equals
	/// fileEnd, and barAll counts every file queued.
	/// </summary>
	public static int[] fileBuffer = new int[FILELOAD_MAX];
	public static int fileRead = 0;
	public static int fileEnd  = 0;
	public static int fileWait = 0;
	public static int barAll = 0;
	public static int barStep = 0;
	public static int[][] barArray = new int[4][];
	public static int[][] barVArray= new int[4][];
	public static int[][] barManag = new int[4][];
	public static int[] barMax     = new int[4];
	public static int[] barDMax    = new int[4];
	public static int[] barPlus    = new int[4];
	public static int[] barVPlus   = new int[4];
	public static int[] barOfs     = new int[4];
	public static int[] barOfd     = new int[4];
	public static int[] barHold    = new int[4];
	public static int[] barPhase   = new int[4];
	public static int[] barTime    = new int[4];
	public static int[] barTouch   = new int[4];
	public static int[] barCub     = new int[4];
	public static int[] barDet     = new int[4];
	public static int[] barSsw     = new int[4];
	public static int[] barAct     = new int[4];
	public static float[] barMega  = new float[4];
	public static float[] oldMega  = new float[4];
	public static float[] memoMegaX= new float[4];
	public static float[] memoMegaY= new float[4];
	public static float[] barDev   = new float[4];

	public static float[] barKlo   = new float[4];
	public static float[] barKhi   = new float[4];
	public static float[] barOvm   = new float[4];

	public static bool[] barCancel = new bool[4];

	public delegate void barOverF(int page, int mode, int ofs, int ofd);
	public static barOverF[] barOver = new barOverF[4];
	public delegate void changeHoldF(int page, int old, int num, bool sw);
	public static changeHoldF[] changeHold = new changeHoldF[4];

	public static GameObject[] droDia = new GameObject[20];

	public static int mesLength = 0;
	public static int mesIndex  = 0;
	public static GameObject[] mesDroid = new GameObject[1];
	public static int droDiaIX=0;
	public static string[] mesBuffer= null;
	public static string mesString;

	public static int mesPitch       = 0;
	public static int mesWait        = 0;
	public static bool mojiError = false;
	public static float textLimW = 0;
	public static int textWall=0;
	public static float textWSize = 0;
	public static Color textWColor = new Color();

	public static int[] intBuffer= null;

	public static int iabResult=0;
	public static string sibTID;
	public static string iabReceipt;

	public static int[][] resListVer=null;
	public static string[][] resListName=null;
	public static int[] resListFix=null;

	public static int dTiming =0;
	public static int dTiming2=0;
	public static int dSecond= 0;
	public static int dunders = 0;
	public static int autoSave    = 0;
	public static int pauseFlag = 0;
	public static int frate		= 0;
	public static int procSP = 0;
	/// <summary>
	/// Stack of process ids for pushProc and popProc; procSP is the next free index.
	/// </summary>
	public static int[] procStack = new int[PROCESS_STACK];
	public static int[] posBuf;
	public static int[] intLocal = new int[4];
	public static float[] floatLocal = new float[4];

	public static int[] convBuffer = new int[40];
	public static int[] CUB = new int[CUB_VOLM];
	public static int haFolder = 0;

	public static int wideCR = 0;
	public static int screenMode = 0;
	public static int geoMode    = 0;

	public static int backColor = 0;
	public static int fadeColor;
	public static int fadeType=0;
	public static int fadeFlag = 0;
	public static int fadeStep = 0;
	public static int fadeSpeed = 0;
	public static int fade2nd = 0;

	/// <summary>
	/// Seed for makeRandomSR; setting it to the same value replays the same sequence.
	/// </summary>
	public static int ranSeed = 0;

	public static int hanCount = 0;

	/// <summary>
	/// Count of live drawing objects, raised by tuneDroid and lowered by killDroid.
	/// </summary>
	public static int dallVolm = 0;
	public static GameObject[] droList = null;
	public static GameObject[] droSeli;
	public static GameObject[] droSete;
	public static GameObject[] drobal = new GameObject[100];

	public static GameObject[] droPipe = new GameObject[5];
	public static GameObject[] droNazu= new GameObject[22];
	public static GameObject[] droNico = new GameObject[3];

	public static int pipeVolm = 0;

	public static int hart_ct = 0;
	public static int hartLimit;
	public static int reviewVer = 0;
	public static int reviewLife= 0;
	public static int tokushoVer= 0;

	public static int chargeWork=0;

	public static bool haChange=false;

	public static bool appContact=false;
	public static bool saveBreak =false;
	public static bool pause2Hart = false;

	public static int tbonus = 0;
	public static int tbtime = 0;

	public static float nicoPosX = 0;
	public static float nicoPosY = 0;
	public static float nicoPosZ = 0;
	public static int nicoMask = 0;
	public static int nicoBaku = 0;
	public static bool nicoAri=false;
	public static bool nicoSup=false;

	public static int namaMode = 0;
	public static float namaTime=0;

	/// <summary>
	/// actVolm counts live tasks; killAct moves nextAt forward when the task it names is removed.
	/// </summary>
	public static int actVolm = 0 ;
	public static int nextAt = 0;
	public static int priAt = 0;

	/// <summary>
	/// Task table: every AW_ array is indexed by task slot, AW_ACTNO holds the action, AW_ASTS the
	/// status bits, AW_PHASE the step passed to the handler and AW_MASTOR the hand value given to
	/// makeAct.
	/// </summary>
	public static int[] AW_ACTNO = new int[AB_KOSU];	public static int[] AW_ASTS = new int[AB_KOSU];
	public static int[] AW_PHASE = new int[AB_KOSU];	public static float[] AW_PX= new float[AB_KOSU];
	public static float[] AW_PY = new float[AB_KOSU];
	public static float[] AW_PZ = new float[AB_KOSU];
	public static float[] AW_DX = new float[AB_KOSU];	public static float[] AW_DY = new float[AB_KOSU];
	public static float[] AW_SCX = new float[AB_KOSU];	public static float[] AW_SCY = new float[AB_KOSU];
	public static float[] AW_SDX = new float[AB_KOSU];	public static float[] AW_SDY = new float[AB_KOSU];

	public static int[] AW_CHRNO = new int[AB_KOSU];
	public static int[] AW_TYPENO = new int[AB_KOSU];
	public static float[] AW_ANGLE = new float[AB_KOSU];
	public static float[] AW_DIST = new float[AB_KOSU];

	public static int[] AW_COUNT0 = new int[AB_KOSU];
	public static int[] AW_COUNT1 = new int[AB_KOSU];
	public static int[] AW_COUNT2 = new int[AB_KOSU];
	public static int[] AW_COUNT3 = new int[AB_KOSU];
	public static int[] AW_COUNT4 = new int[AB_KOSU];
	public static int[] AW_CHSTS = new int[AB_KOSU];
	public static int[] AW_MASTOR = new int[AB_KOSU];
	public static int[] AW_SLAVE = new int[AB_KOSU];
	public static int[] AW_SHARE = new int[AB_KOSU];

	/// <summary>
	/// Per-task resources that clearAct destroys or drops when the task ends.
	/// </summary>
	public static int[][] AW_CHILD = new int[AB_KOSU][];
	public static GameObject[][] AW_DROID = new GameObject[AB_KOSU][];
	public static GameObject[][][] AW_DRORAY = new GameObject[AB_KOSU][][];
	public static String[][] AW_STRING = new String[AB_KOSU][];
	public static int[][] AW_ARRAY = new int[AB_KOSU][];
	public static int[][][] AW_WARRAY = new int[AB_KOSU][][];
	public static float[][] AW_FARRAY = new float[AB_KOSU][];
	public static float[][][] AW_WFARRAY = new float[AB_KOSU][][];

	/// <summary>
	/// Nine markers for eight priority levels: link value AB_KOSU + i stands for marker i,
	/// ab_FLink[i] is the first task of level i and ab_BLink[i] the last task of level i - 1, and
	/// an empty level links straight on to the next marker.
	/// </summary>
	public static int[] ab_FLink = new int[9];	public static int[] ab_BLink = new int[9];
	public static int ab_AkiLink = 0;
	public static int ab_AkiVolm = 0;

	/// <summary>
	/// Links of task slots: a live task sits in exactly one level list, a free normal slot sits in
	/// the free list through AW_FLINK, and an AW_BLINK of 0 marks a slot that is in no level list.
	/// </summary>
	public static int[] AW_FLINK = new int[AB_KOSU];	public static int[] AW_BLINK = new int[AB_KOSU];
	/// <summary>
	/// baseAct is the slot nextProcess switches and the one delLevelAct and delAllAct never kill.
	/// </summary>
	public static int baseAct = 0, baseOld = 0;
	public static int gameType = 0, gorgType = 0, overType = 0, backType = 0, gameStage=0;
	public static int maxStage = 0, seleStage = 0, seleCourse = 0;
	public static bool vsMaster = false, banrot = false, inTitle = false;

	public static int gamePhase=0, bakePhase=0, gameMode=0;
	public static int contAct=0;

	public static int playerAct=0;
	public static int resultAct=0;

	public static int movieSelect=0;
	public static int moviePhase=0,movieFlag=0;
	public static int movieRetry=0;
	public static int movieItem=0, movieILim=0;
	public static int movieWait=0, movieTaiki=0, movieKTime=0;
	public static int[] movieTable= null;
	public static int[] movieItemBuf = null;
	public static string movieToken  =  null;
	public static string movieItemS  =  null;
	public static bool movieHeart= false;
	public static bool movieAds  = false;
	public static bool[] banaFlag = new bool[2];
	public static int[] movieKey = new int[1];

	public static int tutoAct = 0;

	public static int[] seteArray = null;
	public static int[] seteVArray= null;

	public static float zdexPos1 = 0;
	public static float zdexPos2 = 0;
	public static float zdexPos3 = 0;
	public static int zdexStep1 = 0;
	public static int zdexStep2 = 0;
	public static int zdexStep3 = 0;
	public static float scrUnLimX = 0;
	public static float scrUnLimY = 0;
	public static float scrOvLimX = 0;
	public static float scrOvLimY = 0;
	public static int chipMapY= 0;
	public static int useItem = 0, orgItem=0, fixItem = 0;
	public static int biPhase = 0;
	public static string basePath;
	public static string dataPath;

	public static string termID;
	public static string osID;
	public static string DOMAIN_BASE;
	public static int lsError=0;
	public static int vsMode = 0;
	public static int vsBack = 0;
	public static int vsCount = 0;

	public static int dspcon = 0;
	public static int con_CID = 0, con_stage = 0;
	public static int con_TID  = 0;
	public static int con_1P = 0, con_2P = 0;
	public static int con_item = 0;
	public static int con_volm = 0, con_log = 0, con_vss = 0, con_comu = 0, con_world = 0, con_room=0, con_hafo = 0;

	public static int con_1line = 0, con_1time = 0;
	public static int	con_1friend=0, con_1chara=0, con_1ID=0;
	public static int	con_rtype = 0, con_sopen=0, con_stype=0;

	public static int con_getusco1=0, con_getusco2=0;
	public static int con_tbonus =0;
	public static int con_arti   =0;
	public static int con_tag    =0;
	public static int con_ver    =0;
	public static int con_svmode =0;
	public static int con_mamo_type=0;
	public static int con_mamo_opt=0;
	public static int con_mamo_room=0;
	public static int con_bahost_id=0;
	public static int con_baguest_id=0;
	public static int con_movResult=0;

	public static string con_reci;
	public static string con_1FID;
	public static string con_1name;
	public static string con_TFID;
	public static string con_trid;
	public static string con_pass;
	public static string con_list;
	public static string con_acode;

	public static int svtime= 0;
	public static int[]    friendOL = null;
	public static int[]    friendID = null;
	public static int[]    friendSts = null;
	public static int[]    friendBlo = null;
	public static int[]    friendTim = null;
	public static int[]    friendCID = null;
	public static int[]    friendWin = null;
	public static int[]    friendLose = null;
	public static int[]    friendDrawn = null;
	public static int[]    friendRen = null;
	public static int[]    tFriend;
	public static string[] friendName = null;

	public static int netFriend = 0;
	public static int ncouFriend= 0;
	public static int ncouSin=0;
	public static int ncouSyo=0;
	public static int ncouOF =0;

	public static int frbWin=0;
	public static int frbLose=0;
	public static int frbDrawn=0;

	public static int bbShop = 0;
	public static int[]    bbConv;
	public static int[]    bbType;
	public static int[]    bbItem;

	public static int[][]    bbVolm;
	public static int[][]    bbPrice;
	public static int[][]    bbCodeID;
	public static string[][] bbCode;

	public static int genDouAVer = 0;
	public static int genDouCVer = 0;
	public static int genDouCount= 0;
	public static int genDouVolm = 0;

	public static int[]	genDouSer;
	public static int[]	genDouType;
	public static int[]	genDouID;
	public static int[]	genDouAI;
	public static int[]	genDouHou;
	public static int[]	genDouTimeS;
	public static int[]	genDouTimeE;
	public static int[]	genDouDDE;

	public static int genTadAVer= 0;
	public static int genTadCVer= 0;
	public static int genTadCount=0;
	public static int genTadVolm = 0;

	public static int[]	genTadSer;
	public static int[]	genTadVer;
	public static int[]	genTadType;
	public static int[]	genTadID;
	public static int[]	genTadTimeS;
	public static int[]	genTadTimeE;
	public static int[]	genTadDDE;
	public static int[]	match = new int[4];

	public static int matchPhase=0;
	public static int matchCount=0;
	public static int matchMode = 0;
	public static int matchWait = 0;

	public static int cocoMatch=0;
	public static int cocoTime=0;

	public static int rankidNew=0;
	public static int monivSt = 0, monivEn = 0, monivID=0;
	public static int monivIDOld=0;
	public static int monivVolm =0;
	public static int monivVold = 0;
	public static int monivFlag = 0;
	public static int monivFold = 0;
	public static string monivTitle;
	public static string monivMes;

	public static int rankidPart=0;
	public static int[]    rankidSelf;
	public static int[][]  rankidRank = null;
	public static int[][]  rankidScore= null;
	public static int[][]  rankidID   = null;
	public static int[][]  rankidCID  = null;
	public static string[][]   rankidName = null;
	public static int[]    rankidVolm = null;

	public static int osiRcv=0;
	public static int osiVer=0;
	public static int[][] osiraseID   = new int[3][];
	public static int[][] osiraseDate = new int[3][];
	public static int[][] osiraseParam= new int[3][];
	public static string[][]  osiraseTitle= new string[3][];
	public static string[][]  osiraseMes  = new string[3][];
	public static int[][] fuyoItem = null;

	public static int	eventVer=0;
	public static int	areaVer=0;
	public static int	hanaVer=0;
	public static int arrivalVer=0;
	public static int sv_daiuchi=1;
	public static int sv_animal=180;
	public static int sv_refresh=1;
	public static int[] hanaHeal;
	public static int[] arrivalAll  = new int[ALL_STAGE * 2];
	public static int[] arrivalWin  = new int[ALL_STAGE * 2];
	public static int[] arrivalLose  = new int[ALL_STAGE * 2];
	public static int[] sekiNorma = new int[40];
	public static int hanaMas=0;

	public static string supAdress;
	public static string downurl;
	public static string helpurl;

	public static int renTime = 0;
	public static int battleItem = 0;
	public static float scroll_X = 0;
	public static float scroll_Y = 0;
	public static GameObject[][] boardObject = null;
	public static GameObject[] coliObject = null;
	public static int[] komaBoard = null;
	public static int[] backBoard = null;
	public static int[] checkBoard = null;
	public static int[] revBoard = null;
	public static int[] backData = null;
	public static int[] settiData = null;
	public static int[] sumiBuf = null;
	public static int boMove = 0;
	public static float boTarget = 0;
	public static int boNow = 0;
	public static int bocat = 0;
	public static int preItem = 0;
	public static int wlist1P = 0;
	public static int wlist2P = 0;

	public static bool catchPause=false;
	public static bool scanPause =false;
	public static bool resumeTime=false;
	public static int[] biRock = new int[2];

	public static int[]	komaVolm = new int[6];
	public static int[]	vsChara  = new int[2];
	public static int[]	vsColor  = new int[2];
	public static string[]	vsName   = new string[2];
	public static int[]	rescChara  = new int[2];
	public static int[]	rescColor  = new int[2];
	public static int[]	rescIList  = new int[18];
	public static int[]	resc2PIL   = new int[16];
	public static string[]	rescName   = new string[2];

	public static int rescStage=0;
	public static int rescSide =0;
	public static int rescwlist=0;
	public static int rescstgPre=0;
	public static int rescStar=0;
	public static int rescShare=0;
	public static int rescBuf = 0;
	public static int rescMode= 0;

	public static int totalStar  = 0;

	public static int tenko=0;
	public static int bturn=0,btime=0;

	public static int stgPre  = 0;

	public static int stgNorma= 0;
	public static int stgNog1 = 0;
	public static int stgNog2 = 0;
	public static int stgBack = 0;
	public static int stgTenki= 0;
	public static int stgDelay= 0;

	public static int efeEvent   = 0;
	public static int serEvent   = 0;
	public static int goEvent    = 0;

	public static int eventAct   = 0;

	public static int fixPoint = 0;

	public static int stSide = 0;
	public static int plSide = 0;
	public static int[] volCamp;
	public static int gateChara=0;
	public static int gateName =0;

	public static bool timeAlert=false;
	public static bool timeCheck = false;

	/// <summary>
	/// SEB holds the settings read by the sound methods and vibOn; recordData is the record laid
	/// out by the REC_ offsets.
	/// </summary>
	public static int[] SEB = new int[SEB_VOLM];
	public static int[] recordData = new int[RECDATA_SIZE];

	public static long[] timeBox = new long[8];

	public static bool bootComu   = false;
	public static bool gmapFirst  = false;
	public static bool normalComu = false;
	public static int userID      	= 0;
	public static string userName 	= string.Empty ;
	public static string crcvName 	= string.Empty ;
	public static string userFID	= string.Empty ;

	public static bool debug1 = false;
	public static bool debug2 = false;
	public static bool debug3 = false;
	public static int blogCount   =0;
	public static string blogTemp;
	public static string[] blog  = null;

	/// <summary>
	/// Nibble tables used by encoSub and decoSub; decoInt undoes encoInt only while TBL_DECO maps
	/// each nibble back to the value TBL_ENCO mapped it from.
	/// </summary>
	private int[] TBL_ENCO = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15};
	private int[] TBL_DECO = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15};

	/// <summary>
	/// Random.value lies in [0, 1] inclusive, so the product can equal max; that case is folded
	/// onto max - 1. With max 10, value 0.37 gives 3 and value 1.0 gives 10, returned as 9.
	/// </summary>
	public static int makeRandomInt(int max)
	{
		int num = (int)(UnityEngine.Random.value * max);
		return (num == max) ? num - 1 : num;
	}

	public static float makeRandom(float max)
	{
		return UnityEngine.Random.value * max;
	}

	/// <summary>
	/// Reproducible generator driven by ranSeed: each call sets ranSeed to ranSeed × 17 + 1, with
	/// int overflow wrapping, and returns bits 16 to 31 of the new seed modulo max. From seed 0 the
	/// seed becomes 1, whose upper bits are 0, so the first result is 0. A max of 0 throws
	/// DivideByZeroException.
	/// </summary>
	public static int makeRandomSR(int max)
	{
		ranSeed = ranSeed * 17 + 1;
		int num = (ranSeed >> 16) & 0xFFFF;
		return num % max;
	}

	/// <summary>
	/// Picks a value in 0..max-1 that is never kak: it draws from max - 1 values and moves those at
	/// or above kak up by one. With max 5 and kak 2 the draw is 0..3 and the results are 0, 1, 3 or
	/// 4. A max of 0 or 1 returns 0.
	/// </summary>
	public static int makeRandomSRN(int max, int kak)
	{
		if (max <= 1) {
			return 0;
		}
		int num = makeRandomSR(max - 1);
		return (num < kak) ? num : num + 1;
	}

	/// <summary>
	/// Writes num as eight decimal digits, most significant first, into convBuffer[0..7]; negative
	/// values and values above 99999999 become 99999999. For 1234 the buffer holds 0,0,0,0,1,2,3,4.
	/// </summary>
	public void convBCD(int num)
	{
		if (num < 0 || num > 99999999) {
			num = 99999999;
		}
		int div = 10000000;
		for (int i = 0; i < 7; i++) {
			convBuffer[i] = num / div;
			num %= div;
			div /= 10;
		}
		convBuffer[7] = num % 10;
	}

	/// <summary>
	/// Direction from the first point to the second in degrees, from 0 up to below 360, measured as
	/// Atan2 does. A negative angle moves up a full turn: -90° becomes (-π/2 + π) × 180/π + 180 =
	/// 270.
	/// </summary>
	public float setDIR(float x1, float y1, float x2, float y2)
	{
		float rad = Mathf.Atan2(y2 - y1, x2 - x1);
		if (rad >= 0f) {
			return rad * 180f / Mathf.PI;
		}
		return (rad + Mathf.PI) * 180f / Mathf.PI + 180f;
	}

	/// <summary>
	/// The same direction in radians, folded into 0..2π; -π/2 becomes 3π/2.
	/// </summary>
	public float setRadDIR(float x1, float y1, float x2, float y2)
	{
		float rad = Mathf.Atan2(y2 - y1, x2 - x1);
		if (rad >= 0f) {
			return rad;
		}
		return (rad + Mathf.PI * 2f) % (Mathf.PI * 2f);
	}

	/// <summary>
	/// Square root truncated toward zero: 10 gives 3.
	/// </summary>
	public int SQR(int num)
	{
		return (int)Mathf.Sqrt(num);
	}

	/// <summary>
	/// If low exceeds high the result is high, because the upper test runs last.
	/// </summary>
	public static int clamp(int v, int low, int high)
	{
		if (v < low) v = low;
		if (v > high) v = high;
		return v;
	}

	/// <summary>
	/// Absolute difference of the two values.
	/// </summary>
	public int sabun(int i1, int i2)
	{
		return (i1 <= i2) ? i2 - i1 : i1 - i2;
	}

	public static int selMax(int a, int b)
	{
		return (a > b) ? a : b;
	}

	public static int selMin(int a, int b)
	{
		return (a < b) ? a : b;
	}

	/// <summary>
	/// Moves i1 toward i2 by at most lim without passing it: (10, 3, 4) gives 6, and (10, 8, 4)
	/// gives 8.
	/// </summary>
	public int limitABS(int i1, int i2, int lim)
	{
		if (i1 == i2) {
			return i1;
		}
		if (i1 < i2) {
			return (i1 + lim < i2) ? i1 + lim : i2;
		}
		return (i1 - lim > i2) ? i1 - lim : i2;
	}

	/// <summary>
	/// A zero fill goes through Array.Clear; any other value is written slot by slot.
	/// </summary>
	public void fillArray(int[] ar, int dt)
	{
		if (dt == 0) {
			Array.Clear(ar, 0, ar.Length);
			return;
		}
		for (int i = 0; i < ar.Length; i++) ar[i] = dt;
	}

	/// <summary>
	/// Fills vol entries starting at st; the range must lie inside the array.
	/// </summary>
	public void fillArray(int[] ar, int st, int vol, int dt)
	{
		if (dt == 0) {
			Array.Clear(ar, st, vol);
			return;
		}
		for (int i = st; i < st + vol; i++) ar[i] = dt;
	}

	public void fillArray(float[] ar, float dt)
	{
		if (dt == 0f) {
			Array.Clear(ar, 0, ar.Length);
			return;
		}
		for (int i = 0; i < ar.Length; i++) ar[i] = dt;
	}

	public void fillArray(float[] ar, int st, int vol, float dt)
	{
		if (dt == 0f) {
			Array.Clear(ar, st, vol);
			return;
		}
		for (int i = st; i < st + vol; i++) ar[i] = dt;
	}

	/// <summary>
	/// Each position from st to st + vol - 1 is swapped with a position picked anywhere in that
	/// same range by makeRandomInt, so entries only move within the range; vol 0 changes nothing.
	/// </summary>
	public void shuffleArray(int[] ar, int st, int vol)
	{
		for (int i = st; i < st + vol; i++) {
			int pos = st + makeRandomInt(vol);
			int tmp = ar[pos];
			ar[pos] = ar[i];
			ar[i] = tmp;
		}
	}

	public void shuffleArray(float[] ar, int st, int vol)
	{
		for (int i = st; i < st + vol; i++) {
			int pos = st + makeRandomInt(vol);
			float tmp = ar[pos];
			ar[pos] = ar[i];
			ar[i] = tmp;
		}
	}

	/// <summary>
	/// Same swap pattern drawn from makeRandomSR, so the same ranSeed and input give the same
	/// order.
	/// </summary>
	public void shuffleArraySR(int[] ar, int st, int vol)
	{
		for (int i = st; i < st + vol; i++) {
			int pos = st + makeRandomSR(vol);
			int tmp = ar[pos];
			ar[pos] = ar[i];
			ar[i] = tmp;
		}
	}

	public void shuffleArraySR(float[] ar, int st, int vol)
	{
		for (int i = st; i < st + vol; i++) {
			int pos = st + makeRandomSR(vol);
			float tmp = ar[pos];
			ar[pos] = ar[i];
			ar[i] = tmp;
		}
	}

	/// <summary>
	/// Unsigned 16-bit little-endian read: bytes 0x34, 0x12 give 0x1234.
	/// </summary>
	public int readShortL(byte[] buf, int pt)
	{
		return buf[pt] + (buf[pt + 1] << 8);
	}

	/// <summary>
	/// Signed 16-bit big-endian read: the first byte is taken as signed, so bytes 0xFF, 0xFE give
	/// -1 × 256 + 254 = -2.
	/// </summary>
	public int readShort(byte[] buf, int pt)
	{
		int high = buf[pt];
		if (high >= 128) {
			high -= 256;
		}
		return (high << 8) + (buf[pt + 1] & 0xFF);
	}

	/// <summary>
	/// Splits dt into bytes b0 (highest) to b3, passes each through encoSub and packs them as b3,
	/// b0, b1, b2 from the top byte down. The result is negative when the new top byte is 128 or
	/// more.
	/// </summary>
	public int encoInt(int dt)
	{
		int b0 = (dt >> 24) & 0xFF;
		int b1 = (dt >> 16) & 0xFF;
		int b2 = (dt >> 8) & 0xFF;
		int b3 = dt & 0xFF;
		return (encoSub(b3) << 24) | (encoSub(b0) << 16) | (encoSub(b1) << 8) | encoSub(b2);
	}

	/// <summary>
	/// Undoes encoInt's byte order: the encoded bytes hold b3, b0, b1, b2, so decoding the second,
	/// third, fourth and first bytes in that order restores b0..b3.
	/// </summary>
	public int decoInt(int dt)
	{
		int b0 = (dt >> 24) & 0xFF;
		int b1 = (dt >> 16) & 0xFF;
		int b2 = (dt >> 8) & 0xFF;
		int b3 = dt & 0xFF;
		return (decoSub(b1) << 24) | (decoSub(b2) << 16) | (decoSub(b3) << 8) | decoSub(b0);
	}

	/// <summary>
	/// Maps each nibble through TBL_ENCO and swaps their places: the high nibble's mapped value
	/// lands in the low nibble and the low nibble's in the high.
	/// </summary>
	private int encoSub(int dt)
	{
		return TBL_ENCO[dt >> 4] + (TBL_ENCO[dt & 0xF] << 4);
	}

	/// <summary>
	/// The same nibble swap through TBL_DECO.
	/// </summary>
	private int decoSub(int dt)
	{
		return TBL_DECO[dt >> 4] + (TBL_DECO[dt & 0xF] << 4);
	}

	/// <summary>
	/// Triangle wave over the shared frame counter dTiming: it steps once every t frames, climbing
	/// 0..w and falling back. With w 4, t 2 and dTiming 10, 10 / 2 % 8 = 5 and the result is 8 - 5
	/// = 3. A t of 0 throws DivideByZeroException.
	/// </summary>
	public int vive(int w, int t)
	{
		int span = w * 2;
		t = dTiming / t % span;
		return (t > w) ? span - t : t;
	}

	/// <summary>
	/// As vive with z added to the step count before the wrap, shifting the wave by z steps: w 4, t
	/// 2, z 3 and dTiming 10 give (5 + 3) % 8 = 0.
	/// </summary>
	public int vive2(int w, int t, int z)
	{
		int span = w * 2;
		t = (dTiming / t + z) % span;
		return (t > w) ? span - t : t;
	}

	/// <summary>
	/// Puts a unit vector in mesvec2 for one of five directions. k = g / t % 5 selects the step, k
	/// × 2 % 5 reorders 0..4 into 0, 2, 4, 1, 3, and that many fifths of a turn plus z turns give
	/// the angle; with z 0 and k 1 it is 2/5 of a turn, 144 degrees.
	/// </summary>
	public void gobou(int g, int t, float z)
	{
		float rad = (g / t % 5 * 2 % 5 / 5f + z) * Mathf.PI * 2f;
		mesvec2.x = Mathf.Cos(rad);
		mesvec2.y = Mathf.Sin(rad);
	}

	/// <summary>
	/// Resets the task table and must run before makeAct: every slot from 1 up gets a zero back
	/// link, marking it free; slots 1 to 60 chain into the free list 1 → 2 → ... → 60 → 0; each
	/// level marker points at its neighbours so all eight levels start empty. Slot 0 stays out of
	/// every list.
	/// </summary>
	public void initActSystem()
	{
		for (int i = 0; i < AB_KOSU; i++) {
			AW_ASTS[i] = 0;
			AW_PX[i] = 0f;
			AW_PY[i] = 0f;
			AW_PHASE[i] = 0;
			if (i == 0) continue;
			AW_BLINK[i] = 0;
			if (i < AB_NORMAL) {
				AW_FLINK[i] = i + 1;
			}
		}
		// Ends the free list at 60; the loop above would otherwise leave slot 60 pointing at 61, a
		// reserved slot.
		AW_FLINK[AB_NORMAL - 1] = 0;
		ab_AkiLink = 1;
		ab_AkiVolm = AB_NORMAL - 1;
		actVolm = 0;
		// Marker i links forward to marker i + 1 and back to marker i - 1, which is how an empty
		// level looks.
		for (int i = 0; i < ab_FLink.Length; i++) {
			ab_FLink[i] = AB_KOSU + i + 1;
			ab_BLink[i] = AB_KOSU + i - 1;
		}
	}

	/// <summary>
	/// Creates a task and returns its slot, or 0 when none is free. Below 0x80 pri appends to the
	/// end of level pri, 0x80..0xFF puts it at the front of level pri &amp; 0x7F, 0x100..0x1FF
	/// inserts it after task pri &amp; 0x7F, 0x200..0x2FF before that task, and 0x300 and up takes
	/// a reserved slot and applies pri &amp; 0xFF as one of the first two forms, so 0x302 appends
	/// to level 2.
	/// </summary>
	public int makeAct(int type, int pri, int hand)
	{
		int link, ix;
		// Reserved slots from AB_NORMAL up are searched for a back link of 0, the free mark set by
		// initActSystem and killAct.
		if (pri >= 0x300) {
			pri &= 0xFF;
			for (ix = AB_NORMAL; ix < AB_KOSU - 1; ix++) {
				if (AW_BLINK[ix] == 0) break;
			}
		} else {
			// With the normal pool empty an effect request fails; any other request evicts the
			// first effect task found in slots 1 to 60 and takes the slot killAct has just
			// returned to the free list.
			if (ab_AkiVolm == 0) {
				if ((type & EFFECT_ACT) != 0) {
					return 0;
				}
				for (link = 1; link < AB_NORMAL; link++) {
					if ((AW_ASTS[link] & AS_EFFECT) != 0) {
						killAct(link);
						break;
					}
				}
				if (link >= AB_NORMAL) {
					return 0;
				}
			}
			ix = ab_AkiLink;
		}
		// MASK_ACTFIX strips the EFFECT_ACT bit, so the stored action is what moveAct dispatches
		// on.
		AW_ACTNO[ix] = type & MASK_ACTFIX;
		// EFFECT_ACT is kept in the status as AS_EFFECT, so this task can later be evicted by the rule above.
		AW_ASTS[ix] = ((type & EFFECT_ACT) != 0) ? (AS_SYSTEM | AS_EFFECT) : AS_SYSTEM;
		AW_MASTOR[ix] = hand;
		// Only normal slots come from the free list; reserved slots are taken directly.
		if (ix < AB_NORMAL) {
			ab_AkiLink = AW_FLINK[ix];
			ab_AkiVolm--;
		}
		actVolm++;
		// Append to level pri: the back link of marker pri + 1 is the current last task of level
		// pri (or marker pri when the level is empty), and the new task goes between them.
		if (pri < 0x80) {
			link = ab_BLink[pri + 1];
			AW_BLINK[ix] = link;
			ab_BLink[pri + 1] = ix;
			AW_FLINK[ix] = pri + AB_KOSU + 1;
			if (link < AB_KOSU) AW_FLINK[link] = ix;
			else ab_FLink[link - AB_KOSU] = ix;
			return ix;
		}
		// Front of level pri: the new task goes between marker pri and its first task.
		if (pri < 0x100) {
			pri &= 0x7F;
			link = ab_FLink[pri];
			AW_FLINK[ix] = link;
			ab_FLink[pri] = ix;
			AW_BLINK[ix] = pri + AB_KOSU;
			if (link < AB_KOSU) AW_BLINK[link] = ix;
			else ab_BLink[link - AB_KOSU] = ix;
			return ix;
		}
		// After task pri: the new task takes that task's forward link and becomes it.
		if (pri < 0x200) {
			pri &= 0x7F;
			link = AW_FLINK[pri];
			AW_FLINK[ix] = link;
			AW_FLINK[pri] = ix;
			AW_BLINK[ix] = pri;
			if (link < AB_KOSU) AW_BLINK[link] = ix;
			else ab_BLink[link - AB_KOSU] = ix;
			return ix;
		}
		// Before task pri: the new task takes that task's back link. This form and the one above
		// need pri & 0x7F to be a live task slot.
		pri &= 0x7F;
		link = AW_BLINK[pri];
		AW_BLINK[ix] = link;
		AW_FLINK[ix] = pri;
		AW_BLINK[pri] = ix;
		if (link < AB_KOSU) AW_FLINK[link] = ix;
		else ab_FLink[link - AB_KOSU] = ix;
		return ix;
	}

	/// <summary>
	/// Removes a task: slot 0 and slots already free are ignored, clearAct releases its resources
	/// and the task is unlinked from its level. A normal slot goes to the head of the free list; a
	/// reserved slot is only marked free by its zero back link.
	/// </summary>
	public void killAct(int ix)
	{
		if (ix == 0 || AW_BLINK[ix] == 0) {
			return;
		}
		clearAct(ix);
		// If the next pointer sits on this task it is moved past it first, so a walk through the
		// list continues on the right task.
		if (nextAt == ix) {
			nextAt = AW_FLINK[ix];
		}
		int link = AW_FLINK[ix];
		if (link < AB_KOSU) AW_BLINK[link] = AW_BLINK[ix];
		else ab_BLink[link - AB_KOSU] = AW_BLINK[ix];
		link = AW_BLINK[ix];
		if (link < AB_KOSU) AW_FLINK[link] = AW_FLINK[ix];
		else ab_FLink[link - AB_KOSU] = AW_FLINK[ix];
		if (ix < AB_NORMAL) {
			AW_FLINK[ix] = ab_AkiLink;
			ab_AkiLink = ix;
			ab_AkiVolm++;
		}
		AW_BLINK[ix] = 0;
		actVolm--;
	}

	/// <summary>
	/// Kills every task in levels low to high except the base task and tasks whose status has
	/// AS_SKEEP.
	/// </summary>
	public void delLevelAct(int low, int high)
	{
		for (; low <= high; low++) {
			int next;
			for (int ix = ab_FLink[low]; ix < AB_KOSU; ix = next) {
				// The next link is read before killAct, which overwrites AW_FLINK of a normal slot
				// with the free-list link.
				next = AW_FLINK[ix];
				if (ix != baseAct && (AW_ASTS[ix] & AS_SKEEP) == 0) {
					killAct(ix);
				}
			}
		}
	}

	/// <summary>
	/// As delLevelAct over all eight levels, also sparing the slot keep; -1 spares no extra slot.
	/// </summary>
	public void delAllAct(int keep)
	{
		for (int level = 0; level < 8; level++) {
			int next;
			for (int ix = ab_FLink[level]; ix < AB_KOSU; ix = next) {
				next = AW_FLINK[ix];
				if (ix != baseAct && ix != keep && (AW_ASTS[ix] & AS_SKEEP) == 0) {
					killAct(ix);
				}
			}
		}
	}

	/// <summary>
	/// Releases a task's resources but leaves it linked. With AD_WANTEND set its handler first runs
	/// with phase PHP_ACTEND. Drawing objects are destroyed, per-task arrays dropped and position
	/// and phase zeroed.
	/// </summary>
	public void clearAct(int ix)
	{
		if ((AW_ASTS[ix] & AD_WANTEND) != 0) {
			moveAct(ix, AW_ACTNO[ix], PHP_ACTEND);
		}
		if (AW_DROID[ix] != null) {
			killDroid(AW_DROID[ix]);
			AW_DROID[ix] = null;
		}
		if (AW_DRORAY[ix] != null) {
			for (int i = AW_DRORAY[ix].Length - 1; i >= 0; i--) {
				if (AW_DRORAY[ix][i] != null) {
					killDroid(AW_DRORAY[ix][i]);
					AW_DRORAY[ix][i] = null;
				}
			}
			AW_DRORAY[ix] = null;
		}
		AW_WFARRAY[ix] = null;
		AW_FARRAY[ix] = null;
		AW_WARRAY[ix] = null;
		AW_ARRAY[ix] = null;
		AW_CHILD[ix] = null;
		AW_STRING[ix] = null;
		AW_PX[ix] = AW_PY[ix] = 0f;
		AW_PHASE[ix] = AW_SLAVE[ix] = 0;
		// The status goes back to AS_SYSTEM, which drops AD_WANTEND, AS_EFFECT and AS_SKEEP.
		AW_ASTS[ix] = AS_SYSTEM;
	}

	/// <summary>
	/// Runs one step of a task with its stored action and phase.
	/// </summary>
	public void driveAct(int ix)
	{
		moveAct(ix, AW_ACTNO[ix], AW_PHASE[ix]);
	}

	/// <summary>
	/// Dispatches on the action group: DIALOG_TIME 0x60A masks to 0x600 and reaches gma.procSub.
	/// The status group always passes 0 as the slot. A group with no case here, such as ACTNO_MENU
	/// 0x400, does nothing.
	/// </summary>
	public void moveAct(int ix, int id, int ph)
	{
		switch (id & MASK_ACTNO) {
		case ACTNO_TITLE:
			gma.procTitle(ix, id, ph);
			break;
		case ACTNO_LOBBY:
			gma.procLobby(ix, id, ph);
			break;
		case ACTNO_SUB:
			gma.procSub(ix, id, ph);
			break;
		case ACTNO_STAT:
			gma.procStat(0, id, ph);
			break;
		case ACTNO_GAME:
			gma.procGame(ix, id, ph);
			break;
		case ACTNO_FIELD:
			ply.procField(ix, id, ph);
			break;
		case ACTNO_DATA:
			gma.procData(ix, id, ph);
			break;
		case ACTNO_CONF:
			gma.procConf(ix, id, ph);
			break;
		case ACTNO_COMU:
			gma.procComu(ix, id, ph);
			break;
		case ACTNO_UNIT:
			ply.procUnit(ix, id, ph);
			break;
		case ACTNO_TUTO:
			tut.procTuto(ix, id, ph);
			break;
		}
	}

	/// <summary>
	/// Pushes a process id; a seventeenth push throws IndexOutOfRangeException.
	/// </summary>
	public void pushProc(int proc)
	{
		procStack[procSP++] = proc;
	}

	public void clearProc()
	{
		procSP = 0;
	}

	/// <summary>
	/// Pops the top id and switches the base task to it through nextProcess, so BASE_CLEAR or
	/// ACT_DELETE bits pushed with it take effect now. Popping an empty stack throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void popProc()
	{
		nextProcess(procStack[--procSP]);
	}

	/// <summary>
	/// Drops the top id without switching.
	/// </summary>
	public void cancelProc()
	{
		procSP--;
	}

	/// <summary>
	/// Switches the base task to a new action and returns it without the option bits. BASE_CLEAR
	/// first clears the base task, running its PHP_ACTEND handler if AD_WANTEND is set; ACT_DELETE
	/// kills all other tasks that are not kept and has osc erase the rest. Only the action changes:
	/// the phase is reset only by BASE_CLEAR, through clearAct.
	/// </summary>
	public int nextProcess(int mode)
	{
		int proc = mode & ~(BASE_CLEAR | ACT_DELETE);
		if ((mode & BASE_CLEAR) != 0) {
			clearAct(baseAct);
		}
		if ((mode & ACT_DELETE) != 0) {
			delAllAct(-1);
			osc.eraseEtcAct();
		}
		// clearAct resets the status to AS_SYSTEM, so after BASE_CLEAR this test is false and
		// baseOld keeps its old value.
		if ((AW_ASTS[baseAct] & AD_WANTEND) != 0) {
			baseOld = AW_ACTNO[baseAct];
		}
		AW_ACTNO[baseAct] = proc;
		return proc;
	}

	public void initDroidSystem()
	{
		dallVolm = 0;
	}

	/// <summary>
	/// Fills vol slots from st through tuneDroid and returns st + vol, the next free slot, so calls
	/// can be chained.
	/// </summary>
	public int makeDroid(GameObject obj, GameObject[] droray, int st, int vol)
	{
		int count = 0;
		for (; count < vol; count++) {
			tuneDroid(obj, droray, st + count, 0);
		}
		return st + count;
	}

	public int makeDroid(GameObject obj, GameObject[] droray, int st, int vol, int comp)
	{
		int count = 0;
		for (; count < vol; count++) {
			tuneDroid(obj, droray, st + count, comp);
		}
		return st + count;
	}

	/// <summary>
	/// Activates the slots with their renderers off; every slot in range must already hold an
	/// object.
	/// </summary>
	public void coreSet(GameObject[] droray, int st, int vol)
	{
		for (int i = st; i < st + vol; i++) {
			droray[i].renderer.enabled = false;
			droray[i].SetActive(true);
		}
	}

	/// <summary>
	/// Prepares one pooled object. An existing one whose Flatdraw.useComp matches comp is reused:
	/// deactivated, reparented with reset rotation and scale, material cleared, renderer enabled
	/// and its extra component reinitialised. Otherwise it is destroyed and a new one is
	/// instantiated from prfdroid. Either way the object ends inactive, so the caller must activate
	/// it.
	/// </summary>
	public void tuneDroid(GameObject oya, GameObject[] droray, int st, int comp)
	{
		if (droray[st] != null) {
			droray[st].SetActive(false);
			Flatdraw draw = droray[st].GetComponent<Flatdraw>();
			if (draw != null && draw.useComp == comp) {
				if (oya != null) {
					droray[st].transform.parent = oya.transform;
					droray[st].transform.localRotation = quazero;
					droray[st].transform.localScale = Vector3.one;
				}
				droray[st].renderer.sharedMaterial = null;
				droray[st].renderer.enabled = true;
				if (comp > 0) {
					resetCustomComp(droray[st], comp);
				}
				return;
			}
			// A mismatching object is destroyed before the slot is refilled, which keeps dallVolm
			// balanced with the increment below.
			killDroid(droray, st, 1);
		}
		droray[st] = (GameObject)Instantiate(prfdroid);
		if (oya != null) {
			// Rotation is copied from the parent before parenting, so a new object starts aligned
			// with it.
			droray[st].transform.rotation = oya.transform.rotation;
			droray[st].transform.parent = oya.transform;
		}
		if (comp > 0) {
			Flatdraw draw = droray[st].GetComponent<Flatdraw>();
			addCustomComp(droray[st], comp);
			draw.useComp = comp;
		}
		droray[st].SetActive(false);
		dallVolm++;
	}

	/// <summary>
	/// Attaches and initialises the component matching comp; COMPO_SPRITE and unknown codes attach
	/// nothing.
	/// </summary>
	public void addCustomComp(GameObject drp, int comp)
	{
		switch (comp) {
		case COMPO_NUMBER:
			drp.AddComponent<Number>().initComp();
			break;
		case COMPO_VARWIN:
			drp.AddComponent<Varwin>().initComp();
			break;
		case COMPO_FREE:
			drp.AddComponent<freemesh>().initComp();
			break;
		case COMPO_MOJIDA:
			drp.AddComponent<Mojida>().initComp();
			break;
		}
	}

	/// <summary>
	/// Reinitialises the component that a reused object already carries.
	/// </summary>
	public void resetCustomComp(GameObject drp, int comp)
	{
		switch (comp) {
		case COMPO_NUMBER:
			drp.GetComponent<Number>().initComp();
			break;
		case COMPO_VARWIN:
			drp.GetComponent<Varwin>().initComp();
			break;
		case COMPO_FREE:
			drp.GetComponent<freemesh>().initComp();
			break;
		case COMPO_MOJIDA:
			drp.GetComponent<Mojida>().initComp();
			break;
		}
	}

	public void killDroid(GameObject[] droray)
	{
		if (droray == null) {
			return;
		}
		killDroid(droray, 0, droray.Length);
	}

	/// <summary>
	/// Destroys non-null objects from the end of the range back to st, nulls their slots and lowers
	/// dallVolm; a null array is ignored.
	/// </summary>
	public void killDroid(GameObject[] droray, int st, int vol)
	{
		if (droray == null) {
			return;
		}
		for (int i = st + vol - 1; i >= st; i--) {
			if (droray[i] != null) {
				Destroy(droray[i]);
				droray[i] = null;
				dallVolm--;
			}
		}
	}

	/// <summary>
	/// True only when the object exists, has a ParticleSystem and that system is still alive.
	/// </summary>
	public bool isLifePar(GameObject po)
	{
		if (po == null) {
			return false;
		}
		ParticleSystem particle = po.GetComponent<ParticleSystem>();
		if (particle == null) {
			return false;
		}
		return particle.IsAlive();
	}

	/// <summary>
	/// Builds the whole table: each entry is eight ints, so the count is obt.Length / 8.
	/// </summary>
	public int makeDroidSetup(GameObject obj, GameObject[] droray, int st, int[] obt)
	{
		return makeDroidSetup(obj, droray, st, obt, 0, obt.Length / 8, true);
	}

	/// <summary>
	/// Builds drawing objects from a packed table of eight ints per entry: [0] kind, [1] to [3]
	/// passed through as the first three coordinates, [4] and [6] 16-bit pairs, [5] width high and
	/// height low, [7] anchor bits. Kinds from 0x2000 or 0x1000 up make a free window of kind minus
	/// that base, kind 0 and up draws matbox[kind], a negative kind skips obt[pos + 1] slots. With
	/// sw false ANC_AOFF joins every anchor. Returns the slot after the last used.
	/// </summary>
	public int makeDroidSetup(GameObject obj, GameObject[] droray, int st, int[] obt, int idx, int vol, bool sw)
	{
		int aoff = sw ? 0 : ANC_AOFF;
		for (int i = idx; i < idx + vol; i++) {
			int pos = i * 8;
			// 0x00400020 unpacks to width 64 and height 32.
			float sizeX = obt[pos + 5] >> 16;
			float sizeY = obt[pos + 5] & 0xFFFF;
			int kind = obt[pos];
			if (kind >= 0x2000) {
				exg.makeFreeWindow(kind - 0x2000, obt[pos + 1], obt[pos + 2], obt[pos + 3], sizeX, sizeY, obt[pos + 7] | aoff, obj, droray, st++);
			} else if (kind >= 0x1000) {
				exg.makeFreeWindow(kind - 0x1000, obt[pos + 1], obt[pos + 2], obt[pos + 3], sizeX, sizeY, obt[pos + 7] | aoff, obj, droray, st++);
			} else if (kind >= 0) {
				exg.drawZoomImage(matbox[kind], obt[pos + 1], obt[pos + 2], obt[pos + 3], obt[pos + 4] >> 16, obt[pos + 4] & 0xFFFF, sizeX, sizeY, obt[pos + 7] | aoff, obt[pos + 6] >> 16, obt[pos + 6] & 0xFFFF, obj, droray, st++);
			} else {
				// A skip entry destroys the skipped slots unless its own anchor has ANC_AOFF,
				// which leaves whatever they hold in place.
				int skip = obt[pos + 1];
				if ((obt[pos + 7] & ANC_AOFF) == 0) {
					killDroid(droray, st, skip);
				}
				st += skip;
			}
		}
		return st;
	}

	/// <summary>
	/// Parents one child under the parent slot, or under droidOya when no parent array is given; a
	/// missing child or missing parent object leaves it where it is.
	/// </summary>
	public void setOyakoDroid(GameObject[] oyaray, int oyapo, GameObject[] koray, int kopo)
	{
		if (koray[kopo] == null) {
			return;
		}
		if (oyaray == null) {
			koray[kopo].transform.parent = droidOya.transform;
			return;
		}
		if (oyaray[oyapo] == null) {
			return;
		}
		koray[kopo].transform.parent = oyaray[oyapo].transform;
	}

	/// <summary>
	/// Parents every non-null object of koray under oyaray[oyapo].
	/// </summary>
	public void setOyakoDroid(GameObject[] oyaray, int oyapo, GameObject[] koray)
	{
		if (koray == null) {
			return;
		}
		for (int i = 0; i < koray.Length; i++) {
			if (koray[i] != null) {
				koray[i].transform.parent = oyaray[oyapo].transform;
			}
		}
	}

	public void eneActive(GameObject[] droray, int st, int vol, bool sw)
	{
		if (sw) {
			eneOn(droray, st, vol);
		} else {
			eneOff(droray, st, vol);
		}
	}

	/// <summary>
	/// Activates only objects that exist and are inactive; a null array and null slots are skipped.
	/// </summary>
	public void eneOn(GameObject[] droray, int st, int vol)
	{
		if (droray == null) {
			return;
		}
		for (int i = st; i < st + vol; i++) {
			if (droray[i] != null && !droray[i].active) {
				droray[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Deactivates only objects that exist and are active.
	/// </summary>
	public void eneOff(GameObject[] droray, int st, int vol)
	{
		if (droray == null) {
			return;
		}
		for (int i = st; i < st + vol; i++) {
			if (droray[i] != null && droray[i].active) {
				droray[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Scene position to game coordinates: (-320, 480) becomes (0, 0); transUnityPos is the
	/// inverse.
	/// </summary>
	public Vector3 transGamePos(Vector3 ichi)
	{
		ichi.x += 320f;
		ichi.y = CAM_SIZE - ichi.y;
		return ichi;
	}

	/// <summary>
	/// Game coordinates to scene position: game (0, 0) becomes (-320, 480) and game (320, 480)
	/// becomes the origin.
	/// </summary>
	public Vector3 transUnityPos(Vector3 ichi)
	{
		ichi.x -= 320f;
		ichi.y = CAM_SIZE - ichi.y;
		return ichi;
	}

	/// <summary>
	/// Sets the local position after the geoMode conversion: in GEOMODE_2, game (100, 200) becomes
	/// (-220, 280). The value is built in the shared mesvec3.
	/// </summary>
	public void setObjectPos(GameObject obj, float x, float y, float z)
	{
		mesvec3.z = z;
		if (geoMode == GEOMODE_0) {
			mesvec3.x = x;
			mesvec3.y = y;
		} else if (geoMode == GEOMODE_1) {
			mesvec3.x = x;
			mesvec3.y = -y;
		} else {
			mesvec3.x = x - 320f;
			mesvec3.y = CAM_SIZE - y;
		}
		obj.transform.localPosition = mesvec3;
	}

	/// <summary>
	/// The same conversion, written to the world position.
	/// </summary>
	public void setObjectPosRoot(GameObject obj, float x, float y, float z)
	{
		mesvec3.z = z;
		if (geoMode == GEOMODE_0) {
			mesvec3.x = x;
			mesvec3.y = y;
		} else if (geoMode == GEOMODE_1) {
			mesvec3.x = x;
			mesvec3.y = -y;
		} else {
			mesvec3.x = x - 320f;
			mesvec3.y = CAM_SIZE - y;
		}
		obj.transform.position = mesvec3;
	}

	/// <summary>
	/// For objects under a parent: x passes unchanged and only y is negated outside GEOMODE_0, with
	/// no 320 shift.
	/// </summary>
	public void setObjectPosSlave(GameObject obj, float x, float y, float z)
	{
		mesvec3.z = z;
		mesvec3.x = x;
		mesvec3.y = (geoMode == GEOMODE_0) ? y : -y;
		obj.transform.localPosition = mesvec3;
	}

	public void setObjectPos(GameObject obj, float x, float y, float z, bool sw)
	{
		if (sw) {
			setObjectPosSlave(obj, x, y, z);
		} else {
			setObjectPosRoot(obj, x, y, z);
		}
	}

	/// <summary>
	/// Sets chosen axes and keeps the others: sw bit 8 selects local position, bit 4 x, bit 2 y and
	/// bit 1 z, so sw 6 sets x and y in world space. World values get the full geoMode conversion,
	/// local ones only the y sign flip.
	/// </summary>
	public void overObjectPos(GameObject obj, int sw, float x, float y, float z)
	{
		if (obj == null) {
			return;
		}
		bool local = (sw & 8) != 0;
		if (!local) {
			mesvec3 = obj.transform.position;
			if (geoMode == GEOMODE_1) {
				y = -y;
			} else if (geoMode == GEOMODE_2) {
				x -= 320f;
				y = CAM_SIZE - y;
			}
		} else {
			mesvec3 = obj.transform.localPosition;
			if (geoMode != GEOMODE_0) {
				y = -y;
			}
		}
		if ((sw & 4) != 0) mesvec3.x = x;
		if ((sw & 2) != 0) mesvec3.y = y;
		if ((sw & 1) != 0) mesvec3.z = z;
		if (!local) {
			obj.transform.position = mesvec3;
		} else {
			obj.transform.localPosition = mesvec3;
		}
	}

	/// <summary>
	/// Moves the object a fraction mode of the way toward (x, y) on the axes chosen by sw bits 4
	/// and 2, and returns true once within dlt. From x 0 toward 100 with y already on target, mode
	/// 0.5 and dlt 1, the gap halves to 50, 25, 12.5 and so on, and the seventh call leaves 0.78
	/// and returns true. A null object returns true at once.
	/// </summary>
	public bool traceObject(GameObject obj, int sw, float x, float y, float dlt, float mode)
	{
		if (obj == null) {
			return true;
		}
		bool local = (sw & 8) != 0;
		if (!local) {
			mesvec3 = obj.transform.position;
			if (geoMode == GEOMODE_1) {
				y = -y;
			} else if (geoMode == GEOMODE_2) {
				x -= 320f;
				y = CAM_SIZE - y;
			}
		} else {
			mesvec3 = obj.transform.localPosition;
			if (geoMode != GEOMODE_0) {
				y = -y;
			}
		}
		if ((sw & 4) != 0) mesvec3.x = chuPos(mesvec3.x, x, mode);
		if ((sw & 2) != 0) mesvec3.y = chuPos(mesvec3.y, y, mode);
		if (!local) {
			obj.transform.position = mesvec3;
		} else {
			obj.transform.localPosition = mesvec3;
		}
		// Distance is taken after the move, in converted coordinates, and an axis not selected
		// still counts toward it.
		x -= mesvec3.x;
		y -= mesvec3.y;
		return x * x + y * y <= dlt * dlt;
	}

	/// <summary>
	/// Linear step: mode 0.5 returns the midpoint and 1 returns mp.
	/// </summary>
	public float chuPos(float gp, float mp, float mode = 0.5f)
	{
		return gp + (mp - gp) * mode;
	}

	/// <summary>
	/// Writes size, texture size and texture rectangle unconditionally and lets
	/// Flatdraw.reactionData rebuild.
	/// </summary>
	public void setSpriteTexOver(GameObject drp, float vx, float vy, float tx, float ty, float cx, float cy, float cw, float ch, bool sw)
	{
		Flatdraw draw = drp.GetComponent<Flatdraw>();
		draw.size.x = vx;
		draw.size.y = vy;
		draw.texSize.x = tx;
		draw.texSize.y = ty;
		draw.texCoord.x = cx;
		draw.texCoord.y = cy;
		draw.texCoord.width = cw;
		draw.texCoord.height = ch;
		draw.reactionData(sw);
	}

	/// <summary>
	/// Updates only what changed: the UVs are rebuilt once if texture size or rectangle differ, and
	/// the centre is recomputed when the size or the centre mode sw differs.
	/// </summary>
	public void setSpriteTex(GameObject drp, float vx, float vy, float tx, float ty, float cx, float cy, float cw, float ch, bool sw)
	{
		Flatdraw draw = drp.GetComponent<Flatdraw>();
		int changed = 0;
		if (draw.texSize.x != tx || draw.texSize.y != ty) {
			draw.texSize.x = tx;
			draw.texSize.y = ty;
			changed++;
		}
		if (draw.texCoord.x != cx || draw.texCoord.y != cy || draw.texCoord.width != cw || draw.texCoord.height != ch) {
			draw.texCoord.x = cx;
			draw.texCoord.y = cy;
			draw.texCoord.width = cw;
			draw.texCoord.height = ch;
			changed++;
		}
		if (changed > 0) {
			draw.UpdateUV();
		}
		if (draw.size.x != vx || draw.size.y != vy) {
			draw.size.x = vx;
			draw.size.y = vy;
			draw.UpdateCenter(sw);
		} else if (draw.centerMode != sw) {
			draw.UpdateCenter(sw);
		}
	}

	/// <summary>
	/// As setSpriteTex with the texture size left alone; a cx of 9999 keeps the rectangle and a vx
	/// of 9999 keeps the size, though a changed sw still recomputes the centre.
	/// </summary>
	public void setSpriteArea(GameObject drp, float vx, float vy, float cx, float cy, float cw, float ch, bool sw)
	{
		Flatdraw draw = drp.GetComponent<Flatdraw>();
		if (cx != 9999f && (draw.texCoord.x != cx || draw.texCoord.y != cy || draw.texCoord.width != cw || draw.texCoord.height != ch)) {
			draw.texCoord.x = cx;
			draw.texCoord.y = cy;
			draw.texCoord.width = cw;
			draw.texCoord.height = ch;
			draw.UpdateUV();
		}
		if (vx != 9999f && (draw.size.x != vx || draw.size.y != vy)) {
			draw.size.x = vx;
			draw.size.y = vy;
			draw.UpdateCenter(sw);
		} else if (draw.centerMode != sw) {
			draw.UpdateCenter(sw);
		}
	}

	/// <summary>
	/// Resizes and recomputes the centre with the current centre mode, only when the size differs.
	/// </summary>
	public void setSpriteSize(GameObject drp, float vx, float vy)
	{
		Flatdraw draw = drp.GetComponent<Flatdraw>();
		if (draw.size.x != vx || draw.size.y != vy) {
			draw.size.x = vx;
			draw.size.y = vy;
			draw.UpdateCenter(draw.centerMode);
		}
	}

	/// <summary>
	/// A cw of 0 moves the rectangle's corner and keeps its width and height; otherwise all four
	/// values are compared and replaced.
	/// </summary>
	public void setSpriteCoord(GameObject drp, float cx, float cy, float cw, float ch)
	{
		Flatdraw draw = drp.GetComponent<Flatdraw>();
		if (cw == 0f) {
			if (draw.texCoord.x != cx || draw.texCoord.y != cy) {
				draw.texCoord.x = cx;
				draw.texCoord.y = cy;
				draw.UpdateUV();
			}
		} else if (draw.texCoord.x != cx || draw.texCoord.y != cy || draw.texCoord.width != cw || draw.texCoord.height != ch) {
			draw.texCoord.x = cx;
			draw.texCoord.y = cy;
			draw.texCoord.width = cw;
			draw.texCoord.height = ch;
			draw.UpdateUV();
		}
	}

	/// <summary>
	/// tec[pt] packs texture x in its high 16 bits and y in its low 16 bits; 0x00200040 moves the
	/// rectangle to (32, 64) with its size unchanged.
	/// </summary>
	public void animeSelXY(int pt, GameObject[] droray, int st, int[] tec)
	{
		setSpriteCoord(droray[st], (tec[pt] >> 16) & 0xFFFF, tec[pt] & 0xFFFF, 0f, 0f);
	}

	public void cutDroidMaterial(GameObject[] droray, int st, int vol)
	{
		for (int i = st; i < st + vol; i++) {
			if (droray[i] != null) {
				droray[i].renderer.sharedMaterial = null;
			}
		}
	}

	/// <summary>
	/// Alpha 255 uses an opaque Diffuse shader with the colour; any other alpha switches to
	/// Particles/Alpha Blended and sets _TintColor with the alpha halved as (al + 2) / 2, so 128
	/// becomes 65.
	/// </summary>
	public void setMonoColor(Material mat, int rgb, int al)
	{
		if (al == 255) {
			mat.shader = Shader.Find("Diffuse");
			mat.color = makeColor(rgb, al);
		} else {
			mat.shader = Shader.Find("Particles/Alpha Blended");
			mat.SetColor("_TintColor", makeColor(rgb, (al + 2) / 2));
		}
	}

	/// <summary>
	/// As setMonoColor but with Unlit/Transparent for full alpha.
	/// </summary>
	public void setImageColor(Material mat, int rgb, int al)
	{
		if (al == 255) {
			mat.shader = Shader.Find("Unlit/Transparent");
			mat.color = makeColor(rgb, al);
		} else {
			mat.shader = Shader.Find("Particles/Alpha Blended");
			mat.SetColor("_TintColor", makeColor(rgb, (al + 2) / 2));
		}
	}

	/// <summary>
	/// With sw the shader is left as it is and only the colour is set, with the same halved alpha.
	/// </summary>
	public void setImageColor(Material mat, int rgb, int al, bool sw)
	{
		if (sw) {
			mat.color = makeColor(rgb, (al + 2) / 2);
		} else {
			setImageColor(mat, rgb, al);
		}
	}

	/// <summary>
	/// 0xRRGGBB plus 0..255 alpha to a Unity Color; 0xE00000 with 255 gives (0.878, 0, 0, 1).
	/// </summary>
	public Color makeColor(int col, int al)
	{
		return new Color(((col >> 16) & 0xFF) / 255f, ((col >> 8) & 0xFF) / 255f, (col & 0xFF) / 255f, al / 255f);
	}

	/// <summary>
	/// Inverse of makeColor with each channel scaled by mul and capped at 255; white with mul 2
	/// still gives 0xFFFFFF.
	/// </summary>
	public int getColorRGB(Color col, float mul)
	{
		int red = Mathf.Min((int)(col.r * 255f * mul), 255);
		int green = Mathf.Min((int)(col.g * 255f * mul), 255);
		int blue = Mathf.Min((int)(col.b * 255f * mul), 255);
		return (red << 16) + (green << 8) + blue;
	}

	public int getColorAlpha(Color col, float mul)
	{
		return Mathf.Min((int)(col.a * 255f * mul), 255);
	}

	/// <summary>
	/// Starts, finishes or redirects a fade. A type below 0 keeps fadeType; color -2 takes
	/// backColor and -1 keeps fadeColor. A speed other than -1 restarts from step 0; speed -1
	/// finishes at once: a fade without bit 0x80 turns off and hides the wipe objects, one with it
	/// (FADEOUT 0x81) holds at step OF12.
	/// </summary>
	public void setFade(int mode, int speed, int type, int color)
	{
		fadeFlag = mode;
		if (type >= 0) {
			fadeType = type;
		}
		if (color == -2) {
			color = backColor;
		}
		if (color != -1) {
			fadeColor = color;
		}
		// The wipe material always takes the fade colour at full alpha, even when the fade is cut
		// short.
		wipMat.color = makeColor(fadeColor, 255);
		if (speed != -1) {
			fadeStep = 0;
			fadeSpeed = speed;
		} else if ((fadeFlag & 0x80) == 0) {
			fadeFlag = 0;
			wob[0].SetActive(false);
			if (WIPE_TYPE == 0) {
				wob[1].SetActive(false);
			}
		} else {
			fadeStep = OF12;
			fadeSpeed = 0;
		}
	}

	/// <summary>
	/// True when no fade runs or it has reached OF12. With sw true a tap (TAP_TON) ends the fade
	/// early the same way setFade does for speed -1 and returns true; otherwise an unfinished fade
	/// returns false.
	/// </summary>
	public bool checkFade(bool sw)
	{
		if (fadeFlag == 0 || fadeStep >= OF12) {
			return true;
		}
		if (!sw || !TAP_TON) {
			return false;
		}
		if ((fadeFlag & 0x80) == 0) {
			fadeFlag = 0;
			wob[0].SetActive(false);
			if (WIPE_TYPE == 0) {
				wob[1].SetActive(false);
			}
		} else {
			fadeStep = OF12;
			fadeSpeed = 0;
		}
		return true;
	}

	/// <summary>
	/// Counts hanCount down and returns true while it stays above 0: from 3 the calls return true,
	/// true, false, and at 0 it stays false.
	/// </summary>
	public bool hanWait()
	{
		if (hanCount == 0) {
			return false;
		}
		return --hanCount != 0;
	}

	/// <summary>
	/// Puts the game camera at the origin with no rotation and the base orthographic size.
	/// </summary>
	public void resetCamera()
	{
		gacame.transform.position = Vector3.zero;
		gacame.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		setOrtho(CAM_SIZE);
	}

	/// <summary>
	/// Stores the requested size and scales the adjuster's base size by oo / CAM_SIZE: 240 halves
	/// the orthographic size, so half as much is shown.
	/// </summary>
	public void setOrtho(float oo)
	{
		gaOrtho = oo;
		gaCamera.orthographicSize = via.tOrtho * oo / CAM_SIZE;
	}

	public void setCamera(float x, float y, float z)
	{
		mesvec3.x = x;
		mesvec3.y = y;
		mesvec3.z = z;
		gacame.transform.position = mesvec3;
	}

	/// <summary>
	/// Stores the colour, which setFade uses for color -2, and applies it to the background camera.
	/// </summary>
	public void setBackColor(int col)
	{
		Color back = makeColor(col, 255);
		backColor = col;
		baCamera.backgroundColor = back;
	}

	public void resetBG(int col)
	{
		resetCamera();
		setBackColor(col);
	}

	/// <summary>
	/// Releases materials from the last slot down to MAB_GAME through osc.cutMaterial, then has
	/// Unity unload unused assets and resets the safeMemory counter.
	/// </summary>
	public void cutGameMaterial()
	{
		for (int i = matbox.Length - 1; i >= MAB_GAME; i--) {
			osc.cutMaterial(i);
		}
		Resources.UnloadUnusedAssets();
		unuseCount = 0;
	}

	/// <summary>
	/// Adds cou to a running cost and unloads unused assets once it reaches 8000: three calls with
	/// 3000 trigger on the third.
	/// </summary>
	public void safeMemory(int cou)
	{
		unuseCount += cou;
		if (unuseCount >= 8000) {
			Resources.UnloadUnusedAssets();
			unuseCount = 0;
		}
	}

	/// <summary>
	/// Sets key pt to code dt. If the key had a text label, the label is dropped and, when the key
	/// is active, its stored code becomes dt + 1 so skeySetRoot sees a change and redraws it even
	/// when dt equals the old code.
	/// </summary>
	public void skeySet(int pt, int dt)
	{
		if (soft_STR[pt] != null) {
			if (softData[pt] != 0) {
				softData[pt] = dt + 1;
			}
			soft_STR[pt] = null;
		}
		skeySetRoot(pt, dt, skeyDrawD);
	}

	/// <summary>
	/// Stores a key code and resets its touch state; an unchanged code returns at once. The default
	/// grow size is 1.2; SKA_STOP sets it to 0, SKA_DOWN sets it to 0 with animation type 2, and
	/// both flags are stripped. OFF_SOFT starts as the current touch-down state. For keys inside
	/// the active area the scan window is then adjusted.
	/// </summary>
	public void skeySetRoot(int pt, int sd, int[] sdr)
	{
		if (sd == softData[pt]) {
			return;
		}
		soft_AT[pt] = 0;
		soft_TSZ[pt] = 1.2f;
		if ((sd & SKA_STOP) != 0) {
			soft_TSZ[pt] = 0f;
			sd &= ~SKA_STOP;
		} else if ((sd & SKA_DOWN) != 0) {
			soft_AT[pt] = 2;
			soft_TSZ[pt] = 0f;
			sd &= ~SKA_DOWN;
		}
		int old = softData[pt];
		softData[pt] = sd;
		TAP_SOFT[pt] = false;
		ON_SOFT[pt] = false;
		OFF_SOFT[pt] = EVT_DOWN;
		tapHold[pt] = false;
		softDD[pt] = sdr;
		osc.skeySetDraw(pt, 1);
		if (pt < skeyArea || pt >= skeyAreEn) {
			return;
		}
		// A key turning on widens the window to include it; one turning off at either edge shrinks
		// it by one, and one in the middle triggers a rescan. The window may stay wider than the
		// nonzero keys, which checkTouchNoSoft tolerates because it tests each code.
		if (sd != 0 && old == 0) {
			if (pt < skeyCheSt) {
				skeyCheSt = pt;
			} else if (pt >= skeyCheEn) {
				skeyCheEn = pt + 1;
			}
		} else if (sd == 0 && old != 0) {
			if (pt == skeyCheEn - 1) {
				skeyCheEn--;
			} else if (pt == skeyCheSt) {
				skeyCheSt++;
			} else {
				makeSkeyCheck();
			}
		}
	}

	/// <summary>
	/// Sets a key with a text label, font sizes, spacing, colours and x margin; the dt + 1 step of
	/// skeySet forces a redraw of an active key whose code is unchanged.
	/// </summary>
	public void skeySetM(int pt, int sd, string str, float fsx, float fsy, float cr, int col, int col2, float xm)
	{
		soft_STR[pt] = str;
		soft_FSX[pt] = fsx;
		soft_FSY[pt] = fsy;
		soft_CR[pt] = cr;
		soft_COL[pt] = col;
		soft_COL2[pt] = col2;
		soft_XM[pt] = xm;
		if (softData[pt] != 0) {
			softData[pt] = sd + 1;
		}
		skeySetRoot(pt, sd, skeyDrawD);
	}

	/// <summary>
	/// One font size used for both axes, x margin 0.
	/// </summary>
	public void skeySetM(int pt, int sd, string str, float fs, float cr, int col, int col2)
	{
		skeySetM(pt, sd, str, fs, fs, cr, col, col2, 0f);
	}

	public void skeySetM(int pt, int sd, string str, float fsx, float fsy, float cr, int col, int col2)
	{
		skeySetM(pt, sd, str, fsx, fsy, cr, col, col2, 0f);
	}

	public void skeyReset()
	{
		skeyReset(0, VOLM_SKEY);
	}

	/// <summary>
	/// Sets the active area to st..en, empties the scan window, restores the default z and has osc
	/// reset the draw buffers of every key, not only those in range.
	/// </summary>
	public void skeyReset(int st, int en)
	{
		skeyArea = skeyCheEn = skeyCheSt = st;
		skeyAreEn = en;
		skeyDefZ = UPKEEP;
		osc.resetSkeyBuf(0, softData.Length);
	}

	/// <summary>
	/// Moves the active area. sw1 2 resets the old area's draw buffers, sw1 1 cancels pending taps
	/// there, other values leave it. sw2 rescans the new area; otherwise the window stays empty
	/// until keys are set.
	/// </summary>
	public void changeSkeyMask(int st, int en, int sw1, bool sw2)
	{
		if (sw1 == 2) {
			osc.resetSkeyBuf(skeyArea, skeyAreEn);
		} else if (sw1 == 1) {
			for (int i = skeyAreEn - 1; i >= skeyArea; i--) {
				skeyAgain(i);
			}
		}
		skeyArea = st;
		skeyAreEn = en;
		if (sw2) {
			makeSkeyCheck();
		} else {
			skeyCheSt = skeyCheEn = skeyArea;
		}
	}

	/// <summary>
	/// Shrinks the window to the first and last nonzero keys of the active area, or empties it at
	/// skeyArea when none are set.
	/// </summary>
	public void makeSkeyCheck()
	{
		int pos = skeyArea;
		while (pos < skeyAreEn && softData[pos] == 0) {
			pos++;
		}
		if (pos == skeyAreEn) {
			skeyCheSt = skeyArea;
			skeyCheEn = skeyArea;
			return;
		}
		skeyCheSt = pos;
		pos = skeyAreEn - 1;
		while (pos > skeyCheSt && softData[pos] == 0) {
			pos--;
		}
		skeyCheEn = pos + 1;
	}

	public void skeyClear()
	{
		for (int i = skeyArea; i < skeyAreEn; i++) {
			skeySet(i, 0);
		}
	}

	/// <summary>
	/// Sets vol consecutive keys from pos to the same code.
	/// </summary>
	public void skeySetFill(int pos, int sd, int vol)
	{
		for (int i = 0; i < vol; i++) {
			skeySet(pos + i, sd);
		}
	}

	/// <summary>
	/// Clears a pending tap or hold on a key and has osc redraw it released.
	/// </summary>
	public void skeyAgain(int pt)
	{
		if (tapHold[pt] || TAP_SOFT[pt]) {
			tapHold[pt] = false;
			TAP_SOFT[pt] = false;
			osc.skeySetDraw(pt, -1);
		}
	}

	/// <summary>
	/// Returns true once per tap on key pt and consumes it; a negative pt returns false.
	/// </summary>
	public bool checkST(int pt)
	{
		if (pt >= 0 && TAP_SOFT[pt]) {
			skeyAgain(pt);
			return true;
		}
		return false;
	}

	public void skeyCancel()
	{
		for (int i = 0; i < VOLM_SKEY; i++) {
			skeyAgain(i);
		}
	}

	/// <summary>
	/// Opens an overlay: from area 0 keys 15 to 22 become active, from area 15 keys 23 to 30. The
	/// old default z is saved per layer in keepDefZ and nz becomes the new one. From an area
	/// starting above 15 nothing happens, so at most two overlays nest.
	/// </summary>
	public void skeyOverStart(float nz)
	{
		if (skeyArea > RAYKEY_1) {
			return;
		}
		int layer = (skeyArea == 0) ? 0 : 1;
		keepDefZ[layer] = skeyDefZ;
		skeyDefZ = nz;
		if (layer == 0) {
			changeSkeyMask(RAYKEY_1, RAYKEY_2, 0, false);
		} else {
			changeSkeyMask(RAYKEY_2, RAYKEY_3, 0, false);
		}
	}

	/// <summary>
	/// Closes the current overlay: its eight keys are cleared, the saved z restored and the area
	/// below made active again with a rescanned window. At area 0 nothing happens.
	/// </summary>
	public void skeyOverEnd()
	{
		if (skeyArea == 0) {
			return;
		}
		int layer = (skeyArea == RAYKEY_1) ? 0 : 1;
		skeyDefZ = keepDefZ[layer];
		if (layer == 0) {
			skeySetFill(RAYKEY_1, 0, 8);
			changeSkeyMask(0, RAYKEY_1, 0, true);
		} else {
			skeySetFill(RAYKEY_2, 0, 8);
			changeSkeyMask(RAYKEY_1, RAYKEY_2, 0, true);
		}
	}

	/// <summary>
	/// True when a touch is down and no active key in the scan window reports it, such as a press
	/// on empty screen.
	/// </summary>
	public bool checkTouchNoSoft()
	{
		if (!EVT_DOWN) {
			return false;
		}
		for (int i = skeyCheSt; i < skeyCheEn; i++) {
			if (softData[i] != 0 && ON_SOFT[i]) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Starts typewriter text in mesDroid[0]. Unless ANC_NOSIZE is set the text is measured first.
	/// A pitch above 0 draws an empty string and reveals one character every pit calls of
	/// drawSlideText; a pitch of 0 or less draws the whole text at once.
	/// </summary>
	public void setSlideText(string str, float x, float y, float z, int anc, int pit)
	{
		if ((anc & ANC_NOSIZE) == 0) {
			exg.setSizeText(str, mesDroid, 0);
		}
		mesString = str;
		mesLength = str.Length;
		mesPitch = pit;
		mesWait = 1;
		if (pit > 0) {
			exg.drawTextS(string.Empty, x, y, z, 0f, anc | ANC_NOSIZE, mesDroid, 0);
			mesIndex = 0;
		} else {
			exg.drawTextS(str, x, y, z, 0f, anc | ANC_NOSIZE, mesDroid, 0);
			mesIndex = mesLength;
		}
	}

	public void setupSlide(float fsx, float fsy, float csz, int col, int anc)
	{
		exg.setupText(fsx, fsy, csz, col, anc, uicame, mesDroid, 0);
	}

	/// <summary>
	/// True when no text object exists, the text is fully shown or none was set.
	/// </summary>
	public bool checkSlideText()
	{
		return mesDroid[0] == null || mesIndex == mesLength || mesString == null;
	}

	/// <summary>
	/// Advances typewriter text: sw shows the rest at once; otherwise a character appears each time
	/// mesWait reaches 0, and the call after the last returns true. For "ab" with pitch 3 the first
	/// call shows "a", the next two return false and the fourth shows "ab" and returns true.
	/// </summary>
	public bool drawSlideText(bool sw)
	{
		if (mesDroid[0] == null || mesIndex == mesLength || mesString == null) {
			return true;
		}
		if (sw) {
			exg.drawTextS(mesString, 0f, 0f, 0f, 0f, ANC_CENTER, mesDroid, 0);
			mesIndex = mesLength;
			return true;
		}
		if (--mesWait > 0) {
			return false;
		}
		// A newline takes a step but is not redrawn.
		if (mesString[mesIndex] != '\n') {
			exg.drawTextS(mesString.Substring(0, mesIndex + 1), 0f, 0f, 0f, 0f, ANC_CENTER, mesDroid, 0);
		}
		mesWait = mesPitch;
		return ++mesIndex == mesLength;
	}

	/// <summary>
	/// Destroys the text object and resets the text state so checkSlideText reports done.
	/// </summary>
	public void clearSlideText()
	{
		killDroid(mesDroid, 0, 1);
		mesString = null;
		mesIndex = mesLength = 0;
	}

	public void filoSetArray(int[] list)
	{
		for (int i = 0; i < list.Length; i++) {
			filoSet(list[i]);
		}
	}

	/// <summary>
	/// Adds a file code to the ring queue, the index wrapping at 64. Since an empty queue is
	/// fileRead == fileEnd, at most 63 codes can wait at once.
	/// </summary>
	public void filoSet(int file)
	{
		fileBuffer[fileEnd++] = file;
		fileEnd &= FILELOAD_MAX - 1;
		barAll++;
	}

	/// <summary>
	/// True when every queued file has been read and osc is not still loading a texture.
	/// </summary>
	public bool checkLoad()
	{
		return fileRead == fileEnd && !osc.loTexBussy;
	}

	/// <summary>
	/// Stops music and all effect tracks, sets their ids to -1, cancels any delayed music and sets
	/// soundLock.
	/// </summary>
	public void resetSound()
	{
		oya.audio.Stop();
		BGM_Req = BGM_Next = BGM_Now = -1;
		BGM_Phase = 3;
		resetSE();
		delayBGM = -1;
		soundLock = true;
	}

	/// <summary>
	/// Stops each effect track, clears its current and requested ids and ends any jingle state.
	/// </summary>
	public void resetSE()
	{
		for (int i = 0; i < SE_TRACK_VOLM; i++) {
			seo[i].audio.Stop();
			SE_Now[i] = -1;
			SE_Req[i] = -1;
			SE_Phase[i] = 3;
		}
		offJGL();
	}

	/// <summary>
	/// Stops music and detaches its clip; BGM_Data -2 marks that no music clip is held.
	/// </summary>
	public void removeBGM()
	{
		oya.audio.Stop();
		BGM_Req = BGM_Next = BGM_Now = -1;
		BGM_Phase = 3;
		oya.audio.clip = null;
		BGM_Data = -2;
		delayBGM = -1;
	}

	/// <summary>
	/// Stops one track and detaches its clip; if this track carries the current jingle, the jingle
	/// state is cleared too.
	/// </summary>
	public void removeSE(int ch)
	{
		seo[ch].audio.Stop();
		SE_Now[ch] = SE_Req[ch] = -1;
		SE_Phase[ch] = 3;
		seo[ch].audio.clip = null;
		SE_Data[ch] = -1;
		if (jglMode < 0 && jglCH == ch) {
			offJGL();
		}
	}

	/// <summary>
	/// Clears the jingle and has osc recompute the music volume.
	/// </summary>
	private void offJGL()
	{
		jglCH = jglNum = jglMode = 0;
		osc.setBGMVolume();
	}

	/// <summary>
	/// Releases the extra sounds and, with sw, also both music slots BGM_1 and BGM_2, marking the
	/// music buffers empty.
	/// </summary>
	public void cutGameSound(bool sw)
	{
		delPlusSound();
		if (sw) {
			cutSound(BGM_2);
			cutSound(BGM_1);
			BGM_Buffer[0] = BGM_Buffer[1] = -1;
		}
	}

	/// <summary>
	/// Releases soundData slots from totsouVolm - 1 down to parsouVolm, then lowers totsouVolm to
	/// parsouVolm; nothing happens when totsouVolm is 0.
	/// </summary>
	private void delPlusSound()
	{
		if (totsouVolm == 0) {
			return;
		}
		for (int i = totsouVolm - 1; i >= parsouVolm; i--) {
			if (soundData[i] != null) {
				cutSound(i);
			}
		}
		totsouVolm = parsouVolm;
	}

	/// <summary>
	/// Releases one clip; when music or an effect track is using it, that playback is stopped and
	/// detached first so no source keeps the released clip.
	/// </summary>
	public void cutSound(int pt)
	{
		if (soundData[pt] == null) {
			return;
		}
		if (BGM_Data == pt) {
			removeBGM();
		} else {
			for (int i = 0; i < SE_TRACK_VOLM; i++) {
				if (SE_Data[i] == pt) {
					removeSE(i);
					break;
				}
			}
		}
		soundData[pt] = null;
	}

	/// <summary>
	/// sw bit 1 updates the music volume through osc and bit 2 every effect track: a setting of 3
	/// gives 3 / 5 = 0.6.
	/// </summary>
	public void setSoundVolume(int sw)
	{
		if ((sw & 1) != 0) {
			osc.setBGMVolume();
		}
		if ((sw & 2) != 0) {
			for (int i = 0; i < SE_TRACK_VOLM; i++) {
				seo[i].audio.volume = SEB[SEB_SE_VOLM] / 5f;
			}
		}
	}

	/// <summary>
	/// Plays a track with no follow-up: id2 is the bare sound number of id, so playBGM_W treats it
	/// as plain music.
	/// </summary>
	public void playBGM(int id, int loop)
	{
		playBGM_W(id, id & SF_NUM_MASK, loop);
	}

	/// <summary>
	/// Plays id, then carries on with the current follow-up track and loop.
	/// </summary>
	public void playFan(int id)
	{
		playBGM_W(id, BGM_Next, BGM_Loop);
	}

	public void playFan(int id1, int id2)
	{
		playBGM_W(id1, id2, 0);
	}

	public void playFan(int id1, int id2, int loop)
	{
		playBGM_W(id1, id2, loop);
	}

	/// <summary>
	/// Records a music request; nothing here calls Play. It cancels the fade-out rate and any
	/// delayed request, returns early when the track is already current, stops the old track, then
	/// stores id as current, id2 as follow-up and the loop count floored at 0. With music set to 0
	/// nothing is marked playing and, when id differs from id2, the request jumps straight to id2.
	/// </summary>
	public void playBGM_W(int id, int id2, int loop)
	{
		foDown = 0f;
		delayBGM = -1;
		if (!SOUND_ACTIVE) {
			return;
		}
		int num = id & SF_NUM_MASK;
		// The early return needs all of: a non-negative id without SF_FORCE, music on, phase
		// neither 0 nor 3, no follow-up (id == id2) and the same sound number already current.
		if (id >= 0 && (id & SF_FORCE) == 0 && SEB[SEB_SOUND_VOLM] != 0 && BGM_Phase != 0 && BGM_Phase != 3 && id == id2 && BGM_Now == num) {
			return;
		}
		if (oya.audio.isPlaying) {
			if (BGM_Phase != 3) {
				oya.audio.Stop();
			}
		} else if (BGM_Phase == 1 || BGM_Phase == 2) {
			oya.audio.Stop();
		}
		BGM_Phase = 3;
		// A negative id only stops music.
		if (id < 0) {
			BGM_Now = BGM_Next = -1;
			return;
		}
		BGM_Now = BGM_Req = num;
		BGM_Next = id2;
		BGM_Loop = (loop < 0) ? 0 : loop;
		BGM_Volm = SEB[SEB_SOUND_VOLM];
		if (BGM_Volm > 0) {
			BGM_Playing = true;
		} else {
			BGM_Playing = false;
			if (id != id2) {
				BGM_Now = BGM_Req = id2;
			}
		}
	}

	/// <summary>
	/// Delays a music request by tim seconds counted at 60 per second: 1.5 gives 90.
	/// </summary>
	public void playDelay(float tim, int id, int loop)
	{
		delayCount = (int)(60f * tim);
		delayBGM = id;
		delayLoop = loop;
	}

	/// <summary>
	/// Plays a one-shot effect on track tr; a negative priority takes DEFPRI_SE 5.
	/// </summary>
	public void playSE(int num, int tr = 0, int pri = -1)
	{
		pri = (pri < 0) ? DEFPRI_SE : pri;
		playSELow(num, tr, pri, false, false);
	}

	/// <summary>
	/// Plays an effect as a jingle, which also records its track for the music volume.
	/// </summary>
	public void playJGL(int num, int tr, int pri)
	{
		pri = (pri < 0) ? DEFPRI_SE : pri;
		playSELow(num, tr, pri, false, true);
	}

	/// <summary>
	/// With sw true starts a looping effect. With sw false stops it: a pending request for this
	/// loop is withdrawn, and only when num is the track's current sound is the track stopped.
	/// </summary>
	public void playLoopSE(int num, int tr, int pri, bool sw)
	{
		pri = (pri < 0) ? DEFPRI_SE : pri;
		if (sw) {
			playSELow(num, tr, pri, true, false);
			return;
		}
		if (SE_Req[tr] == num && SE_Loop[tr]) {
			SE_Req[tr] = -1;
		}
		if (SE_Now[tr] != num) {
			return;
		}
		if (seo[tr].audio.isPlaying) {
			if (SE_Phase[tr] != 3) {
				seo[tr].audio.Stop();
			}
		} else if (SE_Phase[tr] == 1 || SE_Phase[tr] == 2) {
			seo[tr].audio.Stop();
		}
		SE_Playing[tr] = false;
		SE_Now[tr] = -1;
	}

	/// <summary>
	/// Records an effect request on track tr or drops it. It is dropped when sound is off, when a
	/// loop asks for the sound already current, when a pending request has higher priority or is
	/// the same sound, or when the playing sound has higher priority; equal priority replaces. The
	/// track is marked playing only when its volume setting is above 0.
	/// </summary>
	public void playSELow(int num, int tr, int pri, bool sw, bool jg)
	{
		if (!SOUND_ACTIVE) {
			return;
		}
		if (sw && SE_Now[tr] == num) {
			return;
		}
		if (SE_Req[tr] >= 0 && (pri < SE_Pri[tr] || num == SE_Req[tr])) {
			return;
		}
		if (SE_Playing[tr] && pri < SE_PriNow[tr]) {
			return;
		}
		if (seo[tr].audio.isPlaying) {
			if (SE_Phase[tr] != 3) {
				seo[tr].audio.Stop();
			}
		} else if (SE_Phase[tr] == 1 || SE_Phase[tr] == 2) {
			seo[tr].audio.Stop();
		}
		SE_Now[tr] = SE_Req[tr] = num;
		SE_Phase[tr] = 3;
		SE_Pri[tr] = pri;
		SE_Loop[tr] = sw;
		// num 0x104 has SF_BUFFER set, so it takes its volume from SEB[SEB_SOUND_VOLM]; 0x004
		// would take SEB[SEB_SE_VOLM].
		SE_Volm[tr] = ((num & SF_BUFFER) != 0) ? SEB_SOUND_VOLM : SEB_SE_VOLM;
		if (SEB[SE_Volm[tr]] > 0) {
			SE_Playing[tr] = true;
			if (jg) {
				jglNum = num;
				jglCH = tr;
				jglMode = -1;
				osc.setBGMVolume();
			}
		} else {
			SE_Playing[tr] = false;
		}
	}

	/// <summary>
	/// Stores the fade rate; a rate of 0 or more starts foVolm at 0, a negative rate at 1.
	/// </summary>
	public void setBGMFO(float down)
	{
		foDown = down;
		foVolm = (down >= 0f) ? 0f : 1f;
	}

	/// <summary>
	/// Vibrates only when the vibration setting is nonzero and gma.checkNama() returns false.
	/// </summary>
	public void vibOn()
	{
		if (SEB[SEB_VIB] != 0 && !gma.checkNama()) {
			Handheld.Vibrate();
		}
	}

	public static void DEBUG_PRINT(string str)
	{
	}
}
