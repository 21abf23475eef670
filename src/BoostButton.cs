/*
 * Keeps two Animator bools on this object in step with game state: whether the glory points cover
 * the smash price, and whether the player's current boost is the smash. Start caches the parameter
 * hashes and the player's boost component, then runs the enable path. Update sends each bool again
 * only when its value has changed.
 */
using UnityEngine;

public class BoostButton : MonoBehaviour {
	Animator anim;

	PlayerBoost boostScript;

	bool hasEnoughGlory;
	bool isActive;

	int IS_ACTIVE, IS_CHARGED;

	void Start () {
		boostScript = PlayerCollision.instance.GetComponent<PlayerBoost>();

		IS_CHARGED = Animator.StringToHash("IsCharged");
		IS_ACTIVE = Animator.StringToHash("IsActive");

		// OnEnable runs before Start on first activation, while boostScript is still null, so it
		// is called again here to push the initial values.
		OnEnable();
	}

	void OnEnable() {
		anim = GetComponent<Animator>();
		if (boostScript != null) {
			SetIsActive();
			SetHasMoney();
		}
	}

	// Update is called once per frame
	void Update () {
		// Compares against the cached flag so SetBool runs only when the value has changed.
		if ((ApplicationManager.GloryPoints >= Const.PriceOfSmash) != hasEnoughGlory) {
			SetHasMoney();
		}

		if (isActive != (boostScript.currentBoost == Boost.Smash)) {
			SetIsActive();
		}
	}

	void SetHasMoney() {
		if (ApplicationManager.GloryPoints >= Const.PriceOfSmash) {
			hasEnoughGlory = true;
			anim.SetBool(IS_CHARGED, true);
		} else {
			hasEnoughGlory = false;
			anim.SetBool(IS_CHARGED, false);
		}
	}

	void SetIsActive() {
		isActive = boostScript.currentBoost == Boost.Smash;
		anim.SetBool(IS_ACTIVE, isActive);
	}
}
