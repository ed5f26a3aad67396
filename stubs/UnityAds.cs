// Stands in for Unity Ads (UnityEngine.Advertisements): nothing is drawn and no ad service is reached.
// Show's callback comes back on the next frame with Finished, as a movie watched to the end.
using System;
using System.Collections;

namespace UnityEngine.Advertisements {
	public enum ShowResult {
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }
		// from Show until its callback
		public static bool isShowing { get; private set; }

		class pump : MonoBehaviour {
		}

		public static void Show(string zoneId, ShowOptions options) {
			isShowing = true;
			pump p = new GameObject("Advertisement").AddComponent<pump>();
			p.StartCoroutine(done(p, options));
		}

		static IEnumerator done(pump p, ShowOptions options) {
			yield return null;
			isShowing = false;
			Object.Destroy(p.gameObject);
			if(options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
