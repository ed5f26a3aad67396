/*
 * Base for plugins backed by an Android Java object. Awake constructs the Java class named by
 * pluginClassName, passing the GameObject name and the debug-build flag. Each plugin call is then
 * forwarded to a matching Java method. OnDestroy notifies the Java side and disposes the object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensatra.Ad
{
	abstract public class AdPluginNative : AdPlugin
	{
		protected AndroidJavaObject adInstance;

		virtual public string pluginClassName
		{
			get { return string.Empty; }
		}

		virtual protected void Awake()
		{
			adInstance = new AndroidJavaObject(pluginClassName, new object[] { gameObject.name, UnityEngine.Debug.isDebugBuild });
		}

		virtual protected void OnDestroy()
		{
			if (adInstance != null)
			{
				adInstance.Call("onDestroy");
				adInstance.Dispose();
				adInstance = null;
			}
		}

		/// <summary>
		/// Unlike OnDestroy this does not check for null, so it relies on Awake having created
		/// adInstance.
		/// </summary>
		virtual protected void OnApplicationPause(bool pause)
		{
			adInstance.Call("onPause", new object[] { pause });
		}

		/// <summary>
		/// Does nothing here; subclasses call it first, then send their own parameters.
		/// </summary>
		override public void SetParameter(List<object> parameter)
		{
		}

		override public void CreateBanner(Position position)
		{
			// The enum goes over as its integer value, so the Java side depends on the order of
			// AdPlugin.Position.
			adInstance.Call("createBanner", new object[] { (int)position });
		}

		override public void DestroyBanner()
		{
			adInstance.Call("destroyBanner");
		}

		override public void SetVisible(bool visible)
		{
			adInstance.Call("setVisibleBanner", new object[] { visible });
		}

		override public void Reload()
		{
			adInstance.Call("reloadBanner");
		}
	}
}
