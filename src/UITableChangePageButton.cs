/*
 * Page-turn button for a UITable that uses the page-turn sound. On release, only when enabled and
 * pressed down beforehand, it runs the base feedback and moves the table one page.
 */
using UnityEngine;

public class UITableChangePageButton : UIButton {
	public enum Type
	{
		Prev,
		Next
	}
	
	public Type type;
	public UITable table;

    internal override void Awake()
    {
        base.Awake();

        tapSound = UniversalAudio.instance.pageTurnTapSound;
    }

	public override void OnTouchUp ()
	{
        if (!Disabled && IsPressed)
        {
			base.OnTouchUp ();
			
			table.ChangePage(type);
		}
	}
}
