/*
 * Four public integer slots on a GameObject, with no behaviour of its own.
 */
using UnityEngine;

public class dhold : MonoBehaviour {
	public int	data1;
	public int	data2;
	public int	data3;
	public int	data4;
}
