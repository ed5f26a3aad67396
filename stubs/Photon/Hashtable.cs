// Stands in for ExitGames.Client.Photon.Hashtable, the table Photon's room properties travel in.
namespace ExitGames.Client.Photon {
	/// <summary>
	/// A missing key reads as null.
	/// </summary>
	public class Hashtable : System.Collections.Hashtable {
	}
}
