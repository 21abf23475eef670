/*
 * On release, after the base press feedback, opens the Credits submenu, passing the manager's
 * current button.
 */
using UnityEngine;

public class ShowCreditsButton : UIButton {

	public MenuUIManager mngr;

	public override void OnTouchUp ()
	{
		base.OnTouchUp ();
		mngr.ShowMenu ((int)MainMenuSubmenu.Credits, mngr.currentButton);
	}
}
