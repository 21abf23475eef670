/*
 * On release, after the base press feedback, tells the assigned UIManager to resume the game.
 */
using UnityEngine;

public class ResumeGame : UIButton {

	public UIManager manager;

	public override void OnTouchUp ()
	{
		base.OnTouchUp ();

		manager.ResumeGame ();
	}
}
