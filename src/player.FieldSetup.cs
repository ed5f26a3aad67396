/*
 * Builds and tears down the playing field: background models, weather layers, a 12 by 12 grid of
 * cell objects and the UI panels, and adds one finished game's results to recordData. makeField
 * creates the base models and the drobal[7] parent, calls fixTenko to choose textures and spawn
 * rain or snow meshes from stgTenki and stgBack, then fills coliObject with the cells. endField
 * destroys what these create and nulls the shared references. drobal works as a slot table shared
 * by every method here, each object kept at a fixed index. setSkeyField stores its flags in
 * fikeysw, which setSkeyScale reads, so setSkeyField must run first.
 */
using UnityEngine;


public partial class player : ascPre {

	/// <summary>
	/// Adds one game's outcome to recordData; sensekiMode(0) chooses the category n, and the sign
	/// of star picks which counters grow.
	/// </summary>
	void sensekiTas(int star) {

		// A negative n skips the whole per-category block but still reaches the two later checks.
		int n = sensekiMode(0);

		if(n == 0) {
			recordData[35] = star;
		}

		int n2;
		// Games whose low five gameType bits equal 16 skip this block; the checkpoint block below
		// counts them instead.
		if(n >= 0 && (gameType & 0x1f) != 16) {
			// n3 is btime divided by 60, e.g. 7260 gives 121.
			int n3 = btime / 60;
			// m selects one of three counter blocks: base 64 for n 0, 96 for n 3, and 80 for any
			// other non-negative n. For example, n 3 makes recordData[64 + m] refer to
			// recordData[96].
			int m = (n == 0) ? 0 : (n == 3) ?
				32 : 16;
			recordData[64 + m]++;
			// vsChara[1] from 20 to 139 maps onto 120 counters starting at REC_END_BAT; e.g. 25
			// increments REC_END_BAT + 5.
			if(n == 0 && vsChara[1] >= 20 && vsChara[1] < 20 + 120) {
				recordData[REC_END_BAT + vsChara[1] - 20]++;
			}

			if(star > 0) {
				if(n == 0) {
					recordData[55] += n3;
					// Largest n3 so far; zero counts as no record, so the first result always
					// writes.
					if(recordData[53] == 0 || recordData[53] < n3) {
						recordData[53] = n3;
					}
					// Smallest n3, but an existing record is replaced only by values above 30;
					// while the slot is zero any value is stored.
					if(recordData[54] == 0 || (recordData[54] > n3 && n3 > 30)) {
						recordData[54] = n3;
					}
				}
				else if(n < 3) {
					// n 1 and 2 map to slots 56 and 57; n 3 and above are not counted here.
					recordData[56 + n - 1]++;
				}
				recordData[72 + m]++;
				if((aevFlag & BA_KOMA) == 0) {
					recordData[67 + m]++;
				}
				// Lowest bturn among positive results, with zero again meaning no record yet.
				if(recordData[70 + m] == 0 || recordData[70 + m] > bturn) {
					recordData[70 + m] = bturn;
				}
			}
			else if(star < 0) {
				recordData[73 + m] += 1;
			}
			else if(n == 0) {
				recordData[73 + m] += 1;
			}
			// star values of 4 and -4 add to extra counters on top of the counts above.
			if(star == 4) {
				recordData[68 + m]++;
			}
			else if(star == -4) {
				recordData[69 + m]++;
			}
			// rescShare is added whatever the sign of star.
			recordData[65 + m] += rescShare;
			if(biRock[0] != 0) {
				recordData[66 + m]++;
			}
		}
		if(sensekiMode(1) == 0) {
			recordData[63]++;
		}
		// Runs on every call, even when n was negative; the argument is the upper 16 bits of
		// recordData[10].
		if(gma.activeSekisyo(recordData[10] >> 16)) {
			n2 = 0;
			// n2 works as a flag, set for n 0 with low gameType bits 16, or for n 1 or 2.
			if(n == 0 && (gameType & 0x1f) == 16) {
				recordData[109]++;
				n2++;
			}
			else if(n == 1 || n == 2) {
				n2++;
			}
			if(n2 > 0) {
				recordData[108]++;
				// A zero star raises only recordData[108].
				if(star > 0) {
					recordData[110]++;
				}
				else if(star < 0) {
					recordData[111]++;
				}
			}
		}
	}

	/// <summary>
	/// Destroys the field objects and clears each reference afterwards, so a repeated call skips
	/// those destroy steps.
	/// </summary>
	void endField() {
		if(taimane != null) {
			taimane = null;
		}
		if(boardObject != null) {
			// Board objects go from last to first, and null slots are skipped.
			for(int i = boardObject.Length - 1 ; i >= 0 ; i--) {
				if(boardObject[i] != null) {
					killDroid(boardObject[i]);
					boardObject[i] = null;
				}
			}
			boardObject = null;
		}
		// These fields hold only data, so dropping the reference is enough.
		backBoard = null;
		komaBoard = null;
		checkBoard = null;
		backData = null;
		settiData = null;
		sumiBuf = null;
		futidata = null;
		if(coliObject != null) {
			killDroid(coliObject);
			coliObject = null;
		}
		
		// The four tenko fields are cleared together, matching how fixTenko builds them.
		if(tenkoObject != null) {
			killDroid(tenkoObject);
			tenkoObject = null;
			tenkoCont = null;
			tenkoPos = null;
			tenkoMaterial = tenkoMaterial2 = null;
		}
		if(itemLGO[1] != null) {
			killDroid(itemLGO[1]);
			itemLGO[1] = null;
		}
		if(itemLGO[0] != null) {
			killDroid(itemLGO[0]);
			itemLGO[0] = null;
		}
		// Counterpart of createRiverWave(true) in makeField.
		createRiverWave(false);
	}

	/// <summary>
	/// sw true takes plSide from stSide; false restores it from the REC_SV_PLSIDE record slot. All
	/// panels are then paused and mdAction becomes 58.
	/// </summary>
	void onField(bool sw) {
		if(sw) {
			plSide = stSide;
		}
		else {
			plSide = recordData[REC_SV_PLSIDE];
		}
		haltField();
		mdAction = 58;
	}

	void haltField() {
		osc.pauseMegaPanel(0);
		osc.pauseMegaPanel(1);
		osc.pauseMegaPanel(2);
	}

	/// <summary>
	/// Both branches resume panels 0 and 1 and pause 2; only a plSide other than 1 with sw true
	/// also zeroes megaX[3] and resyncs panel 2.
	/// </summary>
	void megaField(bool sw) {
		if(plSide == 1) {
			osc.resumeMegaPanel(0);
			osc.resumeMegaPanel(1);
			osc.pauseMegaPanel(2);
		}
		else {
			osc.resumeMegaPanel(0);
			osc.resumeMegaPanel(1);
			osc.pauseMegaPanel(2);
			if(sw) {
				megaX[3] = 0;
				syncILPanel(2);
			}
		}
	}

	void selectBGM() {
		safeMemory(10000);
		// The boss track plays when gameType has any bit of 12544, when checkVSGenDou accepts it,
		// or when seleStage % 4 is 3 (stages 3, 7, 11 and so on); otherwise track 256.
		if((gameType & 12544) != 0) {
			playBGM(BGM_BOSS, 0);
		}
		else if(checkVSGenDou(gameType) || (seleStage % 4) == 3) {
			playBGM(BGM_BOSS, 0);
		}
		else {
			playBGM(256, 0);
		}
	}

	// makeField
	void makeField(int ix, int sw) {
		bitanStatus = 0;
		coudPosBK = coudPos = 0;
		// sw below 2 resets isEffect, the test log and, below, the back data; sw 2 or more keeps
		// the existing back data.
		if(sw < 2) {
			isEffect = 0;
			if(TESTSW) {
				blogCount = 0;
				blog = new string[200];
			}
		}

		// mzBase sits 40 below row 0's position and mzTop at row 11's, so mzHeight is the span
		// between them.
		mzBase = calTePosYI(0) - 40;
		mzTop = calTePosYI(11);
		mzHeight = mzTop - mzBase;

		exg.makeModel("sekai/BG_model_back", 420, 390, CAM_SIZE, 0, droidOya, drobal, 0, 0.87f, Quaternion.Euler(90.0f, -180.0f, 0.0f));
		exg.makeModel("sekai/BG_model_front", 420, 420, CAM_SIZE, 0, droidOya, drobal, 1, 0.87f, Quaternion.Euler(90.0f, -180.0f, 0.0f));
		// drobal[7] is the parent for the cells, the weather meshes and other field objects, so it
		// must exist before fixTenko and the loop below.
		drobal[7] = new GameObject("BOYA");
		setObjectPos(drobal[7], 420, 420, 460);
		if(sw < 2) {
			initBackData(sw);
		}
		drawAllBack();
		makeTenMap(false);
		initBoardCont();

		boardScroll();
		gaCamera.enabled = false;

		btcame.SetActive(true);
		btSync();

		// sw 0 enables the sea fade and the extra weather meshes in fixTenko.
		fixTenko(sw == 0);

		osc.pauseMegaPanel(0);

		// Cells form a 12 by 12 grid: i % 12 is the column and i / 12 the row, e.g. i 25 is column
		// 1, row 2. Each gets scale 70 and stores i in its dhold data1.
		for (int i = 0 ; i < 144 ; i++) {
			exg.makeModel("prefab/masco", calTePosX(i%12), calTePosY(i/12), -5, 0x4000,
				drobal[7], coliObject, i, 1.0f, quazero);
			mesvec3.x = mesvec3.y = 70;
			mesvec3.z = 1;
			coliObject[i].transform.localScale = mesvec3;
			dhold dd = (dhold)coliObject[i].GetComponent(typeof(dhold));
			dd.data1 = i;
		}
		
		createRiverWave(true);

		// The overlay is bsizeX * 70 by bsizeY * 70, matching the 70-unit cell scale.
		exg.drawZoomImage(matbox[19], 0, 0, -5, 
			0, 0, 128, 128, 0x408a, bsizeX * 70, bsizeY * 70,
			drobal[7], drobal, 3);

		initSkeyField();
	}

	void fixTenko(bool sw) {
		int i, j;
		int px;
		GameObject m;

		// These three are shared materials, so the texture set below reaches every renderer using
		// them.
		Material mz = drobal[0].transform.Find("BG_decoration").gameObject.renderer.sharedMaterial;
		Material mg = drobal[0].transform.Find("BG_ground_fog").gameObject.renderer.sharedMaterial;
		Material mb = drobal[0].transform.Find("BG_sky").gameObject.renderer.sharedMaterial;

		// stgTenki 2 or 3 takes the even texture number, others the odd one; stgBack 0, 1 and
		// other give 1/2, 5/6 and 3/4. E.g. stgTenki 3 with stgBack 1 loads stage_BG06_tx.
		if(stgTenki == 2 || stgTenki == 3) {
			px = (stgBack == 0) ? 2 : (stgBack == 1) ? 6 : 4;
		}
		else {
			px = (stgBack == 0) ? 1 : (stgBack == 1) ? 5 : 3;
		}
		Texture t = Resources.Load("sekai/stage_BG0" + px + "_tx", typeof(Texture)) as Texture;
		mz.mainTexture = mg.mainTexture = mb.mainTexture = t;

		mz = Resources.Load("banmen/Materials/stage_grass_tx", typeof(Material)) as Material;
		mg = null;
		mb = null;
		// The frame mapping differs: stgBack 2 takes 3/4 and any other nonzero value 5/6, so
		// stgBack 1 with stgTenki 0 loads stage_frame05_tx.
		if(stgTenki == 2 || stgTenki == 3) {
			px = (stgBack == 0) ? 2 : (stgBack == 2) ? 4 : 6;
		}
		else {
			px = (stgBack == 0) ? 1 : (stgBack == 2) ? 3 : 5;
		}
		t = Resources.Load("banmen/stage_frame0" + px + "_tx", typeof(Texture)) as Texture;
		mz.mainTexture = t;

		drobal[0].transform.Find("BG_Cloudy_sky").gameObject.SetActive(stgTenki == 1);
		drobal[0].transform.Find("middle_back_sub").gameObject.SetActive(stgBack != 1);
		drobal[0].transform.Find("BG_ground/BG_ground_upper").gameObject.SetActive(false);

		m = drobal[0].transform.Find("BG_sea").gameObject;
		m.SetActive(stgBack == 1);
		
		GameObject m2;
		// Only stgBack 1 shows the sea and sets its water shader, three textures and UV vectors.
		if(stgBack == 1) {
			mz = m.renderer.sharedMaterial;
			mz.shader = Shader.Find("Custom/WaterFlow");
			t = Resources.Load("sekai/stage_sea_tx", typeof(Texture)) as Texture;
			mz.SetTexture("_MainTex", t);
			t = Resources.Load("sekai/NoisePattern", typeof(Texture)) as Texture;
			mz.SetTexture("_Normal", t);
			t = Resources.Load("sekai/stage_sea_fake_reflection_tx", typeof(Texture)) as Texture;
			mz.SetTexture("_FakeReflect", t);

			mz.SetVector("_DirectionUv", new Vector4(0.5f, 0.5f, 0.5f, 0.2f));
			mz.SetVector("_TexAtlasTiling", new Vector4(2.0f, 2.0f, 2.0f, 2.0f));
			mz.SetVector("_FakeUv", new Vector4(0.5f, 0.5f, 12.0f, 0.0f));

			m2 = m.transform.Find("BG_sea_fade").gameObject;
			m2.SetActive(sw);
			if(sw) {
				mg = m2.renderer.sharedMaterial;
				mg.renderQueue = 2950;
				setImageColor(mg, 0x808080, 255);
			}
		}
		
		// stgTenki 1, 2 or 4 add a multiply overlay in slot 2, rain texture for 1 and 2 and night
		// for 4, at render queue 3300; otherwise slot 2 is destroyed.
		if(stgTenki == 1 || stgTenki == 2 || stgTenki == 4) {
			Material txe = new Material(Shader.Find("Particles/Multiply"));
			txe.mainTexture = Resources.Load( (stgTenki != 4 ? "sekai/multiply_environment_rain" : 
				"sekai/multiply_environment_night" ), typeof(Texture) ) as Texture;
			exg.drawZoomImage( txe, 0, 0, 300, 0, 0, 256, 256, 0x408a, 250, 392, btcame, drobal, 2 );
			drobal[2].renderer.material.renderQueue = 3300;
		}
		else {
			killDroid(drobal, 2, 1);
		}

		// Slot 18 holds an image for stgBack 0, the forest model for 2, and is removed otherwise.
		if(stgBack == 0) {
			exg.drawZoomImage(matbox[17], 0, 0, 0, 
				0, 0, 1024, 1024, 0x408a, 1400, 1400, drobal[7], drobal, 18);
		}
		else if(stgBack == 2) {
			exg.makeModel( "prefab/additional_BG_forest_model", 0, 0, 0, 0x4000, drobal[7], drobal, 18, 1.0f, quazero );
			drobal[18].renderer.material = matbox[17];
		}
		else {
			killDroid(drobal, 18, 1);
		}
		
		// Torches appear only for stgTenki 2 or 4 off the sea background; taimane holds 15 black
		// torches in 0..14 and 15 white in 15..29, and is null otherwise.
		if(stgTenki == 4 || stgTenki == 2) {
			if(stgBack != 1) {
				// bocat 0, 1 and 2 give 230, 300 and 370, other values BCAM_BZ; the two roots
				// mirror each other at minus and plus boPX.
				float boPX = (bocat == 0) ? 230 : (bocat == 1) ? 300 : (bocat == 2) ? 370 : BCAM_BZ;
				exg.makeModel("prefab/prop_ch_black_root", -boPX, 60, 0, 0x4000, drobal[7], drobal, 20, 1.0f, quazero);
				exg.makeModel("prefab/prop_ch_white_root", boPX, 60, 0, 0x4000, drobal[7], drobal, 21, 1.0f, quazero);
				taimane = new GameObject[30];
				for(i = 0 ; i < 15 ; i++) {
					taimane[i] = drobal[20].transform.Find( "prop_ch_black" + 
						gsb.getNumString(i+1, 18) + "/add_torch_black" ).gameObject;
					taimane[i+15] = drobal[21].transform.Find( "prop_ch_white" + 
						gsb.getNumString(i+1, 18) + "/add_torch_white" ).gameObject;
				}
			
				if(stgBack == 2) {
					mesvec2.y = 0.5f;
				}
				else {
					mesvec2.y = 0;
				}
				mesvec2.x = 0;
				drobal[20].transform.Find("prop_ch_black01").gameObject.renderer.sharedMaterial.mainTextureOffset = mesvec2;
			}
			else {
				taimane = null;
			}
		}
		else {
			taimane = null;
		}

		// Earlier weather objects are destroyed first, so a repeated call does not leave the
		// previous set behind.
		if(tenkoObject != null) {
			killDroid(tenkoObject);
			tenkoObject = null;
			tenkoCont = null;
			tenkoPos = null;
			tenkoMaterial = tenkoMaterial2 = null;
		}
		if(stgTenki == 1) {
			tenkoMaterial = new Material( Shader.Find("Custom/Rain") );
			t = Resources.Load( "Image/RainStreak", typeof(Texture) ) as Texture;
			tenkoMaterial.mainTexture = t;
			tenkoMaterial.renderQueue = 3350;
			// Rain uses slots 1..8, or 1..12, for streak meshes under tenkoObject[0], and slots
			// 13..16 for four ripple meshes under drobal[7], hence 17 entries.
			tenkoObject = new GameObject[17];
			tenkoCont = new int[12];
			tenkoPos = new float[12];
			tenkoObject[0] = new GameObject("TENO");
			tenkoObject[0].transform.parent = drobal[7].transform;
			setObjectPosSlave(tenkoObject[0], 0, 50, -700);
			tenkoObject[0].transform.localRotation = Quaternion.Euler(-60, 0, 0);
			// moyo packs 30 quads of 10 floats: a random x, y, z, three zeros, then fixed and
			// random size values.
			float[] moyo = new float[300];
			// 12 streak layers when sw is true on stgBack 1, else 8; slimTenko can later drop the
			// extra four.
			int wk = (!sw || stgBack != 1) ? 8 : 12;
			for(i = 0 ; i < wk ; i++) {
				for(j = 0 ; j < 30 ; j++) {
					moyo[j * 10 + 0] = makeRandom(1200) - 600;
					moyo[j * 10 + 1] = -makeRandom(400) + 100;
					moyo[j * 10 + 2] = makeRandom(300) - 150;
					moyo[j * 10 + 3] = moyo[j * 10 + 4] = moyo[j * 10 + 5] = 0;
					moyo[j * 10 + 6] = 16;
					moyo[j * 10 + 7] = 128;
					moyo[j * 10 + 8] = 8;
					moyo[j * 10 + 9] = makeRandom(48) + 64;
				}
				tenkoCont[i] = makeRandomInt(8) + 3;
				// Layers sit 150 apart, e.g. i 2 gives 300 plus makeRandom(50); layers 8..11 start
				// 700 lower, so i 9 gives -550 plus makeRandom(50).
				if(i < 8) {
					tenkoPos[i] = makeRandom(50) + i * 150;
				}
				else {
					tenkoPos[i] = makeRandom(50) + (i-8) * 150 - 700;
				}
				exg.drawFreeMesh( tenkoMaterial, 0, tenkoPos[i], ((i>=8)?((i-8)*200-1100):i*80-50), moyo, -1, -1, 0x400a,
					tenkoObject[0], tenkoObject, i + 1);
			}

			tenkoMaterial2 = new Material( Shader.Find("Custom/RainSplash") );
			t = Resources.Load( "Image/Ripple", typeof(Texture) ) as Texture;
			tenkoMaterial2.mainTexture = t;
			tenkoMaterial2.renderQueue = 2965;
			// 4 * 7 * 4 * 2 is 224 floats, exactly 16 quads of 14 floats.
			moyo = new float[4 * 7 * 4 * 2];

			for(j = 0 ; j < 4 ; j++) {
				for(i = 0 ; i < 16 ; i++) {
					float umavoy = makeRandom(24) + 48;
					moyo[i * 14 + 0] = makeRandom(420) - 210;
					moyo[i * 14 + 1] = makeRandom(DEFD_WIDTH) - 280;
					moyo[i * 14 + 2] = moyo[i * 14 + 3] = moyo[i * 14 + 4] = moyo[i * 14 + 5] = 0;
					moyo[i * 14 + 6] = 512;
					moyo[i * 14 + 7] = 64;
					moyo[i * 14 + 8] = moyo[i * 14 + 9] = umavoy;
					// Each ripple quad takes a 32-wide column of the texture chosen by i.
					moyo[i * 14 +10] = (int)(i % 16) * 32;
					moyo[i * 14 +11] = 0;
					moyo[i * 14 +12] = (int)(i % 16) * 32;
					moyo[i * 14 +13] = 0;
				}
				// Four ripple meshes on a 2 by 2 grid: x is -315 or 315 and y is -70 or 280.
				exg.drawFreeMesh( tenkoMaterial2, (int)(j % 2) * 630 - 315, (int)(j / 2) * 350 - 70, 28, moyo, -1, -1, 0x401a,
					drobal[7], tenkoObject, 13+j);
			}
		}
		else if(stgTenki == 2) {
			tenkoMaterial = new Material( Shader.Find("Unlit/Transparent") );
			t = Resources.Load( "Image/effect_snow", typeof(Texture) ) as Texture;
			tenkoMaterial.mainTexture = t;
			tenkoMaterial.renderQueue = 3350;
			// Snow uses 16 or 20 meshes in slots 1..20, hence 21 entries; tenkoCont is not
			// allocated on this path.
			tenkoObject = new GameObject[21];
			tenkoPos = new float[120];
			tenkoObject[0] = new GameObject("TENO");
			tenkoObject[0].transform.parent = drobal[7].transform;
			setObjectPosSlave(tenkoObject[0], 0, 50, -700);
			tenkoObject[0].transform.localRotation = Quaternion.Euler(-60, 0, 0);
			float[] moyo = new float[300];
			int wk = (!sw || stgBack != 1) ? 16 : 20;
			for(i = 0 ; i < wk ; i++) {
				for(j = 0 ; j < 30 ; j++) {
					float sn = makeRandom(16) + 8;
					moyo[j * 10 + 0] = makeRandom(1200) - 600;
					moyo[j * 10 + 1] = makeRandom(400) - 200;
					moyo[j * 10 + 2] = makeRandom(300) - 150;
					moyo[j * 10 + 3] = 1;
					moyo[j * 10 + 4] = moyo[j * 10 + 5] = 0;
					moyo[j * 10 + 6] = moyo[j * 10 + 7] = 32;
					moyo[j * 10 + 8] = sn;
					moyo[j * 10 + 9] = sn * 0.7f;
				}
				if(i < 16) {
					tenkoPos[i] = makeRandom(50) + i * 250 - 200;
				}
				else {
					tenkoPos[i] = makeRandom(100) - 1500 + (i - 16) * 300;
				}
				// initYuki prepares layer i before moveYuki(i) supplies its x position.
				initYuki(i);
				exg.drawFreeMesh( tenkoMaterial, moveYuki(i), tenkoPos[i], ((i>=16)?((i-16)*100-1000):i*50-50), moyo, -1, -1, 0x400a,
					tenkoObject[0], tenkoObject, i + 1);
			}
		}
	}

	/// <summary>
	/// On stgBack 1 it passes start 17 for snow or 9 for rain with count 4, matching the four extra
	/// layers fixTenko adds there.
	/// </summary>
	void slimTenko() {
		if(stgBack == 1) {
			if(stgTenki == 2) {
				killDroid(tenkoObject, 17, 4);
			}
			else if(stgTenki == 1) {
				killDroid(tenkoObject, 9, 4);
			}
		}
	}

	void initSkeyField() {
 		osc.skeySetVolm(SOFTBL_POS_FIELD, 0, -1, 285);
	}

	/// <summary>
	/// Key 0 depends on gameType: with any bit of 12288 set it shows only for plSide 1 and flag bit
	/// 0; otherwise flag bit 1 decides. Bit 3 controls key 3.
	/// </summary>
	void setSkeyField(int sw) {
		fikeysw = sw;
		bool bl = false;

		if((gameType & 12288) != 0) {
			if(plSide == 1 && (sw & (1 << 0)) != 0) {
				bl = true;
			}
		}
		else {
			if((sw & (1 << 1)) != 0) {
				bl = true;
			}
		}

		if(bl) {
			skeySet(0, 36);
		}
		else {
			skeySet(0, 0);
		}
		
		setSkeyScale();

		if((sw & (1 << 3)) != 0) {
			skeySet(3, 37);
		}
		else {
			skeySet(3, 0);
		}
	}

	/// <summary>
	/// Flag bit 2 enables keys 1 and 2, key 1 only while boNow is below bocat and key 2 only while
	/// boNow is above 0; e.g. bocat 2 and boNow 2 shows only key 2.
	/// </summary>
	void setSkeyScale() {
		if((fikeysw & (1 << 2)) != 0 && boNow < bocat) {
			skeySet(1, 39);
		}
		else {
			skeySet(1, 0);
		}
		if((fikeysw & (1 << 2)) != 0 && boNow > 0) {
			skeySet(2, 40);
		}
		else {
			skeySet(2, 0);
		}
	}

	void addField(bool sw) {
		// sw true offsets the panels by 400: added to the lower panel's y and subtracted from the
		// upper one's.
		float px = (!sw) ? 0 : 400;
		exg.makeModel( "banmen/game_UI_model", 0, 0, 380, 0x4000, uicame, drobal, 4, 1.0f,
			Quaternion.Euler(0.0f, 0.0f, 0.0f)	);
 		paneko[0] = drobal[4].transform.Find("under_model").gameObject;
 		paneko[1] = drobal[4].transform.Find("upper_model").gameObject;
 		setObjectPosSlave(paneko[0], 0, 4 + px, 0);
 		setObjectPosSlave(paneko[1], 0, baoffy - 18 - px, 0);
		drobal[55] = new GameObject("PA-S");
		setObjectPos(drobal[55], 0, DOWNKEEP + px, 300);
		drobal[30] = new GameObject("PA-U");
		setObjectPos(drobal[30], 0, 100 + baoffy - px, 300);
		// Each lock effect is built only while the matching biRock entry is zero.
		if(biRock[0] == 0) {
			exg.makeModel("prefab/lock_effect_model_1P", 320, 858 + px, 278, 0, uicame, drobal, 5, 1.0f, 
				Quaternion.Euler(90.0f, 180.0f, 0.0f));
		}
		if(biRock[1] == 0) {
			exg.makeModel("prefab/lock_effect_model_2P", 320, 155 + baoffy - px, 278, 0, uicame, drobal, 6, 1.0f, 
				Quaternion.Euler(90.0f, 180.0f, 0.0f));
		}
		// lp is 0 when vsColor[0] is 1; the lower panel then shows the black stone and the upper
		// the white, reversed for lp 1, and paneko[2] and paneko[3] keep the visible ones.
		if(vsColor[0] == 1) {
			lp = 0;
		}
		else {
			lp = 1;
		}
		drobal[4].transform.Find("under_model/under_fish_head/under_black_stone").gameObject.SetActive(lp == 0);
		drobal[4].transform.Find("under_model/under_fish_head/under_white_stone").gameObject.SetActive(!(lp == 0));
		paneko[2] = (lp != 0) ? drobal[4].transform.Find("under_model/under_fish_head/under_white_stone").gameObject :
				drobal[4].transform.Find("under_model/under_fish_head/under_black_stone").gameObject;
		drobal[4].transform.Find("upper_model/upper_fish_head/under_black_stone 1").gameObject.SetActive(!(lp == 0));
		drobal[4].transform.Find("upper_model/upper_fish_head/under_white_stone 1").gameObject.SetActive(lp == 0);
		paneko[3] = (lp == 0) ? drobal[4].transform.Find("upper_model/upper_fish_head/under_white_stone 1").gameObject :
				drobal[4].transform.Find("upper_model/upper_fish_head/under_black_stone 1").gameObject;

		exg.drawZoomImage( matbox[10], -24, -80, -35, 0, 0, 200, 170, 0xc000,
			200, 170, drobal[55], drobal, 64 );
		exg.drawText(vsName[0], 68, 74, -40, 128, 0xc002, 24, 24, 40, 0, drobal[55], drobal, 67);

		exg.drawZoomImage( matbox[11], -24, -85, -35, 0, 0, 200, 170, 0xc000,
			200, 170, drobal[30], drobal, 39 );
		exg.drawText(vsName[1], 68, 72, -40, 128, 0xc002, 24, 24, 40, 0, drobal[30], drobal, 42);

		// Same every-fourth-stage case as selectBGM, but only with no 12544 bits and low gameType
		// bits other than 16.
		if((gameType & 12544) == 0 && (gameType & 0x1f) != 16 && (seleStage % 4) == 3) {
			exg.drawZoomImage(matbox[16], 32, 66, -41, 724, 168, 66, 30, 0xc08a, 66, 30,
				drobal[30], drobal, 16);
		}

		// When playComu(1) holds, two windows for the time gauge are built and wait1P starts at
		// 1801 before the first draw.
		if(playComu(1)) {
			exg.makeFreeWindow(50, 192, -10, 0, 355, 14, 0xc000, drobal[55], drobal, 72);
			exg.makeFreeWindow(55, 192, -8, -2, 355, 10, 0xc000, drobal[55], drobal, 74);
			wait1P = 1801;
			drawTimeGauge();
		}

		exg.drawZoomImage(matbox[16], -40, 912 + px, 400, 0, 272, 720, 208, 0x8000,
			720, 208, uicame, drobal, 11);
  	}

	/// <summary>
	/// Draws only in test builds, with SEB[9] nonzero and gameType bit 0x2000 clear, showing the AI
	/// type from noulev[1] and nouhou[1] on the upper panel.
	/// </summary>
	void drawThinkType() {
		if(!TESTSW) {
			return;
		}
		if(SEB[9] == 0) {
			return;
		}
		if((gameType & 0x2000) != 0) {
			return;
		}
		
		int i = noulev[1];
		int j = nouhou[1];
		exg.makeFreeWindow(45, 340, 28, -55, 300, 60, 0xc048, drobal[30], drobal, 47);
		exg.drawText("思考 " + gma.calAIType(i) + "：呆け" + j, 350, 20, -56, 280, 0xc008,
			32, 32, 32, DIMO_COLOR, drobal[30], drobal, 48);
	}

	void talkCPU(int side, int tp) {
		talkSide = side;
		talkTP = tp;
		talkWA = 0;
		// tp 2 and 3 draw the bubble in slot 44 and an icon in slot 45 whose source x is (tp - 2)
		// * 54 for side 1 and tp * 54 otherwise, e.g. tp 3 gives 54 or 162.
		switch(tp) {
		case 0:
			if(side == 2) {
				killDroid(drobal, 44, 3);
				exg.drawZoomImage(matbox[16], 170, 24, -55,
					906, 530, 118, 76, 0xc08a, 118, 76, drobal[30], drobal, 44);
				return;
			}
			break;
		case 1:
			break;
		case 2: 
		case 3:
			killDroid(drobal, 44, 3);
			exg.drawZoomImage(matbox[16], 170, 24, -55,
				906, 530, 118, 76, 0xc08a, 118, 76, drobal[30], drobal, 44);
			if(side == 1) {
				exg.drawZoomImage(matbox[16], 178, 17, -56,
					(tp-2) * (50+4), 768, 50, 36, 0xc08a, 50, 36, 
					drobal[30], drobal, 45);
			}
			else {
				exg.drawZoomImage(matbox[16], 178, 17, -56,
					tp * (50+4), 768, 50, 36, 0xc08a, 50, 36, 
					drobal[30], drobal, 45);
			}
			return;
		}
		// tp 0 for a side other than 2 reaches drawRensyo; tp 1 and unlisted values clear slots
		// from 44.
		if(tp == 0) {
			drawRensyo(2, true);
		}
		else {
			killDroid(drobal, 44, 3);
		}
	}

	/// <summary>
	/// Returns banmem[st] itself without using co, so callers share that array.
	/// </summary>
	public short[] calBanCourse(int co, int st) {
		return banmem[st];
	}

}
