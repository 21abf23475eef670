/*
 * On release it logs out and re-runs the table's OnEnable if a Facebook session exists. Otherwise
 * it asks the table for friends' high scores.
 */
using UnityEngine;

using Facebook.Unity;

public class LogInFacebook : UIButton
{
    public HighScoreTable table;

    public override void OnTouchUp()
    {
        base.OnTouchUp();
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            table.OnEnable();
        }
        else
        {
            table.GetFriendsHighscores();
        }
    }
}
