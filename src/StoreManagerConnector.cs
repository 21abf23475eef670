/*
 * In Awake gives the IAPManager singleton the touch handler and, if it implements Refreshable, the
 * refresh delegate; otherwise it logs an error and leaves the delegate unset.
 */
using UnityEngine;

public class StoreManagerConnector : MonoBehaviour {

	public MonoBehaviour refreshDelegate;
	public ButtonTouchHandler touchHandler;

	void Awake () {

		IAPManager mgr = IAPManager.Instance;

		Refreshable r = refreshDelegate as Refreshable;

		if(r != null)
			mgr.refreshDelegate = r;
		else
			Debug.LogError("Refresh delegate is not refreshable: " + refreshDelegate);

		mgr.touchHandler = touchHandler;
	
	}
}
