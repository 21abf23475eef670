/*
 * On release, after the base press feedback, loads the scene at build index 0.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GoToMenuButton : UIButton
{

    public override void OnTouchUp()
    {
        base.OnTouchUp();
        
        SceneManager.LoadScene(0);
    }
}
