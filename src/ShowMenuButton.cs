/*
 * A submenu button that skips the base press state and animation on down and cancel. On release,
 * unless a level is loading or it is disabled, it logs an analytics event, asks the menu manager
 * to show its submenu and plays its tap sound. The ToX animator flag switches its look between
 * regular and close.
 */
using UnityEngine;

public class ShowMenuButton : UIButton {
	public MenuUIManager uiManager;
	public MainMenuSubmenu submenu;
	
	public MeshRenderer[] regularRenderers;
	public MeshRenderer closeRenderer;

	internal bool isLoadingLevel;
    
    /// <summary>
    /// Empty overrides mean the base press flag and pressed animation are never set for this
    /// button.
    /// </summary>
    public override void OnTouchCancel (){
	}
	
	public override void OnTouchDown (int ID){
	}
	
	public override void OnTouchUp (){
		if (!isLoadingLevel && !Disabled) {
			GoogleAnalytics.Client.SendEventHit("Menu", "Entered submenu", submenu.ToString(), -1, false);
			uiManager.ShowMenu ((int)submenu, this);
			if (tapSound){
				tapSound.Play();
			}
		}
	}

	public void ShowCloseButton(){
		anim.SetBool ("ToX", true);
	}

	public void ShowRegularButton(){
		anim.SetBool ("ToX", false);
	}

}
