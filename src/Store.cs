/*
 * Runs in-app purchases through one persistent Store object, created on first access to Instance.
 * Buy wraps BuyImple with the static sbusy flag so only one purchase runs at a time. BuyImple
 * starts a plugin purchase and polls until a listener callback clears processing, then consumes
 * the product and records it through BuyProduct. When SEB[12] is positive, the plugin is skipped
 * entirely.
 */
using System;
using System.Collections;
using UnityEngine;

public class Store : ascPre, IABPlugin.Listener {
	private static bool sbusy = false;
	private static Store instance = null;
	public static string retReceipt;
	public static Store Instance {
		get {
			if(instance == null) {
				CreateInstance();
			}
			return instance;
		}
	}
	
	public static void CreateInstance() {
		if(instance == null) {
			GameObject obj = new GameObject("Store");
			instance = obj.AddComponent<Store>();
			instance.Init();
			DontDestroyOnLoad(obj);
		}
	}

	public bool checkBuy() {
		return sbusy ;
	}
	public bool lagBuy() {
		if(IsAvailable() && iabResult < 0 && !sbusy && bbCode != null) {
			for(int i=0; i<bbCode.Length; i++) {
				for(int j=0 ; j<bbCode[i].Length ; j++) {
					if(ConsumeProduct(bbCode[i][j])) {
						// The indices are packed as i * 0x10000 + j, so i=2, j=5 gives 131077.
						BuyProduct(i * 0x10000 + j);
						return true;
					}
				}
			}
		}
		return false;
	}
	public IEnumerator Buy(int sit, Action<bool> onFinish) {
		// A non-negative iabResult means a recorded purchase has not been cleared, so a new one is
		// refused.
		if(!IsAvailable() || iabResult >= 0 || sbusy) {
			onFinish(false);
			yield break;
		}
		sbusy = true;
		yield return StartCoroutine(BuyImple(sit));
		sbusy = false;
		// Success depends only on whether BuyProduct set iabResult, not on which callback arrived.
		if(iabResult >= 0) {
			onFinish(true);
		}else{
			onFinish(false);
		}
	}
	private void BuyProduct(int sit) {
		iabResult = sit;
		iabReceipt = (retReceipt != null)?retReceipt:"dummy";
	}
	private IABPlugin iab;
	private void Init() {
		// When SEB[12] is positive, iab stays null, so IsAvailable and ConsumeProduct check
		// SEB[12] before using it.
		if(SEB[12] > 0) {
			return;
		}
		iab = IABPlugin.Instance;
		string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		iab.Init(PUBLIC_KEY, IS_RELEASE, this);
	}
	public bool IsAvailable() {
		if(SEB[12] > 0) {
			return true;
		}
		return iab.IsAvailable;
	}
	private bool processing = false;
	private bool IsProcessing() {
		return processing;
	}
	private int lp;
	IEnumerator BuyImple(int sit) {
		if(SEB[12] > 0 ) {
			yield return new WaitForSeconds(0.5f);
			retReceipt = "debug";
			BuyProduct(sit);
		}else {
			processing = true;
			byte[] ba;
			ba = new byte[1024 * 1024 * 20];
			print("malloc size=" + ba.Length);
			Resources.UnloadUnusedAssets();
			ba = null;
			GC.Collect();

			string id = osc.getProductID(sit);
			iab.purchaseProduct(id);			
			// Polls every half second; any of the four purchase callbacks ends the wait.
			while(IsProcessing()) {
				yield return new WaitForSeconds(0.5f);
			}
			if(ConsumeProduct(osc.getProductID(sit))) {
				BuyProduct(sit);
			}
		}
	}
	private int dt;	
	private bool ConsumeProduct(string id) {
		if(SEB[12] > 0 ) {
			return false;
		}
		return iab.consumeProduct(id);
	}
	public void onPurchaseSuccessed(string jsonString){
		retReceipt = jsonString;
		processing = false;
	}

	public void onPurchaseCanceled(string jsonString){
		processing = false;
	}
	
	public void onPurchaseRefunded(string jsonString){
		processing = false;
	}
	
	public void onPurchaseFailed(string jsonString){
		processing = false;
	}
	
	public void onRestoreTransactionsSuccessed(){
		
	}
	
	public void onRestoreTransactionsFailed(){
		
	}
}
