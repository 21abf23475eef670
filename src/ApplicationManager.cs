/*
 * Keeps one manager object alive across scenes. It starts Facebook and Google Play Games sign-in,
 * caches and shows Chartboost interstitials, applies saved volumes to the audio mixer, stores the
 * glory-point total and posts scores to Facebook. Awake claims the static instance and destroys
 * later copies. Start restores volumes and caches an ad unless the "PAYTOWIN" key exists, and
 * OnLevelWasLoaded shows that ad when scene 0 loads. GloryPoints is static and backed by
 * PlayerPrefs, so it works without an instance.
 */
using System;
using ChartboostSDK;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SocialPlatforms;

public class ApplicationManager : MonoBehaviour
{
	public static ApplicationManager instance;

	private static int _gloryPoints;

	public AudioMixer masterMixer;

	/// <summary>
	/// Runs once before the class is first used, so the saved total is read a single time; with no
	/// saved value it falls back to the starting award.
	/// </summary>
	static ApplicationManager()
	{
		_gloryPoints = PlayerPrefs.GetInt("GLORYPOINTS", Const.GloryPointAwards.StartingGloryPoints);
	}

	private void Awake()
	{
		// This runs before the duplicate check, so a copy that is about to be destroyed can still
		// start Facebook initialisation.
		if (!FB.IsInitialized)
		{
			FB.Init(InitCallback, null);
		}
		if (instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		instance = this;
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(delegate(bool result)
		{
			Debug.Log("User logged in: " + result);
		});
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		SetVolume(Sound.Effects, PlayerPrefs.GetFloat("sfxPPValue", 1f));
		SetVolume(Sound.Music, PlayerPrefs.GetFloat("musicPPValue", 1f));
		if (!PlayerPrefs.HasKey("PAYTOWIN"))
		{
			Debug.Log("CHARTBOOST CACHED");
			ChartboostSDK.Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}

	public void SetVolume(Sound type, float volume)
	{
		// Maps a 0–1 slider linearly onto −80…0 dB, e.g. 0.5 gives −40 dB.
		float decibels = -80f + volume * 80f;
		switch (type)
		{
		case Sound.Music:
			masterMixer.SetFloat("music", decibels);
			break;
		case Sound.Effects:
			// Effect subgroups peak at different levels: at volume 1, walls reach −12 dB, pickUp
			// +5 dB and servus +7 dB.
			float wallsDecibels = -80f + volume * 68f;
			float pickUpDecibels = -80f + volume * 85f;
			float servusDecibels = -80f + volume * 87f;
			masterMixer.SetFloat("SFX", decibels);
			masterMixer.SetFloat("servus", servusDecibels);
			masterMixer.SetFloat("walls", wallsDecibels);
			masterMixer.SetFloat("pickUp", pickUpDecibels);
			break;
		}
	}

	public static int GloryPoints
	{
		get
		{
			return _gloryPoints;
		}
		set
		{
			// The UI is touched only during play; the value is stored and saved either way.
			if (UIManager.instance != null && !GameManager.instance.IsGameOver)
			{
				UIManager.instance.canvasUI.gloryPointsText.text = string.Empty + value;
				// Only gains animate, e.g. going from 10 to 15 shows 5, while a drop just updates
				// the text.
				if (value > _gloryPoints)
				{
					UIManager.instance.gloryPointsIndicator.ShowNumber(value - _gloryPoints);
					GameplayAudio.instance.GloryPoints.Play();
				}
			}
			_gloryPoints = value;
			PlayerPrefs.SetInt("GLORYPOINTS", _gloryPoints);
		}
	}

	public void OnLevelWasLoaded(int level)
	{
		// Restores normal speed so a paused time scale does not carry into the new scene.
		Time.timeScale = 1f;
		// Only the surviving instance shows the ad, and only on scene 0.
		if (level == 0 && this == instance && !PlayerPrefs.HasKey("PAYTOWIN"))
		{
			Debug.Log("CHARTBOOST SHOWN");
			Debug.Log("Chartboost cached: " + ChartboostSDK.Chartboost.hasInterstitial(CBLocation.Default));
			ChartboostSDK.Chartboost.showInterstitial(CBLocation.Default);
		}
	}

	private void InitCallback()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	public static void SubmitHighScoreFacebook(int score)
	{
		AccessToken currentAccessToken = AccessToken.CurrentAccessToken;
		bool hasPublishPermission = false;
		if (currentAccessToken != null && currentAccessToken.Permissions != null)
		{
			foreach (string permission in currentAccessToken.Permissions)
			{
				if (permission.Equals("publish_actions"))
				{
					hasPublishPermission = true;
				}
			}
		}
		if (hasPublishPermission)
		{
			System.Collections.Generic.Dictionary<string, string> scoreData = new System.Collections.Generic.Dictionary<string, string>();
			scoreData["score"] = score.ToString();
			FB.API("/me/scores", HttpMethod.POST, ScoreCallback, scoreData);
			return;
		}
		// Without the permission, it asks for it and posts from the login callback without
		// checking the login result.
		System.Collections.Generic.List<string> permissions = new System.Collections.Generic.List<string> { "publish_actions" };
		FB.LogInWithPublishPermissions(permissions, delegate
		{
			System.Collections.Generic.Dictionary<string, string> scoreData = new System.Collections.Generic.Dictionary<string, string>();
			scoreData["score"] = score.ToString();
			FB.API("/me/scores", HttpMethod.POST, ScoreCallback, scoreData);
		});
	}

	private static void ScoreCallback(IGraphResult result)
	{
		// Failures are only printed, and nothing is retried.
		if (result.Error != null)
		{
			MonoBehaviour.print(result.Error);
		}
	}
}
