// Stands in for IABPlugin, the in-app billing plugin Store.cs buys through. It answers unpaid: a
// purchase ends in onPurchaseFailed and nothing is there to consume. Only a test's own call to
// testPaid lets one purchase of that product succeed.
using System.Collections.Generic;

public class IABPlugin {
	public interface Listener {
		void onPurchaseSuccessed(string jsonString);
		void onPurchaseCanceled(string jsonString);
		void onPurchaseRefunded(string jsonString);
		void onPurchaseFailed(string jsonString);
		void onRestoreTransactionsSuccessed();
		void onRestoreTransactionsFailed();
	}

	static IABPlugin instance;
	public static IABPlugin Instance {
		get {
			if(instance == null) instance = new IABPlugin();
			return instance;
		}
	}

	Listener listener;
	// paid: bought by a test, not yet purchased by the game; owned: purchased, not yet consumed
	static List<string> paid = new List<string>();
	List<string> owned = new List<string>();

	public bool IsAvailable { get { return listener != null; } }

	public void Init(string publicKey, bool isRelease, Listener l) {
		listener = l;
	}

	public void purchaseProduct(string productId) {
		if(paid.Remove(productId)) {
			owned.Add(productId);
			listener.onPurchaseSuccessed(productId);
		} else {
			listener.onPurchaseFailed(productId);
		}
	}

	public bool consumeProduct(string productId) {
		return owned.Remove(productId);
	}

	/// <summary>
	/// For tests only (the game never calls it): the next purchase of productId is paid.
	/// </summary>
	public static void testPaid(string productId) {
		paid.Add(productId);
	}
}
