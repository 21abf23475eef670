/*
 * In Start it swaps its symbol and label meshes for the assigned Android ones. On release it opens
 * the platform achievements screen through Social.
 */
using UnityEngine;

public class GameCenterButton : UIButton {

	[Space]
	public Mesh androidSymbol;
	[Space]
	public Mesh androidText;

	public MeshFilter symbol;
	public MeshFilter text;

	public void Start(){
		symbol.mesh = androidSymbol;
		text.mesh = androidText;
	}
	
	public override void OnTouchUp ()
	{
		base.OnTouchUp ();
		
		Social.ShowAchievementsUI ();
	}	
}
