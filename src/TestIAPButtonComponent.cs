/*
 * Forwards a UI button press to the static full-version purchase entry point.
 */
using UnityEngine;


public class TestIAPButtonComponent : MonoBehaviour
{
	public void StartPurchase() {
		IAPManager.StartPurchase ();
	}
}
