using System.Collections.Generic;

namespace Zensatra.Ad
{
	/// <summary>
	/// A banner network from get_adnetwork: its id, its weight for AdManager.ChoiceRandom and the
	/// parameter its AdPlugin reads.
	/// </summary>
	public class AdNetwork
	{
		/// <summary>
		/// AdResult saves the id as a byte, so the order stays fixed.
		/// </summary>
		public enum Id
		{
			AdMobMediation,
			Nend,
			Zensatra,
			AdMob,
			iAd,
			iMobile,
		}

		public Id			id;
		public int			priority;
		public List<object>	parameter;

		public AdNetwork(Id id, int priority, List<object> parameter)
		{
			this.id			= id;
			this.priority	= priority;
			this.parameter	= parameter;
		}
	}
}
