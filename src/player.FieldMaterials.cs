/*
 * Chooses a background material from stgBack and stgTenki, or cuts slot 17, then sets render
 * queues, particle shaders and a tint on fixed matbox slots so their layers draw in a set order.
 */
using UnityEngine;

public partial class player : ascPre {


	private void addRLT(){
		if (stgBack == 0) {
			if(stgTenki ==2 || stgTenki == 3){
				filoSet (268505114);
			} else {
				filoSet (268505113);
			}
		} else if (stgBack == 2) {
			if(stgTenki == 2 || stgTenki == 3){
				filoSet (268505116);
			}else{
				filoSet (268505115);
			}
		} else {
			// Any stgBack other than 0 or 2 ends here.
			osc.cutMaterial (17);
		}
	}

	private void graphField(){
		matbox [19].renderQueue = 3005;
		matbox [18].renderQueue = 3500;
		matbox [18].SetColor ("_TintColor", makeColor (0, 128));
		matbox [25].renderQueue = 3030;
		matbox [26].renderQueue = 3029;
		matbox [26].shader = Shader.Find ("Particles/Multiply");
		matbox [22].shader = Shader.Find ("Particles/Additive");
		matbox [22].renderQueue = 2991;
		fixAddBG ();
	}


	private void fixAddBG(){
	// An empty slot 17 is skipped; otherwise any nonzero stgBack gives queue 2957 and 0 gives
	// 2953.
	if (matbox [17] != null)
			matbox [17].renderQueue = stgBack!=0?2957:2953;
	}

}
