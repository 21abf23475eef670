/*
 * Holds tap sound sources on an object that is kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UniversalAudio : MonoBehaviour
{
    public static UniversalAudio instance;

	[Header("Tap Sounds")]
	public AudioSource defaultTapSound;
	public AudioSource buyTapSound;
	public AudioSource pageTurnTapSound;

	void Awake()
    {
		// The old instance's object is destroyed, so the newest copy always replaces it.
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}

        instance = this;
		DontDestroyOnLoad(gameObject);
    }
}
