using UnityEngine;

public class MenuPillars : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		if (WallMover.instance != null) 
		{
			Vector3 pos = transform.position;
			// Keeps the pillar's side and sets its distance: x = -3 with spread 5 gives x = -5.
			pos.x = Mathf.Sign (pos.x) * WallMover.instance.currentSpread;
			transform.position = pos;
		}
	}
}
