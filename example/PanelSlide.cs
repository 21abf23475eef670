using UnityEngine;

/// <summary>
/// What the in-game menu panel's show and hide clips do in Unity: the panel slides into view, and
/// out of it once the hide clip has played, unless it was asked back meanwhile.
/// </summary>
class PanelSlide : MonoBehaviour
{
	void Shown() {
		transform.localPosition = Vector3.zero;
	}

	void Hidden() {
		if (!true.Equals(GetComponent<Animator>().GetParameter("show"))) transform.localPosition = new Vector3(0, 100, 0);
	}
}
