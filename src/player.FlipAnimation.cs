/*
 * Animates a piece being set at (tePosX, tePosY), then redraws the cells along each of eight
 * directions whose bitanStar count is positive. actionBitan is the per-frame driver: while
 * bitanStatus is below 256 it plays the set piece's intro and allocates per-direction, per-unit
 * arrays, and after that bitanPhase[dir] and bitanKobMan[dir][unit] step each line and each cell
 * through their stages. With SEB[16] zero, each cell gets fourteen small sprites; moveUnitBitan
 * walks them out along the line and moveUnitMaru gathers them onto the cell. Otherwise each cell
 * does a short jump and fade. Line-local positions pass through the shared ascPre.mesvec2 into
 * convBitanPos, and endBitan frees everything once no line is active.
 */
using UnityEngine;

public partial class player : ascPre
{
	/// <summary>
	/// Advances the animation by one frame. The intro state machine runs first, followed by
	/// one-time setup, then every active line. When no line still has a positive phase, it calls
	/// endBitan.
	/// </summary>
	private void actionBitan()
	{
		// Set to true by any direction whose phase is still positive; if it stays false, the whole
		// animation ends this frame.
		bool active = false;
		int color;
		// Statuses below 256 cover the set piece's intro and setup; status 0 means nothing is
		// running.
		if (this.bitanStatus < 256)
		{
			if (this.bitanStatus == 0)
			{
				return;
			}
			// drawBoard redraws the piece with alpha 0 and then fades it in through status 42;
			// clearFirst means the intro is finished and line setup should run this frame.
			bool drawBoard = false;
			bool clearFirst = false;
			switch (this.bitanStatus)
			{
			case 16:
			{
				color = ascPre.vsColor[ascPre.plSide - 1];
				float posY = this.calTePosYI(this.tePosY);
				// The piece is drawn at 153.6, which is 1.2 times the normal 128, so it starts
				// enlarged and 12 nearer than its resting depth.
				ascPre.exg.drawZoomImage(ascPre.matbox[20], this.calTePosX(this.tePosX), posY, this.calGunZ(posY) - 12f, eda.DTBL_KOMA_BOARD[color * 2], eda.DTBL_KOMA_BOARD[color * 2 + 1], 128f, 128f, 16522, 153.6f, 153.6f, ascPre.drobal[7], ascPre.boardObject[6], this.bitaPoint);
				// The intro borrows bitanKobPhase[0][0][0] as its frame counter, so that slot must
				// already exist before status 16 or 42 runs.
				this.bitanKobPhase[0][0][0] = 6;
				this.playSE(9, 0, -1);
				this.bitanStatus = 17;
				return;
			}
			case 17:
			{
				// Counts 5 down to 0. The scale shrinks from 1 + 0.2*5/6 (about 1.167) to 1, and z
				// eases back by 2 per remaining count, so the piece settles onto the board.
				int count = --this.bitanKobPhase[0][0][0];
				base.overObjectPos(ascPre.boardObject[6][this.bitaPoint], 9, 0f, 0f, this.calGunZ(this.calTePosYI(this.tePosY)) - count * 2f);
				float scale = 1f + 0.2f * count / 6f;
				this.setSpriteSize(ascPre.boardObject[6][this.bitaPoint], 128f * scale, 128f * scale);
				if (count <= 0)
				{
					this.bitanStatus = 18;
				}
				return;
			}
			case 18:
			{
				int count = ++this.bitanKobPhase[0][0][0];
				// Tilts the piece 2 degrees per frame on X, reaching -10 degrees at count 5; the
				// piece is then drawn for real and setup follows.
				ascPre.boardObject[6][this.bitaPoint].transform.localRotation = Quaternion.Euler(-count * 2f, 0f, 0f);
				if (count < 5)
				{
					return;
				}
				this.drawKoma(this.tePosX, this.tePosY, -1);
				clearFirst = true;
				break;
			}
			case 32:
				// When a scroll adjustment is needed, the code waits in status 36 until
				// moveAdjustScroll reports that it is done, then redraws.
				if (this.checkAdjustScroll(true, ascPre.fixPoint))
				{
					this.bitanStatus = 36;
					return;
				}
				drawBoard = true;
				break;
			case 36:
				if (!this.moveAdjustScroll(true))
				{
					return;
				}
				drawBoard = true;
				break;
			case 40:
				drawBoard = true;
				break;
			case 42:
			{
				// The counter starts at 16. For counts 15 to 10, alpha is (16-count)*255/6 (count
				// 13 gives 127) and scale grows to 1.2. Counts 9 to 7 hold. At count 6 the code
				// enters status 17 with the counter already at 6, so the shrink starts from that
				// scale.
				int count = --this.bitanKobPhase[0][0][0];
				if (count >= 10)
				{
					this.setImageColor(ascPre.boardObject[6][this.bitaPoint].renderer.material, 8421504, (16 - count) * 255 / 6);
					float scale = 1f + (16 - count) * 0.2f / 6f;
					this.setSpriteSize(ascPre.boardObject[6][this.bitaPoint], 128f * scale, 128f * scale);
				}
				else if (count == 6)
				{
					this.playSE(9, 0, -1);
					this.bitanStatus = 17;
				}
				return;
			}
			// Status 96 skips the intro and goes straight to line setup.
			case 96:
				clearFirst = true;
				break;
			}
			if (drawBoard)
			{
				color = ascPre.vsColor[ascPre.plSide - 1];
				float posY = this.calTePosYI(this.tePosY);
				ascPre.exg.drawZoomImage(ascPre.matbox[20], this.calTePosX(this.tePosX), posY, this.calGunZ(posY) - 12f, eda.DTBL_KOMA_BOARD[color * 2], eda.DTBL_KOMA_BOARD[color * 2 + 1], 128f, 128f, 16522, 128f, 128f, ascPre.drobal[7], ascPre.boardObject[6], this.bitaPoint);
				this.setImageColor(ascPre.boardObject[6][this.bitaPoint].renderer.material, 8421504, 0);
				this.bitanKobPhase[0][0][0] = 16;
				this.bitanStatus = 42;
				return;
			}
			if (clearFirst)
			{
				// Drops slot 0, which the intro used as its counter, so direction 0 gets fresh
				// arrays below, or stays null when bitanStar[0] is 0.
				this.bitanObject[0] = null;
				this.bitanKobPhase[0] = null;
			}
			if (ascPre.serEvent < 0)
			{
				int se;
				// konote of 2 or more selects sound 42 for either color; otherwise a nonzero
				// vsColor selects 40 and a zero vsColor selects 41.
				if (ascPre.vsColor[ascPre.plSide - 1] != 0)
				{
					if (this.konote >= 2)
					{
						se = 42;
					}
					else
					{
						se = 40;
					}
				}
				else if (this.konote >= 2)
				{
					se = 42;
				}
				else
				{
					se = 41;
				}
				this.playSE(se, 3, -1);
			}
			// bitanStar[dir] is the number of cells to redraw in that direction; each cell is one
			// unit.
			for (int dir = 0; dir < 8; dir++)
			{
				int star;
				if ((star = this.bitanStar[dir]) > 0)
				{
					if (ascPre.SEB[16] == 0)
					{
						this.bitanPhase[dir] = 16;
						this.bitanCount[dir] = 0;
						// Line-local X of the far end, (star+1) cells of 70 scaled by
						// TBL_BITANX[0]. Far-side sprites mirror their X against this value.
						this.bitanEPosDX[dir] = (float)this.TBL_BITANX[0] * (float)(star + 1) * 70f;
						this.bitanKobMan[dir] = new int[star];
						this.bitanKobType[dir] = new int[star];
						this.bitanKobRange[dir] = new int[star];
						this.bitanKobStep[dir] = new int[star];
						this.bitanKobAct[dir] = new int[star];
						this.bitanKobPhase[dir] = new int[star][];
						this.bitanKobData[dir] = new int[star][];
						this.bitanKobPosX[dir] = new float[star][];
						this.bitanKobPosY[dir] = new float[star][];
						this.bitanKobDltX[dir] = new float[star][];
						this.bitanKobInitX[dir] = new float[star][];
						this.bitanKobInitY[dir] = new float[star][];
						this.bitanObject[dir] = new GameObject[star][];
						// Roles for star 4: units 0 to 3 get types 1, 2, 4, 5, ranges 1, 2, 2, 1,
						// and start delays 21, 1, 1, 21. For star 3: types 1, 3, 5, ranges 1, 2,
						// 1, and delays 21, 1, 21. Inner cells start 20 frames before each outer
						// ring.
						int odd = (star & 1);
						for (int unit = 0; unit < star; unit++)
						{
							this.bitanKobMan[dir][unit] = 16;
							// The middle unit of an odd line is type 3 and is fed from both ends:
							// sprites 0 to 6 come from the near side and sprites 7 to 13 from the
							// far side. Range counts cells from the nearer end.
							if (unit * 2 + 1 == star)
							{
								this.bitanKobType[dir][unit] = 3;
								this.bitanKobRange[dir][unit] = (star + 1) / 2;
								this.bitanKobStep[dir][unit] = 1;
							}
							else if (unit * 2 < star)
							{
								if (unit != 0)
								{
									this.bitanKobType[dir][unit] = 2;
								}
								else
								{
									this.bitanKobType[dir][unit] = 1;
								}
								this.bitanKobRange[dir][unit] = unit + 1;
								this.bitanKobStep[dir][unit] = (star / 2 - unit - 1 + odd) * 20 + 1;
							}
							else
							{
								if (unit != star - 1)
								{
									this.bitanKobType[dir][unit] = 4;
								}
								else
								{
									this.bitanKobType[dir][unit] = 5;
								}
								this.bitanKobRange[dir][unit] = star - unit;
								this.bitanKobStep[dir][unit] = (unit - star / 2) * 20 + 1;
							}
							// Each unit owns fourteen sprites, each with its own phase, position
							// and bookkeeping slots.
							this.bitanKobPhase[dir][unit] = new int[14];
							this.bitanKobPosX[dir][unit] = new float[14];
							this.bitanKobPosY[dir][unit] = new float[14];
							this.bitanKobDltX[dir][unit] = new float[14];
							this.bitanKobInitX[dir][unit] = new float[14];
							this.bitanKobInitY[dir][unit] = new float[14];
							this.bitanKobData[dir][unit] = new int[14];
							this.bitanObject[dir][unit] = new GameObject[14];
						}
					}
					else
					{
						// The simple mode keeps one object per unit and staggers their starts by 6
						// frames: 1, 7, 13 and so on.
						this.bitanPhase[dir] = 256;
						this.bitanKobMan[dir] = new int[star];
						this.bitanKobStep[dir] = new int[star];
						this.bitanObject[dir] = new GameObject[star][];
						for (int unit = 0; unit < star; unit++)
						{
							this.bitanKobMan[dir][unit] = 256;
							this.bitanKobStep[dir][unit] = unit * 6 + 1;
							this.bitanObject[dir][unit] = new GameObject[1];
						}
					}
				}
			}
			// From now on the intro block is skipped, and only the per-direction loop runs.
			this.bitanStatus = 256;
		}
		for (int dir = 0; dir < 8; dir++)
		{
			// Full mode runs two passes per frame, doubling its speed; simple mode runs one.
			int repeat = (ascPre.SEB[16] != 0) ? 1 : 2;
			while (--repeat >= 0)
			{
				if (this.bitanStar[dir] > 0)
				{
					int phase;
					if ((phase = this.bitanPhase[dir]) > 0)
					{
						active = true;
						switch (phase)
						{
						case 16:
						{
							int star = this.bitanStar[dir];
							// lead is the line-local X of sprite 0 in unit (star-1)/2. That unit
							// is the middle unit for odd lines and the last near-half unit for
							// even lines.
							float lead = this.bitanKobPosX[dir][(star - 1) / 2][0];
							// Each time lead passes the next 70-wide mark (30, 100, 170 and so
							// on), crush actions are created for the next pair of cells, one
							// counted from each end.
							if (lead >= this.bitanCount[dir] * 70f + 30f)
							{
								int step = this.bitanCount[dir];
								int x = this.tePosX + this.TBL_BITANX[dir] * (step + 1);
								int y = this.tePosY + this.TBL_BITANY[dir] * (step + 1);
								int act = (this.bitanKobAct[dir][step] = this.makeAct(CRUSH_MAIN, 5, (ascPre.plSide != 1) ? 1 : 2));
								ascPre.AW_CHSTS[act] = 0;
								ascPre.AW_COUNT3[act] = y * 12 + x;
								// AW_COUNT3 is the board index y*12+x. AW_COUNT4 is the direction,
								// except for the single middle cell of an odd line, which gets
								// (dir&3)+8.
								ascPre.AW_COUNT4[act] = ((star & 1) == 0 || step != star / 2) ? dir : ((dir & 3) + 8);
								// The mirrored cell from the far end gets the opposite direction.
								// It is skipped for an odd line's middle cell, where one action
								// covers it.
								if ((star & 1) == 0 || step < star / 2)
								{
									x = this.tePosX + this.TBL_BITANX[dir] * (star - step);
									y = this.tePosY + this.TBL_BITANY[dir] * (star - step);
									act = (this.bitanKobAct[dir][star - step - 1] = this.makeAct(CRUSH_MAIN, 5, (ascPre.plSide != 1) ? 1 : 2));
									ascPre.AW_CHSTS[act] = 0;
									ascPre.AW_COUNT3[act] = y * 12 + x;
									ascPre.AW_COUNT4[act] = (dir + 4 & 7);
								}
								// With star 3, step 0 handles units 0 and 2, and step 1 handles
								// the middle unit; the count then reaches 2, which exceeds 1, so
								// the phase becomes 24.
								if (++this.bitanCount[dir] > (star - 1) / 2)
								{
									this.bitanPhase[dir] = 24;
								}
							}
							break;
						}
						case 24:
						{
							int k;
							// Waits until every unit has reached stage 32, which happens once its
							// first seven sprites have arrived.
							for (k = 0; k < this.bitanStar[dir]; k++)
							{
								if (this.bitanKobMan[dir][k] < 32)
								{
									break;
								}
							}
							if (k < this.bitanStar[dir])
							{
								break;
							}
							this.bitanCount[dir] = 6;
							this.bitanPhase[dir] = 32;
							break;
						}
						case 32:
						{
							// Holds for six passes, then loads a countdown of (star-1)/2*10+7;
							// star 4 gives 17.
							if (--this.bitanCount[dir] > 0)
							{
								break;
							}
							this.bitanCount[dir] = (this.bitanStar[dir] - 1) / 2 * 10 + 7;
							this.bitanPhase[dir] = 33;
							break;
						}
						case 33:
						{
							this.bitanCount[dir]--;
							int k;
							// Trace for star 4. At 14, units 1 and 2 enter stage 48. At 10, their
							// actions get bit 4096. At 4, units 0 and 3 enter stage 48. At 0,
							// their actions are flagged and the phase becomes 48.
							if (this.bitanCount[dir] % 10 == 0)
							{
								k = this.bitanCount[dir] / 10;
								ascPre.AW_CHSTS[this.bitanKobAct[dir][k]] |= 4096;
								ascPre.AW_CHSTS[this.bitanKobAct[dir][this.bitanStar[dir] - 1 - k]] |= 4096;
							}
							else if (this.bitanCount[dir] % 10 == 4)
							{
								k = this.bitanCount[dir] / 10;
								this.bitanKobMan[dir][k] = 48;
								this.bitanKobMan[dir][this.bitanStar[dir] - 1 - k] = 48;
							}
							if (this.bitanCount[dir] == 0)
							{
								this.bitanPhase[dir] = 48;
							}
							break;
						}
						case 48:
						{
							// Leaves one pass so that the stage-48 resets below run before any
							// waiting starts.
							this.bitanPhase[dir] = 49;
							break;
						}
						case 49:
						{
							int k;
							// Once every unit has gathered (stage 64), all units start bouncing
							// together at stage 80.
							for (k = 0; k < this.bitanStar[dir]; k++)
							{
								if (this.bitanKobMan[dir][k] < 64)
								{
									break;
								}
							}
							if (k < this.bitanStar[dir])
							{
								break;
							}
							for (k = 0; k < this.bitanStar[dir]; k++)
							{
								this.bitanKobMan[dir][k] = 80;
							}
							this.bitanPhase[dir] = 50;
							break;
						}
						case 50:
						{
							int k;
							for (k = 0; k < this.bitanStar[dir]; k++)
							{
								if (this.bitanKobMan[dir][k] < 96)
								{
									break;
								}
							}
							if (k < this.bitanStar[dir])
							{
								break;
							}
							// Phase 0 makes this line inactive; once all lines reach 0, endBitan
							// runs.
							this.bitanPhase[dir] = 0;
							break;
						}
						case 256:
						{
							int k;
							for (k = 0; k < this.bitanStar[dir]; k++)
							{
								// The simple mode finishes a line when every unit has reached
								// stage 384.
								if (this.bitanKobMan[dir][k] < 384)
								{
									break;
								}
							}
							if (k >= this.bitanStar[dir])
							{
								this.bitanPhase[dir] = 0;
							}
							break;
						}
						}
						for (int unit = 0; unit < this.bitanStar[dir]; unit++)
						{
							int man = this.bitanKobMan[dir][unit];
							int x;
							int y;
							float posY;
							float posZ;
							// One-shot transitions before the stage switch. Stage 48 zeroes all
							// sprite phases, so moveUnitMaru respawns all fourteen. Stage 80
							// starts a 20-frame bounce. Stage 256 waits out its stagger, then
							// spawns an overlay on the cell.
							if (man == 48)
							{
								for (int k = 0; k < 14; k++)
								{
									this.bitanKobPhase[dir][unit][k] = 0;
								}
								this.bitanKobStep[dir][unit] = 0;
								this.bitanKobMan[dir][unit] = man = 49;
							}
							else if (man == 80)
							{
								this.bitanKobMan[dir][unit] = man = 81;
								this.bitanKobStep[dir][unit] = 20;
							}
							else if (man == 256)
							{
								if (--this.bitanKobStep[dir][unit] > 0)
								{
									continue;
								}
								this.bitanKobMan[dir][unit] = man = 272;
								this.bitanKobStep[dir][unit] = 10;
								x = this.tePosX + this.TBL_BITANX[dir] * (unit + 1);
								y = this.tePosY + this.TBL_BITANY[dir] * (unit + 1);
								color = ascPre.vsColor[ascPre.plSide - 1];
								posY = this.calTePosYI(y);
								posZ = this.calGunZ(posY);
								// The overlay is drawn at the cell, tilted to 350 degrees on X,
								// with alpha 0 and render queue 3050.
								ascPre.exg.drawZoomImage(ascPre.matbox[20], this.calTePosX(x), posY, posZ, eda.DTBL_KOMA_BOARD[color * 2], eda.DTBL_KOMA_BOARD[color * 2 + 1], 128f, 128f, 16522, 128f, 128f, ascPre.drobal[7], this.bitanObject[dir][unit], 0);
								this.bitanObject[dir][unit][0].transform.localRotation = Quaternion.Euler(350f, 0f, 0f);
								this.setImageColor(this.bitanObject[dir][unit][0].renderer.material, 8421504, 0);
								this.bitanObject[dir][unit][0].renderer.material.renderQueue = 3050;
							}
							switch (man)
							{
							case 16:
							{
								// Counts down the start delay assigned at setup.
								if (--this.bitanKobStep[dir][unit] <= 0)
								{
									this.bitanKobMan[dir][unit] = 17;
									this.bitanKobStep[dir][unit] = 0;
								}
								break;
							}
							case 17:
							{
								this.moveUnitBitan(dir, unit);
								// checkPosBitanUnit mode 1 is true once sprites 0 to 6 have
								// reached phase 40; line phase 24 waits on the resulting stage 32.
								if (this.checkPosBitanUnit(dir, unit, 1))
								{
									this.bitanKobMan[dir][unit] = 32;
								}
								break;
							}
							case 32:
								this.moveUnitBitan(dir, unit);
								break;
							case 49:
								this.moveUnitMaru(dir, unit);
								// When all fourteen sprites report phase -1, they are destroyed
								// and the piece is drawn on the unit's cell.
								this.bitanKobStep[dir][unit]++;
								if (this.checkPosBitanUnit(dir, unit, 2))
								{
									this.killDroid(this.bitanObject[dir][unit]);
									this.drawKoma(this.tePosX + this.TBL_BITANX[dir] * (unit + 1), this.tePosY + this.TBL_BITANY[dir] * (unit + 1), -1);
									this.bitanKobMan[dir][unit] = 64;
								}
								break;
							case 81:
							{
								this.bitanKobStep[dir][unit]--;
								x = this.tePosX + this.TBL_BITANX[dir] * (unit + 1);
								y = this.tePosY + this.TBL_BITANY[dir] * (unit + 1);
								posY = this.calTePosYI(y);
								posZ = this.calGunZ(posY);
								// sin(pi*step/20)*5 is 0 at both ends and peaks at 5 when step is
								// 10, giving one small hop of the cell's piece.
								posY -= Mathf.Sin(3.1415927f * this.bitanKobStep[dir][unit] / 20f) * 5f;
								base.overObjectPos(ascPre.boardObject[6][y * 12 + x], 11, 0f, posY, posZ);
								if (this.bitanKobStep[dir][unit] == 0)
								{
									this.bitanKobMan[dir][unit] = 96;
								}
								break;
							}
							case 272:
							{
								this.bitanKobStep[dir][unit]--;
								x = this.tePosX + this.TBL_BITANX[dir] * (unit + 1);
								y = this.tePosY + this.TBL_BITANY[dir] * (unit + 1);
								posY = this.calTePosYI(y);
								posZ = this.calGunZ(posY);
								// A jump of up to 20 over 10 frames; step 5 gives the full 20.
								posY -= Mathf.Sin(3.1415927f * this.bitanKobStep[dir][unit] / 10f) * 20f;
								base.overObjectPos(ascPre.boardObject[6][y * 12 + x], 11, 0f, posY, 0f);
								base.overObjectPos(this.bitanObject[dir][unit][0], 11, 0f, posY, 0f);
								int alpha = this.bitanKobStep[dir][unit];
								// Steps 10 to 8 give 0, steps 7 to 3 give (7-step)*51 (step 5
								// gives 102), and steps below 3 give 255.
								alpha = ((alpha <= 7) ? ((alpha >= 3) ? ((7 - alpha) * 51) : 255) : 0);
								this.setImageColor(this.bitanObject[dir][unit][0].renderer.material, 8421504, alpha);
								if (this.bitanKobStep[dir][unit] <= 0)
								{
									color = ascPre.vsColor[ascPre.plSide - 1];
									// At the end, the cell's sprite switches to the side's color
									// graphic and the overlay is removed.
									this.setSpriteCoord(ascPre.boardObject[6][y * 12 + x], eda.DTBL_KOMA_BOARD[color * 2], eda.DTBL_KOMA_BOARD[color * 2 + 1], 0f, 0f);
									this.killDroid(this.bitanObject[dir][unit], 0, 1);
									this.bitanKobMan[dir][unit] = 384;
								}
								break;
							}
							}
						}
					}
				}
			}
		}
		if (!active)
		{
			this.endBitan();
		}
	}

	/// <summary>
	/// Releases every per-direction array and destroys every sprite in bitanObject. It also clears
	/// the bit of value 4 in mdAction (since -5 equals ~4) and resets bitanStatus to 0. The intro
	/// object in boardObject[6] is not touched.
	/// </summary>
	private void endBitan()
	{
		for (int i = 0; i < 8; i++)
		{
			this.bitanKobMan[i] = null;
			this.bitanKobType[i] = null;
			this.bitanKobRange[i] = null;
			this.bitanKobStep[i] = null;
			this.bitanKobAct[i] = null;
			this.bitanKobPhase[i] = null;
			this.bitanKobData[i] = null;
			this.bitanKobPosX[i] = null;
			this.bitanKobPosY[i] = null;
			this.bitanKobDltX[i] = null;
			this.bitanKobInitX[i] = null;
			this.bitanKobInitY[i] = null;
			if (this.bitanObject[i] != null)
			{
				for (int j = 0; j < this.bitanObject[i].Length; j++)
				{
					this.killDroid(this.bitanObject[i][j]);
					this.bitanObject[i][j] = null;
				}
				this.bitanObject[i] = null;
			}
		}
		this.mdAction &= -5;
		this.bitanStatus = 0;
	}

	/// <summary>
	/// Moves the fourteen sprites of unit sto out along line dir. Positions are kept line-local,
	/// with X along the line from the set piece and Y across it, then mirrored, scaled for
	/// diagonals, rotated and placed around tePosDot.
	/// </summary>
	private void moveUnitBitan(int dir, int sto)
	{
		int type = this.bitanKobType[dir][sto];
		for (int unit = 0; unit < 14; unit++)
		{
			// After the delay is subtracted, step is this sprite's elapsed time since its own
			// start; a negative value means it has not started yet.
			int step = this.bitanKobStep[dir][sto];
			int slot;
			int delay;
			if (type == 3)
			{
				slot = unit % 7;
				// TBL_GUN_UNIT is read at offsets 0 or 14 for start delays, 28 for stopping
				// margins, 42 and 56 for start X and Y, and 70 and 84 for type 3 start X and Y.
				delay = this.TBL_GUN_UNIT[slot];
			}
			else if (type == 2 || type == 4)
			{
				slot = unit;
				delay = this.TBL_GUN_UNIT[slot + 14];
			}
			else
			{
				slot = unit;
				delay = this.TBL_GUN_UNIT[slot];
			}
			if ((dir & 1) != 0)
			{
				// Diagonal lines are longer by a factor of √2, so delays scale by 1414/1000; for
				// example, 20 becomes 28.
				delay = delay * 1414 / 1000;
			}
			step -= delay;
			if (step < 0)
			{
				continue;
			}
			float z;
			int phase = this.bitanKobPhase[dir][sto][unit];
			if (phase == 0)
			{
				if (type == 3)
				{
					ascPre.mesvec2.x = (this.bitanKobPosX[dir][sto][unit] = this.TBL_GUN_UNIT[unit + 70]);
					// The start Y gets jitter from makeRandom(10f) shifted down by 5, and it is
					// also saved as InitY for the easing below.
					ascPre.mesvec2.y = (this.bitanKobPosY[dir][sto][unit] = (this.bitanKobInitY[dir][sto][unit] = this.TBL_GUN_UNIT[unit + 84] + ascPre.makeRandom(10f) - 5f));
				}
				else
				{
					ascPre.mesvec2.x = (this.bitanKobPosX[dir][sto][unit] = this.TBL_GUN_UNIT[unit + 42]);
					ascPre.mesvec2.y = (this.bitanKobPosY[dir][sto][unit] = (this.bitanKobInitY[dir][sto][unit] = this.TBL_GUN_UNIT[unit + 56] + ascPre.makeRandom(10f) - 5f));
				}
				if (type > 3 || (type == 3 && unit >= 7))
				{
					ascPre.mesvec2.x = this.bitanEPosDX[dir] - ascPre.mesvec2.x;
				}
				if ((dir & 1) != 0)
				{
					ascPre.mesvec2.x = ascPre.mesvec2.x * 1.414f;
				}
				// convBitanPos reads mesvec2 and overwrites it with the rotated vector.
				this.convBitanPos(dir);
				z = this.calGunZ(this.tePosDotY + ascPre.mesvec2.y) - 2f;
				int face;
				if (type < 3 || (type == 3 && unit < 7))
				{
					face = dir;
				}
				else
				{
					face = (dir + 4 & 7);
				}
				// Near-side sprites face along dir and far-side sprites face the opposite way; a
				// random column out of 16 picks the frame.
				ascPre.exg.drawZoomImage(ascPre.matbox[21], this.tePosDotX + ascPre.mesvec2.x, this.tePosDotY + ascPre.mesvec2.y, z, this.DTBL_GUN_CHIBI[face * 2] + ascPre.makeRandomInt(16) * 64f, this.DTBL_GUN_CHIBI[face * 2 + 1] + this.calColor(ascPre.plSide), 64f, 64f, 16522, 64f, 64f, ascPre.drobal[7], this.bitanObject[dir][sto], unit);
				this.bitanKobDltX[dir][sto][unit] = 1f;
				this.bitanKobPhase[dir][sto][unit] = 16;
				// Returns right after a spawn, so at most one sprite spawns per call, and the
				// unit's step counter does not advance on that call.
				return;
			}
			// For example, type 2 with range 2 gets a goal of 170, and type 3 with range 2 gets
			// 140.
			float goal = this.bitanKobRange[dir][sto] * 70f + ((type != 3) ? ((type != 1 && type != 5) ? 30f : 20f) : 0f);
			float limit = goal - this.TBL_GUN_UNIT[slot + 28];
			float posX = this.bitanKobPosX[dir][sto][unit];
			float offsetY;
			if (phase == 16)
			{
				// Accelerates by 0.2 per call up to 2.5, and starts slowing once within 30 of
				// goal.
				if ((this.bitanKobDltX[dir][sto][unit] += 0.2f) > 2.5f)
				{
					this.bitanKobDltX[dir][sto][unit] = 2.5f;
				}
				posX += this.bitanKobDltX[dir][sto][unit];
				if (goal - posX <= 30f)
				{
					phase = (this.bitanKobPhase[dir][sto][unit] = 17);
				}
			}
			else if (phase == 17)
			{
				// Decelerates by 0.3 per call down to 0.5. Within 20 of limit, it enters phase 24
				// and records the start point for the formation blend.
				if ((this.bitanKobDltX[dir][sto][unit] -= 0.3f) < 0.5f)
				{
					this.bitanKobDltX[dir][sto][unit] = 0.5f;
				}
				posX += this.bitanKobDltX[dir][sto][unit];
				if (limit - posX <= 20f)
				{
					phase = (this.bitanKobPhase[dir][sto][unit] = 24);
					this.bitanKobInitX[dir][sto][unit] = posX;
					this.bitanKobInitY[dir][sto][unit] = this.bitanKobPosY[dir][sto][unit];
				}
			}
			else
			{
				if (phase < 40)
				{
					// 40 is the value that checkPosBitanUnit mode 1 waits for.
					this.bitanKobPhase[dir][sto][unit] = 40;
				}
				// Slot 0 leads its group of seven and creeps on until it reaches goal.
				if (slot == 0)
				{
					if (goal - posX > 0f)
					{
						if ((this.bitanKobDltX[dir][sto][unit] -= 0.1f) <= 0.5f)
						{
							this.bitanKobDltX[dir][sto][unit] = 0.5f;
						}
						posX += this.bitanKobDltX[dir][sto][unit];
					}
				}
				else
				{
					// Each follower blends over 40 calls from its recorded start toward the
					// leader's position plus a TBL_GUN_MARUN offset; at rate 20 it is halfway
					// there.
					int rate = ++this.bitanKobData[dir][sto][unit];
					if (rate > 40)
					{
						rate = 40;
					}
					int table = (type != 3) ? 0 : 28;
					posX = this.bitanKobPosX[dir][sto][unit - slot] + this.TBL_GUN_MARUN[slot + table];
					offsetY = this.bitanKobPosY[dir][sto][unit - slot] + this.TBL_GUN_MARUN[slot + 14 + table];
					posX = (posX - this.bitanKobInitX[dir][sto][unit]) * rate / 40f + this.bitanKobInitX[dir][sto][unit];
					this.bitanKobPosY[dir][sto][unit] = (offsetY - this.bitanKobInitY[dir][sto][unit]) * rate / 40f + this.bitanKobInitY[dir][sto][unit];
				}
			}
			this.bitanKobPosX[dir][sto][unit] = posX;
			if (type > 3 || (type == 3 && unit >= 7))
			{
				ascPre.mesvec2.x = this.bitanEPosDX[dir] - posX;
			}
			else
			{
				ascPre.mesvec2.x = posX;
			}
			// Before phase 24, Y eases from InitY toward a fraction of InitY along a cosine curve.
			// Type 1 at step 5 gives cos(pi/2) = 0, so Y is 0.3*InitY.
			if (phase < 24)
			{
				if (type == 1 || type == 5)
				{
					offsetY = this.bitanKobInitY[dir][sto][unit];
					if (step <= 10)
					{
						ascPre.mesvec2.y = (this.bitanKobPosY[dir][sto][unit] = offsetY * 0.3f + Mathf.Cos(step * 3.1415927f / 10f) * offsetY * 0.7f);
					}
					else
					{
						ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][unit];
					}
				}
				else if (type == 2 || type == 4)
				{
					offsetY = this.bitanKobInitY[dir][sto][unit];
					if (step <= 50)
					{
						ascPre.mesvec2.y = (this.bitanKobPosY[dir][sto][unit] = offsetY * 0.3f + Mathf.Cos(step * 3.1415927f / 50f) * offsetY * 0.7f);
					}
					else
					{
						ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][unit];
					}
				}
				else if (this.bitanStar[dir] == 1)
				{
					offsetY = this.bitanKobInitY[dir][sto][unit];
					if (step <= 10)
					{
						ascPre.mesvec2.y = (this.bitanKobPosY[dir][sto][unit] = offsetY * 0.2f + Mathf.Cos(step * 3.1415927f / 10f) * offsetY * 0.8f);
					}
					else
					{
						ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][unit];
					}
				}
				else
				{
					offsetY = this.bitanKobInitY[dir][sto][unit];
					if (step <= 20)
					{
						ascPre.mesvec2.y = (this.bitanKobPosY[dir][sto][unit] = offsetY * 0.8f + Mathf.Cos(step * 3.1415927f / 20f) * offsetY * 0.2f);
					}
					else
					{
						ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][unit];
					}
				}
			}
			else
			{
				ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][unit];
			}
			if ((dir & 1) != 0)
			{
				ascPre.mesvec2.x = ascPre.mesvec2.x * 1.414f;
			}
			this.convBitanPos(dir);
			// Depth is taken before the bob below, so bobbing does not change draw order.
			z = this.calGunZ(this.tePosDotY + ascPre.mesvec2.y) - 2f;
			// A 14-frame hop up to 3 high, offset by 5 frames per sprite so that neighbours hop
			// out of step.
			ascPre.mesvec2.y -= Mathf.Sin((ascPre.dTiming + unit * 5) % 14 * 3.1415927f / 14f) * 3f;
			this.setObjectPosSlave(this.bitanObject[dir][sto][unit], this.tePosDotX + ascPre.mesvec2.x, this.tePosDotY + ascPre.mesvec2.y, z);
		}
		// Advances once per call, and only when no sprite spawned during the call.
		this.bitanKobStep[dir][sto]++;
	}

	/// <summary>
	/// Gathers unit sto's fourteen sprites onto its cell. The first call per sprite replaces it
	/// with a new image at its board-space position; later calls blend it from that fixed start to
	/// a target offset from the cell center, then mark it -1.
	/// </summary>
	private void moveUnitMaru(int dir, int sto)
	{
		int type = this.bitanKobType[dir][sto];
		for (int i = 0; i < 14; i++)
		{
			int phase = this.bitanKobPhase[dir][sto][i];
			if (phase == 0)
			{
				if (type < 3 || (type == 3 && i < 7))
				{
					ascPre.mesvec2.x = this.bitanKobPosX[dir][sto][i];
				}
				else
				{
					ascPre.mesvec2.x = this.bitanEPosDX[dir] - this.bitanKobPosX[dir][sto][i];
				}
				if ((dir & 1) != 0)
				{
					ascPre.mesvec2.x = ascPre.mesvec2.x * 1.414f;
				}
				ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][i];
				this.convBitanPos(dir);
				// From here on, PosX and PosY hold board-space coordinates rather than line-local
				// ones.
				this.bitanKobPosX[dir][sto][i] = (ascPre.mesvec2.x += this.tePosDotX);
				this.bitanKobPosY[dir][sto][i] = (ascPre.mesvec2.y += this.tePosDotY);
				ascPre.exg.drawZoomImage(ascPre.matbox[24], ascPre.mesvec2.x, ascPre.mesvec2.y, this.calGunZ(ascPre.mesvec2.y), ascPre.makeRandomInt(16) * 64f, this.calColor2(ascPre.plSide), 64f, 64f, 16522, 64f, 64f, ascPre.drobal[7], this.bitanObject[dir][sto], i);
				this.bitanKobPhase[dir][sto][i] = 1;
				if (type == 3)
				{
					// Duration in calls: 36 for early sprites, up to 40 for later ones, so the
					// group arrives staggered.
					this.bitanKobData[dir][sto][i] = ((i % 7 < 3) ? 36 : 40);
				}
				else
				{
					this.bitanKobData[dir][sto][i] = ((i < 5) ? 36 : ((i < 10) ? 38 : 40));
				}
			}
			else
			{
				if (phase > 0)
				{
					int total = this.bitanKobData[dir][sto][i];
					// rate comes from gsb.calVeroDev using elapsed calls total-phase out of total;
					// the position is the fixed start moved rate of the way toward the target.
					float rate = 1f - ascPre.gsb.calVeroDev(0f, 5f, total - phase, total);
					ascPre.mesvec2.x = this.bitanKobPosX[dir][sto][i];
					ascPre.mesvec2.y = this.bitanKobPosY[dir][sto][i];
					float targetX = this.calTePosX(this.tePosX + this.TBL_BITANX[dir] * (sto + 1)) + this.TBL_GUNPOS[this.TBL_GUN_ATUMARE[dir * 14 + i] * 2];
					float targetY = this.calTePosYI(this.tePosY + this.TBL_BITANY[dir] * (sto + 1)) + this.TBL_GUNPOS[this.TBL_GUN_ATUMARE[dir * 14 + i] * 2 + 1];
					ascPre.mesvec2.x += (targetX - ascPre.mesvec2.x) * rate;
					ascPre.mesvec2.y += (targetY - ascPre.mesvec2.y) * rate;
					if (phase == total)
					{
						this.bitanKobPosX[dir][sto][i] = ascPre.mesvec2.x;
						this.bitanKobPosY[dir][sto][i] = ascPre.mesvec2.y;
						this.bitanKobPhase[dir][sto][i] = -1;
					}
					else
					{
						this.bitanKobPhase[dir][sto][i]++;
					}
				}
				else
				{
					// Arrived sprites, with phase -1, are left where they are.
					continue;
				}
				float z = this.calGunZ(ascPre.mesvec2.y) - 2f;
				this.setObjectPosSlave(this.bitanObject[dir][sto][i], ascPre.mesvec2.x, ascPre.mesvec2.y, z);
			}
		}
	}

	/// <summary>
	/// Mode 0 checks that sprite 0 has phase 24 or more. Mode 1 checks that sprites 0 to 6 all have
	/// phase 40 or more. Mode 2 checks that all fourteen have a negative phase. Any other mode
	/// returns false.
	/// </summary>
	private bool checkPosBitanUnit(int dir, int sto, int mod)
	{
		switch (mod)
		{
		case 0:
			if (this.bitanKobPhase[dir][sto][0] < 24)
			{
				return false;
			}
			break;
		case 1:
		{
			int i;
			for (i = 0; i < 7; i++)
			{
				if (this.bitanKobPhase[dir][sto][i] < 40)
				{
					break;
				}
			}
			if (i < 7)
			{
				return false;
			}
			break;
		}
		case 2:
		{
			int i;
			for (i = 0; i < 14; i++)
			{
				if (this.bitanKobPhase[dir][sto][i] >= 0)
				{
					break;
				}
			}
			if (i < 14)
			{
				return false;
			}
			break;
		}
		default:
			return false;
		}
		return true;
	}

	/// <summary>
	/// Rotates ascPre.mesvec2 in place by dir*45 degrees. For example, dir 2 maps (x, y) to (-y,
	/// x). Values of dir outside 1 to 7 leave it unchanged.
	/// </summary>
	private void convBitanPos(int dir)
	{
		float x = ascPre.mesvec2.x;
		float y = ascPre.mesvec2.y;
		switch (dir)
		{
		case 0:
			break;
		case 1:
			ascPre.mesvec2.x = x / 1.414f - y / 1.414f;
			ascPre.mesvec2.y = x / 1.414f + y / 1.414f;
			return;
		case 2:
			ascPre.mesvec2.x = -y;
			ascPre.mesvec2.y = x;
			return;
		case 3:
			ascPre.mesvec2.x = -x / 1.414f - y / 1.414f;
			ascPre.mesvec2.y = x / 1.414f - y / 1.414f;
			return;
		case 4:
			ascPre.mesvec2.x = -x;
			ascPre.mesvec2.y = -y;
			return;
		case 5:
			ascPre.mesvec2.x = -x / 1.414f + y / 1.414f;
			ascPre.mesvec2.y = -x / 1.414f - y / 1.414f;
			return;
		case 6:
			ascPre.mesvec2.x = y;
			ascPre.mesvec2.y = -x;
			return;
		default:
			if (dir != 7)
			{
				return;
			}
			ascPre.mesvec2.x = x / 1.414f + y / 1.414f;
			ascPre.mesvec2.y = -x / 1.414f + y / 1.414f;
			return;
		}
	}

	/// <summary>
	/// Depth grows more negative as y rises: y = mzBase gives -5, and y = mzBase + mzHeight gives
	/// -10.
	/// </summary>
	private float calGunZ(float y)
	{
		return -5f - (y - this.mzBase) / this.mzHeight * 5f;
	}

	/// <summary>
	/// An offset added to the chibi sprite's source coordinate: 0 when the side's vsColor is 0,
	/// otherwise 512.
	/// </summary>
	private float calColor(int side)
	{
		return (ascPre.vsColor[side - 1] == 0) ? 0 : 512;
	}

	/// <summary>
	/// The same rule as calColor for the gathering sprites, with an offset of 64.
	/// </summary>
	private float calColor2(int side)
	{
		return (ascPre.vsColor[side - 1] == 0) ? 0 : 64;
	}

	/// <summary>
	/// Center of a 70-wide column, with column 6 starting at 0; for example, x = 6 gives 35 and x =
	/// 0 gives -385.
	/// </summary>
	private float calTePosX(int x)
	{
		return (x - 6) * 70 + 35f;
	}

	private float calTePosY(int y)
	{
		return (y - 6) * 70 + 35f;
	}

	/// <summary>
	/// Like calTePosY but 5 less, so pieces are placed at 30 within their row instead of 35.
	/// </summary>
	private float calTePosYI(int y)
	{
		return (y - 6) * 70 + 30f;
	}

	/// <summary>
	/// Clears the cell at board index tep. Back-board kinds in bits 0xF00 other than 0 and 1792
	/// spawn an object action and are removed; the piece, if any, is then crushed. A cell whose
	/// back-board value is 0 is left as it is.
	/// </summary>
	private void kayaSub(int tep)
	{
		int board = ascPre.backBoard[tep];
		int kind = board & 3840;
		if (board == 0)
		{
			return;
		}
		switch (kind)
		{
		case 0:
			break;
		case 1792:
			break;
		default:
			this.kudaObj(tep, kind);
			board &= -3841;
			break;
		}
		ascPre.backBoard[tep] = board;
		this.breakKoma(tep, 1);
	}

	/// <summary>
	/// A positive komaBoard value spawns a crush action that carries the piece value, is flagged
	/// 4096, and targets cell tep with voi. The cell is then emptied.
	/// </summary>
	private void breakKoma(int tep, int voi)
	{
		if (ascPre.komaBoard[tep] > 0)
		{
			int act = this.makeAct(CRUSH_MAIN, 5, ascPre.komaBoard[tep]);
			ascPre.AW_CHSTS[act] = 4096;
			ascPre.AW_COUNT3[act] = tep;
			ascPre.AW_COUNT4[act] = voi;
			ascPre.komaBoard[tep] = 0;
		}
	}

	/// <summary>
	/// Only kinds 256, 512, 1024, 1280 and 1536 spawn a CRUSH_SETTI action at tep; any other kind
	/// is ignored.
	/// </summary>
	private void kudaObj(int tep, int d1)
	{
		if (d1 == 1280 || d1 == 512 || d1 == 256 || d1 == 1024 || d1 == 1536)
		{
			int act = this.makeAct(CRUSH_SETTI, 5, d1);
			ascPre.AW_COUNT3[act] = tep;
		}
	}
}
