/*
 * Builds two screens. The first is the in-battle item dialog: startIDIA sorts the held item into a
 * lock code, draws the matching message and button and returns the code, and endIDIA takes the
 * dialog down. The second is the pre-battle result screen: makeGmapSelect and makeComuBattle fill
 * rescStage, rescSide, rescChara and rescName through calResc, load the opponent portrait, then
 * draw it with makeRescA, makeRescB and drawRescButton. rescStage packs the course in its high 16
 * bits and the stage in its low 16 bits, and the table lookups unpack it. thinkItem picks an item
 * and a target cell for the computer side, and unlockItem opens a locked item list.
 */
using UnityEngine;

//マップ選択と戦施行動システム


public partial class player : ascPre {

    /// <summary>
    /// Returns a lock code that decides the button shown: 1 means the item is not owned under a
    /// lock, 2 means a place or condition blocks it, 3, 4 and 6 offer a purchase, 5 offers
    /// unlocking, and 10 means usable. The code stays 0 for side 2 with an open list, or when the
    /// item is missing; then only the close key appears.
    /// </summary>
    int startIDIA(int side) {
        // The ternary binds before the addition, so side 1 gets a fixed 780 and any other side
        // gets 100 + baoffy.
        float dim_ox = side == 1 ? 780  : 100 + baoffy;
        float tx = 490;
        float ty = dim_ox + 127 ;
        // m is the zero-based side index, and k is the held item's position in that side's list.
        int sx, j, m = side - 1, k = barHold[1+m];
        coudPos = 1;
        drawMoveArea(false);
        setSkeyField(4);
        osc.pauseMegaPanel(1);
        osc.pauseMegaPanel(2);
        exg.makeFreeWindow(145,-6,dim_ox, 235, 635, 190, 0, uicame, droDia, droDiaIX++);
        exg.makeFreeWindow(150,160,dim_ox+16, 234,458,156,0,uicame,droDia,droDiaIX++);
        exg.drawZoomImage(matbox[16],510,dim_ox+190-112-6,233,orgItem >= 16 ? 849 : 725, 355,118,110,0, 118, 110, uicame,droDia, droDiaIX++);
        // Only the object just drawn, the one at droDiaIX - 1, gets the multiply shader.
        droDia[droDiaIX - 1].GetComponent<Renderer>().material.shader = Shader.Find("Particles/Multiply");
        exg.drawZoomImage(matbox[16],  622,dim_ox - 1, 232,992, 0, 30,192 ,0, 30,192, uicame,droDia, droDiaIX++);
        // Later elements start at slot 10, which leaves slot 9 for the single red warning line
        // drawn below.
        droDiaIX = 10;
        // The owned count sits at recordData 192 + orgItem for side 1 and at 224 + orgItem
        // otherwise.
        int hav = decoInt(recordData[side == 1 ? 192 + orgItem : 224 + orgItem]);
        exg.drawZoomImage(matbox[16],  95,dim_ox+95,231,(orgItem >= 16 ? 724 : 836),202,108, 148 ,138,113,153, uicame,droDia, droDiaIX++);
        exg.drawZoomImage(matbox[3],95,dim_ox+72,230,orgItem >= 16 ? 100 : 0, 0, 96, 96 ,138,96,96, uicame,droDia, droDiaIX++);
        // DTBL_ITEM_LIST has 8 entries per item, and the first two give the icon's source
        // position.
        sx = gsb.calBICode(useItem) - 1;
        exg.drawZoomImage(matbox[3],95, dim_ox + 72, 229, eda.DTBL_ITEM_LIST[sx*8], eda.DTBL_ITEM_LIST[sx*8+1], 100, 100, 138,100,100, uicame, droDia, droDiaIX++);
        exg.drawText(getItemName(useItem),95,dim_ox+128, 229, 32770, 32, 32, DIMO_COLOR, uicame, droDia, droDiaIX++);
        exg.drawText(getItemShopStr(useItem), 170, dim_ox+20, 231, BCAM_BZ, 32768, 24, 24, 28, DIMO_COLOR, uicame, droDia, droDiaIX++);
        int match_lock = 0;
        // A zero biRock entry means the list is still locked, so checkNinRock picks the code: 3
        // becomes 5 (unlock) and 2 becomes 4 (buy).
        if(biRock[m] == 0) {
            lp = checkNinRock(1);
            if(lp == 3) match_lock = 5;
            else if(lp == 2) match_lock = 4;
            else {
                exg.drawText("持っていないので使えません。",tx+24,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9);
                match_lock = 1;
            }
        } else if(side == 2) match_lock = 0;
        else if(itemLID[m][k] < 16 && hav <= 0) exg.drawText("アイテムがありません。",tx,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9);
        else if(itemUse[m][k] > 0) {
            // itemUse codes: 1 no place, 2 raining, 4 no river, 3 purchase, and any other value
            // blocks use in online play.
            match_lock = 2;
            switch(itemUse[m][k]) {
            case 1:  exg.drawText("使える場所がありません。",tx,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9); break;
            case 2:  exg.drawText("雨が降っていると使えません。",tx+24,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9); break;
            case 4:  exg.drawText("川がないと使えません。",tx,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9); break;
            case 3:
                // 12288 covers bits 4096 and 8192; with either bit set, the item is shown as not
                // owned and the code becomes 6.
                if((gameType & 12288) != 0) {
                    exg.drawText("持っていません",tx+10,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9); match_lock = 6;
                } else match_lock = 3;
                break;
            default: exg.drawText("通信対戦では使えません。",tx,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9); break;
            }
        } else if(!checkItemArea(useItem,side)) {
            exg.drawText("使える場所がありません。",tx,ty,231,32769,24, 28, DIMO_RED,uicame,droDia, 9);
            match_lock = 2;
        } else match_lock = 10;
        if(match_lock == 5 || match_lock == 10 || match_lock == 11) {
            exg.drawText(hav+"個 所有",tx,ty,231,32769,24,28,DIMO_COLOR,uicame,droDia, droDiaIX++);
        } else if(match_lock == 3 || match_lock == 4) {
            // The price and pack size come from the first entry of the item's bbPrice and bbVolm
            // rows.
            j = getItemIndex(orgItem);
            exg.drawText(bbPrice[j][0] + "円 ("+bbVolm[j][0]+"個)", tx,ty,231,32769,24, 28, DIMO_COLOR,uicame,droDia, droDiaIX++);
        }
        // Panel 0 is paused only when the item cannot be used right away.
        if(match_lock < 10) osc.pauseMegaPanel(0);
        skeyOverStart(230);
        osc.skeySetVolm(null, skeyArea, 2);
        skeySet(skeyArea+1, 41);
        osc.moveSkey(skeyArea+1, 6, 595, dim_ox + 10, 0);
        // Codes 2 and 10 get no action button, only the close key set up above.
        if(match_lock == 2 || match_lock == 10) ;
        else if(match_lock == 3 || match_lock == 4 || match_lock == 6) {
            // Code 6 adds 4096 to the key's code value.
            skeySetM(skeyArea, match_lock == 6 ? 8 + 4096 : 8, "購入する", 24, 24, 28, DBUT_COLOR_N, DBUT_COLOR_P, 100);
            osc.moveSkey(skeyArea, 6, 250, dim_ox+145, 0);
        } else if(match_lock == 5) {
            skeySetM(skeyArea, 8,"開錠", 24, 24, 28, DBUT_COLOR_N, DBUT_COLOR_P, 100);
            osc.moveSkey(skeyArea, 6, 250, dim_ox+145, 0);
        } else if(match_lock == 11) {
            skeySetM(skeyArea, 8,"使う", 24, 24, 28, DBUT_COLOR_N, DBUT_COLOR_P, 100);
            osc.moveSkey(skeyArea, 6, 250, dim_ox+145, 0);
        }
        // The move area cleared at the start is drawn again only for side 1 with a usable item.
        if(match_lock == 10 && side == 1) drawMoveArea(true);
        return match_lock;
    }

    //開錠に使う
    int checkNinRock(int side) {
        // Side 2 can get only 0 or 1, and only while its own list (biRock[1]) is locked and side
        // 1's is open. 12544 is 0x3100, covering bits 256, 4096 and 8192.
        if(side == 2) {
            if(biRock[1] > 0) return 0;
            if(biRock[0] == 0) return 0;
            if((gameType & 12544) != 0) {
                // With any of the 12544 bits set, bit 64 of gameType must also be set, or the
                // lock is never offered.
                if((gameType & 64) == 0) return 0;
                return 1;
            }
            return 0;
        } else {
            // For side 1, a positive lock stock from getVolRock gives 3. Otherwise the result is 1
            // under the 12544 modes and 2 elsewhere.
            if(biRock[0] > 0) return 0;
            if(biRock[1] == 0) return 0;
            if((gameType & 12544) != 0) {
                if((gameType & 64) == 0) return 0;
                if(getVolRock(side) > 0) return 3;
                return 1;
            } else {
                if(getVolRock(1) > 0) return 3;
                return 2;
            }
        }

    }

    int getVolRock(int side) {
        // Reads the slot 31 entries past the side's record base, which is 223 for side 1 and 255
        // otherwise.
        return decoInt(recordData[16 + 15 + (side == 1 ? 192 : 224)]);
    }

    int getEventPos(int ev) {
        // The event number sits in bits 16-20 (mask 0x1F0000), stored as ev + 1; ev 2 looks for 3
        // << 16. The first of the 144 cells that matches wins, and 0 is returned when none does,
        // the same as a match in cell 0.
        int i, oby = 65536 + ev * 65536;
        for(i = 0; i < 144; i++) if((backBoard[i] & 2031616) == oby) return i;
        return 0;
    }

    /// <summary>
    /// The computer tries an item only half the time, and only with an unlocked list. It gathers
    /// owned entries up to the first id of 16 or more and picks one at random. If that pick is
    /// blocked by itemUse or by its area, it returns false with no second try.
    /// </summary>
    bool thinkItem() {
        int[] rem;
        int co = 0, i, j, count = itemLMAX[plSide - 1];
        if(biRock[plSide - 1] == 0) return false;
        if(makeRandomInt(100) < 50) return false;
        rem = new int[count];
        co = 0;
        for(i = 0 ; i < count ; i++) {
            j = itemLID[plSide - 1][i];
            if(j >= 16) break;
            if(decoInt(recordData[(plSide == 1 ? 192 : 224) + j]) == 0) continue;
            rem[co++] = i;
        }
        if(co == 0) return false;
        i = makeRandomInt(co);
        j = rem[i];
        i = itemLID[plSide-1][j];
        if(itemUse[plSide-1][j] != 0) return false;
        if(!checkItemArea(i,plSide)) return false;
        rem = new int[144];
        co = 0;
        // Candidate targets are the cells with a positive checkBoard value that komaBoard does not
        // mark with this side.
        for(i = 0; i < 144; i++) if(checkBoard[i] > 0 && komaBoard[i] != plSide) rem[co++] = i;
        if(co == 0) return false;
        tePoint = rem[makeRandomInt(co)];
        useItem = orgItem = itemLID[plSide - 1][j];
        return true;
    }

    /// <summary>
    /// Reverses startIDIA and resumes all three panels, including panel 0, which startIDIA may not
    /// have paused.
    /// </summary>
    void endIDIA(int side) {
        drawMoveArea(false);
        exg.resetDialog();
        skeyOverEnd();
        coudPos = 0;
        osc.resumeMegaPanel(0);
        osc.resumeMegaPanel(1);
        osc.resumeMegaPanel(2);
    }

    //開錠処理
    void unlockItem(int side) {
        int m = side -1;
        // Acts only on a valid side with a locked list, so a repeated call does nothing. A list of
        // more than 4 items gets the 0.1 value, and any other gets -1.
        if(side >= 1 && side <= 2 && biRock[m] == 0) {
            biRock[m] = 1;
            osc.setMegaLock(1 + m, itemLMAX[m] > 4 ? 0.1f : -1);
            setIList(side, false);
        }
    }

    public void makeGmapSelect() {
        skeyReset();
        // Packs course and stage; course 1, stage 7 gives 65536 + 7 = 65543.
        rescStage = seleStage + (seleCourse << 16);
        useSide = recordData[11];
        rescSide = useSide + 1;
        calTikei(seleStage);
        rescBuf = 1;
        // When the low 5 bits of gameType equal 16, the opponent comes from the gate (calResc(3)).
        // A limited-general match uses calResc(1) and buffer 3. Any other case uses the stage's
        // own character.
        if((gameType & 31) == 16) {
            calResc(3);
            ply.loadImageBusyo(rescBuf,rescChara[1]);
        } else if(checkVSGenDou(-1)) {
            calResc(1);
            rescBuf = 3;
            ply.loadImageBusyo(rescBuf,rescChara[1]);
        } else {
            calResc(0);
            ply.loadImageBusyo(rescBuf,rescChara[1]);
        }
        makeRescA(0);
        makeRescB();
        drawRescButton(0, 0);
    }

    //現在交渉中の武将が限定武将かNOか
    public bool checkVSGenDou(int mod) {
        // A negative mod skips the gameType test, so only the limited-general record is compared
        // against the selected course and stage.
        if(mod >= 0 && (mod & 31) == 16) return false;
        return gma.nowGenDou() && (recordData[REC_GENDOU_STAGE] >> 16) == seleCourse && (recordData[REC_GENDOU_STAGE] & 0xFFFF) == seleStage;
    }

    //関所を突破したかを調べて関所を開ける
    bool breakSekisyo(int cor) {
        int topA, topB;
        if(gma.activeSekisyo(cor)) {
            // topA is the stored number to defeat, and topB is the count after this win. When they
            // match, bit 4 + cor of recordData[3] is set. For example, topA 10 and topB 7 shows 7
            // defeated and 3 remaining.
            topA = recordData[REC_GOPEN + cor * 96 + 5];
            topB = gma.addSekisyo(cor);
            if(topB == topA) recordData[3] |= 1 << (4 + cor);
            gma.makePlaneDialog(topB != topA ? (topB + "人倒しました！ あと" + (topA-topB) + "人") : (topB + "人倒しました！"), 320, CAM_SIZE, 40,32,32,48,300,0,2307);
            return true;
        }
        return false;
    }

    public int checkRenTitle(int re, bool sw) {
        // re packs the title index in its high 16 bits and the streak count, capped at 999, in its
        // low bits.
        int topA = re >> 16, topB = re & 0xFFFF;
        int i, topC = 0;
        mesbool = false;
        if(topB > 999) topB = 999;
        if(sw) {
            // Scans from the last threshold down and takes the first one the count reaches, so
            // title i + 1 matches TBL_REN_NORMA[i]. The title only rises, and mesbool flags when
            // it does.
            for(i = eda.TBL_REN_NORMA.Length - 1; i >= 0; i--) {
                if(topB >= eda.TBL_REN_NORMA[i]) {
                    topC = i + 1;
                    break;
                }
            }
            if(topC > topA) {
                mesbool = true;
                topA = topC;
            }
        }
        return (topA << 16) + topB;
    }

    public int nextTitle() {
        int topA = recordData[59] >> 16;
        // Title t is reached at TBL_REN_NORMA[t - 1], so index topA gives the next title's
        // threshold. -1 means the last title is already held.
        if(topA == eda.STB_REN_TITLE.Length - 1) return -1;
        else return eda.TBL_REN_NORMA[topA];
    }

    public void makeComuBattle(int sw, int gz) {
        skeyReset();
        int i;
        if(sw == 0) {
            rescStage = gma.decodeZstage(limStage,makeRandomSR(limStage[3]));
            aiteRenT = 0;
            fillArray(resc2PIL,0);
            // Each item id is two characters joined and parsed; "1" and "2" give 12.
            for(i = 0 ; i < 16 ; i++) resc2PIL[i] = int.Parse(aiteItem[i*2] + "" + aiteItem[i*2+1]);
        } else if(sw == 1) {
            // Mode 1 swaps turn order and takes the items from recordData 240 to 255. Any other sw
            // keeps the previous list and side.
            cobaSide ^= 1;
            fillArray(resc2PIL,0);
            for(i = 0 ; i < 16 ; i++) resc2PIL[i] = decoInt(recordData[240 + i]);
        }
        // Bit 128 of cobaResult reverses how cobaSide maps to first or second turn.
        if((cobaResult & 128) != 0) rescSide = cobaSide != 0 ? 2 : 1;
        else rescSide = cobaSide != 0 ? 1 : 2;
        rescBuf = gz;
        calResc(2);
        if(sw == 0) ply.loadImageBusyo(rescBuf,rescChara[1]);
        makeRescA((gameType & 31) == 17 ? 1 : 2);
        makeRescB();
        drawRescButton(0, 1);
    }

    public string getSenKou(bool sw) {
        // The sw argument is ignored; side 1 reads as going first and any other side as going
        // second.
        return rescSide == 1 ? "先攻" : "後攻";
    }

    void calTikei(int stage) {
        short [] jan = calBanCourse(seleCourse, stage);
        // jan[6] holds the background in its low byte and the weather in the bits above.
        stgBack = jan[6] & 255;
        stgTenki = jan[6] >> 8;
        stgDelay = calTenDelay(jan[7], stgTenki);
    }

    int calTenDelay(int de, int te) {
        // Under weather 2, a zero delay becomes 5 and then doubles minus one: 0 gives 9 and 3
        // gives 5.
        if(te == 2) {
            de = de != 0 ? de : 5;
            return de * 2 - 1;
        } else return de;
    }

    void calResc(int sw) {//[0] = player , 1 = cpu or coba
        // The two colour slots are always opposite: rescSide 1 gives {1,0} and any other side
        // gives {0,1}.
        rescColor[0] = rescSide == 1 ? 1 : 0;
        rescColor[1] = rescSide == 1 ? 0 : 1;
        rescChara[0] = recordData[30];
        if(sw == 0) rescChara[1] = calStageChara(rescStage);
        else if(sw == 1) rescChara[1] = recordData[REC_GENDOU_ID];
        else if(sw == 2) rescChara[1] = aiteChara;
        else rescChara[1] = gateChara;
        rescName[0] = userName;
        if(sw == 0) rescName[1] = calStageName(rescStage);
        else if(sw == 1) rescName[1] = getGloBusyoName(rescChara[1]);
        else if(sw == 2) rescName[1] = aiteName;
        else rescName[1] = eda.STB_GATE_NAME[gateName];
        getWListStage(rescStage);
    }

    void getWListStage(int stg) {
        short [] jan = calBanCourse(stg >> 16, stg & 0xFFFF);
        rescstgPre = jan[2];
        // The list is looked up by the player's character in recordData[30], not by the stage.
        rescwlist = getWList(recordData[30]);
    }

    public int getWList(int cid) {
        // 512 to 591 index table 2 from 512, and 592 and up index it from 592, so 600 and 520 read
        // the same entry.
        if(cid < 256)
            return busi.TBL_BUSYO_ITEM[0][cid];
        else if(cid < 512)
            return busi.TBL_BUSYO_ITEM[1][cid - 256];
        else if(cid < 592)
            return busi.TBL_BUSYO_ITEM[2][cid - 512];
        else
            return busi.TBL_BUSYO_ITEM[2][cid - 512 - 80];
    }


    public void loadImageBusyo(int st,int bus) {
        // The old material in slot 10 + st is released first. A negative id returns after that,
        // leaving no new material.
        if(matbox[10+st] != null) osc.cutMaterial(10 + st);
        if(bus < 0) return;
        mirbox[10 + st] = -1;
        matype[10 + st] = 1;
        matbox[10 + st] = materialBusyo(bus);
    }

    public Material materialBusyo(int bus) {
        Material mate = new Material(Shader.Find("Custom/SpriteWithMask"));
        // The mask texture shares the character's file name with an "M" prefix.
        mate.mainTexture = Resources.Load("Image/Chara/" + getBusyoTexName(bus), typeof(Texture)) as Texture;
        mate.SetTexture("_MaskTex",Resources.Load("Image/Chara/M" + getBusyoTexName(bus), typeof(Texture)) as Texture);
        return mate;
    }

    //選択したステージから武将を列挙してステージ情報とキャラを列挙する
    public int calStageChara(int stg) {
        // Every fourth stage (stage % 4 == 3) is a boss, numbered 256 + stage / 4 + course * 60;
        // course 1, stage 7 gives 317. Other stages take TBL_HANPA_BUSYO by stage % 8, plus 16 on
        // odd courses.
        int topC = stg >> 16;
        stg = stg & 0xFFFF;
        if(stg % 4 == 3) {
            return (stg / 4) + topC * 60 + 256;
        } else return TBL_HANPA_BUSYO[stg % 8] + 128 + (topC & 1) * 16;
    }

    public string calStageName(int stg) {
        int topC = stg >> 16;
        stg = stg & 0xFFFF;
        // Uses the same boss numbering as calStageChara. Other stages on any nonzero course get
        // the "鬼･" prefix.
        if(stg % 4 == 3) {
            return getGloBusyoName((stg/ 4) + topC * 60 + 256);
        } else return (topC == 0 ? "" : "鬼･") + eda.STB_BUSYO_NAME_Z[stg % 4][stg / 4];
    }

    public string getGloBusyoName(int id) {
        // 256 to 375 are 60 base names followed by the same 60 with a prefix. From 512, ids below
        // the animal count index directly, and ids from 80 reuse those names with "戦": 595 gives
        // animal 3. The dot is added only to names under 7 characters.
        if(id < 256) {
            if(id >= eda.STB_BUSYO_NAME_INIT.Length) return "未定義";
            else return eda.STB_BUSYO_NAME_INIT[id];
        } else if(id < 512) {
            id -= 256;
            if(id >= 60+60) return ("未定義" + (id + 256));
            if(id / 60 == 0) {
                return eda.STB_BUSYO_NAME[id];
            } else return "鬼･" + eda.STB_BUSYO_NAME[id % 60];
        } else {
            id -= 512;
            if(id < eda.STB_BUSYO_NAME_ANIMAL.Length) {
                return eda.STB_BUSYO_NAME_ANIMAL[id];
            } else if(id >= 80 && id < eda.STB_BUSYO_NAME_ANIMAL.Length + 80) {
                if(eda.STB_BUSYO_NAME_ANIMAL[id-80].Length < 7) return "戦･" + eda.STB_BUSYO_NAME_ANIMAL[id-80];
                else return "戦" + eda.STB_BUSYO_NAME_ANIMAL[id-80];
            } else return "未定義動物" + id;
        }
    }

    public string getGloBusyoData(int id, int sw) {
        // A nonzero sw picks ending text, ENDING for the first 60 and ENDING2 for the second 60.
        // The animal range is bounded by the name table's length.
        if(id < 256) {
            if(id >= eda.STB_BUSYO_DATA_INIT.Length) return "未実装武将";
            else return eda.STB_BUSYO_DATA_INIT[id];
        } else if(id < 512) {
            id -= 256;
            if(id >= 60+60) return ("未実装武将" + (id + 256));
            if(id / 60 == 0) {
                return sw != 0 ? eda.STB_BUSYO_ENDING[id] : eda.STB_BUSYO_DATA[id];
            } else return sw != 0 ? eda.STB_BUSYO_ENDING2[id % 60] : eda.STB_BUSYO_DATA[id % 60];
        } else {
            id -= 512;
            if(id < eda.STB_BUSYO_NAME_ANIMAL.Length) {
                return eda.STB_BUSYO_DATA_ANIMAL[id];
            } else if(id >= 80 && id < eda.STB_BUSYO_NAME_ANIMAL.Length + 80) {
                return eda.STB_BUSYO_DATA_ANIMAL[id-80];
            } else return "未実装動物";
        }
    }





    //武将IDをファイルネームに変換
    public string getBusyoTexName(int bus) {
        // Ids 128 to 255 fold into rows of 6 plus the low 4 bits; 150 gives (22 / 16) * 6 + 5 + 6
        // = 17. 513 to 591 become busyo_ plus 100 + offset, so 520 gives busyo_108, and 592 gives
        // busyo_300.
        if(bus < 256) {
            if(bus < 128) return STB_BUSYO_IMAGE[bus];
            else return STB_BUSYO_IMAGE[(bus - 128) / 16 * 6 + 5 + bus % 16];
        } else if(bus < 512) {
            bus -= 256;
            int topC = bus % 60;
            if(bus / 60 == 0) {
                return "busyo_" + ascPre.gsb.getNumString(topC+1,19);
            } else return "busyo_" + ascPre.gsb.getNumString(topC+201,19);
        } else {
            if(bus == 512) return "busyo_e";
            else if(bus < 592) return "busyo_" + (100 + bus - 512);
            else return "busyo_" + (300 + bus - 512 - 80);
        }
    }

    //right表示
    void makeRescA(int sw) {
        int j;
        // tt strides courses by 256 to reach the stage record at recordData 1024 + tt, and yt
        // strides by 240 to reach the arrival counts.
        int tt = (rescStage >> 16) * 256 + (rescStage & 0xFFFF);
        int yt = (rescStage >> 16) * 240 + (rescStage & 0xFFFF);
        drawResultBack(true);
        if(sw == 0 &&  (gameType & 31) != 16 && !checkVSGenDou(-1)) {
            gma.makeTelop((rescStage == 0 ? "さあ、白黒つける決戦の時！！　下の『出陣』を押すと戦いが始まるよ。　右下のボタンで先攻後攻を変更できるよ。" :
                arrivalLose[yt] != 0 ?
                "この戦場では、" + arrivalAll[yt] + "人 のプレイヤーが挑み、 " + arrivalLose[yt] + "人 が散っていったぞ！　あなどるなよ！":
                "この戦場には、" + arrivalAll[yt] + "人 のプレイヤーが挑んでいるぞ！")
                , 680, 30 + reoffy + 5,129,28,28,0x101030,0xffff2c,0,32769);

        } else if((gameType & 64) == 0) gma.makeTelop("「出陣」をタッチしてね。この対戦ではマイアイテムは使用出来ないよ！限られたアイテムで勝利をつかめ！", 680, 30 + reoffy+5, 129,28,28,0x101030,0xffff2c, 0,32769);
        else gma.makeTelop("「出陣」をタッチしてね。この対戦では全てのアイテムが使用できるよ！敵のマイアイテムに気をつけろ！",680, 30 + reoffy+5,129,28,28,0x101030,0xffff2c, 0,32769);
        drawResultStage(rescStage);
        rescMode = sw;
        if(sw == 0) {
            if((gameType & 31) == 16) {
                makeRescC(true);
            } else if(checkVSGenDou(-1)) {
                makeRescC(false);
            } else {
                makeRescC(false);
                j = recordData[1024 + tt];
                // The record keeps the star count in bits 29-31 and the value passed to calSenyu
                // in the low 16 bits; a zero value marks the stars as empty.
                drawResultStar((j >> 29) & 7,(j & 0xFFFF) == 0);
                if((j & 0xFFFF) != 0) drawResultSenyu(calSenyu(j & 0xFFFF), false);
            }
            drawResultTeban(rescSide, 0, false);
        } else {
            makeRescC(true);
            // Only positive modes draw the two extra images in slots 54 and 55.
            if(sw > 0) {
                exg.drawZoomImage(matbox[6], 190, 130 + reoffy, -5, 598, 1834, 48, 60, 49290,48,60,ascPre.AW_DROID[resultAct][0],ascPre.AW_DROID[resultAct], 54);
                exg.drawZoomImage(matbox[6], 450, 130 + reoffy, -5, 598, 1834, 48, 60, 49306,48,60,ascPre.AW_DROID[resultAct][0],ascPre.AW_DROID[resultAct], 55);
            }
            drawResultTeban(1, 0, false);
        }
        drawResultVS((gameType & 31) != 16 && sw == 0 && ((rescStage & 0xFFFF) % 4 == 3 || checkVSGenDou(gameType)) );
    }

    void makeRescC(bool sw) {
        if(sw) {
            // The framed mini stage takes slots 56 and 57, while the plain frame uses slot 36 with
            // a multiply shader.
            exg.drawZoomImage(matbox[6], 320, 222 + reoffy, -1,452,1678,138,144, 49290,138,144, AW_DROID[resultAct][0],AW_DROID[resultAct], 56);
            gma.drawMiniStage(rescStage,321, 218 + reoffy, -6, 49290, AW_DROID[resultAct][0],AW_DROID[resultAct], 57);
        } else {
            exg.drawZoomImage(matbox[6], 310, 218 + reoffy, -2,  2, 1680, 152, 146, 49290,156,150,AW_DROID[resultAct][0],AW_DROID[resultAct], 36);
            AW_DROID[resultAct][36].GetComponent<Renderer>().material.shader = Shader.Find("Particles/Multiply");
        }
    }



}
