/*
 * Base for touch buttons fed by ButtonTouchHandler. Down sets the pressed flag and the animator's
 * pressed bool. Up clears both and plays the tap sound, while cancel clears them silently.
 * Disabled is stored here, but these methods do not check it, so subclasses test it themselves.
 * Subclasses that override Awake call base first, then replace tapSound.
 */
using UnityEngine;

public abstract class UIButton : MonoBehaviour{

    internal AudioSource tapSound;

	public Animator anim;
    /// <summary>
    /// Lets subclasses confirm that a release follows a down on this same button.
    /// </summary>
    internal bool IsPressed { get { return _pressed; } }
	
	private bool _pressed;
	private bool _disabled;
	
	internal virtual void Awake(){
		anim = GetComponent<Animator> ();

        tapSound = UniversalAudio.instance.defaultTapSound;
	}

    public virtual void OnTouchDown (int TouchID){

		if (anim) {
			anim.SetBool (Const.Animator.InGameUI.buttonPressed, true);
		}

		_pressed = true;
	}
	
	public virtual void OnTouchCancel (){

		if (anim) {
			anim.SetBool (Const.Animator.InGameUI.buttonPressed, false);
		}

		_pressed = false;
	}
	
	public virtual void OnTouchUp (){

		if (anim) {
			anim.SetBool (Const.Animator.InGameUI.buttonPressed, false);
		}

        if (tapSound)
        {
            tapSound.Play();
        }
        _pressed = false;
	}

	public bool Disabled{
		get {
			return _disabled;
		}
		set {
			_disabled = value;
			// Subclasses are notified before the animator flag changes, on every assignment, even
			// when the value is unchanged.
			OnDisableStateChange (_disabled);
			if (anim) {
				anim.SetBool (Const.Animator.InGameUI.buttonDisabled, _disabled);
			}
		}
	}

	public virtual void OnDisableStateChange(bool state){}
}
