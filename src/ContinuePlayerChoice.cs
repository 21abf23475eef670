/*
 * A continue-choice button that writes its configured choice into the manager's playerChoice when
 * released while enabled. It also tints its label with one colour for pressed, another for resting
 * and a third for disabled.
 */
using UnityEngine;

public class ContinuePlayerChoice : UIButton {

	public EndGameContinueChoice choice;
	public UIManager mngr;
	public TextMesh buttonText;

	public override void OnTouchDown (int TouchID){
		base.OnTouchDown (TouchID);
		
		// Skipping this while disabled keeps the disabled tint from being overwritten by the
		// pressed colour.
		if (buttonText != null && !Disabled) {
			buttonText.color = new Color(64 / 255.0f, 33 / 255.0f, 2 / 255.0f);
		}
	}

	public override void OnTouchCancel (){
		base.OnTouchCancel ();
		
		if (buttonText != null && !Disabled) {
			buttonText.color = new Color(1.0f, 167 / 255.0f, 14 / 255.0f);
		}
	}
	
	public override void OnTouchUp ()
	{
		base.OnTouchUp ();
		if (!Disabled) {
			mngr.playerChoice = choice;
		}
		
		// Release restores the resting colour, the same one used on cancel.
		if (buttonText != null && !Disabled) {
			buttonText.color = new Color(1.0f, 167 / 255.0f, 14 / 255.0f);
		}
	}

	public override void OnDisableStateChange (bool disabled)
	{
		if (buttonText != null) {
			if (disabled){
				buttonText.color = new Color (22 / 255.0f, 32 / 255.0f, 41 / 255.0f);
			}else{
				buttonText.color = new Color(1.0f, 167 / 255.0f, 14 / 255.0f);
			}
		}
	}
}
