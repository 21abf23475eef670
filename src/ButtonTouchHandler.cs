/*
 * Routes finger touches and left mouse clicks to UIButton components. Each press point is raycast
 * from a camera against the UI physics layer. For each finger it remembers the button that
 * received the down event. A release over that same button fires OnTouchUp, while a release or
 * cancel anywhere else fires OnTouchCancel on the remembered button. The mouse reports only its
 * down and up frames and is tracked under ID 9. A handler flagged as a scroll handler publishes
 * itself in a static field during Awake.
 */
using UnityEngine;

public class ButtonTouchHandler : MonoBehaviour {

    public bool isScrollHandler;
    /// <summary>
    /// Set in Awake by each handler with isScrollHandler ticked, so if several are flagged, the
    /// last one to wake wins.
    /// </summary>
    public static ButtonTouchHandler scrollInstance;

	public Camera uiCamera;
	/// <summary>
	/// Indexed by touch ID; holds the button each finger pressed down on until that press ends or
	/// is cancelled.
	/// </summary>
	private UIButton[] _touchedButtons = new UIButton[10];



	void Awake(){
        if (isScrollHandler)
        {
            scrollInstance = this;
        }
	}

	void Start(){
		// Falls back to the main camera only when none was assigned.
		if (uiCamera == null) {
			uiCamera = Camera.main;
		}
	}

	void  Update () {
		// While any finger touches the screen, mouse input is ignored for that frame.
		if (Input.touchCount > 0){
			foreach (Touch touch in Input.touches){
                HandleTouch (touch.phase, touch.position, touch.fingerId);
			}
		}
		else if (Input.GetMouseButtonDown(0)){
            HandleTouch (TouchPhase.Began, Input.mousePosition, 9);
		}
        else if (Input.GetMouseButtonUp(0))
        {
            HandleTouch(TouchPhase.Ended, Input.mousePosition, 9);
        }
	}

	void  HandleTouch ( TouchPhase phase,  Vector2 position,  int ID){
		Ray ray = uiCamera.ScreenPointToRay(position);
		RaycastHit hit;
		// The bool result is ignored; on a miss the hit's collider stays null, which the next line
		// checks. Rays reach at most 200 units.
		Physics.Raycast (ray, out hit, 200, Const.PhysicsLayers.UI);

		UIButton button = hit.collider != null ? hit.transform.GetComponent<UIButton> () : null;
		if (button != null) {
			// yes its over a button
			switch (phase) {
			case TouchPhase.Began:
				button.OnTouchDown(ID);
				_touchedButtons[ID] = button;
				break;
			// On release over a different button, only the originally pressed button is cancelled,
			// and the button under the finger gets nothing.
			case TouchPhase.Ended:
				if (_touchedButtons[ID] == button){
					button.OnTouchUp();
					_touchedButtons[ID] = null;
				}else if ( _touchedButtons[ID] != null){
					_touchedButtons[ID].OnTouchCancel();
					_touchedButtons[ID] = null;
				}
				break;
			case TouchPhase.Canceled:
				if (_touchedButtons[ID]){
					_touchedButtons[ID].OnTouchCancel();
					_touchedButtons[ID] = null;
				}
				break;
			default:
				break;
			}
		}else{
			// no its not over a button
			if (_touchedButtons[ID]){
                if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                {
				    _touchedButtons[ID].OnTouchCancel();
				    _touchedButtons[ID] = null;
                }
			}
		}
	}
}
