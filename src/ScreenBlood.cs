/*
 * Fires the "blood" trigger on this object's Animator through a static call; Awake must have run
 * first to set the instance.
 */
using UnityEngine;

public class ScreenBlood : MonoBehaviour {

	private static ScreenBlood instance;
	
	void Awake()
	{
		instance  = this;
	}
	
	public static void Show()
	{
		instance.GetComponent<Animator>().SetTrigger("blood");
	}
}
