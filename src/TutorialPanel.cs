/*
 * Holds the range of tutorial steps during which this panel is visible.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {

    public int showIndex;
    public int hideIndex = 10;
}
