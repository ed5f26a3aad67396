/*
 * Runs one frame of a board effect act, chosen by pmode (the act kind) and ph (its phase), with
 * each act's state kept in the parallel AW_* arrays at slot ix. Board cells are numbered 0 to 143,
 * row times 12 plus column, and backBoard and komaBoard are read and rewritten in place. A mover
 * act (BIMOVE_MAIN or EVMOVE_MAIN) usually clears AW_SHARE at its own slot, spawns an EFFECT_ITEM
 * or EFFECT_EVENT slave with itself as master, and waits. The slave writes 1 to AW_SHARE of its
 * master at impact and 256 when its animation is over, and the master waits on those values before
 * it changes the board. Several events only pick a target cell, then set useItem and hand the act
 * over to BIMOVE_MAIN at phase 0, so they replay the item sequences.
 */
using UnityEngine;

public partial class player : ascPre
{
	/// <summary>
	/// ph is the phase this call acts on, and every branch stores its next phase in AW_PHASE[ix]. A
	/// goto case runs the following phase in the same frame. Most branches finish with killAct, and
	/// the mover branches also set biPhase to -1 (item 10 sets -100).
	/// </summary>
	public void procUnit( int ix, int pmode, int ph )
	{
		// Locals are declared once for the whole method and reused with different meanings in
		// different cases. None of them carries a value from one frame to the next; anything that
		// must last is stored in the AW_* arrays.
		int	d;
		int	a;
		int	b;
		int	g;
		float	h;
		float	i;
		int	m;
		int	o;
		int[]	p;
		int	r;
		int[]	t;
		int	u;
		int	v;
		int[]	w;
		int	x;
		int[]	y;
		int	z;
		float	ad;
		bool ch;
		int	ah;
		int	al;
		int	ar;
		int	@as;
		float	at;
		float	au;
		float	aw;
		float	ax;
		float	ay;
		float	bb;
		float	bo;
		float	bt;
		int bx, by;
		UnityEngine.GameObject	en;
		float	eu;
		UnityEngine.GameObject	ev;
		float	co;
		float	cp;
		float	cr;
		float	cw;
		float	cx;
		float	cy;
		float	da;
		float	dd;
		float	de;
		float	dm;
		float	ds;
		float	dt;
		int	dx;
		float	dy;
		float	dw;
		int	fc;
		int	fn;
		int	fs;
		bool	@do;
		string	fx;


		// 自機、ダミー(選択中コマ)移動
		if( pmode == BIMOVE_MAIN )
		{
			// On first entry (any phase below 256) fixPoint is split into column fixPoint % 12 and
			// row fixPoint / 12, kept in AW_CHRNO and AW_TYPENO and turned into screen
			// coordinates. For example, fixPoint 30 gives column 6, row 2. ph is overwritten as
			// well, so phase 257 runs in this same call.
			if( ph < 256 )
			{
				AW_PX[ ix ] = calTePosX( AW_CHRNO[ ix ] = fc = fixPoint % 12 );
				AW_PY[ ix ] = calTePosY( AW_TYPENO[ ix ] = fc = fixPoint / 12 );
				AW_PHASE[ ix ] = fc = 257;
				ph = fc;
			}

			// Bit 512 of fikeysw removes the act outright. Bit 256 freezes it for this frame and
			// leaves its phase unchanged. Every act kind below starts with the same two checks
			// except EFFECT_TURN and WATCH_MAP.
			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }

			// Each item case opens the same way. Phase 257 asks checkAdjustScroll whether the view
			// must move to fixPoint (skipped when plSide is 1). Phase 260 waits for
			// moveAdjustScroll to report it is done. Phase 264 spawns the slave. An item value
			// with no case here ends the act through the outer default, which redraws the board.
			switch( useItem )
			{
				case 0:	// 火の粉
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							// When no scroll is needed, the response phase runs in this same frame
							// instead of costing an extra one.
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// checkItemArea fills checkBoard for plSide. Only a marked target cell
							// reaches makeBurnArea. Otherwise AW_COUNT3 is forced to 0, and phase
							// 272 then ends the act through default without an explosion.
							checkItemArea( 0, plSide );
							if( checkBoard[ fixPoint ] != 0 )
							{
								makeBurnArea( ix, fixPoint, 0 );
							}
							else
							{
								AW_COUNT3[ ix ] = 0;
							}
							// Two droid slots for each unit of AW_COUNT3, the count left by
							// makeBurnArea. With a count of 0 the array is empty.
							AW_DROID[ ix ] = new UnityEngine.GameObject[ AW_COUNT3[ ix ] * 2 ];
							// AW_SHARE must be cleared before makeAct. Otherwise a value left from
							// an earlier effect would let the waits below pass before this slave
							// has signalled. The slave's index is kept in AW_SLAVE.
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:
							// Item 0's slave only ever writes 1 here, after its fall and fade. So
							// this sequence never waits for 256.
							if( AW_SHARE[ ix ] == 0 ) { return; }
							if( AW_COUNT3[ ix ] == 0 ) { goto default; }
							vibOn();
							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 288;
							break;

						case 288:	// 爆発詳細
							// AW_COUNT1 was zeroed on entry, so the sound fires once, on the 30th
							// frame. moveBurnArea returns true while its animation still runs. On
							// false the tile map is rebuilt and flgCalcGeo is raised before the
							// act ends.
							if( ( ++AW_COUNT1[ ix ] == 30 ) ) { playSE( 13, 0, -1 ); }
							if( moveBurnArea( ix ) ) { return; }
							makeTenMap( true );
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;

						default:
							biPhase = -1;
							drawAllBack();
							drawAllKoma();
							killAct( ix );
							break;
					}
					break;

				case 1:	// 寝返り
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 268;
							break;

						case 268:
							// Phase 268 needs 256, which item 1's slave writes only after its
							// bounce-and-flip animation. The earlier value 1 from the same slave
							// is not enough.
							if( AW_SHARE[ ix ] < 256 ) { return; }
							a = 0;
							// Bit 0x10000000 is cleared on all 144 cells before it is set on
							// fixPoint, so afterwards exactly one cell carries it.
							while( a < 144 ){ backBoard[ a ] &= ~0x10000000; ++a; }
							backBoard[ fixPoint ] |= 0x10000000;
							aevFlag |= 0x400;
							// 反転コマ描画
							d = AW_CHRNO[ ix ];
							// Column and row come from AW_CHRNO and AW_TYPENO, set at entry, so
							// setKomaData writes plSide's piece at fixPoint.
							g = AW_TYPENO[ ix ];
							setKomaData( d, g, plSide );
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;
					}
					break;

				case 2:	// 火柱
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 265;
							break;

						case 265:
							if( AW_SHARE[ ix ] == 0 ) { return; }
							// The slave's first signal (1) arrives at impact. kayaSub then acts on
							// fixPoint, and a frame counter starts for phase 272.
							kayaSub( fixPoint );

							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// 火柱が地面を壊す
							// The phase advances only on every 6th frame, and d counts those
							// steps. At step 2 (frame 12) the board is redrawn once. At step 11
							// (frame 66) the act moves on to wait for the explosion.
							if( ( ++AW_COUNT1[ ix ] ) % 6 != 0 ) { return; }
							if( ( d = AW_COUNT1[ix] / 6 ) == 2 ) { drawAllBack(); drawAllKoma(); }
							if( d < 11 ) { return; }
							AW_PHASE[ ix ] = 288;
							break;

						case 288:	// 爆発を待つ
							// Once the slave sends 256, the 0xf0 bits of the target cell choose
							// the path. With 0x50, the old droids are freed and a flood area is
							// laid out with makeBurnArea mode 1, then animated in phase 304. Any
							// other value only rebuilds the tile map and finishes through case
							// 308.
							if( AW_SHARE[ ix ] < 256 ) { return; }
							a = 0;
							if( ( backBoard[ fixPoint ] & 0xf0 ) == 0x50 )
							{
								killDroid( AW_DROID[ ix ] );
								checkFloodArea();
								makeBurnArea( ix, fixPoint, 1 );
								// The droid array is reallocated to the new AW_COUNT3 after
								// killDroid has released the previous one. That keeps one slot for
								// each flood cell.
								AW_DROID[ ix ] = new UnityEngine.GameObject[AW_COUNT3[ ix ]];
								if( AW_COUNT3[ ix ] > 0 ) { playSE( 19, 0, -1 ); }

								// The counter starts at 10 and rises by one each frame in phase
								// 304 before moveFloodArea is called. The same start value is used
								// by the other flood and dry sequences.
								AW_COUNT1[ ix ] = 10;
								AW_PHASE[ ix ] = 304;
							}
							else
							{
								makeTenMap( true );
								goto case 308;
							}

							break;

						case 304:	// 枯れる
							AW_COUNT1[ ix ]++;
							if( moveFloodArea( ix, false ) ) { return; }
							goto case 308;

						case 308:	// 枯れ終り
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;

						default:
							biPhase = -1;
							drawAllBack();
							drawAllKoma();
							killAct( ix );
							break;
					}
					break;

				case 4:	// 操牛
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// Slot 0 receives the cattle's parent object and slot 1 the model that
							// the slave creates under it; both are written by the slave into this
							// master's array. Slot 2 later holds the tail object found by path.
							AW_DROID[ ix ] = new UnityEngine.GameObject[3];
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 280;
							break;

						case 280:	// 牛の出現
							// On the slave's 1 the cattle has appeared. createRiverWave(false) and
							// usiSub(fixPoint, 0) change the board before it is redrawn.
							if( AW_SHARE[ ix ] == 0 ) { return; }
							createRiverWave( false );
							usiSub( fixPoint, 0 );
							drawAllBack();
							AW_PHASE[ ix ] = 281;
							break;

						case 281:
							if( AW_SHARE[ ix ] < 256 ) { return; }
							// AW_COUNT3 counts steps taken (three in all), and AW_COUNT2 becomes 1
							// if a step finds an empty cell. AW_COUNT1 is the direction: 0 to 3
							// move the sprite, and 128 or more skip the board step. It is seeded
							// with -1 before usiDIR and usiVis run.
							AW_COUNT3[ ix ] = 0;
							AW_COUNT2[ ix ] = 0;
							AW_COUNT1[ ix ] = -1;
							usiDIR( ix );
							usiVis( ix );
							AW_PHASE[ ix ] = 284;
							break;

						case 284:
							if( AW_SHARE[ ix ] < 256 ) { return; }
							AW_PHASE[ ix ] = 288;
							break;

						case 288:	// 牛の移動
							// AW_COUNT0 counts down one per frame, and the hoof sound plays at 29
							// and at 14.
							AW_COUNT0[ ix ]--;
							if( ( AW_COUNT0[ ix ] == 29 ) || ( AW_COUNT0[ ix ] == 14 ) ) { playSE( 24, 1, -1 ); }
							h = AW_PX[ ix ];
							i = AW_PY[ ix ];
							// Direction 0 to 3 moves x or y by 70 - AW_COUNT0 * 70 / 30 from
							// AW_PX, AW_PY, so the sprite covers one 70-unit cell over a 30-frame
							// countdown. For example, with AW_COUNT0 at 15, direction 0 places it
							// 35 units right of AW_PX. Any other direction leaves it at AW_PX,
							// AW_PY.
							switch( AW_COUNT1[ ix ] )
							{
								case 0:
									h = AW_PX[ ix ] + 70f - AW_COUNT0[ ix ] * 70f / 30f;
									break;

								case 1:
									i = AW_PY[ ix ] + 70f - AW_COUNT0[ ix ] * 70f / 30f;
									break;

								case 2:
									h = AW_PX[ ix ] - 70f + AW_COUNT0[ ix ] * 70f / 30f;
									break;

								case 3:
									i = AW_PY[ ix ] - 70f + AW_COUNT0[ ix ] * 70f / 30f;
									break;
							}
							overObjectPos( AW_DROID[ ix ][ 0 ], 14, h, i, 0 );

							// 進んだ先の地形を壊す
							if( ( AW_COUNT1[ ix ] < 128 ) && ( AW_COUNT0[ ix ] == 20 ) )
							{
								// At countdown 20 the cell ahead is examined: the current column
								// and row plus this direction's entries in TBL_BITANX and
								// TBL_BITANY (stride 2). Cells off the 12 by 12 board are ignored.
								// A cell with backBoard above 0 is broken by usiSub mode 1 and
								// redrawn; an empty cell sets AW_COUNT2 to 1.
								d = AW_CHRNO[ ix ] + TBL_BITANX[ AW_COUNT1[ ix ] * 2 ];
								g = AW_TYPENO[ ix ] + TBL_BITANY[ AW_COUNT1[ ix ] * 2 ];
								b = g * 12 + d;
								if( ( d >= 0 ) && ( d < 12 ) && ( g >= 0 ) && ( g < 12 ) )
								{
									if( backBoard[ b ] > 0 )
									{
										usiSub( b, 1 );
										drawAllBack();
									}
									else
									{
										AW_COUNT2[ ix ] = 1;
									}
								}
							}
							if( AW_COUNT0[ ix ] > 0 ) { return; }

							// When the countdown ends, the logical cell steps forward by the same
							// table entries, so AW_CHRNO and AW_TYPENO match where the sprite
							// arrived.
							if( AW_COUNT1[ ix ] < 128 )
							{
								AW_CHRNO[ ix ] += TBL_BITANX[ AW_COUNT1[ ix ] * 2 ];
								AW_TYPENO[ ix ] += TBL_BITANY[ AW_COUNT1[ ix ] * 2 ];
							}
							if( TESTSW ) { blogTemp += "　位置:" + ( AW_TYPENO[ ix ] * 12 + AW_CHRNO[ ix ] ) + "　(X:" + AW_CHRNO[ ix ] + "　Y:" + AW_TYPENO[ ix ] + ")に牛。"; }

							// After the first two steps, usiDIR and usiVis prepare the next one
							// and phase 288 repeats. After the third, the tail is looked up and a
							// 40-frame countdown begins.
							if( ++AW_COUNT3[ ix ] < 3 )
							{
								usiDIR( ix );
								usiVis( ix );
								AW_PHASE[ ix ] = 288;
								return;
							}
							// The tail is found by path under the model in slot 1. It is kept in
							// slot 2 so the fade below can reach its material.
							AW_DROID[ ix ][ 2 ] = AW_DROID[ ix ][ 1 ].transform.Find( "cattle_model/tail/tail_top" ).gameObject;
							AW_COUNT0[ ix ] = 40;
							AW_PHASE[ ix ] = PHP_MFIELD_RESTART_CHANGE;
							break;

						case 320:	// 牛が消える
							AW_COUNT0[ ix ]--;
							// Over the last 20 frames the tail fades with alpha AW_COUNT0 * 12,
							// from 240 at 20 down to 0. The change goes to sharedMaterial, which
							// in Unity is shared by every renderer using that material.
							if( AW_COUNT0[ ix ] <= 20 ) { setImageColor( AW_DROID[ ix ][ 2 ].renderer.sharedMaterial, 0x808080, AW_COUNT0[ ix ] * 12 ); }
							if( AW_COUNT0[ ix ] > 0 ) { return; }
							exg.offAnime( AW_DROID[ ix ][ 1 ] );
							killDroid( AW_DROID[ ix ] );
							makeTenMap( true );
							createRiverWave( true );
							flgCalcGeo = true;
							// Instead of ending, the act is handed to the SUIBOTU_MAIN branch at
							// phase 0. That branch performs the biPhase reset and killAct once
							// checkDaba finds nothing.
							AW_ACTNO[ ix ] = SUIBOTU_MAIN;
							AW_PHASE[ ix ] = 0;
							break;

						default:
							biPhase = -1;
							drawAllBack();
							drawAllKoma();
							killAct( ix );
							break;
					}
					break;

				case 8:	// 秘術
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// 秘術発動
							if( AW_SHARE[ ix ] == 0 ) { return; }
							vibOn();

							// 破壊するコマがある場合、演出をして消しておく
							if( komaBoard[ fixPoint ] > 0 )
							{
								// makeAct is given the piece value on fixPoint as the crush act's
								// master, and its returned index d is used to set up that act.
								// AW_CHSTS 0x1000 sends it straight to the spin phase 528, and
								// AW_COUNT3 carries the cell. komaBoard is cleared at once, so the
								// rest of this frame already sees the cell empty.
								d = makeAct( CRUSH_MAIN, 5, komaBoard[ fixPoint ] );
								AW_CHSTS[ d ] = 0x1000;// gun
								AW_COUNT3[ d ] = fixPoint;
								AW_COUNT4[ d ] = 1;
								komaBoard[ fixPoint ] = 0;
							}
							AW_PHASE[ ix ] = 288;
							break;

						case 288:	// 爆発を待つ
							if( AW_SHARE[ ix ] < 256 ) { return; }
							flgCalcGeo = true;
							makeTenMap( true );
							biPhase = -1;
							killAct( ix );
							break;
					}
					break;

				case 9:
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// 秘術発動
							if( AW_SHARE[ ix ] == 0 ) { return; }
							vibOn();
							// 破壊するコマがある場合、演出をして消しておく
							if( komaBoard[ fixPoint ] > 0 )
							{
								d = makeAct( CRUSH_MAIN, 5, komaBoard[ fixPoint ] );
								AW_CHSTS[ d ] = 0x1000;// gun
								AW_COUNT3[ d ] = fixPoint;
								AW_COUNT4[ d ] = 1;
								komaBoard[ fixPoint ] = 0;
							}
							// A 30-frame pause follows the strike. Phase 288 then also needs the
							// slave's 256 before it reads the cell.
							AW_COUNT0[ ix ] = 30;
							AW_PHASE[ ix ] = 288;
							break;

						case 288:
							if( --AW_COUNT0[ ix ] > 0 ) { return; }
							if( AW_SHARE[ ix ] < 256 ) { return; }
							// Like the fire pillar, only a cell whose 0xf0 bits equal 0x50 gets an
							// area. Here checkRiverArea and makeBurnArea mode 0 lay it out, and
							// moveDryArea animates it. The river wave is switched off here and
							// back on when the area has finished.
							if( ( backBoard[ fixPoint ] & 0xf0 ) == 0x50 )
							{
								createRiverWave( false );
								checkRiverArea( fixPoint );
								makeBurnArea( ix, fixPoint, 0 );
								if( AW_COUNT3[ ix ] > 0 ) { playSE( 19, 0, -1 ); }
								AW_DROID[ ix ] = new UnityEngine.GameObject[AW_COUNT3[ ix ]];
								AW_COUNT1[ ix ] = 10;
								AW_PHASE[ ix ] = 304;
							}
							else
							{
								makeTenMap( true );
								flgCalcGeo = true;
								biPhase = -1;
								killAct( ix );
							}
							break;

						case 304:	// 枯れる
							AW_COUNT1[ ix ]++;
							if( moveDryArea( ix ) ) { return; }
							makeTenMap( true );
							createRiverWave( true );
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;
					}
					break;

				case 10:
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							if( plSide != 1 && checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_ITEM, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:
							if( AW_SHARE[ ix ] == 0 ) { return; }
							// This item ends with biPhase -100, where every other item exit uses
							// -1.
							biPhase = -100;
							makeTenMap( true );
							flgCalcGeo = true;
							killAct( ix );
							break;
					}
					break;

				default:
					biPhase = -1;
					drawAllBack();
					drawAllKoma();
					killAct( ix );
					break;
			}
			return;
		}


		// シリアル演出(マジック系)
		if( pmode == EVMOVE_MAIN )
		{
			// Events use the same first-entry setup as items: column and row from fixPoint, then
			// phase 257 in the same call.
			if( ph < 256 ) {
				AW_PX[ ix ] = calTePosX( AW_CHRNO[ ix ] = fc = fixPoint % 12 );
				AW_PY[ ix ] = calTePosY( AW_TYPENO[ ix ] = fc = fixPoint / 12 );
				AW_PHASE[ ix ] = fc = 257;
				ph = fc;
			}

			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }

			// efeEvent selects the event. Cases 2, 5, 8, 9 and 10 only choose a target and pass
			// the act to BIMOVE_MAIN with useItem set, so the item sequences above run for them.
			switch( efeEvent )
			{
				// 落雷
				case 1:
					switch( ph )
					{
						case 257:
							AW_DROID[ ix ] = new UnityEngine.GameObject[1];

							// p collects every cell holding the piece value o (2 when plSide is 1,
							// else 1). The scan runs from 143 down when banrot is set, so the list
							// order follows the rotated board.
							p = new int[144];
							r = 0;
							o = ( plSide != 1 ) ? 1 : 2;

							// 上下逆向き
							if( !banrot ) { m = 0; } else { m = 143; }

							while( banrot ? m >= 0 : m < 144 )
							{
								if( komaBoard[ m ] == o )
								{
									p[ r ++ ] = m;
								}
								if( banrot ) { m -= 1; } else { m += 1; }
							}

							// With no such piece, the board is redrawn and the act ends without
							// any effect.
							if( r==0 )
							{
								drawAllBack( 2, -1 );
								biPhase = -1;
								killAct( ix );
								break;
							}

							// Only the first r entries are shuffled, so p[0] is a random
							// candidate. An aiEvent of 0 or more overrides the choice.
							shuffleArraySR( p, 0, r );

							fixPoint = p[ 0 ];
							if( aiEvent >= 0 ) { fixPoint = aiEvent; }
							if( TESTSW ) { blogTemp += "　位置:" + fixPoint + "　(X:" + ( fixPoint % 12 ) + "　Y:" + ( fixPoint / 12 ) + ")に落雷。"; }

							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_EVENT, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// 落雷まち
							if( AW_SHARE[ ix ] == 0 ) { return; }

							// 破壊するコマを演出をして消しておく
							d = makeAct( CRUSH_MAIN, 5, komaBoard[ fixPoint ] );
							AW_CHSTS[ d ] = 0x1000;// gun
							AW_COUNT3[ d ] = fixPoint;
							AW_COUNT4[ d ] = 1;
							komaBoard[ fixPoint ] = 0;

							drawAllBack( 2, -1 );

							AW_COUNT0[ ix ] = 60;
							AW_PHASE[ ix ] = 288;
							break;

						case 288:
							if( --AW_COUNT0[ ix ] > 0 ) { return; }
							biPhase = -1;
							killAct( ix );
							break;
					}
					break;

				// 寝返り
				case 2:
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							fixPoint = getEventPos( serEvent );
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// Redirects this actor into the item handler with item 1 and phase 0,
							// so the event replays the item animation at the event position.
							useItem = 1;
							AW_ACTNO[ ix ] = BIMOVE_MAIN;
							AW_PHASE[ ix ] = 0;
							break;
					}
					break;

				// 洪水
				case 3:
					switch( ph )
					{
						case 257:
							// The flood uses no slave. The area is laid out at once at the event's
							// position and animated by moveFloodArea until it returns false.
							checkFloodArea();
							a = getEventPos( serEvent );
							makeBurnArea( ix, a, 1 );
							AW_DROID[ ix ] = new UnityEngine.GameObject[AW_COUNT3[ ix ]];
							if( AW_COUNT3[ ix ] > 0 ) { playSE( 19, 0, -1 ); }
							vibOn();

							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// 水効果まち
							AW_COUNT1[ ix ]++;
							if( moveFloodArea( ix, true ) ) { return; }
							makeTenMap( true );
							createRiverWave( true );
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;
					}
					break;

				// 豪雪
				case 4:
					switch( ph )
					{
						case 257:
							// makeSnowArea returns a count, and two droids and two floats are
							// allocated for each unit. The slave is not recorded in AW_SLAVE.
							a = makeSnowArea( ix );
							AW_DROID[ ix ] = new UnityEngine.GameObject[a * 2];
							AW_FARRAY[ ix ] = new float[a * 2];

							AW_COUNT1[ ix ] = 0;
							AW_SHARE[ ix ] = 0;
							makeAct( EFFECT_EVENT, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// 豪雪モード効果まち
							AW_COUNT1[ ix ]++;
							moveSnowArea( ix );
							// moveSnowArea runs every frame regardless. The act leaves only once
							// the slave has signalled and at least 140 frames have passed, then
							// hands over to SUIBOTU_MAIN.
							if( AW_SHARE[ ix ] == 0 ) { return; }
							if( AW_COUNT1[ ix ] < 140 ) { return; }

							makeTenMap( true );
							createRiverWave( true );
							flgCalcGeo = true;
							AW_ACTNO[ ix ] = SUIBOTU_MAIN;
							AW_PHASE[ ix ] = 0;
							break;
					}
					break;

				case 12:
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							// Here the scroll check runs for both sides, whereas the item branches
							// skip it when plSide is 1.
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							AW_SHARE[ ix ] = 0;
							AW_SLAVE[ ix ] = makeAct( EFFECT_EVENT, 6, ix );
							AW_PHASE[ ix ] = 272;
							break;

						case 272:
							if( AW_SHARE[ ix ] == 0 ) { return; }
							vibOn();
							// 破壊するコマがある場合、演出をして消しておく
							if( komaBoard[ fixPoint ] > 0 )
							{
								m = makeAct( CRUSH_MAIN, 5, komaBoard[ fixPoint ] );
								AW_CHSTS[ m ] = 0x1000;// gun
								AW_COUNT3[ m ] = fixPoint;
								AW_COUNT4[ m ] = 1;
								komaBoard[ fixPoint ] = 0;
							}
							AW_COUNT0[ ix ] = 30;
							AW_PHASE[ ix ] = 288;
							break;

						case 288:
							if( --AW_COUNT0[ ix ] > 0 ) { return; }
							if( AW_SHARE[ ix ] < 256 ) { return; }
							if( ( backBoard[ fixPoint ] & 0xf0 ) == 0x50 )
							{
								createRiverWave( false );
								checkRiverArea( fixPoint );
								makeBurnArea( ix, fixPoint, 0 );
								if( AW_COUNT3[ ix ] > 0 ) { playSE( 19, 0, -1 ); }
								AW_DROID[ ix ] = new UnityEngine.GameObject[AW_COUNT3[ ix ]];
								AW_COUNT1[ ix ] = 10;
								AW_PHASE[ ix ] = 304;
							}
							else
							{
								makeTenMap( true );
								flgCalcGeo = true;
								biPhase = -1;
								killAct( ix );
							}
							break;

						case 304:	// 枯れる
							AW_COUNT1[ ix ]++;
							if( moveDryArea( ix ) ) { return; }
							makeTenMap( true );
							createRiverWave( true );
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;
					}
					break;

				// 牛
				case 5:
					switch( ph )
					{
						case 257:
							t = new int[144];
							u = 0;
							v = ( plSide != 1 ) ? 1 : 2;

							// 上下逆向き
							if( !banrot ) { m = 0; } else { m = 143; }

							while( banrot ? m >= 0 : m < 144 )
							{
								if( komaBoard[ m ] == v )
								{
									t[ u ++ ] = m;
								}
								if( banrot ) { m -= 1; } else { m += 1; }
							}

							if( u==0 )
							{
								drawAllBack( 2, -1 );
								biPhase = -1;
								killAct( ix );
								break;
							}

							shuffleArraySR( t, 0, u );

							fixPoint = t[ 0 ];
							if( aiEvent >= 0 ) { fixPoint = aiEvent; }
							if( TESTSW ) { blogTemp += "　位置:" + fixPoint + "　(X:" + ( fixPoint % 12 ) + "　Y:" + ( fixPoint / 12 ) + ")に牛。"; }
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// useItem 4 replays the cattle item at the chosen cell; fixPoint
							// already holds the target.
							useItem = 4;
							AW_ACTNO[ ix ] = BIMOVE_MAIN;
							AW_PHASE[ ix ] = 0;
							break;
					}
					break;

				// 落石
				case 8:
					switch( ph )
					{
						case 257:
							w = new int[144];
							x = 0;
							o = ( plSide != 1 ) ? 1 : 2;

							// 上下逆向き
							if( !banrot ) { m = 0; } else { m = 143; }

							while( banrot ? m >= 0 : m < 144 )
							{
								if( komaBoard[ m ] == o )
								{
									w[ x ++ ] = m;
								}
								if( banrot ) { m -= 1; } else { m += 1; }
							}

							if( x==0 )
							{
								drawAllBack( 2, -1 );
								biPhase = -1;
								killAct( ix );
								break;
							}

							shuffleArraySR( w, 0, x );

							fixPoint = w[ 0 ];
							if( aiEvent >= 0 ) { fixPoint = aiEvent; }
							if( TESTSW ) { blogTemp += "　位置:" + fixPoint + "　(X:" + ( fixPoint % 12 ) + "　Y:" + ( fixPoint / 12 ) + ")に落石。"; }
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// useItem 9 replays item 9's strike at the random cell.
							useItem = 9;
							AW_ACTNO[ ix ] = BIMOVE_MAIN;
							AW_PHASE[ ix ] = 0;
							break;
					}
					break;

				// 寝返り(ランダム)
				case 10:
					switch( ph )
					{
						case 257:
							y = new int[144];
							z = 0;
							o = ( plSide != 1 ) ? 1 : 2;

							// 上下逆向き
							if( !banrot ) { m = 0; } else { m = 143; }

							while( banrot ? m >= 0 : m < 144 )
							{
								if( komaBoard[ m ] == o )
								{
									y[ z ++ ] = m;
								}
								if( banrot ) { m -= 1; } else { m += 1; }
							}

							if( z==0 )
							{
								drawAllBack( 2, -1 );
								biPhase = -1;
								killAct( ix );
								break;
							}

							shuffleArraySR( y, 0, z );

							fixPoint = y[ 0 ];
							if( aiEvent >= 0 ) { fixPoint = aiEvent; }
							if( TESTSW ) { blogTemp += "　位置:" + fixPoint + "　(X:" + ( fixPoint % 12 ) + "　Y:" + ( fixPoint / 12 ) + ")を寝返り。"; }
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// useItem 1 replays the flip item; the same redirect is used by event
							// 2 with a position from getEventPos.
							useItem = 1;
							AW_ACTNO[ ix ] = BIMOVE_MAIN;
							AW_PHASE[ ix ] = 0;
							break;
					}
					break;

				// 爆発
				case 9:
					switch( ph )
					{
						case 257:	// 対象場所から見えない場合、スクロール位置を調整
							a = getEventPos( serEvent );
							fixPoint = a;
							if( TESTSW ) { blogTemp += "　位置:" + fixPoint + "　(X:" + ( fixPoint % 12 ) + "　Y:" + ( fixPoint / 12 ) + ")を爆破。"; }
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 調整応答
							// The fire pillar's slave reads orgItem through getIdxIList to place
							// its start point when plSide is not 2, so it is cleared to -1 before
							// item 2 is replayed.
							orgItem = -1;
							useItem = 2;
							AW_ACTNO[ ix ] = BIMOVE_MAIN;
							AW_PHASE[ ix ] = 0;
							break;
					}
					break;

				// マップ再展開＝小
				case 6:
					switch( ph )
					{
						case 257:	// シリアルマップ展開へスクロール調整
							// checkAdjustSize is given the event's size. If an adjustment starts,
							// boNow is copied into bocat and the scroll limits and soft key scale
							// are recomputed before phase 260 waits on moveAdjustSize.
							if( checkAdjustSize( true, getEventSize( serEvent ) ) )
							{
								bocat = boNow;
								calScrollLimit();
								setSkeyScale();
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustSize( true ) ) { return; }
							goto case 264;

						case 264:
							// The region numbered serEvent + 1 is built as its own layer. The chip
							// map and outline are regenerated, drawn into six AW_DRORAY layers,
							// and the board background is redrawn with 1 + 128 + serEvent.
							AW_DROID[ ix ] = new UnityEngine.GameObject[1];
							AW_DRORAY[ ix ] = new UnityEngine.GameObject[6][];

							makeChipMap( backData, serEvent + 1 );
							makeOutLine( futidata, backData );
							drawLayBack( AW_DRORAY[ ix ], 0, 15 );
							drawAllBack( 15, 1 + 128 + serEvent );

							// An empty parent collects the six layers and every piece on a cell
							// whose bits 12 to 15 equal serEvent + 1. Moving that one parent then
							// moves the whole region and its pieces together.
							AW_DROID[ ix ][ 0 ] = new UnityEngine.GameObject( "KAO" );
							setObjectPos( AW_DROID[ ix ][ 0 ], 0, 0, 0 );

							// 顔
							a = 0;
							while( a < 6 )
							{
								setOyakoDroid( AW_DROID[ ix ], 0, AW_DRORAY[ ix ][ 0 + a ] );
								++a;
							}
							a = 0;
							while( a < 144 )
							{
								if( ( komaBoard[ a ] > 0 ) && ( (int) ( ( backBoard[ a ] & 0xf000 ) >> 12 ) == ( serEvent + 1 ) ) )
								{
									setOyakoDroid( AW_DROID[ ix ], 0, boardObject[ 6 ], a );
								}
								++a;
							}
							setObjectPos( AW_DROID[ ix ][ 0 ], 0, 0, -0.1f );

							// The high 16 bits of the event record hold the move: bits 4 to 7 give
							// the distance in cells (AW_COUNT1) and bits 8 to 11 give the
							// direction 0 to 3 (AW_COUNT2). For example, 0x0213 gives distance 1
							// and direction 2. With banrot the direction is turned by two.
							a = recordData[ REC_SV_EVENT + serEvent ] >> 16;
							AW_COUNT1[ ix ] = ( a >> 4 ) & 0x0f;
							AW_COUNT2[ ix ] = ( a >> 8 ) & 0x0f;
							if( banrot ) { AW_COUNT2[ ix ] = ( AW_COUNT2[ ix ] + 2 ) % 4; }

							vibOn();
							playSE( 30, 0, -1 );

							AW_COUNT0[ ix ] = 0;
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// マップ移動
							AW_COUNT0[ ix ]++;
							a = AW_COUNT0[ ix ];
							// Eased slide: offset = d*35*(1 - cos(pi*t/(d*40))) for distance d. It
							// reaches d*70, one 70-unit cell per unit of distance, after d*40
							// frames. With d = 2, that is 80 frames ending at 140.
							b = AW_COUNT1[ ix ] * 40;
							ad = AW_COUNT1[ ix ] * 35 - Mathf.Cos( a * Mathf.PI / b ) * AW_COUNT1[ ix ] * 35;

							switch( AW_COUNT2[ ix ] )
							{
								case 0:	// 右に退避
									setObjectPos( AW_DROID[ ix ][ 0 ], ad, 0, 0 );
									break;

								case 1:	// 上に退避
									setObjectPos( AW_DROID[ ix ][ 0 ], 0, ad, 0 );
									break;

								case 2:	// 左に退避
									setObjectPos( AW_DROID[ ix ][ 0 ], -ad, 0, 0 );
									break;

								default:// 下に退避
									setObjectPos( AW_DROID[ ix ][ 0 ], 0, -ad, 0 );
									break;
							}
							// After the slide, a 6-frame wait runs before the board arrays are
							// rewritten.
							if( a >= AW_COUNT1[ ix ] * 40 )
							{
								AW_PHASE[ ix ] = 288;
								AW_COUNT0[ ix ] = 6;
							}
							break;

						case 288:	// 画面が表示位置から来るまで待つ
							if( --AW_COUNT0[ ix ] > 0 ) { return; }

							// シリアルマップの領域をずらす
							if( AW_COUNT2[ ix ] >= 2 )
							{
								// Directions 2 and 3 move cells to lower indices (by d or 12*d),
								// so the scan runs upward and each source is read before any write
								// lands on it. Directions 0 and 1 move up and scan down for the
								// same reason. For example, direction 3 with distance 2 moves
								// index 54 to 30. Each vacated cell is zeroed in both arrays.
								ah = AW_COUNT1[ ix ] * ( AW_COUNT2[ ix ] != 2 ? -12 : -1 );
								a = 0;
								while( a < 144 )
								{
									if( (int) ( ( backBoard[ a ] & 0xf000 ) >> 12 ) == ( serEvent + 1 ) )
									{
										backBoard[ a + ah ] = backBoard[ a ];
										komaBoard[ a + ah ] = komaBoard[ a ];
										backBoard[a] = 0;
										komaBoard[a] = 0;
									}
									++a;
								}
							}
							else
							{
								// Upward shift: direction 1 moves by 12 per unit of distance and
								// direction 0 by 1. For example, distance 2 in direction 1 moves
								// index 30 to 54.
								al = AW_COUNT1[ ix ] * ( AW_COUNT2[ ix ] != 0 ? 12 : 1 );
								a = 143;
								while( a >= 0 )
								{
									if( (int) ( ( backBoard[ a ] & 0xf000 ) >> 12 ) == ( serEvent + 1 ) )
									{
										backBoard[ a + al ] = backBoard[ a ];
										komaBoard[ a + al ] = komaBoard[ a ];
										backBoard[a] = 0;
										komaBoard[a] = 0;
									}
									--a;
								}
							}

							drawAllBack();
							drawAllKoma();
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;

						default:
							biPhase = -1;
							drawAllBack();
							drawAllKoma();
							killAct( ix );
							break;
					}
					break;

				// マップ再展開＝大
				case 7:
					switch( ph )
					{
						case 257:	// シリアルマップ展開へスクロール調整
							aevFlag |= 0x100;
							aisup = null;
							if( checkAdjustSize( true, getEventSize( serEvent ) ) )
							{
								bocat = boNow;
								calScrollLimit();
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustSize( true ) ) { return; }
							goto case 264;

						case 264:
							createRiverWave( false );
							// The camera position is saved so the shake in phase 272 is applied
							// around it and restored exactly when the move finishes.
							AW_PX[ ix ] = gacame.transform.position.x;
							AW_PY[ ix ] = gacame.transform.position.y;
							AW_PZ[ ix ] = gacame.transform.position.z;

							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							AW_DRORAY[ ix ] = new UnityEngine.GameObject[12][];

							// Two regions are built: region 1 into layers 0 to 5 and region 2 into
							// layers 6 to 11, each under its own parent. Pieces attach to the
							// parent whose bits 12 to 15 match their cell (0x1000 or 0x2000).
							makeChipMap( backData, 1 );
							makeOutLine( futidata, backData );
							drawLayBack( AW_DRORAY[ ix ], 0, 63 );
							makeChipMap( backData, 2 );
							makeOutLine( futidata, backData );
							drawLayBack( AW_DRORAY[ ix ], 6, 15 );
							drawAllBack( 15, 0 );

							AW_DROID[ ix ][ 0 ] = new UnityEngine.GameObject( "KAO" );
							setObjectPos( AW_DROID[ ix ][ 0 ], 0, 0, 0 );
							AW_DROID[ ix ][ 1 ] = new UnityEngine.GameObject( "KAO" );
							setObjectPos( AW_DROID[ ix ][ 1 ], 0, 0, 0 );

							// 扉の顔
							a = 0;
							while( a < 6 )
							{
								setOyakoDroid( AW_DROID[ ix ], 0, AW_DRORAY[ ix ][ 0 + a ] );
								setOyakoDroid( AW_DROID[ ix ], 1, AW_DRORAY[ ix ][ 6 + a ] );
								++a;
							}
							a = 0;
							while( a < 144 )
							{
								if( komaBoard[ a ] > 0 )
								{
									if( ( backBoard[ a ] & 0xf000 ) == 0x1000 )
									{
										setOyakoDroid( AW_DROID[ ix ], 0, boardObject[ 6 ], a );
									}
									else if( ( backBoard[ a ] & 0xf000 ) == 0x2000 )
									{
										setOyakoDroid( AW_DROID[ ix ], 1, boardObject[ 6 ], a );
									}
								}
								++a;
							}
							setObjectPos( AW_DROID[ ix ][ 0 ], 0, 0, -0.1f );
							setObjectPos( AW_DROID[ ix ][ 1 ], 0, 0, -0.1f );

							a = recordData[ REC_SV_EVENT + serEvent ] >> 16;
							AW_COUNT1[ ix ] = ( a >> 4 ) & 0x0f;
							AW_COUNT2[ ix ] = ( a >> 8 ) & 0x0f;
							if( banrot ) { AW_COUNT2[ ix ] = ( AW_COUNT2[ ix ] + 2 ) % 4; }

							vibOn();
							playSE( 32, 0, -1 );

							AW_COUNT0[ ix ] = 0;
							AW_PHASE[ ix ] = 272;
							break;

						case 272:	// マップ移動
							AW_COUNT0[ ix ]++;
							// 移動はイージングせず
							a = AW_COUNT0[ ix ];

							// 経過は線型ベクトルで 操作しやすくする 
							mesvec3.x = AW_PX[ ix ];
							// (dTiming & 0x02) is 0 or 2, so the camera jumps between its saved y
							// and 8 units above while the regions move.
							mesvec3.y = AW_PY[ ix ] + ( dTiming & 0x02 ) * 4;
							mesvec3.z = AW_PZ[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							// Linear motion at 70/60 units per frame, with the two parents moving
							// in opposite directions. After d*60 frames each has moved d*70, one
							// cell per unit of distance.
							switch( AW_COUNT2[ ix ] )
							{
								case 0:	// 右
									b = a;
									setObjectPos( AW_DROID[ ix ][ 0 ], b * 70f / 60f, 0, 0 );
									setObjectPos( AW_DROID[ ix ][ 1 ], -b * 70f / 60f, 0, 0 );
									break;

								case 1:	// 上
									b = a;
									setObjectPos( AW_DROID[ ix ][ 0 ], 0, b * 70f / 60f, 0 );
									setObjectPos( AW_DROID[ ix ][ 1 ], 0, -b * 70f / 60f, 0 );
									break;

								case 2:	// 左
									b = a;
									setObjectPos( AW_DROID[ ix ][ 0 ], -b * 70f / 60f, 0, 0 );
									setObjectPos( AW_DROID[ ix ][ 1 ], b * 70f / 60f, 0, 0 );
									break;

								default:// 下
									b = a;
									setObjectPos( AW_DROID[ ix ][ 0 ], 0, -b * 70f / 60f, 0 );
									setObjectPos( AW_DROID[ ix ][ 1 ], 0, b * 70f / 60f, 0 );
									break;
							}
							// The saved camera position is put back at the end of the move, so the
							// shake leaves no offset behind.
							if( a >= AW_COUNT1[ ix ] * 60 )
							{
								AW_PHASE[ ix ] = 288;
								AW_COUNT0[ ix ] = 6;

								mesvec3.x = AW_PX[ ix ];
								mesvec3.y = AW_PY[ ix ];
								mesvec3.z = AW_PZ[ ix ];
								gacame.transform.position = mesvec3;
								mesvec3.z = BCAM_BZ;
								cbase.transform.position = mesvec3;
							}
							break;

						case 288:	// 画面が表示位置から来るまで待つ
							if( --AW_COUNT0[ ix ] > 0 ) { return; }

							if( AW_COUNT2[ ix ] >= 2 )	// 扉の領域をずらす
							{
								// Region 1 moves by ar and region 2 by -ar. Each region's scan
								// order puts reading a source ahead of any write to it, as in
								// event 6.
								ar = AW_COUNT1[ ix ] * ( AW_COUNT2[ ix ] != 2 ? -12 : -1 );
								a = 0;
								while( a < 144 )
								{
									if( ( backBoard[ a ] & 0xf000 ) == 0x1000 )
									{
										backBoard[ a + ar ] = backBoard[ a ];
										komaBoard[ a + ar ] = komaBoard[ a ];
										backBoard[a] = 0;
										komaBoard[a] = 0;
									}
									++a;
								}
								a = 143;
								while( a >= 0 )
								{
									if( ( backBoard[ a ] & 0xf000 ) == 0x2000 )
									{
										backBoard[ a - ar ] = backBoard[ a ];
										komaBoard[ a - ar ] = komaBoard[ a ];
										backBoard[a] = 0;
										komaBoard[a] = 0;
									}
									--a;
								}
							}
							else
							{
								// Same split for directions 0 and 1: region 1 moves up by @as
								// while scanning down, and region 2 moves down while scanning up.
								@as = AW_COUNT1[ ix ] * ( AW_COUNT2[ ix ] != 0 ? 12 : 1 );
								a = 143;
								while( a >= 0 )
								{
									if( ( backBoard[ a ] & 0xf000 ) == 0x1000 )
									{
										backBoard[ a + @as ] = backBoard[ a ];
										komaBoard[ a + @as ] = komaBoard[ a ];
										backBoard[a] = 0;
										komaBoard[a] = 0;
									}
									--a;
								}
								a = 0;
								while( a < 144 )
								{
									if( ( backBoard[ a ] & 0xf000 ) == 0x2000 )
									{
										backBoard[ a - @as ] = backBoard[ a ];
										komaBoard[ a - @as ] = komaBoard[ a ];
										backBoard[a] = 0;
										komaBoard[a] = 0;
									}
									++a;
								}
							}

							drawAllBack();
							drawAllKoma();
							// createRiverWave(true) here pairs with the false call at the start of
							// this event, the same pairing used around the flood and dry
							// sequences.
							createRiverWave( true );
							flgCalcGeo = true;
							biPhase = -1;
							killAct( ix );
							break;

						default:
							biPhase = -1;
							drawAllBack();
							drawAllKoma();
							killAct( ix );
							break;
					}
					break;

				default:
					biPhase = -1;
					drawAllBack();
					drawAllKoma();
					killAct( ix );
					break;
			}
			return;
		}

		// 水飛沫
		if( pmode == SUIBOTU_MAIN )
		{
			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }
			switch( ph )
			{
				case 0:
					// checkDaba returns a cell, or a negative value when there is none. Each cell
					// found gets a flood area, animated in phase 16. Phase 16 then jumps back to
					// 0, so the check repeats until nothing is left, and the act ends with biPhase
					// -1.
					if( ( a = checkDaba() ) < 0 )
					{
						biPhase = -1;
						killAct( ix );
						return;
					}
					checkFloodArea();
					makeBurnArea( ix, a, 1 );
					AW_DROID[ ix ] = new UnityEngine.GameObject[AW_COUNT3[ ix ]];
					if( AW_COUNT3[ ix ] > 0 ) { playSE( 19, 0, -1 ); }
					vibOn();

					AW_COUNT1[ ix ] = 10;
					AW_PHASE[ ix ] = 16;
					break;

				case 16:	// 出現まち
					AW_COUNT1[ ix ]++;
					if( moveFloodArea( ix, false ) ) { return; }
					makeTenMap( true );
					createRiverWave( true );
					flgCalcGeo = true;
					goto case 0;
			}
			return;
		}


		// フェクト
		if( pmode == EFFECT_ITEM || pmode == EFFECT_EVENT )
		{
			// Effect acts start at phase 0, unlike the movers' check for phases below 256. They
			// take their cell from fixPoint the same way and then run phase 1.
			if( ph == 0 ) {
				AW_PX[ ix ] = calTePosX( AW_CHRNO[ ix ] = fc = fixPoint % 12 );
				AW_PY[ ix ] = calTePosY( AW_TYPENO[ ix ] = fc = fixPoint / 12 );
				AW_PHASE[ ix ] = fc = 1;
				ph = fc;
			}

			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }

			// Items use useItem as is, and events are offset by 256 so both share one switch:
			// event 1 becomes 257, event 4 becomes 260 and event 12 becomes 268.
			if( pmode == EFFECT_ITEM ) { a = useItem; } else { a = efeEvent + 256; }
			switch( a )
			{
				case 0:	// 火の粉
					switch( ph )
					{
						case 1:
							// The sprite is created 1500 units above the cell. The overObjectPos
							// call right after it moves it to AW_PY + AW_SDY - 20.
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							AW_ANGLE[ ix ] = 0;
							AW_SDY[ ix ] = 0;
							a = gsb.calBICode( 0 ) - 1;
							exg.drawZoomImage( matbox[ 3 ], AW_PX[ ix ], AW_PY[ ix ] + 1500, -25, eda.DTBL_ITEM_LIST[ a * 8 + 0 ], eda.DTBL_ITEM_LIST[ a * 8 + 1 ], 100, 100, 16522, 185.66371f, 185.66371f, drobal[ 7 ], AW_DROID[ ix ], 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3050;
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ] - 20, 0 );
							AW_COUNT1[ ix ] = 20;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// はね
							// AW_COUNT1 counts 20 down to 0, and AW_SDY is derived from calVeroDev
							// over that count, scaled by -20*pi.
							if( ( AW_COUNT1[ ix ] -= 1 ) < 0 ) { AW_COUNT1[ ix ] = 0; }
							AW_SDY[ ix ] = ( 1 - gsb.calVeroDev( 0, 2, AW_COUNT1[ ix ], 20 ) ) * -1 * Mathf.PI * 20;
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ] - 20, 0 );
							if( AW_COUNT1[ ix ] > 0 ) { return; }
							AW_COUNT1[ ix ] = 30;
							AW_PHASE[ ix ] = 18;
							break;

						case 18:	// ぬれて消える
							if( --AW_COUNT1[ ix ] > 0 ) { return; }
							AW_PHASE[ ix ] = 20;
							break;

						case 20:	// ぬれて消える
							// AW_SDY climbs by 1 per frame toward 0. x swings with
							// sin(-AW_SDY/10)*40, and the size is 60 - 2*AW_SDY, which ends at 60.
							// The phase finishes when AW_SDY reaches 0.
							if( ( AW_SDY[ ix ] += 1 ) >= 0 ) { AW_SDY[ ix ] = 0; }
							overObjectPos( AW_DROID[ ix ][ 0 ], 14, AW_PX[ ix ] + Mathf.Sin( -AW_SDY[ ix ] / 10 ) * 40, AW_PY[ ix ] + AW_SDY[ ix ] + Mathf.Abs( Mathf.Cos( -AW_SDY[ ix ] / 10 ) * 10 ) - 20, 0 );
							setSpriteSize( AW_DROID[ ix ][ 0 ], 60 - AW_SDY[ ix ] * 2, 60 - AW_SDY[ ix ] * 2 );
							if( AW_SDY[ ix ] < 0 ) { return; }
							playSE( 12, 0, -1 );
							AW_PHASE[ ix ] = 24;
							break;

						case 24:	// ぬれて消える
							if( ( AW_COUNT1[ ix ] -= 10 ) <= 0 ) { AW_COUNT1[ ix ] = 0; }
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT1[ ix ], true );
							if( AW_COUNT1[ ix ] > 0 ) { return; }
							killDroid( AW_DROID[ ix ], 0, 1 );
							// Item 0's slave signals its master only with 1, after the fade; the
							// master's phase 272 needs nothing more.
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;
							killAct( ix );
							break;
					}
					break;

				case 2:	// 火柱
					switch( ph )
					{
						case 1:
							// On side 2 the pillar drops from a fixed point above the cell (phase
							// 4097). Otherwise it starts from the list slot that getIdxIList
							// returns for orgItem.
							if( plSide == 2 ) { goto case 4097; }
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							AW_FARRAY[ ix ] = new float[6];
							a = getIdxIList( plSide, orgItem );
							mesvec3 = drobal[ (int)( ( plSide != 1 ) ? 30 : 55 ) + 1 ].transform.position;
							mesvec3.x += a * ILSTEP_X - 15;
							mesvec3.y += 40;
							// 座標をブロックに合わせて変換
							mesvec3 = uiCamera.WorldToViewportPoint( mesvec3 );
							// The point starts in UI camera space. Going through viewport
							// coordinates maps it into the battle camera's world, and subtracting
							// drobal[7]'s position makes it local to the parent the sprite is
							// drawn under.
							mesvec3 = btCamera.ViewportToWorldPoint( mesvec3 );

							mesvec3 -= drobal[ 7 ].transform.position;
							AW_FARRAY[ ix ][ 0 ] = mesvec3.x;
							AW_FARRAY[ ix ][ 1 ] = -mesvec3.y;
							AW_FARRAY[ ix ][ 2 ] = mesvec3.z;

							// End point: the cell's position with z -20.
							AW_FARRAY[ ix ][ 3 ] = AW_PX[ ix ];
							AW_FARRAY[ ix ][ 4 ] = AW_PY[ ix ];
							AW_FARRAY[ ix ][ 5 ] = -20;

							a = gsb.calBICode( 2 ) - 1;
							exg.drawZoomImage( matbox[ 3 ], AW_FARRAY[ ix ][ 0 ], AW_FARRAY[ ix ][ 1 ], AW_FARRAY[ ix ][ 2 ], eda.DTBL_ITEM_LIST[ a * 8 + 0 ], eda.DTBL_ITEM_LIST[ a * 8 + 1 ], 100, 100, 20618, 100, 100, drobal[ 7 ], AW_DROID[ ix ], 0 );
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, 0, true );
							AW_DROID[ ix ][ 0 ].SetActive( true );

							AW_COUNT0[ ix ] = 0;
							AW_COUNT2[ ix ] = 10;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// alpha up
							AW_COUNT0[ ix ]++;
							// Fades in over AW_COUNT2 = 10 frames, with alpha AW_COUNT0*255/10.
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, ( AW_COUNT0[ ix ] * 255 / AW_COUNT2[ ix ] ), true );

							if( AW_COUNT0[ ix ] < AW_COUNT2[ ix ] ) { return; }

							// Flight time grows with distance: 30 + min(distance, 600)/40 frames,
							// so 30 to 45. For example, a distance of 400 gives 40 frames.
							au = AW_FARRAY[ ix ][ 2 ] - AW_FARRAY[ ix ][ 0 ];
							bo = AW_FARRAY[ ix ][ 3 ] - AW_FARRAY[ ix ][ 1 ];
							a = (int) Mathf.Sqrt( au * au + bo * bo );
							AW_COUNT2[ ix ] = 30 + ( a > 600 ? 600 : a ) / 40;
							playSE( 27, 2, -1 );

							AW_COUNT0[ ix ] = 0;
							AW_PHASE[ ix ] = 18;
							break;

						case 18:	// 飛んでくる演出
							AW_COUNT0[ ix ]++;
							// aw runs from 0 to 1 over the flight. Each coordinate is interpolated
							// linearly from start to end, and y adds calThrow scaled by -160 for
							// the arc.
							aw = (float) AW_COUNT0[ ix ] / (float) AW_COUNT2[ ix ];
							overObjectPos( AW_DROID[ ix ][ 0 ], 15, ( AW_FARRAY[ ix ][ 3 ] - AW_FARRAY[ ix ][ 0 ] ) * aw + AW_FARRAY[ ix ][ 0 ], ( AW_FARRAY[ ix ][ 4 ] - AW_FARRAY[ ix ][ 1 ] ) * aw + AW_FARRAY[ ix ][ 1 ] + gsb.calThrow( 0.1f, AW_COUNT0[ ix ], AW_COUNT2[ ix ] / 2f, AW_COUNT2[ ix ] ) * -160, ( AW_FARRAY[ ix ][ 5 ] - AW_FARRAY[ ix ][ 2 ] ) * aw + AW_FARRAY[ ix ][ 2 ] );
							if( AW_COUNT0[ ix ] < AW_COUNT2[ ix ] ) { return; }
							goto case 24;

						case 24:	// 着弾
							// Impact sends 1 to the master, releasing its phase 265. The explosion
							// prefab goes into slot 1, and the camera's y is saved as the base for
							// the shake.
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;
							killDroid( AW_DROID[ ix ], 0, 1 );
							playSE( 10, 0, -1 );
							vibOn();
							exg.makeModel( "prefab/CFX/CFX_GroundExplosion", AW_PX[ ix ], AW_PY[ ix ], -5, 16384, drobal[ 7 ], AW_DROID[ ix ], 1, 1, Quaternion.Euler( 45, 0, 0 ) );
							exg.setQueueChild( AW_DROID[ ix ][ 1 ], 3500 );
							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 8;
							AW_PHASE[ ix ] = 33;
							break;

						case 33:	// カメラ揺れ
							// The shake amplitude AW_DIST falls by 0.2 per frame from 8, about 40
							// frames. The y offset is (dTiming & 2) * AW_DIST, alternating between
							// 0 and twice the amplitude, and cbase follows the camera at z
							// BCAM_BZ.
							if( ( AW_DIST[ ix ] -= 0.2f ) <= 0 ) { AW_DIST[ ix ] = 0; }
							mesvec3 = gacame.transform.position;
							mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							if( AW_DIST[ ix ] > 0 ) { return; }

							// 256 releases the master's phase 288, which then reads the target
							// cell.
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							AW_PHASE[ ix ] = 34;
							break;

						case 34:	// 揺れまち
							// Waits until slot 1 compares equal to null, which for a Unity object
							// also holds once it has been destroyed.
							if( AW_DROID[ ix ][ 1 ] != null ) { return; }
							killAct( ix );
							break;

						case 4097:
							playSE( 27, 2, -1 );
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];

							a = gsb.calBICode( 2 ) - 1;
							// Side-2 path: the sprite starts at y -840, z -300, at alpha 0 and
							// half scale.
							exg.drawZoomImage( matbox[ 3 ], AW_PX[ ix ], -840, -300, eda.DTBL_ITEM_LIST[ a * 8 + 0 ], eda.DTBL_ITEM_LIST[ a * 8 + 1 ], 100, 100, 16522, 100, 100, drobal[ 7 ], AW_DROID[ ix ], 0 );
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, 0, true );

							mesvec3.x = mesvec3.y = mesvec3.z = 0.5f;
							AW_DROID[ ix ][ 0 ].transform.localScale = mesvec3;

							AW_COUNT0[ ix ] = 0;
							AW_PHASE[ ix ] = PHP_MFIELD_BASE_FTUTO;
							break;

						case 4112:
							AW_COUNT0[ ix ] ++;
							// Over 60 frames, alpha rises for the first 10 (25*count + 5, reaching
							// 255 at 10). The sprite moves from y -840 to AW_PY and from z -300 to
							// 0 as ax goes from 1 to 0. Scale follows (1 - cos(pi*t/60))/4 + 0.5,
							// from 0.5 at t = 0 to 1.0 at t = 60.
							if( AW_COUNT0[ ix ] <= 10 ) { setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT0[ ix ] * 25 + 5, true ); }
							ax = ( 1 - gsb.calVeroDev( 0, 1, AW_COUNT0[ ix ], 60 ) );
							overObjectPos( AW_DROID[ ix ][ 0 ], 11, 0, AW_PY[ ix ] - ( AW_PY[ ix ] + 840 ) * ax, ax * -300 );

							ax = ( ( 1 - Mathf.Cos( AW_COUNT0[ ix ] * Mathf.PI/ 60 ) ) / 4 + 0.5f );
							mesvec3.x = mesvec3.y = mesvec3.z = ax;
							AW_DROID[ ix ][ 0 ].transform.localScale = mesvec3;

							if( AW_COUNT0[ ix ] < 60 ) { return; }

							goto case 24;
					}
					break;

				case 1:	// 寝返り
					switch( ph )
					{
						case 1:
							// y uses calTePosYI here, replacing the calTePosY value set at phase
							// 0.
							AW_PY[ ix ] = calTePosYI( AW_TYPENO[ ix ] );
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							AW_ANGLE[ ix ] = 0;
							AW_SDY[ ix ] = 0;
							a = gsb.calBICode( 1 ) - 1;
							exg.drawZoomImage( matbox[ 3 ], AW_PX[ ix ], AW_PY[ ix ] + 1500, -25, eda.DTBL_ITEM_LIST[ a * 8 + 0 ], eda.DTBL_ITEM_LIST[ a * 8 + 1 ], 100, 100, 16522, 185.66371f, 185.66371f, drobal[ 7 ], AW_DROID[ ix ], 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3050;
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ] - 20, 0 );
							AW_COUNT1[ ix ] = 20;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// はね
							if( ( AW_COUNT1[ ix ] -= 1 ) < 0 ) { AW_COUNT1[ ix ] = 0; }
							AW_SDY[ ix ] = ( 1 - gsb.calVeroDev( 0, 2, AW_COUNT1[ ix ], 20 ) ) * -1 * Mathf.PI * 20;
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ] - 20, 0 );
							if( AW_COUNT1[ ix ] > 0 ) { return; }
							AW_COUNT1[ ix ] = 30;
							AW_PHASE[ ix ] = 18;
							break;

						case 18:	// ぬれて消える
							if( --AW_COUNT1[ ix ] > 0 ) { return; }
							AW_PHASE[ ix ] = 20;
							break;

						case 20:	// ぬれて消える
							if( ( AW_SDY[ ix ] += 1 ) >= 0 ) { AW_SDY[ ix ] = 0; }
							overObjectPos( AW_DROID[ ix ][ 0 ], 14, AW_PX[ ix ] + Mathf.Sin( -AW_SDY[ ix ] / 10 ) * 40, AW_PY[ ix ] + AW_SDY[ ix ] + Mathf.Abs( Mathf.Cos( -AW_SDY[ ix ] / 10 ) * 10 ) - 20, 0 );
							setSpriteSize( AW_DROID[ ix ][ 0 ], 60 - AW_SDY[ ix ] * 2, 60 - AW_SDY[ ix ] * 2 );
							if( AW_SDY[ ix ] < 0 ) { return; }
							AW_PHASE[ ix ] = 24;
							break;

						case 24:	// alpha down
							if( ( AW_COUNT1[ ix ] -= 10 ) <= 0 ) { AW_COUNT1[ ix ] = 0; }
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT1[ ix ], true );
							if( AW_COUNT1[ ix ] > 0 ) { return; }
							killDroid( AW_DROID[ ix ], 0, 1 );
							// A 30-frame pause separates the fade of the falling sprite from the
							// flip.
							AW_COUNT0[ ix ] = 30;
							AW_PHASE[ ix ] = 28;
							break;

						case 28:	// 伏線待ち
							if( --AW_COUNT0[ ix ] > 0 ) { return; }
							// Signals 1 and starts the glow prefab in slot 1.
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;
							exg.makeModel( "prefab/metafab", AW_PX[ ix ], AW_PY[ ix ], -95, 16384, drobal[ 7 ], AW_DROID[ ix ], 1, 1, quazero );
							AW_DROID[ ix ][ 1 ].renderer.material.renderQueue = 3050;

							// 反転するコマ
							a = vsColor[ plSide - 1 ];
							// A second sprite in colour vsColor[plSide - 1] is drawn over the
							// piece, 0.1 nearer on z, at alpha 0. Both get the same render queue
							// so they draw in a fixed order.
							exg.drawZoomImage( matbox[ 20 ], AW_PX[ ix ], AW_PY[ ix ], boardObject[ 6 ][ fixPoint ].transform.localPosition.z - 0.1f, eda.DTBL_KOMA_BOARD[ a * 2 + 0 ], eda.DTBL_KOMA_BOARD[ a * 2 + 1 ], 128, 128, 16522, 128, 128, drobal[ 7 ], AW_DROID[ ix ], 0 );
							AW_DROID[ ix ][ 0 ].transform.localRotation = Quaternion.Euler( 350, 0, 0 );
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3050;
							boardObject[ 6 ][ fixPoint ].renderer.material.renderQueue = 3050;
							AW_COUNT1[ ix ] = 26;
							AW_PHASE[ ix ] = 32;
							playSE( 42, 3, -1 );
							playSE( 11, 0, -1 );
							break;

						case 32:	// 跳ねて反転
							AW_COUNT1[ ix ]--;
							// For 26 frames, ay = sin(pi*count/26) rises and falls, lifting piece
							// and overlay by up to 40 units and scaling them up to 1.5. The
							// overlay's alpha is 0 for counts 15 and above, climbs 51 per frame
							// from 14 to 10, and stays at 255 below 10.
							ay = Mathf.Sin( Mathf.PI * AW_COUNT1[ ix ] / 26 );
							overObjectPos( boardObject[ 6 ][ fixPoint ], 10, 0, AW_PY[ ix ] - ay * 40, 0 );
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] - ay * 40, 0 );
							a = AW_COUNT1[ ix ];
							a = a <= 15 ? ( a >= 10 ? ( 15 - a ) * 51 : 255 ) : 0;
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, a );
							mesvec3.x = mesvec3.y = mesvec3.z = 1 + ay / 2;
							boardObject[ 6 ][ fixPoint ].transform.localScale = mesvec3;
							AW_DROID[ ix ][ 0 ].transform.localScale = mesvec3;
							if( AW_COUNT1[ ix ] > 0 ) { return; }
							// At the end the master gets 256 and its phase 268 writes the board
							// data. The real piece is redrawn for plSide and the overlay freed.
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							drawKoma( fixPoint % 12, fixPoint / 12, plSide );
							killDroid( AW_DROID[ ix ], 0, 1 );
							AW_PHASE[ ix ] = 33;
							break;

						case 33:	// 発光待ち
							// The act lingers until isLifePar reports that the glow in slot 1 has
							// finished.
							if( isLifePar( AW_DROID[ ix ][ 1 ] ) ) { return; }
							killAct( ix );
							break;
					}
					break;

				case 8:	// 秘術
					switch( ph )
					{
						case 1:	// フェクト
							// Slots 0 to 2 hold three flying sprites and slot 3 holds the glow
							// prefab.
							AW_DROID[ ix ] = new UnityEngine.GameObject[4];
							AW_FARRAY[ ix ] = new float[6];
							// Side 1 flies from its list slot, with flight time from distance as
							// in the fire pillar. Other sides start from a fixed point above the
							// cell, and their flight always lasts 60 frames.
							if( plSide == 1 )
							{
								a = getIdxIList( plSide, orgItem );
								mesvec3 = drobal[ (int)( ( plSide != 1 ) ? 30 : 55 ) + 1 ].transform.position;
								mesvec3.x += a * ILSTEP_X - 15;
								mesvec3.y += 40;

								// 座標をブロックに合わせて変換
								mesvec3 = uiCamera.WorldToViewportPoint( mesvec3 );
								mesvec3 = btCamera.ViewportToWorldPoint( mesvec3 );
								mesvec3 -= drobal[ 7 ].transform.position;
								AW_FARRAY[ ix ][ 0 ] = mesvec3.x;
								AW_FARRAY[ ix ][ 1 ] = -mesvec3.y;
								AW_FARRAY[ ix ][ 2 ] = mesvec3.z;
							} else {
								AW_FARRAY[ ix ][ 0 ] = AW_PX[ ix ] + 2;
								AW_FARRAY[ ix ][ 1 ] = -852;
								AW_FARRAY[ ix ][ 2 ] = -322;
							}

							AW_FARRAY[ ix ][ 3 ] = AW_PX[ ix ] + 2;
							AW_FARRAY[ ix ][ 4 ] = AW_PY[ ix ] - 12;
							AW_FARRAY[ ix ][ 5 ] = -22;

							if( plSide == 1 )
							{
								bb = AW_FARRAY[ ix ][ 2 ] - AW_FARRAY[ ix ][ 0 ];
								bo = AW_FARRAY[ ix ][ 3 ] - AW_FARRAY[ ix ][ 1 ];
								a = (int) Mathf.Sqrt( bb * bb + bo * bo );
								AW_COUNT2[ ix ] = 30 + ( a > 600 ? 600 : a ) / 40;
							} else {
								AW_COUNT2[ ix ] = 60;
							}

							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 8;
							AW_COUNT0[ ix ] = 0;
							AW_PHASE[ ix ] = 16;
							goto case 16;

						case 16:	// 飛んでくる演出
						case 32:
							for( a = 0; a < 3; a++ )
							{
								// The three sprites launch 12 frames apart: sprite a is at b =
								// AW_COUNT0 - 12*a. It is drawn at b = 0, flies while 0 < b <=
								// AW_COUNT2, and lands at b = AW_COUNT2.
								b = AW_COUNT0[ ix ] - ( a * 12 );
								if( b < 0 ) { continue; }

								if( b == 0 )
								{
									playSE( 27, a != 1 ? 2 : 0, -1 );
									exg.drawZoomImage( matbox[ 23 ], AW_FARRAY[ ix ][ 0 ], AW_FARRAY[ ix ][ 1 ], AW_FARRAY[ ix ][ 2 ], 650 + a * 100, 400, 100, 110, 16522, 90, 99, drobal[ 7 ], AW_DROID[ ix ], a );
									AW_DROID[ ix ][ a ].transform.localRotation = Quaternion.Euler( 350, 0, 0 );
									if( plSide == 2 )
									{
										mesvec3.x = mesvec3.y = mesvec3.z = 0.5f;
										AW_DROID[ ix ][ a ].transform.localScale = mesvec3;
									}
								}
								else if( b <= AW_COUNT2[ ix ] )
								{
									// Side 1 follows the same thrown arc as the fire pillar. Other
									// sides drop from y -840 and z -300 and grow from 0.5 scale,
									// as in its side-2 path.
									if( plSide == 1 )
									{
										bt = (float) b / (float) AW_COUNT2[ ix ];
										overObjectPos( AW_DROID[ ix ][ a ], 15, ( AW_FARRAY[ ix ][ 3 ] - AW_FARRAY[ ix ][ 0 ] ) * bt + AW_FARRAY[ ix ][ 0 ], ( AW_FARRAY[ ix ][ 4 ] - AW_FARRAY[ ix ][ 1 ] ) * bt + AW_FARRAY[ ix ][ 1 ] + gsb.calThrow( 0.1f, b, AW_COUNT2[ ix ] / 2f, AW_COUNT2[ ix ] ) * -160, ( AW_FARRAY[ ix ][ 5 ] - AW_FARRAY[ ix ][ 2 ] ) * bt + AW_FARRAY[ ix ][ 2 ] );
									} else {
										bt = 1 - gsb.calVeroDev( 0, 1, b, AW_COUNT2[ ix ] );
										overObjectPos( AW_DROID[ ix ][ a ], 11, 0, AW_PY[ ix ] - ( AW_PY[ ix ] + 840 ) * bt - 12, bt * -300 - 7 - 15 );
										bt = ( ( 1 - Mathf.Cos( b * Mathf.PI/ 60 ) ) / 4 + 0.5f );
										mesvec3.x = mesvec3.y = mesvec3.z = bt;
										AW_DROID[ ix ][ a ].transform.localScale = mesvec3;
									}

									// Each landing resets the shake amplitude to 8. The first
									// landing switches to phase 32, which enables the shake,
									// signals 1 and adds the glow. The third rewrites the cell and
									// releases the sprites.
									if( b == AW_COUNT2[ ix ] )
									{
										AW_DIST[ ix ] = 8;
										if( a == 0 )
										{
											playSE( 33, 1, -1 );
											AW_PHASE[ ix ] = 32;
											AW_SHARE[ AW_MASTOR[ ix ] ] = 1;
											exg.makeModel( "prefab/metafab", AW_PX[ ix ], AW_PY[ ix ], -95, 16384, drobal[ 7 ], AW_DROID[ ix ], 3, 1, quazero );
											AW_DROID[ ix ][ 3 ].renderer.material.renderQueue = 3050;
										}
										else if( a == 2 )
										{
											// (x & ~0xf00) | 0x100 replaces only bits 8 to 11 of
											// the cell. Events 9, 10 and 12 write 0x200, 0x300 and
											// 0x600 there the same way.
											backBoard[ fixPoint ] = ( backBoard[ fixPoint ] & ~0xf00 ) | 0x100;
											drawAllBack( 4, -1 );
											killDroid( AW_DROID[ ix ], 0, 3 );
										}
									}
								}
							}

							if( ( ph == 32 ) && ( AW_DIST[ ix ] > 0 ) )
							{
								if( ( AW_DIST[ ix ] -= 0.2f ) <= 0 ) { AW_DIST[ ix ] = 0; }
								mesvec3 = gacame.transform.position;
								mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
								gacame.transform.position = mesvec3;
								mesvec3.z = BCAM_BZ;
								cbase.transform.position = mesvec3;
							}

							// Ends only when all three sprites have had time (AW_COUNT2 + 24
							// frames, since the last one launches 24 frames after the first) and
							// the shake has died out.
							if( ++AW_COUNT0[ ix ] < AW_COUNT2[ ix ] + 24 || ( AW_DIST[ ix ] > 0 ) ) { return; }
							goto case 64;

						case 64:	// じしん
							// 256 releases the master's phase 288, then a 90-frame wait runs
							// before the act ends.
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							AW_COUNT0[ ix ] = 90;
							AW_PHASE[ ix ] = 80;
							break;

						case 80:	// 揺れ待ち
							if( --AW_COUNT0[ ix ] > 0 ) { return; }
							killAct( ix );
							break;
					}
					break;

				case 9:
					switch( ph )
					{
						case 1:	// フェクト
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							// The sprite starts 280 units up at size 100 - AW_SDY = 380, and
							// shrinks to 100 as AW_SDY reaches 0.
							AW_SDY[ ix ] = -280;
							a = 7;
							exg.drawZoomImage( matbox[ 23 ], AW_PX[ ix ], AW_PY[ ix ] + 1500, -25, eda.DTBL_BACK_OVER[ a * 8 + 0 ], eda.DTBL_BACK_OVER[ a * 8 + 1 ], 100, 100, 16522, ( 100 - AW_SDY[ ix ] ), ( 100 - AW_SDY[ ix ] ), drobal[ 7 ], AW_DROID[ ix ], 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3050;
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, 0, true );
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ], 0 );
							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// alpha up
							// Alpha rises by 30 per frame and is clamped at 255, so the fade-in
							// takes 9 frames.
							AW_COUNT1[ ix ] += 30;
							if( AW_COUNT1[ ix ] >= 255 ) { AW_COUNT1[ ix ] = 255; }
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT1[ ix ], true );
							if( AW_COUNT1[ ix ] < 255 ) { return; }
							AW_PHASE[ ix ] = 20;
							break;

						case 20:	// 落下
							// AW_SDY rises by 15 per frame from -280 and reaches 0 on the 19th
							// frame, clamped. The size shrinks with it.
							if( ( AW_SDY[ ix ] += 15 ) >= 0 ) { AW_SDY[ ix ] = 0; }
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ], 0 );
							setSpriteSize( AW_DROID[ ix ][ 0 ], 100 - AW_SDY[ ix ], 100 - AW_SDY[ ix ] );
							if( AW_SDY[ ix ] < 0 ) { return; }
							killDroid( AW_DROID[ ix ], 0, 1 );
							playSE( 18, 0, -1 );

							exg.makeModel( "prefab/metafab", AW_PX[ ix ], AW_PY[ ix ], -95, 16384, drobal[ 7 ], AW_DROID[ ix ], 1, 1, quazero );
							AW_DROID[ ix ][ 1 ].renderer.material.renderQueue = 3050;
							// Bits 8 to 11 of the target cell become 2, and the master is
							// signalled with 1 at the same moment.
							backBoard[ fixPoint ] = ( backBoard[ fixPoint ] & ~0xf00 ) | 0x200;
							drawAllBack( 4, -1 );
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;

							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 6;
							AW_PHASE[ ix ] = 32;
							break;

						case 32:	// カメラゆれ
							// Shake from 6 down by 0.1, about 60 frames, then 256 releases the
							// master.
							if( ( AW_DIST[ ix ] -= 0.1f ) <= 0 ) { AW_DIST[ ix ] = 0; }
							mesvec3 = gacame.transform.position;
							mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							if( AW_DIST[ ix ] > 0 ) { return; }
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							AW_PHASE[ ix ] = 33;
							break;

						case 33:	// 発光待ち
							if( isLifePar( AW_DROID[ ix ][ 1 ] ) ) { return; }
							killAct( ix );
							break;
					}
					break;

				case 10:
					switch( ph )
					{
						case 1:	// フェクト
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							AW_SDY[ ix ] = -280;
							a = 8;
							exg.drawZoomImage( matbox[ 23 ], AW_PX[ ix ], AW_PY[ ix ] + 1500, -25, eda.DTBL_BACK_OVER[ a * 8 + 0 ], eda.DTBL_BACK_OVER[ a * 8 + 1 ], 100, 100, 16522, ( 100 - AW_SDY[ ix ] ), ( 100 - AW_SDY[ ix ] ), drobal[ 7 ], AW_DROID[ ix ], 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3050;
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, 0, true );
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ], 0 );
							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// alpha up
							AW_COUNT1[ ix ] += 30;
							if( AW_COUNT1[ ix ] >= 255 ) { AW_COUNT1[ ix ] = 255; }
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT1[ ix ], true );
							if( AW_COUNT1[ ix ] < 255 ) { return; }
							playSE( 27, 2, -1 );
							AW_PHASE[ ix ] = 20;
							break;

						case 20:	// 落下
							// Falls more slowly than event 9: 8 per frame, 35 frames from -280.
							// The shake starts at 2 and drops 0.5 per frame, and the act ends
							// right after sending 256, with no glow to wait for.
							if( ( AW_SDY[ ix ] += 8 ) >= 0 ) { AW_SDY[ ix ] = 0; }
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ], 0 );
							setSpriteSize( AW_DROID[ ix ][ 0 ], 100 - AW_SDY[ ix ], 100 - AW_SDY[ ix ] );
							if( AW_SDY[ ix ] < 0 ) { return; }
							killDroid( AW_DROID[ ix ], 0, 1 );

							backBoard[ fixPoint ] = ( backBoard[ fixPoint ] & ~0xf00 ) | 0x300;
							drawAllBack( 6, -1 );
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;

							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 2;
							AW_PHASE[ ix ] = 32;
							break;

						case 32:	// カメラゆれ
							if( ( AW_DIST[ ix ] -= 0.5f ) <= 0 ) { AW_DIST[ ix ] = 0; }
							mesvec3 = gacame.transform.position;
							mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							if( AW_DIST[ ix ] > 0 ) { return; }
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							killAct( ix );
							break;
					}
					break;

				case 4:	// 操牛
					switch( ph )
					{
						case 1:	// フェクト
							// 30 frames pass between the sound and the cattle appearing.
							playSE( 23, 0, -1 );
							AW_DROID[ ix ] = new UnityEngine.GameObject[1];

							AW_COUNT0[ ix ] = 30;
							AW_PHASE[ ix ] = 4;
							break;

						case 4:
							if( --AW_COUNT0[ ix ] > 0 ){ return; }

							AW_SDY[ ix ] = 0;
							AW_DY[ ix ] = -10;

							a = 4;
							// The cattle is built in the master's AW_DROID: a parent object in
							// slot 0 under drobal[7], placed 1500 units up, with the prefab as
							// slot 1. The slave keeps only the tail object from it.
							AW_DROID[ AW_MASTOR[ ix ] ][ 0 ] = new UnityEngine.GameObject( "USIO" );
							AW_DROID[ AW_MASTOR[ ix ] ][ 0 ].transform.parent = drobal[ 7 ].transform;
							setObjectPosSlave( AW_DROID[ AW_MASTOR[ ix ] ][ 0 ], AW_PX[ ix ], 1500, -30 );
							exg.makeModel( "prefab/cattle_effect", 0, 0, 0, 16384, AW_DROID[ AW_MASTOR[ ix ] ][ 0 ], AW_DROID[ AW_MASTOR[ ix ] ], 1, 1, Quaternion.Euler( 0, 90, 0 ) );

							// 牛の掌を直接とるのではなく、掌から string で探して入手
							AW_DROID[ ix ][ 0 ] = AW_DROID[ AW_MASTOR[ ix ] ][ 1 ].transform.Find( "cattle_model/tail/tail_top" ).gameObject;
							// The tail starts at alpha 0, and the parent is brought down to the
							// cell's y + 30 in the same frame.
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.sharedMaterial, 0x808080, 0 );
							overObjectPos( AW_DROID[ AW_MASTOR[ ix ] ][ 0 ], 10, 0, AW_PY[ ix ] + 30, 0 );
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;
							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// 牛手
							// The tail's alpha is 255 - (15 - count)*25 from frame 5 (alpha 5) to
							// frame 15 (alpha 255). The shake starts at frame 30.
							if( ( ++AW_COUNT1[ ix ] >= 5 ) && ( AW_COUNT1[ ix ] <= 15 ) ) { setImageColor( AW_DROID[ ix ][ 0 ].renderer.sharedMaterial, 0x808080, 255 - ( 15 - AW_COUNT1[ ix ] ) * 25 ); }
							if( AW_COUNT1[ ix ] < 30 ) { return; }
							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 3;
							AW_PHASE[ ix ] = 32;
							vibOn();
							break;

						case 32:
							if( ( AW_DIST[ ix ] -= 0.1f ) <= 0 ) { AW_DIST[ ix ] = 0; }
							mesvec3 = gacame.transform.position;
							mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							if( AW_DIST[ ix ] > 0 ) { return; }
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							// 牛の手にポインタが残っていると、次に使われたときにどっか元へ飛ぶ不具合での対応
							AW_DROID[ ix ][ 0 ] = null;
							killAct( ix );
							break;
					}
					break;

				case 257:	// サンダーボルト
					switch( ph )
					{
						case 1:	// 暗転
							// A full-screen 720 by 720-1280 sprite on the battle camera starts
							// black at alpha 0 with an additive-multiply shader, drawn in front of
							// the board.
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							tuneDroid( btcame, AW_DROID[ ix ], 0, 0 );
							AW_DROID[ ix ][ 0 ].renderer.sharedMaterial = matbox[ 0 ];
							setMonoColor( AW_DROID[ ix ][ 0 ].renderer.material, 0, 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.shader = Shader.Find( "Particles/~Additive-Multiply" );
							setSpriteTex( AW_DROID[ ix ][ 0 ], 720, 1280, 1, 1, 0, 0, 1, 1, true );
							setObjectPosSlave( AW_DROID[ ix ][ 0 ], 0, 0, 298 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3350;
							AW_DROID[ ix ][ 0 ].SetActive( true );

							AW_COUNT0[ ix ] = 0;
							AW_PHASE[ ix ] = 257;
							break;

						case 257:	// 暗くしてから、対象場所から見えない場合、スクロール位置を調整
							a = ++AW_COUNT0[ ix ];
							// It darkens over 20 frames to alpha 128. The scroll check waits until
							// frame 50.
							if( a <= 20 ) { setMonoColor( AW_DROID[ ix ][ 0 ].renderer.material, 0, a * 128 / 20 ); }
							if( AW_COUNT0[ ix ] < 50 ) { return; }
							if( checkAdjustScroll( true, fixPoint ) )
							{
								AW_PHASE[ ix ] = 260;
								return;
							}
							goto case 264;

						case 260:	// スクロール調整中
							if( !moveAdjustScroll( true ) ) { return; }
							goto case 264;

						case 264:	// 落雷
							// The thunderbolt prefab goes into slot 1, and a shake of 3 starts,
							// dropping 0.5 per frame.
							exg.makeModel( "prefab/CFX/CFX_Thunderbolt", AW_PX[ ix ], AW_PY[ ix ], -5, 16384, drobal[ 7 ], AW_DROID[ ix ], 1, 1, Quaternion.Euler( 45, 0, 0 ) );
							exg.setQueueChild( AW_DROID[ ix ][ 1 ], 3400 );
							vibOn();
							playSE( 16, 1, -1 );
							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 3;
							AW_PHASE[ ix ] = PHP_MFIELD_RESTART_CHANGE;
							AW_COUNT0[ ix ] = 0;
							break;

						case 320:	// くらいまぶた演出
							if( ( AW_DIST[ ix ] -= 0.5f ) <= 0 ) { AW_DIST[ ix ] = 0; }
							mesvec3 = gacame.transform.position;
							mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							// Frame 10 flashes the overlay to colour 0xffff60 at full alpha, and
							// frame 14 frees it. The master gets 256 only once the overlay is gone
							// and the shake has ended.
							if( ++AW_COUNT0[ ix ] == 10 )
							{
								setMonoColor( AW_DROID[ ix ][ 0 ].renderer.material, 0xffff60, 0xff );
							}
							else
							if( AW_COUNT0[ ix ] == 14 )
							{
								killDroid( AW_DROID[ ix ], 0, 1 );
							}
							if( AW_DROID[ ix ][ 0 ] != null ) { return; }
							if( AW_DIST[ ix ] > 0 ) { return; }
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							AW_PHASE[ ix ] = 544;
							break;

						case 544:	// 落雷演出
							if( AW_DROID[ ix ][ 1 ] != null ) { return; }
							killAct( ix );
							break;
					}
					break;

				case 260:	// 豪雪
					switch( ph )
					{
						case 1:
							AW_DROID[ ix ] = new UnityEngine.GameObject[1];
							// The tint overlay sits on the UI camera at z 110 and layer 10,
							// starting black.
							tuneDroid( ascPre.uicame, AW_DROID[ ix ], 0, 0 );
							AW_DROID[ ix ][ 0 ].renderer.sharedMaterial = matbox[ 0 ];
							AW_DROID[ ix ][ 0 ].renderer.material.shader = Shader.Find( "Particles/~Additive-Multiply" );
							AW_DROID[ ix ][ 0 ].renderer.material.SetColor( "_TintColor", makeColor( 0, 0xff ) );
							setSpriteTex( AW_DROID[ ix ][ 0 ], 720, 1280, 1, 1, 0, 0, 1, 1, true );
							mesvec3.x = 0; mesvec3.y = 0; mesvec3.z = 110;
							AW_DROID[ ix ][ 0 ].transform.position = mesvec3;
							AW_DROID[ ix ][ 0 ].layer = 10;
							AW_DROID[ ix ][ 0 ].SetActive( true );

							AW_COUNT2[ ix ] = 4;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// 白くする
							// The tint rises by 4 per frame from 4 to 0x80 (31 frames). When it
							// passes 0x20 while goEvent is 1, goEvent becomes 2 and a sound plays
							// once; EVENT_JUMP's phase 64 waits for that change.
							if( ( AW_COUNT2[ ix ] += 4 ) >= 0x80 ) { AW_COUNT2[ ix ] = 0x80; }
							if( ( AW_COUNT2[ ix ] >= 0x20 ) && ( goEvent == 1 ) ) { goEvent = 2; playSE( 21, 1, -1 ); }
							AW_DROID[ ix ][ 0 ].renderer.material.SetColor( "_TintColor", makeColor( AW_COUNT2[ ix ] * 0x010101, 255 ) );
							if( AW_COUNT2[ ix ] < 0x80 ) { return; }
							// If stgTenki is 2 or 3 it is reset to 0 and its object freed, and
							// addRLT starts a load. Phase 20 waits on checkLoad before redrawing
							// the background.
							if( ( stgTenki == 2 ) || ( stgTenki == 3 ) )
							{
								stgTenki = 0;
								killDroid( drobal, 18, 1 );
								addRLT();
								AW_PHASE[ ix ] = 20;
								goto case 20;
							}
							goto case 24;

						case 20:	// 読み込み待ち
							if( !checkLoad() ) { return; }
							fixAddBG();
							drawAllBack();
							fixTenko( false );
							goto case 24;

						case 24:
							AW_PHASE[ ix ] = 32;
							playSE( 26, 0, -1 );
							break;

						case 32:	// 戻す
							// The tint falls by 2 per frame from 0x80. At exactly 30 the master
							// gets 1; its phase 272 also needs 140 frames before it leaves.
							if( ( AW_COUNT2[ ix ] -= 2 ) <= 0 ) { AW_COUNT2[ ix ] = 0; }
							if( AW_COUNT2[ ix ] == 30 ) { AW_SHARE[ AW_MASTOR[ ix ] ] = 1; }
							AW_DROID[ ix ][ 0 ].renderer.material.SetColor( "_TintColor", makeColor( AW_COUNT2[ ix ] * 0x010101, 255 ) );
							if( AW_COUNT2[ ix ] > 0 ) { return; }
							killAct( ix );
							break;
					}
					break;

				case 268:
					switch( ph )
					{
						case 1:	// フェクト
							AW_DROID[ ix ] = new UnityEngine.GameObject[2];
							AW_SDY[ ix ] = -280;
							a = 5;
							exg.drawZoomImage( matbox[ 23 ], AW_PX[ ix ], AW_PY[ ix ] + 1500, -25, eda.DTBL_BACK_OVER[ a * 8 + 0 ], eda.DTBL_BACK_OVER[ a * 8 + 1 ], 100, 100, 16522, ( 100 - AW_SDY[ ix ] ), ( 100 - AW_SDY[ ix ] ), drobal[ 7 ], AW_DROID[ ix ], 0 );
							AW_DROID[ ix ][ 0 ].renderer.material.renderQueue = 3050;
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, 0, true );
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ], 0 );
							AW_COUNT1[ ix ] = 0;
							AW_PHASE[ ix ] = 16;
							break;

						case 16:	// alpha up
							AW_COUNT1[ ix ] += 30;
							if( AW_COUNT1[ ix ] >= 255 ) { AW_COUNT1[ ix ] = 255; }
							setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT1[ ix ], true );
							if( AW_COUNT1[ ix ] < 255 ) { return; }
							AW_PHASE[ ix ] = 20;
							break;

						case 20:	// 落下
							if( ( AW_SDY[ ix ] += 15 ) >= 0 ) { AW_SDY[ ix ] = 0; }
							overObjectPos( AW_DROID[ ix ][ 0 ], 10, 0, AW_PY[ ix ] + AW_SDY[ ix ], 0 );
							setSpriteSize( AW_DROID[ ix ][ 0 ], 100 - AW_SDY[ ix ], 100 - AW_SDY[ ix ] );
							if( AW_SDY[ ix ] < 0 ) { return; }
							killDroid( AW_DROID[ ix ], 0, 1 );

							exg.makeModel( "prefab/metafab", AW_PX[ ix ], AW_PY[ ix ], -95, 16384, drobal[ 7 ], AW_DROID[ ix ], 1, 1, quazero );
							AW_DROID[ ix ][ 1 ].renderer.material.renderQueue = 3050;
							// Same fall as event 9 but writes 0x600 into bits 8 to 11 of the cell.
							backBoard[ fixPoint ] = ( backBoard[ fixPoint ] & ~0xf00 ) | 0x600;
							drawAllBack( 4, -1 );
							playSE( 18, 0, -1 );
							AW_SHARE[ AW_MASTOR[ ix ] ] = 1;

							AW_SCY[ ix ] = gacame.transform.position.y;
							AW_DIST[ ix ] = 6;
							AW_PHASE[ ix ] = 32;
							break;

						case 32:	// カメラゆれ
							if( ( AW_DIST[ ix ] -= 0.1f ) <= 0 ) { AW_DIST[ ix ] = 0; }
							mesvec3 = gacame.transform.position;
							mesvec3.y = AW_SCY[ ix ] + ( dTiming & 2 ) * AW_DIST[ ix ];
							gacame.transform.position = mesvec3;
							mesvec3.z = BCAM_BZ;
							cbase.transform.position = mesvec3;

							if( AW_DIST[ ix ] > 0 ) { return; }
							AW_SHARE[ AW_MASTOR[ ix ] ] = 256;
							AW_PHASE[ ix ] = 33;
							break;

						case 33:	// 発光待ち
							if( isLifePar( AW_DROID[ ix ][ 1 ] ) ) { return; }
							killAct( ix );
							break;
					}
					break;
			}
			return;
		}


		if( pmode == CRUSH_MAIN )
		{
			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }
			switch( ph )
			{
				// Phase 545 waits until the particle in slot 14 has finished, then ends the act.
				case 545:	// 回転待ち
					if( isLifePar( AW_DROID[ ix ][ 14 ] ) ) { return; }
					killAct( ix );
					break;

				case 0:
					// AW_COUNT3 holds the cell, and AW_SCX, AW_SCY its position. Fourteen
					// fragments are drawn at offsets from TBL_GUNPOS (x, y pairs), each with one
					// of 16 random frames and a colour from calColor2 of the master value.
					AW_SCX[ ix ] = calTePosX( (int) AW_COUNT3[ ix ] % 12 );
					AW_SCY[ ix ] = calTePosYI( (int) AW_COUNT3[ ix ] / 12 );
					AW_DROID[ ix ] = new UnityEngine.GameObject[15];

					// AW_FARRAY holds seven blocks of 14 floats: current x at 0, current y at 14,
					// scattered x at 28, scattered y at 42, and spin parameters at 56, 70 and 84.
					// AW_ARRAY first holds each fragment's delay.
					AW_FARRAY[ ix ] = new float[98];
					AW_ARRAY[ ix ] = new int[14];

					a = 0;
					while( a < 14 )
					{
						AW_FARRAY[ ix ][ a + 0 ] = TBL_GUNPOS[ a * 2 + 0 ];
						AW_FARRAY[ ix ][ a + 14 ] = TBL_GUNPOS[ a * 2 + 1 ];
						++a;
					}

					// Fragments sit at z -25 when the act spins, else at z -5.
					m = AW_CHSTS[ ix ] != 0 ? -25 : -5;
					a = 0;
					while( a < 14 )
					{
						d = (int) AW_MASTOR[ ix ];
						exg.drawZoomImage( matbox[ 24 ], AW_SCX[ ix ] + TBL_GUNPOS[ a * 2 + 0 ], AW_SCY[ ix ] + TBL_GUNPOS[ a * 2 + 1 ], m, makeRandomInt( 16 ) * 64, calColor2( d ), 64, 64, 16522, 64, 64, drobal[ 7 ], AW_DROID[ ix ], a );
						++a;
					}

					eraseKoma( (int) AW_COUNT3[ ix ] % 12, (int) AW_COUNT3[ ix ] / 12 );

					// A nonzero AW_CHSTS skips the scatter and goes straight to phase 528, with
					// 0x1001 stored.
					if( AW_CHSTS[ ix ] != 0 )
					{
						AW_CHSTS[ ix ] = 0x01001;
						AW_PHASE[ ix ] = 528;
						AW_COUNT1[ ix ] = 0;
						break;
					}

					by = (int) AW_COUNT4[ ix ] & 0x07;
					// crushPat advances on every crush, and its parity picks one of two sets of
					// impact points in TBL_CRUSH_ATTACK. Bits 0 to 2 of AW_COUNT4 choose one of
					// eight directions, by * pi/4.
					crushPat = fc = crushPat + 1;

					ch = ( ( fc & 0x01 ) == 0 );

					co = TBL_CRUSH_ATTACK[ by + ( ! ch ? 16 : 0 ) ];
					cp = TBL_CRUSH_ATTACK[ by + ( ! ch ? 24 : 8 ) ];

					cr = by * Mathf.PI / 4;

					// Bit 3 of AW_COUNT4 enables mirroring, and ch is reused from here on as the
					// per-fragment swap flag.
					fs = ((int) AW_COUNT4[ ix ] & 0x08);
					@do = ! (fs == 0);
					ch = false;

					a = 0;
					while( a < 14 )
					{
						cw = TBL_GUNPOS[ a * 2 + 0 ];
						cx = TBL_GUNPOS[ a * 2 + 1 ];

						// 折り返しの調整
						cy = ( co - cw ) * ( co - cw ) + ( cp - cx ) * ( cp - cx );

						// When mirroring, whichever of (co, cp) and (-co, -cp) is nearer this
						// fragment is used, turning the direction by half a circle. The swap is
						// undone at the end of the loop, so each fragment starts from the original
						// point.
						if( @do )
						{
							da = ( -co - cw ) * ( -co - cw ) + ( -cp - cx ) * ( -cp - cx );

							if( ch = cy > da )
							{
								cy = da;
								co = -co; cp = -cp;

								by = (int)( by + 4 ) & 0x07;
								cr = by * Mathf.PI / 4;
							}
						}

						cy = Mathf.Sqrt( cy );

						// Delay from distance: distance*2 - 20 when mirrored, distance - 8
						// otherwise, clamped to 0..60. For example, distance 30 without mirroring
						// gives 22 frames.
						if( @do )
						{
							// 折り返しあり
							AW_ARRAY[ ix ][ a ] = (int)( cy * 2 - 20 );
						} else {
							// 折り返しなし
							AW_ARRAY[ ix ][ a ] = (int)( cy - 8 );
						}

						if( AW_ARRAY[ ix ][ a ] < 0 ) { AW_ARRAY[ ix ][ a ] = 0; }
						if( AW_ARRAY[ ix ][ a ] > 60 ) { AW_ARRAY[ ix ][ a ] = 60; }

						// de is the angle from the impact point to the fragment. dm becomes a
						// weight from 0 to 20 that peaks where de differs from the direction by
						// pi/2 and is 0 within 0.2*pi of it or of its reverse.
						de = setRadDIR( co, cp, cw, cx );
						dm = Mathf.Abs( ( de - cr ) / Mathf.PI );
						if( ( dm < 0.2f ) || ( dm > 0.8f ) )
						{
							dm = 0;
						} else if ( dm < 0.5f ) {
							dm = ( dm - 0.2f ) * 20 / 0.3f;
						} else {
							dm = ( 0.8f - dm ) * 20 / 0.3f;
						}
						// The angle is reflected about the direction, and the fragment is pushed
						// 15 units plus up to dm more, varied by (a + dTiming) & 3.
						de = ( de - cr ) * 2 + cr;
						cw += Mathf.Cos( de ) * ( 15 + dm * ( ( a + dTiming ) & 0x03 ) / 3 );
						cx += Mathf.Sin( de ) * ( 15 + dm * ( ( a + dTiming ) & 0x03 ) / 3 );

						// 端の調整
						if( ( by & 0x01 ) != 0 )
						{
							// Scattered offsets are clamped to a box: ±30 on both axes for odd
							// directions, otherwise 35 by 25 or 25 by 35 depending on bit 1.
							da = 30;
							dd = 30;
						} else if ( ( by & 0x02 ) != 0 )
						{
							da = 35;
							dd = 25;
						}
						else
						{
							da = 25;
							dd = 35;
						}

						AW_FARRAY[ ix ][ a + 28 ] = cw > da ? da : ( cw < -da ? -da : cw );
						AW_FARRAY[ ix ][ a + 42 ] = cx > dd ? dd : ( cx < -dd ? -dd : cx );

						if( @do )
						{
							if( ch )
							{
								co = -co; cp = -cp;

								by = (int)( by + 4 ) & 0x07;
								cr = by * Mathf.PI / 4;
							}
						}
						++a;
					}

					AW_COUNT2[ ix ] = 0;
					AW_PHASE[ ix ] = 256;
					break;

				case 256:	// 移動
					// With bitanStatus at 0 the act is removed in any frame of this phase.
					if( bitanStatus == 0 ) { killAct( ix ); return; }
					AW_COUNT2[ ix ]++;

					a = 0;
					while( a < 14 )
					{
						// bx counts frames since this fragment's delay. For 40 frames it is placed
						// by ds = calVeroDev(0, 1, 40 - bx, 40) between its scattered point and
						// its TBL_GUNPOS offset. Before its delay, a fragment is not repositioned
						// at all.
						bx = AW_COUNT2[ ix ] - AW_ARRAY[ ix ][ a ];
						if( bx < 0 ) { ++a; continue; }

						if( bx <= 40 )
						{
							ds = gsb.calVeroDev( 0, 1, 40 - bx, 40 );
							AW_FARRAY[ ix ][ a + 0 ] = AW_FARRAY[ ix ][ a + 28 ] + ( TBL_GUNPOS[ a * 2 + 0 ] - AW_FARRAY[ ix ][ a + 28 ] ) * ds;
							AW_FARRAY[ ix ][ a + 14 ] = AW_FARRAY[ ix ][ a + 42 ] + ( TBL_GUNPOS[ a * 2 + 1 ] - AW_FARRAY[ ix ][ a + 42 ] ) * ds;
						}

						overObjectPos( AW_DROID[ ix ][ a ], 14, AW_SCX[ ix ] + AW_FARRAY[ ix ][ a ], AW_SCY[ ix ] + AW_FARRAY[ ix ][ a + 14 ] - Mathf.Sin( ( dTiming + a * 5 ) % 12 * Mathf.PI / 12 ) * 6, 0 );
						++a;
					}

					// Without bit 0x1000 the act stays in this phase each frame until bitanStatus
					// is 0. With it, the gun prefab is added in slot 14 and the spin starts in
					// this same call.
					if( (int)((int)AW_CHSTS[ ix ] & 0x1000 ) == 0 ) { return; }// gun
					exg.makeModel( "prefab/gunfab", AW_SCX[ ix ], AW_SCY[ ix ] + 30, -95, 16384, drobal[ 7 ], AW_DROID[ ix ], 14, 1, Quaternion.Euler( -90, 0, 0 ) );
					AW_DROID[ ix ][ 14 ].renderer.material.renderQueue = 3050;
					fn = 512;
					AW_PHASE[ ix ] = fn;
					ph = fn;
					goto case 512;

				case 512:	// くるくる
				case 528:
					// Phase 512 always plays its sound, while 528 plays a different one only when
					// AW_COUNT4 is nonzero.
					if( ph == 512 ) { playSE( 8, 2, -1 ); } else if( AW_COUNT4[ ix ] != 0 ) { playSE( 39, 3, -1 ); }
					a = 0;
					while( a < 14 )
					{
						overObjectPos( AW_DROID[ ix ][ a ], 9, 0, 0, -25 );

						// ぐるぐるするためパラメータ調整
						AW_FARRAY[ ix ][ a + 56 ] = a >= 3 ? ( a >= 6 ? 0 : -1 ) : -2;
						// Spin parameters are set by rank, then the blocks at 56 and 84 (Length -
						// 42 and Length - 14 of 98) and the delays are shuffled, so each fragment
						// gets a random rank. Every entry of block 70 is 1.
						AW_FARRAY[ ix ][ a + 70 ] = 1;
						AW_FARRAY[ ix ][ a + 84 ] = a >= 1 ? ( a >= 3 ? (a>=6?1.1f:1.5f) : 2 ) : 2.5f;
						AW_ARRAY[ ix ][ a + 0 ] = a >= 3 ? ( a >= 6 ? ( a >= 9 ? 0 : -5 ) : -10 ) : -15;
						++a;
					}

					shuffleArray( AW_FARRAY[ ix ],AW_FARRAY[ ix ].Length - 42,14 );
					shuffleArray( AW_FARRAY[ ix ],AW_FARRAY[ ix ].Length - 14,14 );
					shuffleArray( AW_ARRAY[ ix ],0,14 );

					AW_COUNT1[ ix ] = 0;
					// A random 0 or 1 is passed to drawGun as its last argument.
					AW_COUNT2[ ix ] = makeRandomInt( 2 );
					AW_PHASE[ ix ] = 544;
					goto case 544;

				case 544:	// 回転待ち
					AW_COUNT1[ ix ]++;
					// drawGun returns true while the spin still runs. If the gun prefab is already
					// gone the act ends at once; otherwise phase 545 waits for it.
					if( drawGun( ix, AW_SCX[ ix ], AW_SCY[ ix ], -25, AW_COUNT2[ ix ] ) ) { return; }

					if( AW_DROID[ ix ][ 14 ]  == null ) { killAct( ix ); break; }
					AW_PHASE[ ix ] = 545;
					break;
			}
			return;
		}


		// 結界破壊
		if( pmode == CRUSH_SETTI )
		{
			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }
			switch( ph )
			{
				case 0:
					// Eight pieces sit on a ring of radius 40 around the cell.
					AW_SCX[ ix ] = calTePosX( AW_COUNT3[ ix ] % 12 );
					AW_SCY[ ix ] = calTePosY( AW_COUNT3[ ix ] / 12 );
					AW_DROID[ ix ] = new UnityEngine.GameObject[8];
					AW_ARRAY[ ix ] = new int[8];

					AW_FARRAY[ ix ] = new float[32];
					dt = 0;
					a = 0;
					while( a < 8 )
					{
						// Piece kinds by index are 0, 0, 1, 1, 2, 2, 3, 4, shuffled later.
						AW_ARRAY[ ix ][ a ] = a >= 2 ? ( a >= 4 ? ( a >= 6 ? a - 3 : 2 ) : 1 ) : 0;
						AW_FARRAY[ ix ][ a + 0 ] = AW_SCX[ ix ] + Mathf.Cos( dt ) * 40;
						AW_FARRAY[ ix ][ a + 8 ] = AW_SCY[ ix ] + Mathf.Sin( dt ) * 40;
						// Each velocity is (cos, sin) of dw + 1.5*pi scaled by 7 and 5, where dw
						// leans ±0.2 by parity plus noise of ±0.2.
						dw = ( ( a & 0x01 ) != 0 ? -0.2f : 0.2f ) + makeRandom( 0.4f ) - 0.2f;
						AW_FARRAY[ ix ][ a + 16 ] = Mathf.Cos( dw + Mathf.PI * 1.5f ) * 7;
						AW_FARRAY[ ix ][ a + 24 ] = Mathf.Sin( dw + Mathf.PI * 1.5f ) * 5;

						// The next angle advances a random 0.6 to 1.2 radians, wrapped into
						// 0..2*pi by Mathf.Repeat.
						dt = Mathf.Repeat( dt + makeRandom( 0.6f ) + 0.6f, Mathf.PI * 2 );
						++a;
					}

					shuffleArray( AW_ARRAY[ ix ],0,8 );

					a = 0;
					while( a < 8 )
					{
						dx = AW_ARRAY[ ix ][ a ];
						fn = AW_MASTOR[ ix ];
						// A master value of 0x600 shifts the kind by 5 to use a later group of
						// TBL_CRUSH_OBJ rows, which have four values each.
						if( fn == 0x600 )
						{
							dx += 5;
						}
						exg.drawZoomImage( matbox[ 23 ], AW_FARRAY[ ix ][ a + 0 ], AW_FARRAY[ ix ][ a + 8 ], -25, eda.TBL_CRUSH_OBJ[ dx * 4 + 0 ], eda.TBL_CRUSH_OBJ[ dx * 4 + 1 ], eda.TBL_CRUSH_OBJ[ dx * 4 + 2 ], eda.TBL_CRUSH_OBJ[ dx * 4 + 3 ], 16522, eda.TBL_CRUSH_OBJ[ dx * 4 + 2 ], eda.TBL_CRUSH_OBJ[ dx * 4 + 3 ], drobal[ 7 ], AW_DROID[ ix ], a );
						++a;
					}

					AW_COUNT1[ ix ] = 0;
					AW_PHASE[ ix ] = 256;
					break;

				case 256:
					// Over 80 frames each piece moves linearly plus a calVero drop and turns 5
					// degrees per frame, the direction alternating by parity.
					AW_COUNT1[ ix ]++;
					a = 0;
					while( a < 8 )
					{
						overObjectPos( AW_DROID[ ix ][ a ], 14, AW_FARRAY[ ix ][ a + 0 ] + AW_FARRAY[ ix ][ a + 16 ] * AW_COUNT1[ ix ], AW_FARRAY[ ix ][ a + 8 ] + AW_FARRAY[ ix ][ a + 24 ] * AW_COUNT1[ ix ] + gsb.calVero( 0, 0.3f, AW_COUNT1[ ix ] ), 0 );

						mesvec3.x = 0;
						mesvec3.y = 0;
						mesvec3.z = ( a & 0x01 ) != 0 ? -5 : 5;
						AW_DROID[ ix ][ a ].transform.Rotate( mesvec3 );

						// From frame 51 the x and y scale is (80 - count)/30, falling from 1.0 at
						// 50 to 0 at 80, when the act ends.
						if( AW_COUNT1[ ix ] > 50 )
						{
							mesvec3.x = mesvec3.y = (float)( 80 - AW_COUNT1[ ix ] ) / 30;
							mesvec3.z = 1;
							AW_DROID[ ix ][ a ].transform.localScale = mesvec3;
						}
						++a;
					}

					if( AW_COUNT1[ ix ] < 80 ) { return; }
					killAct( ix );
					break;
			}

			return;
		}


		// 効果：ジャンプ
		if( pmode == EVENT_JUMP )
		{
			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }
			switch( ph )
			{
				case 0:	// 聖痕出現
					AW_DROID[ ix ] = new UnityEngine.GameObject[2];
					playSE( 43, 3, -1 );
					// For event 11, killDroid is called on this side's drobal entries before the
					// sprite appears.
					if( efeEvent == 11 ) { killDroid( drobal, (int) ( ( plSide != 1 ) ? 30 : 55 ) + 5, 4 ); }	// 魔法使い揺れ
					// 出現先は決まっていないので、色ブロックか鍵のどちらかにあわせる
					if( ( efeEvent == 11 ) && ( biRock[ plSide - 1 ] == 0 ) )
					{
						// Event 11 with this side's biRock at 0 ends at the key object, found by
						// path. Every other case ends at the fixed point (320, CAM_SIZE, 270).
						en = drobal[ 4 + ( plSide - 1 ) + 1 ].transform.Find( "key_world_con/key_local_con" ).gameObject;
						mesvec3 = en.transform.position;
						mesvec3 = gsb.transGamePos( mesvec3 );
					} else {
						mesvec3.x = 320;
						mesvec3.y = CAM_SIZE;
						mesvec3.z = 270;
					}
					AW_SDX[ ix ] = mesvec3.x;
					AW_SDY[ ix ] = mesvec3.y;
					AW_PZ[ ix ] = mesvec3.z;
					// The sprite starts over the target cell: the cell position offset by 420 on x
					// and y and set to z 435, then passed through transUIPos.
					mesvec3.x = calTePosX( AW_COUNT3[ ix ] % 12 ) + 420;
					mesvec3.y = calTePosY( AW_COUNT3[ ix ] / 12 ) + 420;
					mesvec3.z = -35 + 470;
					transUIPos( mesvec3 );

					AW_PX[ ix ] = AW_SCX[ ix ] = mesvec3.x;
					AW_PY[ ix ] = AW_SCY[ ix ] = mesvec3.y;
					AW_COUNT1[ ix ] = 0;
					// The starting size is 48000 / boTarget, and phase 16 eases it toward 300.
					AW_DIST[ ix ] = (float) 48000 / boTarget;

					// efeEvent picks the image row efeEvent - 1 of DTBL_BACK_EVENT and is kept in
					// AW_COUNT2.
					AW_COUNT2[ ix ] = ( fc = efeEvent );
					a = fc - 1;
					exg.drawZoomImage( matbox[ 23 ], AW_SCX[ ix ], AW_SCY[ ix ], AW_PZ[ ix ], eda.DTBL_BACK_EVENT[ a * 8 + 0 ], eda.DTBL_BACK_EVENT[ a * 8 + 1 ], 100, 100, 32906, AW_DIST[ ix ], AW_DIST[ ix ], uicame, AW_DROID[ ix ], 0 );
					AW_COUNT0[ ix ] = 40;
					AW_PHASE[ ix ] = 16;
					goto case 16;

					// 縮小
				case 16:
					// The size eases over all 40 frames. The move from the cell (SC) to the end
					// point (SD) runs while AW_COUNT0 goes from 40 to 20, with calVeroDev over
					// count - 20.
					dy = gsb.calVeroDevSep( 0.5f, 0f, AW_COUNT0[ ix ], 20, 1f, 40f ) * ( AW_DIST[ ix ] - 300 ) + 300f;
					setSpriteSize( AW_DROID[ ix ][ 0 ], dy, dy );

					// 移動
					if( AW_COUNT0[ ix ] >= 20 ){ 
						dy = gsb.calVeroDev( 0f, 1f, AW_COUNT0[ ix ] - 20, 20 );
						AW_PX[ ix ] = dy * ( AW_SCX[ ix ] - AW_SDX[ ix ] ) + AW_SDX[ ix ];
						AW_PY[ ix ] = dy * ( AW_SCY[ ix ] - AW_SDY[ ix ] ) + AW_SDY[ ix ];
						overObjectPos( AW_DROID[ ix ][ 0 ], 6, AW_PX[ ix ], AW_PY[ ix ], 0 );
					}

					// ゴール時の処理
					if( --AW_COUNT0[ ix ] > 0 ) { return; }

					// On the key path the sprite is reparented to the key object and the key's
					// open animation starts. Phase 32 then runs instead of the fade.
					if( ( efeEvent == 11 ) && ( biRock[ plSide - 1 ] == 0 ) )
					{
						// 鍵取得演出
						en = drobal[ 4 + ( plSide - 1 ) + 1 ].transform.Find( "key_world_con/key_local_con" ).gameObject;
						AW_DROID[ ix ][ 0 ].transform.parent = en.transform;
						AW_DROID[ ix ][ 0 ].transform.localRotation = Quaternion.Euler( 90, 180, 0 );
						exg.goAnime( drobal[ 4 + ( plSide - 1 ) + 1 ], true, "KEY_OPEN" );
						AW_COUNT0[ ix ] = 0;
						AW_PHASE[ ix ] = 32;
						break;
					}
					// Event 4 sets goEvent to 1 and waits in phase 64 until it changes; the snow
					// effect sets it to 2. Other events fade at once.
					if( efeEvent == 4 )
					{
						goEvent = 1;
						AW_PHASE[ ix ] = 64;
					} else {
						AW_COUNT1[ ix ] = 255;
						AW_PHASE[ ix ] = 128;
					}
					if( efeEvent != 11 ) { playSE( 17, 0, -1 ); }
					break;

					// 効果回収
				case 32:
					// A sound plays at frame 35. From 65 to 75 the alpha falls as (75 -
					// count)*255/10, from 255 to 0. goEvent becomes 1 if it is still 0.
					AW_COUNT0[ ix ] += 1;
					if( AW_COUNT0[ ix ] == 35 ) { playSE( 22, 0, -1 ); }
					else if( AW_COUNT0[ ix ] >= 65 ) { setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, ( 75 - AW_COUNT0[ ix ] ) * 255 / 10, true ); }
					if( AW_COUNT0[ ix ] < 75 ) { return; }
					if( goEvent == 0 ) { goEvent = 1; }
					AW_PHASE[ ix ] = 36;
					break;

				case 36:
					// After 25 more frames this side's key entry in drobal is freed along with the
					// act.
					if( ++AW_COUNT0[ ix ] < 100 ) { return; }
					killDroid( drobal, 4 + (int) ( plSide - 1 ) + 1, 1 );
					killAct( ix );
					break;

				case 64:	// ショック演出待ち
					if( goEvent == 1 ) { return; }
					AW_COUNT1[ ix ] = 255;
					AW_PHASE[ ix ] = 128;
					break;

				case 128:	// フェードアウト
					// Fades 12 per frame from 255 (22 frames), then waits 42 frames before setting
					// goEvent.
					if( ( AW_COUNT1[ ix ] -= 12 ) <= 0 ) { AW_COUNT1[ ix ] = 0; }
					setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, AW_COUNT1[ ix ], true );
					if( AW_COUNT1[ ix ] > 0 ) { return; }
					AW_COUNT0[ ix ] = 42;
					AW_PHASE[ ix ] = 256;
					break;

				case 256:
					if( --AW_COUNT0[ ix ] > 0 ) { return; }
					if( goEvent == 0 ) { goEvent = 1; }
					killAct( ix );
					break;
			}
			return;
		}

		// 効果：鍵使う演出
		if( pmode == USEKEY_MAIN )
		{
			if( ( fikeysw & 512 ) != 0 ) { killAct( ix ); return; }
			if( ( fikeysw & 256 ) != 0 ) { return; }
			switch( ph )
			{
				case 0:	// 落下開始
					AW_DROID[ ix ] = new UnityEngine.GameObject[2];

					// 出現先は決まっていない
					en = drobal[ (int) ( ( plSide != 1 ) ? 30 : 55 ) + 5 + 1 ];
					// The start point is this side's UI object turned into game coordinates by
					// transGamePos. The end point is the key object of drobal entry 4 + plSide,
					// found by path.
					mesvec3 = en.transform.position;
					mesvec3 = gsb.transGamePos( mesvec3 );
					AW_SCX[ ix ] = mesvec3.x;
					AW_SCY[ ix ] = mesvec3.y;
					a = 10;
					exg.drawZoomImage( matbox[ 23 ], mesvec3.x, mesvec3.y, mesvec3.z, eda.DTBL_BACK_EVENT[ a * 8 + 0 ], eda.DTBL_BACK_EVENT[ a * 8 + 1 ], 100, 100, 32906, 100, 100, uicame, AW_DROID[ ix ], 0 );

					// 元からあったやつと、透明部分の接触判定を消す
					killDroid( drobal, (int) ( ( plSide != 1 ) ? 30 : 55 ) + 5, 4 );

					mesvec3 = drobal[ 4 + ( plSide - 1 ) + 1 ].transform.Find( "key_world_con/key_local_con" ).gameObject.transform.position;
					mesvec3 = gsb.transGamePos( mesvec3 );
					AW_SDX[ ix ] = mesvec3.x;
					AW_SDY[ ix ] = mesvec3.y;
					AW_PZ[ ix ] = mesvec3.z;

					// The move and resize run over a 40-frame countdown, as in EVENT_JUMP, with
					// the count decremented before use.
					AW_COUNT0[ ix ] = 40;
					AW_PHASE[ ix ] = 16;
					break;

				case 16:
					AW_COUNT0[ ix ]--;
					//	伸張
					eu = 300 - gsb.calVeroDevSep( 0.5f, 0f, AW_COUNT0[ ix ], 20, 1f, 40f ) * 200;
					setSpriteSize( AW_DROID[ ix ][ 0 ], eu, eu );

					// 移動
					if( AW_COUNT0[ ix ] >= 20 ){ 
						eu = gsb.calVeroDev( 0f, 1f, AW_COUNT0[ ix ] - 20, 20 );
						AW_PX[ ix ] = eu * ( AW_SCX[ ix ] - AW_SDX[ ix ] ) + AW_SDX[ ix ];
						AW_PY[ ix ] = eu * ( AW_SCY[ ix ] - AW_SDY[ ix ] ) + AW_SDY[ ix ];
						overObjectPos( AW_DROID[ ix ][ 0 ], 6, AW_PX[ ix ], AW_PY[ ix ], 0 );
					}

					// ゴール時の処理
					if( AW_COUNT0[ ix ] > 0 ) { return; }

					// z is set to AW_PZ from the key's position before reparenting, so the sprite
					// lands in the key's plane.
					overObjectPos( AW_DROID[ ix ][ 0 ], 1, 0, 0, AW_PZ[ ix ] );	// ローカル面
					// 鍵取得演出
					ev = drobal[ 4 + ( plSide - 1 ) + 1 ].transform.Find( "key_world_con/key_local_con" ).gameObject;
					AW_DROID[ ix ][ 0 ].transform.parent = ev.transform;
					AW_DROID[ ix ][ 0 ].transform.localRotation = Quaternion.Euler( 90, 180, 0 );
					exg.goAnime( drobal[ 4 + ( plSide - 1 ) + 1 ], true, "KEY_OPEN" );
					AW_COUNT0[ ix ] = 0;
					AW_PHASE[ ix ] = 32;
					break;

					// 効果回収
				case 32:
					AW_COUNT0[ ix ] += 1;
					if( AW_COUNT0[ ix ] == 35 ) { playSE( 22, 0, -1 ); }
					else if( AW_COUNT0[ ix ] >= 65 ) { setImageColor( AW_DROID[ ix ][ 0 ].renderer.material, 0x808080, ( 75 - AW_COUNT0[ ix ] ) * 255 / 10, true ); }
					if( AW_COUNT0[ ix ] < 75 ) { return; }
					if( goEvent == 0 ) { goEvent = 1; }
					AW_PHASE[ ix ] = 36;
					break;

				case 36:
					if( ++AW_COUNT0[ ix ] < 100 ) { return; }
					killDroid( drobal, 4 + (int) ( plSide - 1 ) + 1, 1 );
					killAct( ix );
					break;
			}
			return;
		}

		if( pmode == EFFECT_TURN )
		{
			// Runs without the fikeysw checks. intLocal[0] is reset to 0 on every exit.
			switch( ph )
			{
				case 0:
					// With intLocal[0] at 1 the result key blinks for 60 frames, then rescSide's
					// result is shown for 60 more. Otherwise only a 30-frame wait runs.
					if( intLocal[ 0 ] == 1 )
					{
						AW_COUNT0[ ix ] = 60;
						AW_PHASE[ ix ] += 1;
						return;
					}

					AW_COUNT0[ ix ] = 30;
					AW_PHASE[ ix ] = 2;
					break;

				case 1:
					if( --AW_COUNT0[ ix ] > 0 )
					{
						// (count >> 2) & 1 alternates the key between 1 and 2 every 4 frames.
						drawResultTeButton( 1 + ( AW_COUNT0[ ix ] >> 2 & 0x01 ) );
						break;
					}
					drawResultTeban( (int) rescSide, 0, true );
					drawResultTeButton( (int) rescSide );
					AW_COUNT0[ ix ] = 60;
					AW_PHASE[ ix ] += 1;
					break;

				case 2:
					if( --AW_COUNT0[ ix ] > 0 ) { return; }
					intLocal[ 0 ] = 0;
					killAct( ix );
					break;
			}
			return;
		}

		// ワールドマップ観賞
		if( pmode == WATCH_MAP )
		{
			switch( ph )
			{
				// AW_COUNT1 is the stage last drawn, AW_COUNT2 a 24-frame send timer, AW_COUNT3 a
				// flag for a change since the last send, AW_COUNT4 the hold time, and AW_COUNT0
				// the repeat countdown.
				case 0:
					AW_COUNT1[ ix ] = rescStage;
					AW_COUNT2[ ix ] = 24;
					AW_COUNT3[ ix ] = 0;
					AW_COUNT4[ ix ] = 0;
					AW_COUNT0[ ix ] = 0;

					AW_CHSTS[ ix ] = 0;
					AW_PHASE[ ix ] = 16;
					break;

				case 16:
					// With intLocal[0] at 1, a negative cobaResult ends the act with intLocal[0] =
					// 2. A value of 128 or more first sends rescStage + 0x100000.
					if( intLocal[ 0 ] == 1 )
					{
						if( cobaResult < 0 ) { goto case 256; }
						if( cobaResult >= 128 ) { sendOneData( 2, rescStage + 0x100000 ); }
						AW_PHASE[ ix ] = 32;
						goto case 128;
					}
					// Without a result screen act the watcher ends at once.
					if( resultAct == 0 ) { goto case 512; }
					// Within the band y 110 to 290 (shifted by reoffy), a tap steps the stage: -1
					// for x below 320, +1 otherwise.
					if( ( ascPre.tuY >= 110 + reoffy ) && ( ascPre.tuY <= 290 + reoffy ) )
					{
						if( ascPre.TAP_TON )
						{
							if( ascPre.tuX < 320 )
							{
								moveStage( -1 );
							}
							else
							{
								moveStage( 1 );
							}
							AW_COUNT3[ ix ] = 1;
						}
						else
						if( ascPre.EVT_DOWN )
						{
							// A press starts a 24-frame delay, then the stage repeats every 7
							// frames, stepping by 5 once the press has lasted 120 frames.
							if( AW_COUNT0[ ix ] == 0 )
							{
								AW_COUNT0[ ix ] = 24;
								AW_COUNT4[ ix ] = 0;
							}
							else
							{
								AW_COUNT4[ ix ]++;

								// 一定時間押していると勝手に進む
								if( --AW_COUNT0[ ix ] <= 0 )
								{
									AW_COUNT0[ ix ] = 7;
									if( AW_COUNT4[ ix ] < 120 )
									{
										if( ascPre.tuX < 320 )
										{
											moveStage( -1 );
										}
										else
										{
											moveStage( 1 );
										}
									} else {
										if( ascPre.tuX < 320 )
										{
											moveStage( -5 );
										}
										else
										{
											moveStage( 5 );
										}
									}
									AW_COUNT3[ ix ] = 1;
								}
							}
						}
					} else {
						AW_COUNT0[ ix ] = 0;
					}

					if( !ascPre.EVT_DOWN )
					{
						AW_COUNT0[ ix ] = 0;
					}

					// 一定時間で既読を送る
					if( --AW_COUNT2[ ix ] == 0 )
					{
						// Every 24 frames, if the stage changed since the last send and cobaResult
						// is positive, rescStage is sent.
						AW_COUNT2[ ix ] = 24;
						if( AW_COUNT3[ ix ] > 0 )
						{
							AW_COUNT3[ ix ] = 0;
							if( cobaResult > 0 )
							{
								sendOneData( 2, rescStage );
							}
						}
					}
					goto case 128;

				case 32:	// セーブを見ないときの判定
					if( cobaResult < 0 ) { goto case 256; }
					if( cobaResult >= 128 )	// セーブが無いとき
					{
						if( ( pho.ansBack & 0x02 ) != 0 ) { goto case 256; }	// 全ステージ出現フラグ
					}
					else if( ( AW_CHSTS[ ix ] & 0x01 ) != 0 ) { goto case 256; }	// 全ステージ出現フラグ
					goto case 128;

				case 128:
					// When a reply is ready (bit 1 of pho.ansCore), gma.getAns(2) supplies the
					// stage. Values of 0x100000 or more carry it in the low 20 bits and set
					// AW_CHSTS bit 0, which phase 32 reads to end the act.
					if( ( cobaResult > 0 ) && ( ( pho.ansCore & 0x02 ) > 0 ) )
					{
						gma.getAns( 2 );
						if( holdAns[ 1 ] < 0x100000 )
						{
							rescStage = holdAns[ 1 ];
						} else {
							rescStage = holdAns[ 1 ] & 0xfffff;
							AW_CHSTS[ ix ] |= 0x01;
						}
					}

					// キーワードの文字変更
					if( rescStage != AW_COUNT1[ ix ] )
					{
						// Redraws only when rescStage differs from the stage last drawn, which
						// also keeps the last shown stage current.
						AW_COUNT1[ ix ] = rescStage;
						drawResultStage( rescStage );
						getWListStage( rescStage );
						makeRescB();
						gma.drawMiniStage( rescStage, 321 , 218 + reoffy,
										-6, 49290, AW_DROID[ resultAct ][ 0 ], AW_DROID[ resultAct ], 57 );
					}
					if( resultAct > 0 )
					{
						// Slots 54 and 55 of the result screen act move apart and back by vive(5,
						// 2) * 2.
						a = vive( 5, 2 ) * 2;
						overObjectPos( AW_DROID[ resultAct ][ 54 ], 12, 190 - a, 0, 0 );
						overObjectPos( AW_DROID[ resultAct ][ 55 ], 12, 450 + a, 0, 0 );
					}
					break;

				case 256:
					intLocal[ 0 ] = 2;
					killAct( ix );
					break;

				case 512:
					killAct( ix );
					break;
			}
			return;
		}

	}
}
