namespace Zensatra.Ad
{
	public static class utilLib
	{
		/// <summary>
		/// The app's version string (the bundle version of the build).
		/// </summary>
		public const string BundleVersion = "1.0.0";
	}
}
