/*
 * On release, after the base press feedback, loads the scene at build index 2.
 */
using UnityEngine;

using UnityEngine.SceneManagement;


public class Replay : UIButton {

    public override void OnTouchUp()
    {
        base.OnTouchUp();

        SceneManager.LoadScene(2);
    }
}
