/*
 * Moves the game camera after the player each frame and owns a particle effect that plays while
 * the player can afford a smash. During play the camera eases toward the player's height with a
 * rising lerp factor. After the game-over screen it drifts up above the death height.
 * maxReachedHeight records the camera's highest y and limits how far the camera follows the player
 * down.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour {
	
	public static GameCamera instance;
	
	internal Camera camera;
	
	public GameObject smashParticlesPrefab;
	
	private float lerpIntensity = 0.02f;
	private PlayerCollision player;
	internal ParticleSystem smashParticles;
	
	private Vector3 targetPos;
	
	public float maxReachedHeight;
	
	void Awake () {
		instance = this;
		camera = GetComponent<Camera>();
	}
	
	void Start () {
		targetPos = transform.position;
		player = PlayerCollision.instance;
		GameObject par = Instantiate(smashParticlesPrefab);
		smashParticles = par.GetComponent<ParticleSystem>();
		SetParticlePosition();
	}
	
	void LateUpdate () {
		if(!GameManager.instance.IsGameOver && !GameManager.instance.IsPaused){
			if(HasGloryForSmash() && !smashParticles.isPlaying) smashParticles.Play();
			if(!HasGloryForSmash() && smashParticles.isPlaying) smashParticles.Stop();
			
			Vector3 posToLerp = transform.position;
			posToLerp.y = player.transform.position.y + 1;
			posToLerp.z = -11.0f;
			// If the player is more than 18 units below the highest camera point, y is held. The
			// factor used this frame is 0.05 lower, and the line below restores it.
			if(posToLerp.y < maxReachedHeight - 18) {
				posToLerp.y = transform.position.y;
				lerpIntensity -= 0.05f;
			}
			transform.position = Vector3.Lerp(transform.position, posToLerp, lerpIntensity);
			
			// The factor climbs by 0.05 each frame up to 1; starting from 0.02 it reaches 1 after
			// 20 frames, after which the camera jumps straight to its target.
			lerpIntensity = Mathf.Clamp(lerpIntensity + 0.05f, 0, 1);
		} else if(GameManager.instance.didShowGameOver){

			if(smashParticles.isPlaying) smashParticles.Stop();

			lerpIntensity = 0.02f;
			Vector3 posToLerp = transform.position;
			posToLerp.y = GameManager.instance.Height + 25;
			transform.position = Vector3.Lerp(transform.position, posToLerp, lerpIntensity);
		}
		
		if(transform.position.y > maxReachedHeight) maxReachedHeight = transform.position.y;
	}
	
	private bool HasGloryForSmash() {
		return ApplicationManager.GloryPoints >= Const.PriceOfSmash;
	}

	internal void AnimateSmashParticleToPlayer() {
		StartCoroutine(SmashParticleMovingCoroutine());
	}

	private IEnumerator SmashParticleMovingCoroutine() {
		Transform particle = smashParticles.transform;
		Transform player = PlayerCollision.instance.transform;
		particle.parent = null;

		Vector3 parScale = particle.localScale;

		// Flies the particles to the player at 20 units a second while shrinking them, shrinks
		// them further on the player, then returns them to the camera and grows them back to full
		// size.
		while (particle.position != player.position) {
			particle.position = Vector3.MoveTowards(particle.position, player.position, 20 * Time.deltaTime);
			parScale /= 1.05f;
			particle.localScale = parScale;
			yield return new WaitForEndOfFrame();
		}

		particle.parent = player;

		while (parScale.x > 0.1f) {
			parScale -= Vector3.one * 0.02f;
			particle.localScale = parScale;
			yield return new WaitForEndOfFrame();
		}

		SetParticlePosition();

		while (parScale.x < 1f) {
			parScale += Vector3.one * 0.02f;
			particle.localScale = parScale;
			yield return new WaitForEndOfFrame();
		}

		particle.localScale = Vector3.one;
	}

	private void SetParticlePosition() {
		smashParticles.transform.parent = transform;
		smashParticles.transform.localPosition = new Vector3(-28.48f * camera.aspect / 9, 0, 5);
	}
}
