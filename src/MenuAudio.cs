/*
 * Holds menu sound sources, including a serializable servus group, and exposes them through a
 * static instance that the last Awake overwrites.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAudio : MonoBehaviour
{
    public static MenuAudio instance;

    public AudioSource menuAppear;
    public AudioSource menuDisappear;

	public AudioSource rewardSmash;
    public AudioSource rewardCurrentDay;

	[System.Serializable]
	public class MenuServusAudio
	{
		public AudioSource idle;
		public AudioSource pullChains;
		public AudioSource breakChains;
	}

	public MenuServusAudio servus;

	void Awake()
	{
		instance = this;
	}
}
