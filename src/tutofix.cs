/*
 * Runs tutorial message windows. setTutoMes creates an act whose phase starts at 0x200 and loads
 * its lines through setupTutoMesData. After that, procTuto is called per frame with that act's
 * phase. It reveals each line letter by letter, handles "cmd:" lines that place or end a pointer
 * arrow, and waits for a tap or an auto timer. The tuto* fields are shared by all these methods,
 * so only one tutorial window is tracked at a time, through tutoAct.
 */
using UnityEngine;

public class tutofix : ascPre
{
	public int tutoWindow;

	string[] tutoMes;
	int tutoMesVolm;
	int tutoMesLine;
	int tutoMesLength;
	int tutoMesIndex;
	int tutoMesNPH;
	int tutoMesWait;
	int tutoMesKino;
	int tutoMati;

	GameObject[] tutoAniDR;
	int tutoAniPO;
	int tutoAniType;
	int tutoAniCou;
	int tutoAniWait;
	int tutoAniStep;
	bool tutoSkip;

	Material tutoMaterial;

	readonly string[][]STB_TUTO_MES =
	{
		new string[]										// 0
		{
			"それではルールを説明しましょう！\n"+
			"ルールはとても簡単、あなたの兵隊で\n"+
			"相手の兵隊をはさみ打ちにするだけ！",

			"相手よりも、より多くの領地を取ろう！\n"+
			"戦場に落ちているカギを取れば、なんと\n"+
			"禁断のアイテムが使えるようになるよ！",
		},

		new string[]										// 1
		{
			"カギを開ける事に成功！\n"+
			"禁断のアイテム「寝返り」を使えるよう\n"+
			"になりました！",

			"禁断のアイテムの中の無料アイテムは\n"+
			"この戦場でしか使えません。\n"+
			"次の戦場に持ちこせないから注意！",
		},

		new string[]										// 2
		{
			"相手がカギを手に入れました！\n"+
			"禁断のアイテム「寝返り」を使って\n"+
			"くることがあるので要注意です！",

			"禁断のアイテム「寝返り」は、\n"+
			"敵の兵隊を寝返らせることのできる\n"+
			"おそるべきアイテムのひとつです。",
		},

		null,												// 3
		null,												// 4
		new string[]										// 5
		{
			"友達と合言葉を決め「入力」のボタンを\n"+
			"タッチして合言葉を入力しましょう。\n"+
			"入力したら「決定」をタッチ！",
		},

		new string[]										// 6
		{
			"友達の名前をタッチすると以前に遊んだ\n"+
			"友達と対戦できます。\n"+
			"※友達の状態によっては対戦できない\n"+
			"ことがあります。",
		},

		new string[]										// 7
		{
			"さあ、白黒つける決戦の時！！\n"+
			"下の『出陣』を押すと戦いが始まるよ。\n"+
			"右下のボタンで先攻後攻を変更できるよ。",
		},

		new string[]										// 8
		{
			"戦場にあるアイコンをタッチすると\n"+
			"その内容を確認する事ができます！",
		},

		new string[]										// 9
		{
			"対戦では制限時間に注意しましょう！\n"+
			"30秒の制限時間をすぎてしまうと兵が\n"+
			"自動的に攻撃してしまいます。",
		},

		new string[]										// 10
		{
			"対戦相手を探しています！\n"+
			"相手が見つかるまで以前にクリアした\n"+
			"戦場をお楽しみ下さい。",
		},

		new string[]										// 11
		{
			"関所が開くまで以前にクリアした\n"+
			"戦場をお楽しみ下さい。",
		},

		null,												// 12
	};

	//===========================================================================
	// チュートリアル処理
	//===========================================================================
	public bool checkTuto(int st, int bt, bool sw)				// チュートリアル確認
	{
		// Returns true only the first time bit bt of recordData[st] is clear. When sw is set, that
		// same call marks the bit, so later calls return false.
		if((recordData[st]&(1<<bt))==0)
		{
			if(sw) recordData[st] |= (1<<(bt &31));
			return true;
		}
		return false;
	}

	public void resetTuto()										// チュートリアルの解除
	{
		// A tutoAct of 0 means no window is open. The 0xffff cleanup phase resets it to 0.
		if(tutoAct > 0) killAct(tutoAct);
	}

	public void getTutoMes(int num)								// チュートリアルメッセージを取得
	{
		// num must name a non-null entry of STB_TUTO_MES; entries 3, 4 and 12 are null.
		mesBuffer = new string[STB_TUTO_MES[num].Length];
		for(int i=0; i<STB_TUTO_MES[num].Length; ++i) mesBuffer[i] = STB_TUTO_MES[num][i];
	}

	public string getTutoMes(int num, int li)					// チュートリアルメッセージを行数指定で取得
	{
		return STB_TUTO_MES[num][li];
	}

	public int getTutoMesLine(int num)							// チュートリアルメッセージの行数取得
	{
		return STB_TUTO_MES[num].Length;
	}

	public void addTutoMes(int num, int ofs)					// チュートリアルメッセージの追加描画
	{
		int i = 0;
		// mesBuffer must already have room for ofs plus the entry's line count.
		for(int e=STB_TUTO_MES[num].Length; i<e; ++i)
			mesBuffer[ofs+i] = STB_TUTO_MES[num][i];
	}

	public void setTutoMes(string[] str, int ssel, int nph, float y, int ch, int tim, int mod)
	{
		// AW_PHASE is set to 512 (0x200), so the first procTuto call goes straight to message
		// setup. tim becomes a frame timeout in AW_COUNT4, where 0 means no timeout.
		int ix = tutoAct = makeAct(0x5000, 0x0302, 0);
		float x = 320F;

		AW_PHASE[ix] = 512;
		AW_CHRNO[ix] = ch;
		AW_DROID[ix] = new GameObject[20];

		AW_COUNT1[ix] = 0xffffff;
		AW_COUNT3[ix] = 0;					// 矢印カーソルの向き
		AW_COUNT4[ix] = tim;

		AW_PX[ix] = x;
		AW_PY[ix] = y;

		createWindow(ix, mod, true);
		setupTutoMesData(str, ssel, nph, mod);

		skeyCancel();
		// Stays true until the 0xffff cleanup phase clears it.
		noTouch = true;

		tutoWindow = 0;
		AW_ASTS[ix] |= 0x10000;
	}

	void createWindow(int ix, int mod, bool sw)
	{
		float x = AW_PX[ix];
		float y = AW_PY[ix];
		float w = 800F;

		// The low four bits of mod give the height. For example, mod 2 with y 300 gives hi 160, a
		// text origin at SCY 252 and an advance mark at SDY 345.
		float hi = (mod&0x0f)*40F+80F;

		gma.makeWodia(x, y, 20, w, hi, AW_DROID[ix], 0, mod &(256+512));

		AW_SCX[ix] = x -288F;
		AW_SCY[ix] = y -hi/2+32;
		AW_SDX[ix] = x +285F;
		AW_SDY[ix] = y +hi/2-35;
	}

	public void setupTutoMesData(string[] str, int ssel, int nph, int mod)
	{
		// A caller-supplied array overrides the table, and ssel is then ignored.
		if(str != null) tutoMes = str;
		else tutoMes = STB_TUTO_MES[ssel];
		tutoMesVolm = tutoMes.Length;
		tutoMesLine = 0;
		tutoMesNPH = nph;
		tutoMesKino = mod;
		tutoMati = 0;
		tutoSkip = false;
	}

	void setSlideTuto(int ix)
	{
		exg.setupWall(-1, 1F, 0);
		// Clears the text by drawing an empty string at the window's text origin before the new
		// line is revealed.
		exg.drawText(
			string.Empty,
			AW_SCX[ix], AW_SCY[ix],
			16F, 32848,
			32F, 32F, 40F, AW_COUNT1[ix], uicame, AW_DROID[ix], 8);

		tutoMesLength = tutoMes[tutoMesLine].Length;
		tutoMesIndex = 0;
		// Starting at 1 makes the first letter appear on the next drawSlideTuto call.
		tutoMesWait = 1;
	}

	bool drawSlideTuto(int ix, bool sw)
	{
		if(tutoMesIndex == tutoMesLength)
		{
			tutoSkip = false;
			return true;
		}
		// A tap or auto mode shows the whole line at once and marks it complete.
		if(sw || tutoSkip)
		{
			exg.drawTextS(
				tutoMes[tutoMesLine],
				0, 0, -4, 0,
				144, AW_DROID[ix], 8);
			tutoMesIndex = tutoMesLength;
			tutoSkip = false;
			return true;
		}

		if(--tutoMesWait <= 0)
		{
			// Newline characters use up a step without a redraw. Each visible step redraws the
			// prefix up to and including the current letter, one letter every two calls.
			if(tutoMes[tutoMesLine][tutoMesIndex] != '\n')
				exg.drawTextS(
					tutoMes[tutoMesLine].Substring(0, tutoMesIndex+1),
					0, 0, -4, 0,
					144, AW_DROID[ix], 8);
			tutoMesWait = 2;
			if(++tutoMesIndex == tutoMesLength)
			{
				tutoSkip = false;
				return true;
			}
		}
		return false;
	}

	public void procTuto(int ix, int pmode, int ph)				// 基本ウィンドウ
	{
		if(pmode == 0x5000)										// 基本アクティブ
		{
			bool sw;
			int k;

			// 矢印カーソルの揺れ処理
			if(AW_COUNT3[ix] > 0)
			{
				// The arrow is nudged by twice the vive offset, along X for directions 1 and 3 and
				// along Y otherwise, with the sign set by the direction.
				k = vive(8, 1);
				switch(AW_COUNT3[ix])
				{
				case 1:
					overObjectPos(AW_DROID[ix][10], 4, AW_DX[ix]+k*2,            0,            0);
					break;
				case 2:
					overObjectPos(AW_DROID[ix][10], 2,            0, AW_DY[ix]+k*2,            0);
					break;
				case 3:
					overObjectPos(AW_DROID[ix][10], 4, AW_DX[ix]-k*2,            0,            0);
					break;
				default:
					overObjectPos(AW_DROID[ix][10], 2,            0, AW_DY[ix]-k*2,            0);
					break;
				}
			}

			switch(ph)
			{
			case 0x100:											// フェード待ち
				if(!checkFade(true)) break;
				goto case 0x200;

			case 0x200:											// メッセージ設定
				// Lines with "cmd:" are consumed here and not shown. For "ya", the four characters
				// after it give X, the four starting five after it give Y, and the digit 12 after
				// it gives the direction. Direction 0 removes arrow slot 10; 1 to 4 rotate the
				// arrow by 0, -90, -180 or -270 degrees.
				while(tutoMes[tutoMesLine].IndexOf("cmd:") >= 0)
				{
					if((k = tutoMes[tutoMesLine].IndexOf("ya", 4)) >= 4)
					{
						AW_DX[ix] = float.Parse(tutoMes[tutoMesLine].Substring(k+2, 4));
						AW_DY[ix] = float.Parse(tutoMes[tutoMesLine].Substring(k+7, 4));
						AW_COUNT3[ix] = tutoMes[tutoMesLine][k+12]-48;
						if(AW_COUNT3[ix] == 0)
							killDroid(AW_DROID[ix], 10, 1);
						else
						{
							exg.drawZoomImage(matbox[3],
								AW_DX[ix], AW_DY[ix],
								20F,
								108F, 100F,
								56F, 40F,
								32906,
								56F, 40F,
								uicame, AW_DROID[ix], 10);

							AW_DROID[ix][10].transform.Rotate(
								new Vector3(0, 0, (AW_COUNT3[ix]-1)*-90));
						}
					}
					else if((k = tutoMes[tutoMesLine].IndexOf("end", 4)) >= 4)
					{
						killAct(ix);
						return;
					}

					// If the commands use up the last line, the reveal is skipped and the window
					// goes straight to the advance mark.
					if(++tutoMesLine >= tutoMesVolm)
					{
						AW_PHASE[ix] = 0x203;
						return;
					}
				}
				setSlideTuto(ix);
				AW_PHASE[ix] = 0x201;
				break;

			case 0x201:											// メッセージ描画
				// Bit 0x400 of mod (auto mode) shows each line instantly. Otherwise a tap
				// completes the reveal.
				sw =(tutoMesKino &0x400) != 0 || TAP_UP;
				if(!drawSlideTuto(ix, sw)) break;

				tutoMesWait = 0;
				// In auto mode, 30 calls pass before the advance mark appears. Without auto,
				// tutoMati is already 0, so the decrement at 0x202 goes below zero and falls
				// through at once.
				if(tutoMati == 0 &&(tutoMesKino &0x400) != 0) tutoMati = 30;
				AW_PHASE[ix] = 0x202;
				break;

			case 0x202:											// ウェイト
				if(--tutoMati > 0) break;
				goto case 0x203;

			case 0x203:											// 送りマーク表示
				exg.drawZoomImage(matbox[3],
					AW_SDX[ix], AW_SDY[ix], 16F,
					108F, 100F,
					56F, 40F,
					32906,
					28F, 20F,
					uicame, AW_DROID[ix], 9);
				AW_PHASE[ix] = 0x204;
				break;

			case 0x204:											// 基本処理(メッセージ送り待ち)
				// tutoMesWait now counts a 30-call blink cycle: the mark shows for 20 calls and
				// hides for 10.
				AW_DROID[ix][9].SetActive(tutoMesWait<20);
				tutoMesWait =(tutoMesWait+1) % 30;
				if(AW_COUNT4[ix] >0)
				{
					if(--AW_COUNT4[ix] == 0)
					{
						killAct(ix);
						break;
					}
				}

				if(!TAP_UP) break;

				playSE(4, 0, -1);
				killDroid(AW_DROID[ix], 9, 1);
				// A non-zero tutoWindow makes the first tap rebuild the window frame in slot 1. A
				// value of 1 also removes slots 11 and 12 first.
				if(tutoWindow > 0)								// ウィンドウ縦表示
				{
					if(tutoWindow == 1)
						killDroid(AW_DROID[ix], 11, 2);

					exg.makeFreeWindow(45,									// type
						AW_PX[ix], AW_PY[ix], 21,							// x,y,z
						640, 280,												// w,h
						0,														// axis
						uicame, AW_DROID[ix], 1);								// parent
					tutoWindow = 0;
				}

				if(++tutoMesLine >= tutoMesVolm) AW_PHASE[ix] = 0x205;
				else AW_PHASE[ix] = 0x200;
				break;

			case 0x205:											// 終了
				killAct(ix);
				break;

			case 0xffff:										// 後始末
				killDroid(AW_DROID[ix]);

				// Only a material held in tutoMaterial is destroyed here. The reference is then
				// cleared so a later window does not destroy it a second time.
				if(tutoMaterial != null)
				{
					Destroy(tutoMaterial);
					tutoMaterial = null;
				}
				tutoAct = 0;
				noTouch = false;
				break;
			}
		}
	}
}
