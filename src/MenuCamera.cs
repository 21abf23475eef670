/*
 * Drives the camera move from menu to game. Once GameStarted is called, each frame widens the
 * field of view, turns the camera toward identity rotation and glides it toward targetPosition,
 * while the background plane follows the camera's height.
 */
using UnityEngine;

public class MenuCamera:MonoBehaviour
{

    Camera cam;

    public GameObject menuObjectToDestroy;

    public Transform backgroundPlane;

    public float targetFow;
    public Vector3 targetPosition;

    public float lerpIntensity;

    bool gameStarted = false;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        cam = GetComponent<Camera>();
        GameCamera.instance = GetComponent<GameCamera>();

    }

    // Update is called once per frame
    void Update()
    {
        if (gameStarted)
        {
            if (cam.fieldOfView < targetFow)
            {
                // The field of view grows one degree per frame, so going from 40 to 60 takes 20
                // frames, about a third of a second at 60 fps. The menu object is destroyed 5
                // seconds after the target is reached.
                cam.fieldOfView++;

                if (cam.fieldOfView >= targetFow)
                {
                    cam.fieldOfView = targetFow;
                    Destroy(menuObjectToDestroy, 5);
                }
            }

            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, 100 * Time.deltaTime);
            transform.position = Vector3.Lerp(transform.position, targetPosition, lerpIntensity);
            Vector3 temp = backgroundPlane.position;
            temp.y = transform.position.y;
            backgroundPlane.position = temp;
        }
    }

    public void GameStarted()
    {
        GetComponent<ButtonTouchHandler>().enabled = false;
        gameStarted = true;
    }
}
