/*
 * Drives the map screen: it builds the map panels and sprites, turns touch, drag and flick input
 * into horizontal scrolling across pages 0 to 19 of twelve stages each, and highlights the stage
 * node under the finger. It also refreshes the heart display, builds the gate dialog with its
 * countdown and player icons, and builds the video-reward prompt with a weighted random item.
 * Shared state includes the scroll offset AW_PX[contAct], the current page CUB[1], gmapTouch and
 * gmapTouchPos for the touch, gmapCur for the guide, and per-course blocks in recordData.
 * makeGmapScreen must run first, because it allocates the gmapAct arrays that the scroll, panel
 * and touch methods index.
 */
using UnityEngine;

/**
 * @file gameMain.cs
 * メイン画面
 */
public partial class gameMain : ascPre
{
    /**
     * コンポーネントの準備を行う。
     */
    public void setBegiRen()
    {
        // Copies the low 16 bits of recordData[59] only when the low five bits of gameType equal
        // 17, at least one bit of 12288 is set and bit 256 is clear; for example gameType 4113 (17
        // + 4096) qualifies. In every other case recordData[18] is cleared.
        if ((gameType & 31) == 17 &&
                (gameType & 12288) != 0 &&
                   (gameType & 256) == 0) {
            recordData[18] = recordData[59] & 0xFFFF;
        } else {
            recordData[18] = 0;
        }
    }

    /**
     * メインパネルのハートを表示する。
     */
    private void gmapHart()
    {
        // Redraws only when the charge value changed, catchPause is set, or checkGenTad(false)
        // reports something, so nothing is redrawn while the state is steady.
        int dt = chargeHart();
        int rc = checkGenTad(false);
        if (chargeWork != dt ||
                catchPause || rc != 0) {
            drawGmapHart(dt);
            chargeWork = dt;
            catchPause = false;
            // oldGhart caches the decoded recordData[33], so each change raises ghartChange once;
            // this method only sets the flag, and makeGmapScreen resets it to false.
            if (rc != 0 || oldGhart != decoInt(recordData[33])) {
                ghartChange = true;
                oldGhart = decoInt(recordData[33]);
            }
        }
    }

    /**
     * 関中チャレンジを取り消す。
     */
    public int offTaisen(int mod)
    {
        // Clears bit 128 and, when the low five bits equal 17, replaces them with 18 while keeping
        // the higher bits; for example 145 becomes 17, then 18.
        mod &= ~128;
        if ((mod & 31) == 17) {
            mod = (mod & (~31)) | 18;
        }
        return mod;
    }

    /**
     * 関中チャレンジを取り消す。
     */
    public void offTaisenVs()
    {
        // Works like offTaisen on vsMode, but tests only the low two bits: 129 becomes 1 after
        // clearing bit 128, and the increment then makes it 2.
        vsMode &= ~128;
        if ((vsMode & 3) == 1) {
            vsMode++;
        }
    }

    /**
     * ハナタレ小僧のタイプを変更する。
     */
    private void setHanaType(bool sw)
    {
        // hanaChange cycles through 0..19 and every five steps map to one type, so hanaType is
        // always 1..4; for example 9 advances to 10, giving type 3. A zero hanaType resets the
        // counter, so the result is type 1.
        if (hanaType == 0) {
            hanaChange = 0;
        } else if (sw) {
            hanaChange = (hanaChange + 1) % 20;
        }
        hanaType = hanaChange / 5 + 1;
    }

    /**
     * 宝ビラを作る。
     * @param ix セットするID
     * @param vol セットするビラの数
     * @param tim ビラを落下させるインターバル
     */
    private void createBira(int ix, int vol, int tim)
    {
        // Looks only at the first 20 slots and takes any slot whose row-0 value is zero or below.
        // Each taken slot is set to 16 and gets a staggered start time in row 1; with vol 3 and
        // tim 10 the starts are 1, 11 and 21.
        int st = 1;
        for (int i = 0;i < 20;i++) {
            if (AW_WARRAY[ix][0][i] <= 0) {
                AW_WARRAY[ix][0][i] = 16;
                AW_WARRAY[ix][1][i] = st;
                st += tim;
                if (--vol == 0) {
                    break;
                }
            }
        }
    }

    /**
     * メッセージバッファにハナタレ小僧の回復時間メッセージを保存する
     */
    private string getHealMes(int num)
    {
        // num is 1-based into hanaHeal. A positive decoded value becomes a seconds-reduction text,
        // and zero or below gives the one-life message.
        int ht = decoInt(hanaHeal[num - 1]);
        if (ht > 0) {
            return "-" + ht + "秒";
        } else {
            return "ライフ１つ回復";
        }
    }

    /**
     * 動画ミッションの報酬メッセージを生成する
     */
    private string getMovieTime()
    {
        // movieTable[2] counts seconds and is shown as minutes only when it divides evenly by 60:
        // 300 gives "5分" and 90 gives "90秒".
        if (movieTable[2] % 60 == 0) {
            return (movieTable[2] / 60) + "分";
        } else {
            return "" + movieTable[2] + "秒";
        }
    }

    /**
     * 動画ミッションの報酬を生成する
     */
    private void getMovieResult(bool sw, int ix, float z)
    {
        int it, vo, i;
        mesBuffer = new string[3];
        // The weighted draw happens only when sw is false and totalBI finds an item below the
        // stock limit; otherwise the reward is forced to item 14.
        if (!sw && totalBI()) {
            vo = 0;
            it = 0;
            int[] bind = new int[movieItemBuf.Length];
            // movieItemBuf holds (id, weight) pairs. Items whose decoded stock in recordData[208 +
            // id] has reached movieILim are skipped, and the rest are stored in bind as (running
            // weight total, id) pairs.
            for (i = 0;i < movieItemBuf.Length;i += 2) {
                int bid = movieItemBuf[i];
                if (decoInt(recordData[208 + bid]) >=
                        movieILim) {
                    continue;
                }
                vo += movieItemBuf[i + 1];
                bind[it * 2 + 0] = vo;
                bind[it * 2 + 1] = bid;
                it++;
            }
            // The roll is matched against the running totals. With pairs {3,10, 5,30, 14,60}, bind
            // becomes {10,3, 40,5, 100,14}; a roll of 25 first falls below 40, so item 5 is
            // chosen.
            vo = makeRandomInt(vo);
            for (i = 0;i < movieItemBuf.Length;i += 2) {
                if (vo < bind[i]) {
                    break;
                }
            }
            it = bind[i + 1];
        } else {
            // Item 14 is the life reward, and vo then holds a time in the same unit as
            // movieTable[2].
            it = 14;
        }
        // For the life reward, vo comes from movieKTime when sw is set and from movieTable[2]
        // otherwise. A value under 1800 selects the time-shortening wording, and anything else
        // selects the whole-life wording.
        if (it == 14) {
            vo = sw ? movieKTime : movieTable[2];
            mesBuffer[0] = vo < 1800 ?
        "ＣＭ動画をみてライフの補給時間を短縮だ！\n\n\n\n\n\n" :
        "ＣＭ動画をみて　ライフを手に入れろ！\n\n\n\n\n\n";
        } else {
            vo = 1;
            mesBuffer[0] =
        "ＣＭ動画をみてマイアイテムを手にいれろ！\n\n\n\n\n\n";
        }
        // Packs the item id into the low 16 bits and the amount above them; item 5 with amount 1
        // gives 5 + 65536 = 65541. movieItemS holds the same pair as "id:amount" text.
        movieItem = it + (vo << 16);
        movieItemS = it + ":" + vo;
        mesBuffer[1] = "はい";
        mesBuffer[2] = "いいえ";
        makePlaneSelect(mesBuffer, 320f, CAM_SIZE, z, 30, 32, 40, ix,
                4355);
        // A nonzero ix draws into the slave actor AW_SLAVE[ix], and zero draws into dipaAct. Droid
        // slots 10, 11 and 12 of that actor receive the frame, the item icon and the prompt text.
        int id = ix != 0 ? AW_SLAVE[ix] : dipaAct;
        driveAct(id);
        exg.drawZoomImage(matbox[3], 0, -20, -1,
                  100, 0, 96, 96, 49290,
                  96, 96,
                               AW_DROID[id][1], AW_DROID[id], 10);
        // calBICode is reduced by one to index DTBL_ITEM_LIST, which has eight entries per item;
        // the first two entries of the item's row are passed as image position parameters.
        int bi1 = gsb.calBICode(it) - 1;
        exg.drawZoomImage(matbox[3], 0, 0, -1, eda.DTBL_ITEM_LIST[bi1 * 8],
                  eda.DTBL_ITEM_LIST[bi1 * 8 + 1], 100, 100,
                  49290, 90, 90,
                         AW_DROID[id][10], AW_DROID[id], 11);
        exg.setupWall(-1, 1f, 0);
        exg.drawText(it != 14 ? "動画をみますか？\n\n\n\n\n" + ply.getItemName(it) +
                     "　x1個" : ((vo < 1800) ?
            "動画をみますか？\n\n\n\n\n次のライフ補給まで　－" + getMovieTime()
                                        : "動画をみますか？\n\n\n\n\nライフ　x1個"),
                  0, -140,-4, 49170, 32, 32, 38, 0xffffff,
                         AW_DROID[id][1], AW_DROID[id], 12);
    }

    /**
     * アイテムの獲得値種を合計する
     */
    private bool totalBI()
    {
        // Returns true at the first id, other than 14, whose decoded stock is below movieILim,
        // reading ids from the even positions. It returns false for an empty list or when every
        // such item is at the limit.
        int id;
        for (int i = 0;i < movieItemBuf.Length;i += 2) {
            id = movieItemBuf[i];
            if (id == 14) {
                continue;
            }
            // 現在の所持数を調べる
            if (decoInt(recordData[208 + id]) < movieILim) {
                return true;
            }
        }
        return false;
    }

    /**
     * 武将を取得する
     */
    public void getBusyo(int id, int dt)
    {
        // 武将IDをIDXに変換する
        int ix = convBIDToIDX(id);
        // 武将を登録する
        pushBusyo(ix, dt);
        // もし虎の巻だったら
        if ((dt & 2) != 0) {
            // フラグを使って表現する
            recordData[3] |= (1 << 1);
        }
        // もし捨て武将の範囲に含まれていたら
        if (ix >= 20 &&
             ix < 140) {
            // Indices 20..139 are shifted down to 0..119, so ix 25 writes REC_END_DAY + 5.
            ix -= 20;
            // 拾われた日付を記録する
            recordData[REC_END_DAY + ix] = gsb.getDDTime();
        }
    }

    /**
     * 史実可能武将を返す
     */
    private int histGenDou()
    {
        int id, mo;
        // Reads the upper 16 bits of the course word. Only the values 2, 18 and 34 return
        // recordData[44], and any other value returns -1.
        id = recordData[40 + seleCourse] >> 16;
        switch (id) {
        case 2:
        case 18:
        case 2 + 32:
            mo = recordData[44];
            return mo;
        default:
            break;
        }
        return -1;
    }

    /**
     * 関所通行ゲート作成ページを作る
     */
    private void makeSekisyoDialog()
    {
        int mo, ss, nk;
        // Each course owns a 96-int block at REC_GOPEN + course * 96. In it, offset 0 counts
        // players already beaten, offset 1 holds the opening minute, offset 3 bit 0 is the gate
        // selection, offset 5 is the number to beat, and per-icon data starts at offset 8.
        nk = recordData[REC_GOPEN + seleCourse * 96 + 5];
        string mes = "あと ";
        mesBuffer = new string[5];
        mesBuffer[0] = "\n\n\n\n\n\n\n\n\n";
        mesBuffer[1] = "" + nk + "人倒す";
        makePlaneSelect(mesBuffer, 320f, 510, 45, 32, 32, 40, 0,
                0x10302);
        AW_COUNT1[dipaAct] = 100;
        driveAct(dipaAct);
        int bc = ply.getItemIndex(EI_SEKISYO);
        skeySetM(skeyArea + 2, 3, ply.getItemName(EI_SEKISYO) + " " +
                 bbPrice[bc][0] + "円", 24, 28, 32,
             DBUT_COLOR_N, DBUT_COLOR_P, 180);
         skeySetM(skeyArea + 3, 3, "開くまで待つ", 24, 28, 32,
                DBUT_COLOR_N, DBUT_COLOR_P, 180);
        exg.drawZoomImage(matbox[16], 0, -380, -1,
                  0, 444, 464, 98, 49290, 464,
                  98,
                               AW_DROID[dipaAct][1], AW_DROID[dipaAct], 8);
        AW_COUNT0[dipaAct] = 0;
        drawSekiDiaMes(0);
        // Remaining minutes are clamped to at least 1, so the countdown never shows zero or a
        // negative time.
        ss = recordData[REC_GOPEN + seleCourse *
                96 + 1] - gsb.getNowMin();
        if (ss <= 0) {
            ss = 1;
        }
        // Splits the minutes into days, hours and minutes. For example, 1530 gives "1日と", then
        // "1時間", then "30分". Exactly 1440 gives "1日" without "と", and nothing after it.
        if (ss >= 1440) {
            mo = ss / 1440;
            ss -= mo * 24 * 60;
            mes += (ss <= 0) ? (mo + "日") : (mo + "日と");
        }
        if (ss >= 60) {
            mo = ss / 60;
            mes = mes + mo + "時間";
            ss -= mo * 60;
        }
        if (ss > 0) {
            mes = mes + ss + "分";
        }
        mes += " で\n関所は自動的に開きます";
        exg.drawText(mes, 0, 330, -1, 580, 49170,
                 32, 32, 40, 0xFFFFFF,
                         AW_DROID[dipaAct][1], AW_DROID[dipaAct], 12);
        // Draws nk icons, starting at droid slot 13 of dipaAct.
        drawGateNeck(0, 0, -1, nk, 13);
    }

    /**
     * 関所通行説明メッセージを描く
     */
    private void drawSekiDiaMes(int sw)
    {
        // Both texts end with the remaining count nk - ki; when five or fewer are needed, an extra
        // line break is inserted before it.
        int nk = recordData[REC_GOPEN + seleCourse * 96 + 5];
        int ki = recordData[REC_GOPEN + seleCourse * 96];
        exg.setupWall(-1, 1f, 0);
        exg.drawText(sw != 0 ?
    ("「" + nk + "人倒す」ボタンをタッチすると、\n関所チャレンジが始まります。" +
     (nk > 5 ? "" : "\n") + "（あと" + (nk - ki) + "人）") :
    ("乱入してくる全国のプレイヤー" + nk + "人を\n倒すと関所は開きます。" +
     (nk > 5 ? "" : "\n") + "（あと" + (nk - ki) + "人）"), 0, -340, -1,
      580, 49170, 28, 28, 32, 0xffffff, AW_DROID[dipaAct][1],
                 AW_DROID[dipaAct], 10);
    }

    /**
     * ねぎ子を配置する
     */
    private void drawGateNeck(float x, float y, float z, int vol,
                                     int st)
    {
        float x1, x2;
        float y1, wh, mp, fs, ma, y2;
        int pos = 0;
        // nt is the number of rows of five, rounded up, so vol 12 gives 3 rows. The spacing, sizes
        // and font size depend on vol: five or fewer, exactly 10, exactly 15, or anything else.
        int nt = (vol + 4) / 5;
        if (vol <= 5) {
            y1 = -130;
            y2 = 160;
            wh = 110;
            mp = 65;
            fs = 28;
            ma = wh - 10;
        } else if (vol == 10) {
            y1 = -205;
            y2 = 140;
            wh = 110;
            mp = 53;
            fs = 24;
            ma = wh - 10;
        } else if (vol == 15) {
            y1 = -230;
            y2 = 95;
            wh = 70;
            mp = 33;
            fs = 20;
            ma = 100;
        } else {
            y1 = -240;
            y2 = 70;
            wh = 50;
            mp = 20;
            fs = 20;
            ma = 100;
        }
        while (nt-- > 0) {
            // A single row is laid out from a start x and a step. vol 3 gives x -180, 0, 180; vol
            // 4 gives -210, -70, 70, 210; vol 5 gives -232 to 232 in steps of 116.
            if (vol <= 5) {
                x1 = (vol == 1) ? 0 : ((vol == 3) ? -180 :
                         ((vol == 4) ? -210 : -232));
                x2 = (vol <= 3) ? 180 : (
                        (vol == 4) ? 140 : 116
                      );
                wh = (vol <= 3) ? 146 :
                        (
                        (vol == 4) ? 130 : 110
                        );
                mp = wh / 2 + 10;
                fs = 28;
                ma = wh - 10;
            } else {
                x1 = -232;
                x2 = 116;
            }
            // Each row draws five icons, or vol icons when vol is below five. pos runs across all
            // rows, so icon n uses record slot n and droid slots st + n * 4 to st + n * 4 + 3.
            for (int i = 0,fmax = (vol >= 5) ? 5 : vol;i < fmax;i++) {
                drawNeck(pos, x + x1, y + y1, z, wh, mp, fs, ma,
                     AW_DROID[dipaAct][1], AW_DROID[dipaAct], st + pos * 4,
                         pos < recordData[REC_GOPEN + seleCourse *
                                 96]);
                pos++;
                x1 += x2;
            }
            y1 += y2;
        }
    }

    /**
     * ねぎ子を置く
     */
    private void drawNeck(int pos, float x, float y, float z,
                           float sz, float mp, float mz,
                           float ma,
                           GameObject oya, GameObject[] droray,
                           int st, bool sw)
    {
        // Icon data for position pos starts at course offset 8 + pos * 4: word 0 holds the busyo
        // and the name is loaded from word 1 onward.
        int ix = REC_GOPEN + seleCourse * 96 + 8 +
                                        pos * 4;
        exg.drawZoomImage(matbox[3], x, y, z,
                          384, 666, 146, 146,
                          49290, sz,
                          sz,
                          oya, droray, st);
        exg.drawText(!sw ? "------" :
                 gsb.loadName(recordData, ix + 1, 12),
                 x, y + mp, z, ma, 49154, mz, mz, mz, 0xffffff,
                 oya, droray, st + 1);
        // Only filled icons, where pos is below the beaten count, get a portrait at 135/146 of the
        // frame size and an overlay at 1.2 times it. These are placed at z - 1 and z - 2 so they
        // stack against the frame.
        if (sw) {
            exg.drawZoomImage(ply.materialBusyo(recordData[ix + 0]), x,
                      y, z - 1, 25, 20, 150, 150,
                      49290, sz * 135f / 146,
                      sz * 135f / 146, oya, droray, st + 2);
            exg.drawZoomImage(matbox[16], x, y, z - 2,
                  852, 0, 172, 172,
                  49290, sz * 1.2f,
                  sz * 1.2f,
                              oya, droray, st + 3);
        }
    }

    /**
     * 次のプレイヤーのタイプをセットする
     */
    private void setTypeNormalCPU(bool sw)
    {
        if (sw) {
            // sw adds bit 64 (32 + 32) on top of the current type; otherwise gameType is restored
            // from overType.
            gameType |= 32 + 32;
        } else {
            gameType = overType;
        }
    }

    /**
     * 関所での次のプレイヤーのタイプをセットする
     */
    private void setTypeGateCPU()
    {
        // Clears the low five bits and bit 128 of overType, then sets 16; for example 145 becomes
        // 16.
        gameType = (overType & ~(31 + 128)) | 16;
        seleStage = makeRandomInt(maxStage);
        int nt = 0;
        int bta = encoInt(0);
        int[] bwork = new int[SIZEOF_BUSYO_REC];
        for (int i = 0;i < SIZEOF_BUSYO_REC;i++) {
            // Collects the ids of every busyo index that pullBusyo reports as held, shuffles the
            // first nt of them and takes the first as the gate character.
            if (pullBusyo(i) != 0) {
                bwork[nt++] = convIDXToBID(i);
            }
        }
        shuffleArray(bwork, 0, nt);
        gateChara = bwork[0];
        gateName = makeRandomInt(32);
        calVsMode();
    }

    /**
     * 今のプレイヤーを関所通行ゲートに出来るよう構成する
     */
    public void changeComuGate(bool sw)
    {
        // When the course gate reports bit 0, both gameType and overType become 145 plus a 64 bit.
        // That bit comes from bit 1 of bta when gorgType lacks bit 128, and from gorgType's own 64
        // bit otherwise, so bta 3 with a plain gorgType gives 209. Any other case restores
        // gorgType.
        if (sw) {
            int bta = expSekisyo(seleCourse);
            if ((bta & 1) != 0) {
            if ((gorgType & 128) == 0)
            gameType = (overType = (145 + ((bta & 2) != 0 ? 64 : 0)));
            else gameType = (overType = (145 + (gorgType & 64)));
                calVsMode();
                return;
            }
        }
        gameType = overType = gorgType;
        calVsMode();
    }

    /**
     * 今のプレイヤーを関所通行ゲートに選択する
     */
    private void selectComuGate(bool sw)
    {
        if (sw) {
            // Stores the choice in bit 0 of course offset 3 before rebuilding the mode, so the
            // choice persists in recordData.
            recordData[REC_GOPEN + seleCourse * 96 + 3] |=
            (1 << 0);
        } else {
            recordData[REC_GOPEN + seleCourse * 96 + 3] &=
            ~(1 << 0);
        }
        rebootComuGate(sw);
    }

    /**
     * 今のプレイヤーを関所モードに変更する
     */
    private void rebootComuGate(bool sw)
    {
        changeComuGate(sw);
        // Bit 128 is present whenever changeComuGate took the gate branch, because 145 includes
        // it; only then is mamoMake run and the extra 1024 command added.
        if ((gameType & 128) != 0) {
            mamoMake();
            mamoCommand(256 + 1024);
        } else {
            mamoCommand(256);
        }
    }

    /**
     * メインを作る
     */
    private void makeGmapScreen()
    {
        // C_MR shifts the backgrounds 40 left, which matches the -40 in calGmapX. Slot 2 is
        // rotated 90 degrees after it is drawn.
        const int C_MR = -40;
        int bt, i;
        int id = contAct;
        exg.drawZoomImage(matbox[16], C_MR, -160, 472,
                          0, 0, 720, 300,
                          0, 720,
                          300, droidOya, drobal,
                          0);
        exg.drawZoomImage(matbox[17], C_MR, 132, 472,
                          0, 0, 720, 862,
                          0, 720,
                          862, droidOya, drobal,
                          1);
        exg.drawZoomImage(matbox[17], C_MR, 1120, 471,
                          724, 0, 230, 720,
                          0, 230, 720, droidOya,
                          drobal, 2);
        drobal[2].transform.rotation = Quaternion.Euler(0, 0, 90);
        exg.drawZoomImage(matbox[16], C_MR, 15, 476,
                          0, 304, 720, 136,
                          0, 720,
                          136, droidOya, drobal, 3);
        drawTotalScore();
        checkGenTad(true);
        bt = chargeHart();
        chargeWork = bt;
        drawGmapHart(bt);
        // The page is the stage divided by twelve; seleStage 30 opens page 2.
        CUB[1] = seleStage / 12;
        AW_ARRAY[id] = new int[3];
        fillArray(AW_ARRAY[id], -2);
        // gmapAct holds three page buffers, chosen by page % 3. Each AW_WARRAY row has 26 ints,
        // two per node for 13 nodes: a glow counter and a y value. AW_FARRAY holds x,y for 13
        // nodes in each of the three buffers, 78 floats in all.
        gmapAct = makeAct(GAME_DROID, 5, id);
        AW_DRORAY[gmapAct] = new GameObject[3][];
        AW_WARRAY[gmapAct] = new int[3][];
        AW_FARRAY[gmapAct] = new float[78];
        AW_WFARRAY[gmapAct] = new float[3][];
        for (i = 0;i < 3;i++) {
            AW_WARRAY[gmapAct][i] = new int[26];
            AW_WFARRAY[gmapAct][i]= new float[78];
        }
        // Creates four GMAP_KUMO actors, indexed 0..3.
        for (i = 0;i < 4;i++) {
            makeAct(GMAP_KUMO, 5, i);
        }
        hanaAct = makeAct(GMAP_HANA, 0, id);
        // Resets the panel return values and takes oldGhart as a baseline, so gmapHart flags only
        // changes made after the screen opens.
        henbanRet = hanaMode = hanaRet = 0;
        ghartChange = false;
        oldGhart = decoInt(recordData[33]);
        makeGmapPanel(false);
    }

    /**
     * マップのキー配置設定を行う
     */
    private void setSkeyGmap()
    {
        osc.skeySetVolm(SOFTBL_POS_GMAP, 0, -1, 280);
        skeySet(0, 11);
        skeySet(1, 12);
    }

    /**
     * スタート画面のハートを表示する。
     */
    private void drawGmapHart(int dt)
    {
        ply.drawHart(droidOya, droNazu, 0, dt, 0);
    }

    /**
     * メッセージ表面の総合獲得ポイントを表示する
     */
    private void drawTotalScore()
    {
        exg.drawText("" + decoInt(recordData[48]),
                622, 920, 470,
                1, 20, 28, 28, DBUT_COLOR_P, droidOya, drobal,
                     20);
    }

    /**
     * マップ画面を制御する
     */
    private int contGmapScroll()
    {
        const int SCROL_MAX = 580;      //!< スクロールの最大値
        const int SCROL_THRE = 200;     //!< スクロールするしきい値
        int zc = -1;
        int id = contAct;
        // gmapTouch 0 means no drag is in progress: the offset eases toward 0 through chuPos, and
        // a press inside the map area records the start offset and finger x. The press also looks
        // up the node under the finger.
        if (gmapTouch == 0) {
            // 最初にタッチしたとき
            if (AW_PX[id] > 0 ||
                AW_PX[id] < 0) {
                AW_PX[id] = chuPos(AW_PX[id], 0, 0.1f);
            }
            contGmapPanel(true);
            // A node touch is started only when getAreaOffset finds a node, and checkBlight inside
            // onAreaTouch can still refuse it.
            if (EVT_DOWN && osc.touchArea(0, POS_GMAP_Y, 640, 750)) {
                AW_SCX[id] = AW_PX[id];
                AW_SDX[id] = tuX;
                gmapTouch = 1;
                if ((gmapTouchPos = getAreaOffset()) >= 0) {
                    onAreaTouch();
                }
            }
        } else if (EVT_DOWN) {
            // パネルをスクロールさせるタッチ
            AW_PX[id] = AW_SCX[id] + (tuX - AW_SDX[id]);
            // Moving more than 50 pixels horizontally from the press point turns the press into a
            // drag and starts fading out the node highlight.
            if (tuX < AW_SDX[id] - 50 ||
                tuX > AW_SDX[id] + 50) {
                offAreaTouch(false);            // エリアタッチを取り消す
            }
            // -580と580の間を補正する
            if (CUB[1] == 0) {
                if (AW_PX[id] > SCROL_MAX) {
                    AW_PX[id] = SCROL_MAX;
                }
            } else if (AW_PX[id] > SCROL_MAX) {
                AW_PX[id] = SCROL_MAX;
            }
            // Page 19 is clamped at -104 instead of -580, so the last page cannot be dragged as
            // far left.
            if (CUB[1] == 19) {
                if (AW_PX[id] < -104) {
                    AW_PX[id] = -104;
                }
            } else if (SEB[8] == 0 && CUB[1] <= maxStage / 12) {
                if (AW_PX[id] < -SCROL_MAX) {
                    AW_PX[id] = -SCROL_MAX;
                }
            } else if (AW_PX[id] < -SCROL_MAX) {
                AW_PX[id] = -SCROL_MAX;
            }
            // タッチした場所がずれたら取り消す
            if (gmapTouchPos >= 0 && gmapTouchPos != getAreaOffset()) {
                offAreaTouch(false);            // エリアタッチを取り消す
            }
            contGmapPanel(true);
        } else {
            // 離したとき
            bool moved = false;
            // A drag past 200 or a right flick moves to the previous page. Subtracting 720, the
            // page width, keeps the picture in place: AW_PX 250 on page 3 becomes -470 on page 2
            // and then eases back to 0. The course word records the page's first stage, page * 12.
            if (CUB[1] > 0) {
                if (AW_PX[id] > SCROL_THRE ||
                    (EVT_FLIC && accX >= 10)) {
                    offAreaTouch(false);        // エリアタッチを取り消す
                    CUB[1]--;
                    AW_PX[id] -= 720;
                    makeGmapPanel(false);
                    recordData[40 + seleCourse] = CUB[1] * 12;
                    moved = true;
                }
            }
            // Runs only if no page change happened. It advances toward page 19 only when SEB[8] is
            // positive or the current page is before the page holding maxStage.
            if (!moved && CUB[1] < 19) {
                if (SEB[8] > 0 || CUB[1] < maxStage / 12) {
                    if (AW_PX[id] < -SCROL_THRE ||
                        (EVT_FLIC && accX <= -10)) {
                        offAreaTouch(false);    // エリアタッチを取り消す
                        CUB[1]++;
                        AW_PX[id] += 720;
                        makeGmapPanel(false);
                        recordData[40 + seleCourse] = CUB[1] * 12;
                        moved = true;
                    }
                }
            }
            // A tap returns the node index only when the release did not change pages, a node was
            // pressed, TAP_TON holds and hanaRet is 0. In every other case the method returns -1.
            if (!moved && gmapTouchPos >= 0 && TAP_TON && hanaRet == 0) {
                zc = gmapTouchPos;
            }
            offAreaTouch(false);                // エリアタッチを取り消す
            gmapTouch = 0;
        }
        // On page 0 in gameMode 0, pulling the map more than 50 to the right sets the modeAct and
        // telopAct counters to 1; otherwise they are reset to 0.
        if (CUB[1] == 0 && gameMode == 0) {
            if (AW_PX[id] > 50) {
                AW_COUNT4[modeAct] = 1;
                AW_COUNT1[telopAct] = 1;
            } else {
                AW_COUNT4[modeAct] = 0;
                AW_COUNT1[telopAct] = 0;
            }
        }
        return zc;
    }

    /**
     * 開放されているかどうか確認する
     */
    private bool checkBlight(int ma, int pos)
    {
        // Node 0 is never open on page 0. On other pages it opens only when the page is one past
        // the course progress in recordData[20 + seleCourse] and also equals maxStage / 12.
        if (pos == 0) {
            if (ma == 0) {
                return false;
            }
            return ma == recordData[20 + seleCourse] + 1 && ma ==
                 maxStage / 12;
        }
        // Nodes 1..12 map to stages ma * 12 .. ma * 12 + 11; for example page 2, node 5 is stage
        // 28, open only if it is at most maxStage and the page is within progress.
        if (ma > recordData[20 + seleCourse]) {
            return false;
        }
        return pos + ma * 12 - 1 <= maxStage;
    }

    /**
     * エリアタッチを開始する
     */
    private void onAreaTouch()
    {
        const float DY = 3;
        // Each node uses ten droid slots from node * 10 + 3: slot +4 bobs and slot +9 is the glow.
        // If a glow already exists and is fading out, its negative counter is flipped positive to
        // fade back in. Otherwise a new glow is drawn, larger for node 12, starting at 16.
        int no = gmapTouchPos;
        int im = CUB[1];
        int st = im % 3;
        float x, y;
        int ii = no * 10 + 3;
        if (!checkBlight(im, no)) {
            return;
        }
        x = AW_FARRAY[gmapAct][st * 26 + no * 2 + 0];
        y = AW_FARRAY[gmapAct][st * 26 + no * 2 + 1];
        // The glow counter sign carries the state: positive means fading in or lit, and negative
        // means fading out.
        if (AW_DRORAY[gmapAct][st][ii + 9] != null) {
            if (AW_WARRAY[gmapAct][st][no * 2 + 0] < 0) {
                AW_WARRAY[gmapAct][st][no * 2 + 0] *= -1;
            }
        } else {
            float zw = 0, zh = 0, ud = DY;
            if (no == 12) {
                zw = 225;
                zh = 195f;
            } else {
                zw = 162;
                zh = 140.4f;
            }
            exg.drawZoomImage(matbox[19], x - 2, y + ud, -2,
                      725, 315, 90, 78, 16522, zw,
                      zh,
                      AW_DRORAY[gmapAct][st][0], AW_DRORAY[gmapAct][st], ii + 9);
            AW_WARRAY[gmapAct][st][no * 2 + 0] = 16;
            lightKyoten(st, no, 16);
        }
    }

    /**
     * 拠点を光らせる
     */
    private void lightKyoten(int st, int pos, int co)
    {
        // co is copied into all three colour channels by multiplying with 0x10101, so 16 gives
        // 0x101010 at alpha 128.
        AW_DRORAY[gmapAct][st][pos * 10 + 3 + 9].renderer.material.SetColor("_TintColor",
                     makeColor(co * 0x10101, 128));
    }

    /**
     * エリアタッチを取り消す
     */
    private void offAreaTouch(bool sw)
    {
        // Does nothing without a touched node. The touch index is cleared either way, so a second
        // call has no effect.
        if (gmapTouchPos < 0) {
            return;
        }
        int im = CUB[1];
        int st = (im + 3) % 3;
        int co = gmapTouchPos;
        int ii = co * 10 + 3;
        // sw destroys the glow at once and zeroes its counter. Otherwise a positive counter is
        // negated, and contGmapPanel fades it out and destroys it.
        if (AW_DRORAY[gmapAct][st][ii + 9] != null) {
            if (sw) {
                killDroid(AW_DRORAY[gmapAct][st], ii + 9, 1);
                AW_WARRAY[gmapAct][st][co * 2 + 0] = 0;
            } else if (AW_WARRAY[gmapAct][st][co * 2 + 0] > 0) {
                AW_WARRAY[gmapAct][st][co * 2 + 0] *= -1;
            }
        }
        gmapTouchPos = -1;
    }

    /**
     * タッチの判定を行う
     */
    private int getAreaOffset()
    {
        int i, gpi;
        float x, y;
        int im = CUB[1];
        int st = im % 3;
        float px = calGmapX(1);
        // Tests nodes in index order against boxes around positions in the current buffer, offset
        // by the centre page x and POS_GMAP_Y. The first hit wins, and node 0 is skipped on page
        // 0.
        for (i = 0;i < 13;i++) {
            if (i == 0 && im == 0) {
                continue;
            }
            // Node 0 and ordinary nodes use only the 110 x 90 box. Nodes 3, 7 and 11 add a 128 x
            // 64 box above it, and node 12 adds a taller 100 x 108 box higher up.
            gpi = i == 0 ? 4 : (i == 12 ? 2 : (i % 4 == 3 ? 1 : 0));
            x = AW_FARRAY[gmapAct][st * 26 + i * 2 + 0] + px;
            y = AW_FARRAY[gmapAct][st * 26 + i * 2 + 0 + 1] +
                POS_GMAP_Y;
            if (osc.touchArea(x - 55, y - 45, 110, 90)) {
                return i;
            }
            if (gpi == 0 || gpi == 4) {
                continue;
            }
            if (gpi == 1) {
                if (osc.touchArea(x - 64, y - 57 - 32, 128, 64)) {
                    return i;
                }
            } else {
                if (osc.touchArea(x - 50, y - 85 - 54, 100, 108)) {
                    return i;
                }
            }
        }
        return -1;
    }

    /**
     * ガイドを消す
     */
    private void offCursor()
    {
        if (gmapCur >= 0) {          // もしガイドがついていたら
            // The guide lives in the buffer of the page holding maxStage, so it is hidden there no
            // matter which page is shown.
            int ii = (maxStage / 12) % 3;
            AW_DRORAY[gmapAct][ii][gmapCur].SetActive(false);
            gmapCur = -1;
        }
    }

    /**
     * ガイドを点灯させる
     */
    private void onCursor()
    {
        gmapCur = -1;
        for (int i = 0;i < 3;i++) {
            // Checks the previous, current and next pages. On the page holding maxStage, the guide
            // uses node maxStage % 12 + 1 when that page is within progress, and node 0 otherwise;
            // maxStage 27 gives node 4 and slot 43.
            int im = CUB[1] + i - 1;
            if (im < 0 || im >= 20) {
                continue;
            }
            if (im == (maxStage / 12)) {
                int ip = im <= recordData[20 + seleCourse] ?
                 (maxStage % 12 + 1) : 0;
                gmapCur = ip * 10 + 3;
                break;
            }
        }
    }

    /**
     * マップパネルを制御する
     */
    private void contGmapPanel(bool sw)
    {
        int id = contAct;
        // A hidden guide is shown with gmapCurWait at 50. After that the wait cycles 0..99 and the
        // alpha is (1 - sin(wait * π / 100)) * 255, which is 255 at 0 and 0 at 50.
        if (sw && gmapCur >= 0) {
            int st = (maxStage / 12) % 3;
            if (!AW_DRORAY[gmapAct][st][gmapCur].active) {
                gmapCurWait = 50;
                setImageColor(AW_DRORAY[gmapAct][st][gmapCur].renderer.material, 0x808080, 0);
                AW_DRORAY[gmapAct][st][gmapCur].SetActive(true);
            } else {
                if (++gmapCurWait >= 100) {
                    gmapCurWait = 0;
                }
                setImageColor(AW_DRORAY[gmapAct][st][gmapCur].renderer.material, 0x808080,
                       (int)((1f - Mathf.Sin((gmapCurWait *
                               Mathf.PI) / 100)) * 0xff));
            }
            bujump = gmapJump(bujump, 11);
        }
        if (sw) {
            dojump = gmapJump(dojump, 14);
        }
        // Positions the three buffers for the previous, current and next pages. Pages -1 and 20
        // are still placed, but their nodes are skipped.
        for (int inp = 0;inp < 3;inp++) {
            int im = CUB[1] + inp - 1;
            int st = (im + 3) % 3;
            if (im < -1 || im > 20) {
                continue;
            }
            float jump;
            float px = calGmapX(inp);
            overObjectPos(AW_DRORAY[gmapAct][st][0], 4, px, 0, 0);
            if (im < 0 || im >= 20) {
                continue;
            }
            for (int i = 0;i < 13;i++) {
                int ii = i * 10 + 3;
                if (AW_DRORAY[gmapAct][st][ii + 4] != null) {
                    // Each node bobs up to 4 units over a 180-tick cycle of dTiming, offset by i *
                    // 17 so that neighbouring nodes move out of step. The base y is the low 16
                    // bits of the node's second word minus 1000.
                    jump = Mathf.Sin((dTiming + i * 17) % 180 * Mathf.PI / 90) *
                    4;
                    overObjectPos(AW_DRORAY[gmapAct][st][ii + 4], 10, 0,
                          (AW_WARRAY[gmapAct][st][i * 2 + 1] & 0xFFFF) -
                                 1000 + jump, 0);
                }
                if (AW_DRORAY[gmapAct][st][ii + 9] != null) {
                    // Positive counters rise by 32 up to 128, brightening the glow. Negative
                    // counters rise by 16 and the glow is destroyed once the counter reaches 0, so
                    // -128 fades out over eight ticks.
                    if (AW_WARRAY[gmapAct][st][i * 2 + 0] > 0) {
                        if (AW_WARRAY[gmapAct][st][i * 2 + 0] < 128) {
                            int bt = (AW_WARRAY[gmapAct][st][i * 2 + 0] += 32);
                            if (bt > 128) {
                                AW_WARRAY[gmapAct][st][i * 2 + 0] = bt = 128;
                            }
                            lightKyoten(st, i, bt);
                        }
                    } else {
                        if ((AW_WARRAY[gmapAct][st][i * 2 + 0] += 16) >= 0) {
                            killDroid(AW_DRORAY[gmapAct][st], ii + 9, 1);
                        } else {
                            lightKyoten(st, i, -AW_WARRAY[gmapAct][st][i * 2 + 0]);
                        }
                    }
                }
            }
        }
    }

    /**
     * 終了処理
     */
    private void endGmap()
    {
    }

    /**
     * 描画の座標を計算する
     */
    private float calGmapX(int pt)
    {
        // pt 0, 1 and 2 give the previous, current and next page x; with AW_PX 0 these are -760,
        // -40 and 680.
        return AW_PX[contAct] + ((pt - 1) * 720) - 40;
    }
}
