/*
 * On release, after the base press feedback, refreshes the UIManager singleton.
 */
using UnityEngine;

public class InGameShopClose : UIButton {

	public override void OnTouchUp ()
	{
		base.OnTouchUp ();

		UIManager.instance.Refresh ();
	}
}
