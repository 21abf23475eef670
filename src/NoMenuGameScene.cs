/*
 * Starts the game as soon as the scene loads.
 */
using UnityEngine;

public class NoMenuGameScene:MonoBehaviour
{

	void Start ()
    {
        GetComponent<GameManager>().StartGame();
	}
}
