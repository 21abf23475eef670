/*
 * Moves the player between pillars and resolves the contacts that reward or kill them. JumpTo,
 * called by PlayerController, places a shared target transform on the destination pillar, tunes
 * animator speeds from the jump distance and sets isMoving. Update then steps the player toward
 * that target each frame. On arrival it parents the player to the target, flips isLeft and runs
 * the landing effects. Trigger and collision callbacks handle coins, keys, letters, saws, arrows
 * and boulders, and an active Smash boost turns each hazard into something the player breaks.
 * Death paths report to GameManager and hand the body to the Rigidbody2D or to a parent transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    /// <summary>
    /// Length of the jump covered outside the animator's hold phase. JumpTo subtracts it from the
    /// jump distance to size the hold, and distances no longer than it use the fast jump.
    /// </summary>
    const float DISTANCE_TRAVELED_OUT_OF_HOLD = 2.15f;
    const float HOLD_SPEED_1_DISTANCE = 13.5f;
    /// <summary>
    /// Reference jump length; JumpTo divides it by the real distance to scale the jump animation
    /// speed.
    /// </summary>
    public const float jumpYDistance = 12.9f;

	/// <summary>
	/// Assigned in Awake so other scripts can reach the player; the last instance to wake
	/// overwrites it.
	/// </summary>
	public static PlayerCollision instance;

    /// <summary>
    /// Set when a jump starts, so during a jump it already names the destination pillar.
    /// </summary>
    internal Pillar currentPillar;
    /// <summary>
    /// Flipped on landing, so mid-jump it still holds the take-off side; the death code inverts it
    /// when isMoving is set.
    /// </summary>
    internal bool isLeft;

    public float jumpSpeed = 10.0f;
    public float horizontalSpeed;
    public float gravityIntensity;

    public float distanceForLandStart = 0.5f;
    /// <summary>
    /// Destination marker. JumpTo parents it to the destination pillar so the goal moves with the
    /// pillar, and Update moves the player onto it.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Incremented at the start of each JumpTo, so the first jump brings it to 0.
    /// </summary>
    public int jumpCount = -1;

    private PlayerController controller;
    private PlayerBoost _boostScript;

    internal PlayerBlood effects;
    private Rigidbody2D rigidBody;
    internal BoxCollider2D collider;

    private Transform animatedBody;

    /// <summary>
    /// Collider offset y and body local y captured in Start; Update measures the animation's height
    /// change against them.
    /// </summary>
    private float startingColliderY;
    private float startingBodyY;

    internal bool isMoving;

    internal Animator anim;

    private AudioSource jumpLandSound;

    /// <summary>
    /// Time.time of the last JumpTo; Update fades the idle voice in once two seconds pass without a
    /// jump.
    /// </summary>
    private float lastJumpTime;

    /// <summary>
    /// Saw the player was parented to on a saw death; SawDeparenter only unparents if the player is
    /// still under it.
    /// </summary>
    private Transform sawParent;

    	private void Awake()
    	{
    		instance = this;
    	}
    	/// <summary>
    	// Use this for initialization
    	/// </summary>
    	void Start()
    	{
    		_boostScript = GetComponent<PlayerBoost>();
    		controller = GetComponent<PlayerController>();
    		rigidBody = GetComponent<Rigidbody2D>();
    		anim = GetComponentInChildren<Animator>();
    		collider = GetComponent<BoxCollider2D>();
    		effects = GetComponent<PlayerBlood>();
    
    		startingColliderY = collider.offset.y;
    		animatedBody = anim.transform;
    		startingBodyY = animatedBody.localPosition.y;
    	}
    
    	/// <summary>
    	// Update is called once per frame
    	/// </summary>
    	void Update()
    	{
    		if (isMoving)
    		{
    
    			// During Bullet Time the step is multiplied by the inverse of slowDownIntensity,
    			// so an intensity of 0.5 doubles it; otherwise the factor is 1.
    			float speedIntensity = _boostScript.currentBoost == Boost.BulletTime ? 1.0f / _boostScript.bulletTimeSettings.slowDownIntensity : 1.0f;
    			transform.position = Vector3.MoveTowards(transform.position, target.position, jumpSpeed * Time.deltaTime * speedIntensity);
    
    			#region adjuste collider offseting to have the player height not depend on
    			var newOffset = collider.offset;
    			// Raises or lowers the collider with the animated body, scaled by 1.3: a body
    			// lifted 2 units above its start moves the offset up 2.6.
    			newOffset.y = startingColliderY + ((animatedBody.localPosition.y - startingBodyY) * 1.3f);
    			collider.offset = newOffset;
    			#endregion
    
    			// MoveTowards returns the target exactly once the remaining distance fits in one
    			// step, so this equality does trigger on arrival.
    			if (transform.position == target.position)
    			{
    				// Parenting to the target keeps the player riding the pillar it landed on;
    				// after game over the player is left unparented.
    				transform.parent = GameManager.instance.IsGameOver ? null : target;
    				isMoving = false;
                    // The landing puts the player on the other side, so the side flag flips here
                    // rather than at take-off.
                    isLeft = !isLeft;
    				currentPillar.PlayerLanded();
    				effects.WallTouchEffect();
    				//adjusting collider Offset to match the idle animation 
    				collider.offset = new Vector2(0.0f , startingColliderY);
    				jumpLandSound.Play();
    
    				// The first landing on the starting pillar sets the camera height mark 18
    				// units above the player, then clears startingPillar so this runs once.
    				if (currentPillar == LevelSpawner.instance.startingPillar)
    				{
    					GameCamera.instance.maxReachedHeight = transform.position.y + 18;
    					LevelSpawner.instance.startingPillar = null;
    				}
    
    				if (LevelSpawner.instance.shouldSpawnWallSplitter)
    				{
    					LevelSpawner.instance.SpawnWallSplitter();
    				}
    			}

    			// Within distanceForLandStart the landing animation starts before arrival. The
    			// check runs after the arrival block, so it also fires on the arrival frame.
    			if ((target.position - transform.position).magnitude < distanceForLandStart)
    			{
    				anim.SetBool("is_touching", true);
    			}
    		}
    		else if (GameManager.instance.IsGameOver && !rigidBody.isKinematic)
    		{
    			// After death with a dynamic body, keeps it 0.1 inside the wall spread: with a
    			// spread of 5, x = -5.3 becomes -4.9 and velocity is zeroed.
    			if (Mathf.Abs(transform.position.x) > WallMover.instance.currentSpread - 0.1f)
    			{
    				Vector3 newPos = transform.position;
    				newPos.x = Mathf.Sign(newPos.x) * (WallMover.instance.currentSpread - 0.1f);
    				transform.position = newPos;
    				rigidBody.velocity = Vector3.zero;
    			}
    		}
    		else if (!GameManager.instance.IsGameOver)
    		{
    			#region flip side when idle
    			if (anim.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
    			{
    				Vector3 newScale = anim.transform.localScale;
    				// The idle pose uses the opposite z sign from other states; both branches only
    				// set the sign and keep the scale's magnitude.
    				newScale.z = isLeft ? Mathf.Abs(newScale.z) : -Mathf.Abs(newScale.z);
    				anim.transform.localScale = newScale;
    			}
    			else
    			{
    				Vector3 newScale = anim.transform.localScale;
    				newScale.z = isLeft ? -Mathf.Abs(newScale.z) : +Mathf.Abs(newScale.z);
    				anim.transform.localScale = newScale;
    			}
    			#endregion
    		}
    
    		// While playing, fades the idle voice in by 0.02 per frame after two seconds without a
    		// jump; otherwise fades it out by 0.1 per frame.
    		GameplayAudio.instance.servusIdle.volume += (Time.time - lastJumpTime > 2.0f && !GameManager.instance.IsGameOver) ? 0.02f : -0.1f;
    	}
    
    	/// <summary>
    	/// Starts a jump to destination on pillar. yWeight is the weight of the animator's vertical
    	/// jump layer, chosen by PlayerController.
    	/// </summary>
    	public void JumpTo(Vector3 destination, Pillar pillar, float yWeight)
    	{
    		lastJumpTime = Time.time;
    		jumpCount++;
    
    		anim.SetTrigger("jump");
    		anim.SetTrigger("jumpY");
    
    		// Both transforms are detached and their rotations reset, so the destination is placed
    		// in world space before the target is reattached to the pillar.
    		transform.parent = null;
    		target.parent = null;
    
    		target.rotation = Quaternion.identity;
    		transform.rotation = Quaternion.identity;
    
    		target.position = destination;
    		target.parent = pillar.transform;
    
    		currentPillar = pillar;
    
    		Vector3 delta = target.position - transform.position;
    		float deltaMag = delta.magnitude;
    		// Portion of the jump left for the hold phase. Example: a distance of 8.9 leaves 6.75,
    		// giving a hold multiplier of 13.5 / 6.75 = 2 and a jump speed multiplier of 12.9 /
    		// 8.9 ≈ 1.45.
    		float distanceInJump = deltaMag - DISTANCE_TRAVELED_OUT_OF_HOLD;
    		isMoving = true;
    
    
    		if (distanceInJump > 0)
    		{
    			anim.SetFloat("Jump Hold Multi", HOLD_SPEED_1_DISTANCE / distanceInJump);
    			anim.SetFloat("Jump Start End Multi", 1);
    		}
    		else
    		{
    			// Jumps no longer than 2.15 skip the hold: a distance of 1.5 plays the fast jump
    			// with start and end sped up by 2.15 / 1.5 ≈ 1.43.
    			anim.SetTrigger("Supper Fast Jump");
    			anim.SetFloat("Jump Start End Multi", DISTANCE_TRAVELED_OUT_OF_HOLD / deltaMag);
    		}
    
    		anim.SetFloat("Jump Speed Multi", jumpYDistance / deltaMag);
    
    		anim.SetBool("is_touching", false);
    
    		anim.SetLayerWeight(Const.Animator.Servus.JumpYLayer, yWeight);
    		// A Smash jump sets is_touching at once and keeps the previous landing sound. Other
    		// jumps use the long landing sound beyond 5 units and the short one otherwise.
    		if (_boostScript.currentBoost == Boost.Smash)
    		{
    			GameplayAudio.instance.SmashLeap.Play();
    			anim.SetBool("is_touching", true);
    		}
    		else
    		{
    			GameplayAudio.instance.jumpTakeOff.Play();
    			if (delta.magnitude > 5.0f)
    			{
    				jumpLandSound = GameplayAudio.instance.jumpLandLong;
    			}
    			else
    			{
    				jumpLandSound = GameplayAudio.instance.jumpLandShort;
    			}
    		}
    
        }
    
    	public void OnTriggerEnter2D(Collider2D collisionColl)
    	{
    		#region collectible collisions
            if (collisionColl.CompareTag("Coin"))
    		{
    			effects.ShowCoinPickUpEffect(collisionColl.transform.position);
    			// Collected items are shifted 100 units along x instead of being disabled or
    			// destroyed.
    			collisionColl.transform.position += new Vector3(100, 0);
    			GameManager.instance.CoinPickedUp();
    			GameplayAudio.instance.PickupCoin.Play();
    		}
                    #endregion
    		else if (collisionColl.CompareTag("Wall Splitter"))
    		{
    			effects.ShowKeyPickUpEffect(collisionColl.transform.position);
    			collisionColl.transform.position += new Vector3(100, 0);
    			GameplayAudio.instance.PickupKeyPickup.Play();
    			// Picking up a wall splitter key starts the walls spreading.
    			WallMover.instance.StartExpanding();
    		}
    

    		else if (collisionColl.CompareTag("Blade"))
    		{
    			#region Killcollisions
    			// The blade's parent carries the saw pillar, which loses the saw under Smash and
    			// is bloodied on a death.
    			MultiRowSawPillar sawPillar = collisionColl.transform.parent.GetComponent<MultiRowSawPillar>();
    			if (_boostScript.currentBoost == Boost.Smash)
    			{
    				sawPillar.DestroySaw();
    
    				effects.ShowSawSmashEffect(collisionColl.transform.position);
    			}
    			else
    			{
    				sawPillar.GetBloody();
    
    				// The blade's collider is ignored and disabled while the body hangs on it;
    				// SawDeparenter re-enables it later.
    				Physics2D.IgnoreCollision(collisionColl, collider);
    				collisionColl.enabled = false;
    
    				// Mid-jump, isLeft still holds the take-off side, so it is inverted to give
    				// the side the player faces.
    				bool deathLeft = isMoving ? !isLeft : isLeft;
    
    				GameManager.instance.HandleDeath(DeathType.Saw);
    
    				Vector3 newScale = anim.transform.localScale;
    				newScale.z = (deathLeft ? (-1) : 1) * Mathf.Abs(newScale.z);
    				anim.transform.localScale = newScale;
    
    				// The player rides the blade as a child. When the collider centres are over 1
    				// unit apart, the body is nudged 0.3 down and left in the blade's local space.
    				sawParent = transform.parent = collisionColl.transform;
    				var collDelta = (collisionColl.bounds.center - collider.bounds.center).magnitude;
    				if (collDelta > 1.0f)
    				{
    					transform.localPosition = transform.localPosition - new Vector3(0.3f, 0.3f);
    				}
    
    				effects.SawEffect();
    
    				StartCoroutine(SawDeparenter());
    
    				anim.SetTrigger("Circular Blades Death");
    			}
    			#endregion        
    		}
    #region Boulder Collisions
    
    		else if (collisionColl.CompareTag("Boulder"))
    		{
    			HandleBoulder(collisionColl);
    		}
    
    #endregion
    #region Letter Collision
    
    		else if (collisionColl.CompareTag("Glory Letter"))
    		{
    			effects.ShowCoinPickUpEffect(collisionColl.transform.position);
    			collisionColl.transform.position += new Vector3(100, 0);
    
    			collisionColl.GetComponent<PickUpLetter>().LetterPickedUp();
    		}
    #endregion    
    
    	}
    
    	public void OnCollisionEnter2D(Collision2D collision)
    	{
            #region Kill Collisions
    		if (collision.collider.CompareTag("Projectile"))
    		{
    			if (_boostScript.currentBoost == Boost.Smash)
    			{
    				collision.collider.transform.position += new Vector3(100, -20);
    			}
    			else
    			{
    				rigidBody.isKinematic = true;
    
    				Projectile arrow = collision.collider.GetComponent<Projectile>();
    				arrow.StabPlayer(anim.transform);
    
    				Collider launcherColl = arrow.launcherCollider;
    
    				// deathLeft is true when the launcher is right of the player, so the ray below
    				// runs left, away from it. The flag is then taken relative to isLeft, and
    				// inverted again mid-jump since isLeft only flips on landing.
    				bool deathLeft = launcherColl.transform.position.x > transform.position.x;
    				bool localDeathLeft = isLeft ? deathLeft : !deathLeft;
    				bool relativeLocalDeath = isMoving ? !localDeathLeft : localDeathLeft;
    
    				// Animator death parameters are set only if no earlier death has already ended
    				// the game.
    				if (!GameManager.instance.IsGameOver)
    				{
    					anim.SetTrigger("Arrow Death");
    					anim.SetBool("back", relativeLocalDeath);
    					anim.SetBool("fromIdle", !isMoving);
    
    					anim.SetBool("is_touching", false);
    				}
    
    
    				GameManager.instance.HandleDeath(DeathType.Arrow);
    
    				// Looks along the arrow's path for a pillar within 200 units to pin the body
    				// against.
    				Ray ray = new Ray(collision.collider.transform.position, (deathLeft ? Vector2.left : Vector2.right));
    				RaycastHit hit;
    				if (Physics.Raycast(ray, out hit, 200, Const.PhysicsLayers.Pillar))
    				{
    					Vector3 destination = hit.point;
    					// Moves the pin point 0.1 toward x = 0 when it lies further than 0.5 out,
    					// otherwise 0.1 away from it: x = 4.0 becomes 3.9 and x = 0.3 becomes 0.4.
    					if (Mathf.Abs(destination.x) > 0.5f)
    					{
    
    						destination.x = Mathf.Sign(destination.x) * (Mathf.Abs(destination.x) - 0.1f);
    					}
    					else
    					{
    						destination.x = Mathf.Sign(destination.x) * (Mathf.Abs(destination.x) + 0.1f);
    					}
    					destination.y = transform.position.y;
    
    					target.position = destination;
    
    					currentPillar = hit.collider.GetComponent<Pillar>();
    
    					effects.ArrowPierce(collision);
    
    					// Reuses the jump movement: Update carries the body to the pin point at
    					// its current height and runs its landing steps there.
    					isMoving = true;
    				}
    			}
    		}
    			#endregion     
    
    #region kill collsions
    		else if (collision.collider.CompareTag("Boulder"))
    		{
    			HandleBoulder(collision.collider);
    		}
    #endregion
    
     
    	}
    	/// <summary>
    	/// Zeroes the jump Y speed parameter, detaches the player and cancels any movement toward
    	/// target.
    	/// </summary>
    	public void Death()
    	{
    		anim.SetFloat(Const.Animator.Servus.jumpYSpeed, 0);
    		transform.parent = null;
    		isMoving = false;
    	}
    
    	public void FallToDeath()
    	{
    		// Read before HandleDeath runs, since the pre-death value decides how the body falls.
    		bool movingBeforeDeath = isMoving;
    		GameManager.instance.HandleDeath(DeathType.Fall);
    		anim.SetTrigger("Fall off Death");
    		rigidBody.isKinematic = false;
    
    		if (movingBeforeDeath)
    		{
    			// A moving player turns around and is thrown toward the destination pillar at
    			// twice the remaining offset per second. A standing one is pushed off its wall
    			// with a force of 1000.
    			var newScale = anim.transform.localScale;
    			newScale.z = -newScale.z;
    			anim.transform.localScale = newScale;
    
    			//Added double of itself to provide constant velocity in aim
    			rigidBody.velocity = ((target.parent.transform.position - transform.position) * 2);
    		}
    		else
    		{
    			rigidBody.AddForce((isLeft ? Vector2.right : Vector2.left) * 1000);
    		}
    
    		GameplayAudio.instance.DeathFalloff.Play();
    	}
    #region Kill Collisions Boulder
    	/// <summary>
    	/// Boulder hit from either callback. Smash knocks the boulder 100 right and 20 down with a
    	/// sound; otherwise the player dies.
    	/// </summary>
    	private void HandleBoulder(Collider2D collider)
    	{
    		if (_boostScript.currentBoost == Boost.Smash)
    		{
    			collider.transform.position += new Vector3(100, -20);
    
    			GameplayAudio.instance.SmashBoulder.Play();
    		}
    		else
    		{
    			collider.enabled = false;
    			effects.BoulderHit();
    
    			bool movingBeforeDeath = isMoving;
    			GameManager.instance.HandleDeath(DeathType.Boulder);
    			rigidBody.isKinematic = false;
    
    			if (movingBeforeDeath)
    			{
    				anim.SetTrigger("Boulder Death");
    
    				// A mid-air hit snaps the player onto the boulder's x and gives both bodies
    				// the boulder's vertical velocity with no horizontal part, so they fall
    				// together.
    				Vector3 newPos = transform.position;
    				newPos.x = collider.transform.position.x;
    				transform.position = newPos;
    
    				Rigidbody2D boulder = collider.GetComponent<Rigidbody2D>();
    				Vector2 boulderVelocity = boulder.velocity;
    				boulderVelocity.x = 0;
    
    				rigidBody.velocity = boulder.velocity = boulderVelocity;
    
    				GameplayAudio.instance.DeathBoulderHitAir.Play();
    			}
    			else
    			{
    				// A standing player uses the spikes death animation instead.
    				anim.SetTrigger(Const.Animator.Servus.spikesDeath);
    
    				GameplayAudio.instance.DeathBoulderThud.Play();
    			}
    
    		}
    	}
    
    #endregion
    
    	/// <summary>
    	/// Two seconds after a saw death, releases the body if it still hangs on the same saw,
    	/// re-enabling that saw's collider and letting the player fall.
    	/// </summary>
    	IEnumerator SawDeparenter()
    	{
    		yield return new WaitForSeconds(2.0f);
    
    		effects.StopSawEffect();
    
    
    		if (sawParent == transform.parent)
    		{
    			sawParent.GetComponent<Collider2D>().enabled = true;
    
    			effects.StopSawEffect();
    
    			anim.SetTrigger("End Circular Animation");
    
    			transform.parent = null;
    			rigidBody.isKinematic = false;
    		}
    	}
    }
