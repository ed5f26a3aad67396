/*
 * Shows a banner built from an asset bundle downloaded from a URL, anchored to an edge or corner
 * of bannerRectT's parent, and opens a click URL when the banner is pressed. LoadAd ignores calls
 * while a load runs and skips reloading a banner URL that is already shown. Otherwise its
 * coroutine destroys the old image, downloads the bundle, instantiates the bundle's main asset
 * under bannerRectT, scales it and reports the outcome through onFinish. SetPosition stores the
 * anchors, pivot and a vertical offset that SetBannerSize applies to the next image, and the
 * stored visibility is applied to each new image. TestAd loads a bundle from a given path and
 * shows it without these guards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	public class AdView : MonoBehaviour
	{
		public RectTransform	bannerRectT;
		public Button			bannerButton;
		public GameObject		eventSystem;

		Image					bannerImage;
		string					bannerUrlLast;

		string					clickUrl;

		bool					visible;

		float					offsetY;

		void Start()
		{
			// The bundled event system is enabled only when the scene has none, so the banner
			// button still receives clicks.
			if (EventSystem.current == null)
				eventSystem.SetActive(true);
		}

		/// <summary>
		/// Reports the click to an AdManager in a parent, then opens the URL 0.1 seconds later
		/// through Invoke.
		/// </summary>
		public void OnClickBanner()
		{
			AdManager adManager = GetComponentInParent<AdManager>();
			if (adManager != null)
				adManager.OnClickBanner(string.Empty);

			Invoke("OpenURL", 0.1f);
		}

		void OpenURL()
		{
			if (!string.IsNullOrEmpty(clickUrl))
			{
				if (Debug.isDebugBuild)
					Debug.Log("OpenURL(" + clickUrl + ")");

				Application.OpenURL(clickUrl);
			}
		}

		/// <summary>
		/// The first switch sets the vertical anchor and pivot, the second the horizontal ones. For
		/// example, TopRight gives anchors and pivot (1,1) and offsetY = -statusBarHeight, while
		/// Bottom gives (0.5,0) and offset 0. Any other position throws.
		/// </summary>
		public void SetPosition(AdPlugin.Position position, float statusBarHeight = 0f)
		{
			float anchorMinX;
			float anchorMaxX;
			float anchorMinY;
			float anchorMaxY;
			float pivotX;
			float pivotY;
			switch (position)
			{
			case AdPlugin.Position.Top:
			case AdPlugin.Position.TopLeft:
			case AdPlugin.Position.TopRight:
				anchorMinY = 1f;
				anchorMaxY = 1f;
				pivotY = 1f;
				break;
			case AdPlugin.Position.Bottom:
			case AdPlugin.Position.BottomLeft:
			case AdPlugin.Position.BottomRight:
				anchorMinY = 0f;
				anchorMaxY = 0f;
				pivotY = 0f;
				break;
			default:
				throw new Exception("unsupported position=" + position);
			}
			switch (position)
			{
			case AdPlugin.Position.TopLeft:
			case AdPlugin.Position.BottomLeft:
				anchorMinX = 0f;
				anchorMaxX = 0f;
				pivotX = 0f;
				break;
			case AdPlugin.Position.Top:
			case AdPlugin.Position.Bottom:
				anchorMinX = 0.5f;
				anchorMaxX = 0.5f;
				pivotX = 0.5f;
				break;
			case AdPlugin.Position.TopRight:
			case AdPlugin.Position.BottomRight:
				anchorMinX = 1f;
				anchorMaxX = 1f;
				pivotX = 1f;
				break;
			default:
				throw new Exception("unsupported position=" + position);
			}
			bannerRectT.anchorMin	= new Vector2(anchorMinX, anchorMinY);
			bannerRectT.anchorMax	= new Vector2(anchorMaxX, anchorMaxY);
			bannerRectT.pivot		= new Vector2(pivotX, pivotY);

			// Stored only; SetBannerSize applies it when the next image is sized.
			offsetY = 0f;
			switch (position)
			{
			case AdPlugin.Position.Top:
			case AdPlugin.Position.TopLeft:
			case AdPlugin.Position.TopRight:
				offsetY = -statusBarHeight;
				break;
			}
		}

		public void SetVisible(bool visible)
		{
			this.visible = visible;
			UpdateVisible();
		}

		/// <summary>
		/// The button is interactable only when visible is true and an image exists.
		/// </summary>
		void UpdateVisible()
		{
			if (bannerImage != null)
				bannerImage.gameObject.SetActive(visible);

			bannerButton.interactable = visible && bannerImage != null;
		}

		/// <summary>
		/// During a running load the whole call is ignored, including clickUrl and onFinish. If the
		/// same banner URL is already shown, only clickUrl is updated, and onFinish is not called.
		/// </summary>
		public void LoadAd(string bannerUrl, string clickUrl, Action<bool> onFinish)
		{
			if (loadingAd)
			{
				return;
			}

			this.clickUrl = clickUrl;

			if (bannerImage != null && bannerUrlLast == bannerUrl)
			{
				return;
			}

			StartCoroutine(LoadAd(bannerUrl, onFinish));
		}

		bool loadingAd;

		IEnumerator LoadAd(string bannerUrl, Action<bool> onFinish)
		{
			loadingAd = true;

			// Cleared first, so a failed load cannot leave a URL that later matches the skip check
			// in LoadAd.
			bannerUrlLast = string.Empty;

			if (bannerImage != null)
			{
				Destroy(bannerImage.gameObject);
				bannerImage = null;
			}

			yield return StartCoroutine(LoadBannerImage(bannerUrl));

			bool result = true;
			// False when the download failed, the bundle was empty, or no Image came out of the
			// main asset.
			if (bannerImage == null)
				result = false;
			else
			{
				SetBannerSize();
				UpdateVisible();
				bannerUrlLast = bannerUrl;
			}

			if (onFinish != null)
				onFinish(result);

			loadingAd = false;
		}

		IEnumerator LoadBannerImage(string bannerUrl)
		{
			using (WWW www = new WWW(bannerUrl))
			{
				yield return www;

				if (www.error != null)
					Debug.Log(www.error);
				else
				{
					AssetBundle bannerBundle = www.assetBundle;
					if (bannerBundle != null)
					{
						CreateBannerImage(bannerBundle);
						// Unload(false) releases the bundle but keeps the instantiated banner.
						bannerBundle.Unload(false);
					}
				}
			}
		}

		void CreateBannerImage(AssetBundle assetBundle)
		{
			// The cast gives null when the main asset is not a GameObject. The false argument to
			// SetParent keeps the prefab's local layout relative to bannerRectT.
			GameObject prefab = Instantiate(assetBundle.mainAsset) as GameObject;
			if (prefab != null)
			{
				Transform bannerTransform = prefab.transform;
				bannerTransform.SetParent(bannerRectT, false);
				bannerImage = prefab.GetComponent<Image>();

				prefab.SetActive(visible);
			}
		}

		/// <summary>
		/// Scales the native size so the width equals the smaller screen side; for example 320x50
		/// on a 1080x1920 screen gives scale 1080/320 = 3.375 and size 1080x168.75. Zero-sized
		/// images are left unscaled.
		/// </summary>
		void SetBannerSize()
		{
			if (bannerImage == null)
				return;

			bannerImage.SetNativeSize();
			RectTransform imageRectT = bannerImage.rectTransform;
			Vector2 sizeDelta = imageRectT.sizeDelta;
			if (Mathf.Approximately(sizeDelta.x, 0f) || Mathf.Approximately(sizeDelta.y, 0f))
				return;

			float scale = Mathf.Min(Screen.width, Screen.height) / sizeDelta.x;
			if (Mathf.Approximately(scale, 1f))
				return;

			imageRectT.sizeDelta	= sizeDelta * scale;
			imageRectT.pivot		= bannerRectT.pivot;

			// offsetY moves top-anchored banners below the status bar.
			imageRectT.localPosition = new Vector3(0f, offsetY, 0f);
		}

		/// <summary>
		/// Unlike LoadAd, it has no loading guard and no callback, and it forces the banner
		/// visible.
		/// </summary>
		public IEnumerator TestAd(string assetBundlePath)
		{
			if (bannerImage != null)
			{
				Destroy(bannerImage.gameObject);
				bannerImage = null;
			}

			AssetBundle assetBundle = null;

			using (WWW bannerLoader = new WWW(assetBundlePath))
			{
				yield return bannerLoader;

				if (bannerLoader.error != null)
					Debug.Log(bannerLoader.error);
				else
					assetBundle = bannerLoader.assetBundle;
			}

			if (assetBundle != null)
			{
				CreateBannerImage(assetBundle);
				assetBundle.Unload(false);
				yield return null;
			}

			if (bannerImage != null)
			{
				SetBannerSize();
				SetVisible(true);
			}
		}
	}
}
