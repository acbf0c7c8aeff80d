// Stand-in for the game's in-app billing service (not the store's SDK): it answers unpaid,
// so a purchase is recorded and nothing is granted; restoring finds nothing.
using System.Collections.Generic;
using UnityEngine;

public class JInApp : MonoBehaviour
{
	public static JInApp instance;
	public List<int> requested = new List<int>();	// items the player asked to buy

	void Awake() { instance = this; }

	public void PurchaseItem(int itemNo)
	{
		requested.Add(itemNo);
		EngineLoop.Device.Add("store: purchase dialog for item " + itemNo + ", answered unpaid");
	}
	public void RestorePurchases() { }
}
