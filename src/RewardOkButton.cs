/*
 * On release, after the base press feedback, tells the assigned reward menu its OK button was
 * pressed.
 */
using UnityEngine;

public class RewardOkButton : UIButton {

	public RewardMenu menu;

	public override void OnTouchUp ()
	{
		base.OnTouchUp ();

		menu.PressedOKButton ();
	}
}
