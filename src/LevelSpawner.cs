/*
 * Builds the climbing level row by row from pooled objects. Each SpawnableObject has a pool
 * parent, spawning moves one of its children onto a wall, and UnspawnObject moves it back. Two
 * per-wall queues choose each row's pillar types. PopulateSpawnQueue refills an empty queue by
 * quota rules, and minigames add their rows to the same queues. Every spawned object is logged in
 * a FIFO and returned once it is 30 units below the camera; coin pickups build toward a wall
 * splitter, and GameStarted launches boulder drops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using UnityEngine.UI;

public class LevelSpawner : MonoBehaviour {

	[Serializable]
	public class EnumWithTransform
	{
		public Transform parent;
		public SpawnableObject type;
	}
	public const float PILLAR_HEIGHT = 2.87516f;

	public Pillar startingPillar;
	private int pillarCount;

	public static LevelSpawner instance;

	public Transform leftWall;
	public Transform middleWall;
	public Transform rightWall;

	private Transform mainCamera;

	public EnumWithTransform[] inactiveObjectParentsArray;

	/// <summary>
	/// Pools and counters are indexed by (int)SpawnableObject, so every value used must be below
	/// 20; Start fills objectParents from inactiveObjectParentsArray.
	/// </summary>
	internal Transform[] objectParents = new Transform[20];
	/// <summary>
	/// PopulateSpawnQueue bumps slot 0 for each queued pillar except zodiac pillars, and that slot
	/// is the pillar total in every quota check; other slots count spawns of their type.
	/// </summary>
	internal int[] numberOfSpawned = new int[20];

	/// <summary>
	/// Only the head entry is checked for recycling, so an object stays out until every entry
	/// queued before it has been returned.
	/// </summary>
	private Queue<Tuple<SpawnableObject, Transform>> spawnedObjects = new Queue<Tuple<SpawnableObject, Transform>>();

	public float numberOfCoinsPer10Pillars = 8f;
	public float numberOfMiddlePillarsPer10Pillars = 2f;
	public float numberOfTrapPillarsPer10Pillars = 3f;
	public float numberOfSawPillarsPer10Pillars = 4f;
	
	/// <summary>
	/// Local y of the next row; each SpawnPillars call raises it by PILLAR_HEIGHT.
	/// </summary>
	internal float currentHeight = -4.3351603f;

	/// <summary>
	/// Each queue starts with four entries of the enum's default value, which fill the first rows
	/// before any quota refill.
	/// </summary>
	internal Queue<SpawnableObject> leftToSpawn = new Queue<SpawnableObject>(new SpawnableObject[4]);
	internal Queue<SpawnableObject> rightToSpawn = new Queue<SpawnableObject>(new SpawnableObject[4]);

	private int _pickedUpCoins = 0;
	public int CoinsBeforeSpliter { get { return CoinsForSplitter - _pickedUpCoins; }}
	/// <summary>
	/// Example: Height 1200 gives 6 + 2 = 8 coins; from Height 3000 on the value is capped at 12.
	/// </summary>
	private int CoinsForSplitter { 
		get {
			int _coins = 6 + GameManager.instance.Height/500;
			return _coins < 12 ? _coins : 12 ;
		}
	}
	/// <summary>
	/// Set to 4 on a saw and decremented once per row, so marks are suppressed on the rest of that
	/// row and the next three rows.
	/// </summary>
	private int isPreviousSawPillar = 0;

	public Transform pickUpLetter;

	/// <summary>
	/// Set when a wall splitter could not be placed yet; each attempt made while the player is
	/// still clears it first.
	/// </summary>
	internal bool shouldSpawnWallSplitter;

	[Serializable]
	public class BoulderSpawningSettings
	{
		public GameObject rockFallPrefab;
		public float spawnDistanceFromWall;
		public float minimumWallWidthForSpawning2Boulders;
		public float minimumWallWidthForSpawningBoulders;
		public RectTransform warningMessage;
		public float spawnDelayOnStart;
		public Mesh[] boulderMeshes;
		public float minimumWaitTime;
		public float maximumWaitTime;
	}

	public BoulderSpawningSettings boulderSettings;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// objectParents must be filled before the five initial rows are spawned. Bumping the saw
	/// counter afterwards means the first saw group needs more than 2.5 counted pillars instead of
	/// more than 0.
	/// </summary>
	void Start()
	{

		mainCamera = GameCamera.instance.transform;

		for(int i = 0; i < inactiveObjectParentsArray.Length; i ++)
		{
			objectParents[(int)inactiveObjectParentsArray[i].type] = inactiveObjectParentsArray[i].parent;
		}

		for(int i = 0; i < 5; i ++)
			SpawnPillars();

		numberOfSpawned[(int)SpawnableObject.MultiPillarSaw] ++;
	}

	void Update () {
	
		// Recycling runs from the oldest entry while it is over 30 units below the camera and
		// pauses at game over. Then rows are spawned until the next row is at least 10 units above
		// the camera.
		while(!GameManager.instance.IsGameOver && spawnedObjects.Count > 0 && spawnedObjects.Peek().second.position.y < mainCamera.position.y - (10f + 20f))
		{
			UnspawnObject();
		}

		while(currentHeight < mainCamera.position.y + 10f)
		{
			SpawnPillars ();
		}

	}

	public void GameStarted()
	{
		StartCoroutine(BoulderSpawn());
	}

	/// <summary>
	/// The counter resets only when the remaining count hits exactly zero, and the splitter is then
	/// placed or left pending.
	/// </summary>
	public void CoinPickedUp()
	{

		_pickedUpCoins++;
		UIManager.instance.canvasUI.canvas.SetTrigger("Coin Picked Up");

		if(CoinsBeforeSpliter == 0)
		{
			UIManager.instance.canvasUI.canvas.SetTrigger("Wall Splitter Spawned");
			_pickedUpCoins = 0;
			SpawnWallSplitter();
		}
		
	}

	void UnspawnObject()
	{
		// Reparenting to the type's pool is what returns the object; only middle pillars and the
		// pickup letter need extra cleanup.
		var o = spawnedObjects.Dequeue();
		o.second.parent = objectParents[(int)o.first];

		switch(o.first)
		{
			case SpawnableObject.MiddlePillar:
				WallMover.instance.RemovePillar(o.second.GetComponent<MiddlePillar>());
				return;
			case SpawnableObject.PickUpLetter:
				pickUpLetter.gameObject.SetActive(false);
				return;
		}

	}

	void SpawnPillars()
	{	
		// Refilling before dequeuing keeps an entry on each side; side 0 uses leftToSpawn with
		// leftWall, and side 1 the right pair.
		PopulatePillarSpawnQueue();

		Vector3 pos = Vector3.zero;
		pos.y = currentHeight;

		Transform parent = leftWall; 
		Queue<SpawnableObject> queue = leftToSpawn;

		for(int side = 0; side < 2; side ++)
		{
			SpawnableObject type = queue.Dequeue();

			// The pillar is a random child of the type's pool, so the pool must hold at least one
			// object of each type that can be queued.
			Transform spawnedS = objectParents[(int)type].GetChild(UnityEngine.Random.Range(0, objectParents[(int)type].childCount));
			spawnedS.parent = parent;
			spawnedS.localPosition = pos;

			Vector3 scale = spawnedS.localScale;

			// Right-wall objects get a negative x scale, mirroring the same object for the other
			// wall.
			if(side == 0)
				scale.x = Mathf.Abs(scale.x);
			else
				scale.x = -Mathf.Abs(scale.x);

			spawnedS.localScale = scale;

			Pillar p = spawnedS.GetComponent<Pillar>();
			p.Reset();

			// pillarCount counts both sides, so the fifth pillar is the left one of the third row.
			if(startingPillar == null)
			{
				pillarCount ++;
				if(pillarCount == 5)
				{
					startingPillar = p;
				}
			}

			spawnedObjects.Enqueue(new Tuple<SpawnableObject, Transform>(type, spawnedS));

			// Normal pillars get a mark 70 times in 100, except before a saw on the same wall or
			// while isPreviousSawPillar is positive.
			if(type == SpawnableObject.NormalPillar && 
				! ((queue.Count != 0 && queue.Peek () == SpawnableObject.MultiPillarSaw) || 
				isPreviousSawPillar > 0))
			{
				if(UnityEngine.Random.Range(0,100) < 70)
						SpawnPillarMark(spawnedS);
			}
			else if(type == SpawnableObject.MultiPillarSaw)
			{
				isPreviousSawPillar = 4;
			}
			

			// Example: at currentHeight 500 with no level splitter yet, _letterLimit is 300, so a
			// letter appears with 300 in 2000 odds per eligible pillar. Below 200 a letter never
			// appears, and only one can be active at a time.
			float _letterLimit = currentHeight - (numberOfSpawned[(int)SpawnableObject.LevelSplitter] + 1)*200;
			if(p.CanSpawnPickupItems() && UnityEngine.Random.Range(0, 2000) < _letterLimit && !pickUpLetter.gameObject.activeSelf)
			{
				SpawnPickUpItem(SpawnableObject.PickUpLetter, p);
			}
			
			else if( numberOfSpawned[0]/10f > numberOfSpawned[(int)SpawnableObject.Coin]/numberOfCoinsPer10Pillars)
			{
				// Behind the coin quota a coin spawns 84 times in 100, otherwise 15 in 100.
				// Example: 40 pillars and 3 coins gives 4 > 0.375, so the higher chance applies.
				if(UnityEngine.Random.Range(0,100) > 15)
					SpawnPickUpItem(SpawnableObject.Coin, p);

			}
			else
			{
				if(UnityEngine.Random.Range(0,100) < 15)
					SpawnPickUpItem(SpawnableObject.Coin, p);
			}

			parent = rightWall;
			queue = rightToSpawn;	
		}

		// The height advances only after both sides, so the two pillars of a row share one y.
		currentHeight += PILLAR_HEIGHT;
		isPreviousSawPillar --; 

		// No middle pillars are added during the arrow field; otherwise they follow the quota
		// pattern with 24 in 100 or 5 in 100 odds.
		if(MinigameManager.CurrentMinigame == Minigame.ArrowField)
		{
			
		}
		else if( numberOfSpawned[0]/10f > numberOfSpawned[(int)SpawnableObject.MiddlePillar]/numberOfMiddlePillarsPer10Pillars)
		{
			if(UnityEngine.Random.Range(0,100) > 75)
				SpawnMiddlePillar();

		}
		else
		{
			if(UnityEngine.Random.Range(0,100) < 5)
				SpawnMiddlePillar();
		}
	}


	private void PopulatePillarSpawnQueue()
	{

		// Only an empty queue is refilled, so rows queued by minigames are used up before quota
		// rules resume; each side is refilled independently.
		if(leftToSpawn.Count == 0)
			PopulateSpawnQueue(leftToSpawn);


		if(rightToSpawn.Count == 0)
			PopulateSpawnQueue(rightToSpawn);

	}

	public static void EmptySpawnQueue()
	{
		instance.leftToSpawn.Clear();
		instance.rightToSpawn.Clear();
	}

	/// <summary>
	/// Branches are tried in order and each enqueues at least one entry. A zodiac pillar needs
	/// Height/400 above the zodiac count and a 1 in 100 roll. Trap pillars and saw groups each need
	/// to be behind quota and win a 4 in 10 roll, and saw groups also need a spread above 1.5.
	/// </summary>
	private void PopulateSpawnQueue(Queue<SpawnableObject> queue)
	{
		if(GameManager.instance.IsGameOver)
		{
			queue.Enqueue(SpawnableObject.NormalPillar);
		}
		else if( GameManager.instance.Height/400 > numberOfSpawned[(int)SpawnableObject.ZodiacPillar] && UnityEngine.Random.Range(0,100) < 1)
		{
			queue.Enqueue(SpawnableObject.ZodiacPillar);
			numberOfSpawned[(int)SpawnableObject.ZodiacPillar] ++;
		}
		else if( numberOfSpawned[0]/10f > numberOfSpawned[(int)SpawnableObject.TrapPillar]/numberOfTrapPillarsPer10Pillars && UnityEngine.Random.Range(0,10) > 5)
		{
			queue.Enqueue(SpawnableObject.TrapPillar);
			numberOfSpawned[(int)SpawnableObject.TrapPillar] ++;
			numberOfSpawned[0]+=1;
		}
		else if(WallMover.instance.currentSpread > 1.5f && numberOfSpawned[0]/10f > numberOfSpawned[(int)SpawnableObject.MultiPillarSaw]/numberOfSawPillarsPer10Pillars && UnityEngine.Random.Range(0,10) > 5)
		{
			// A saw is framed by normal pillars on its own wall and counts as three pillars.
			queue.Enqueue(SpawnableObject.NormalPillar);
			queue.Enqueue(SpawnableObject.MultiPillarSaw);
			queue.Enqueue(SpawnableObject.NormalPillar);
			numberOfSpawned[(int)SpawnableObject.MultiPillarSaw] ++;
			numberOfSpawned[0]+=3;
		}
		else
		{
			queue.Enqueue(SpawnableObject.NormalPillar);
			numberOfSpawned[0]+=1;
		}
	}

	private void SpawnMiddlePillar()
	{
		// No middle pillars during the saw field or below height 40; both checks return before any
		// pool object is taken.
		if(MinigameManager.CurrentMinigame == Minigame.SawField)
			return;

		if(currentHeight < 40f)
			return;

		Vector3 pos = Vector3.zero;
		// Half a row above currentHeight, which SpawnPillars has already advanced past the row
		// just placed.
		pos.y = currentHeight + PILLAR_HEIGHT/2;

		var obj = objectParents[(int)SpawnableObject.MiddlePillar].GetChild(0);
		obj.parent = middleWall;
		obj.localPosition = pos;

		spawnedObjects.Enqueue(new Tuple<SpawnableObject, Transform>(SpawnableObject.MiddlePillar, obj));

		var p = obj.GetComponent<MiddlePillar>();
		p.Reset();

		WallMover.instance.AddPillar(p);

		numberOfSpawned[(int)SpawnableObject.MiddlePillar] ++;
	}

	void SpawnPickUpItem(SpawnableObject type, Pillar p)
	{
		// Items sit half a unit toward the middle, +0.5 on the left wall and -0.5 on the right;
		// the letter is pushed to ±1.
		float xd = p.transform.parent == leftWall ? 0.5f : -0.5f;


		Transform spawnedS;
		Vector3 pos;
		Vector3 pillarPos = p.transform.position;
		pos = new Vector3 (xd, pillarPos.y + PILLAR_HEIGHT/2);

		switch(type)
		{
			case SpawnableObject.PickUpLetter:
				pos.x = Mathf.Sign(pos.x);
				spawnedS = pickUpLetter;
				pickUpLetter.gameObject.SetActive(true);
				break;
			default:
				spawnedS = objectParents[(int)type].GetChild(0);
				break;
		}

		spawnedS.parent = p.transform.parent;
		spawnedS.localPosition = pos;
		spawnedObjects.Enqueue(new Tuple<SpawnableObject, Transform>(type, spawnedS));
		numberOfSpawned[(int)type] ++;

		// Recording the item on the pillar lets SpawnWallSplitter move it aside later.
		p.pickUpItem = spawnedS;
		p.pickUpType = type;
	}

	void SpawnPillarMark(Transform pillar)
	{
		int count = objectParents[(int)SpawnableObject.PillarMark].childCount;
		int pickedRandomNumber = UnityEngine.Random.Range(0, count); 

		Transform spawnedS = objectParents[(int)SpawnableObject.PillarMark].GetChild(pickedRandomNumber);
		spawnedS.parent = pillar.parent;
		if(pillar.parent != leftWall && pillar.parent != rightWall)
			Debug.LogError("Wrong parent");
		// Copying position and scale lines the mark up with its pillar and mirrors it the same
		// way.
		spawnedS.position = pillar.position;
		spawnedS.localScale = pillar.localScale;
		spawnedObjects.Enqueue(new Tuple<SpawnableObject, Transform>(SpawnableObject.PillarMark, spawnedS));
	}
	
	public Collection<Pillar> GetNormalPillarsInScreen(Camera cam)
	{
		Collection<Pillar> _inScreen = new Collection<Pillar>();

		// Rays come from two columns, 1 pixel from the left edge and 2 from the right. Rows start
		// at a seventh of the height and step by a tenth of it. Example: a 700-pixel-high view
		// gives rows at 100, 170, ... 660, for 18 rays.
		float _seqParts = cam.pixelHeight/10f;

		for(float y = cam.pixelHeight/7f; y < cam.pixelHeight; y+= _seqParts)
		{
			for(float x = 1; x < cam.pixelWidth; x += cam.pixelWidth - 3)
			{
	 
				Ray _r = Camera.main.ScreenPointToRay(new Vector2(x,y));

				RaycastHit _rc;

				if(Physics.Raycast(_r, out _rc, 200, Const.PhysicsLayers.Pillar))
				{
					Pillar _p = _rc.collider.GetComponent<Pillar>();

					// Duplicates, the player's current pillar and pillars that reject pickups are
					// skipped.
					if(_p != null && ! _inScreen.Contains(_p) && _p != PlayerCollision.instance.currentPillar && 
						_p.CanSpawnPickupItems()
						)
						_inScreen.Add(_p);
				}
			}
		}

		return _inScreen;
	}

	public void SpawnWallSplitter()
	{
		// While the player moves, placement is deferred through the flag.
		if(PlayerCollision.instance.isMoving)
		{
			shouldSpawnWallSplitter = true;
			return;
		}

		shouldSpawnWallSplitter = false;
		
		Collection<Pillar> _activePillars = GetNormalPillarsInScreen(Camera.main);
		// With no suitable pillar on screen the spawn stays pending until the next landing.
		if(_activePillars.Count == 0)
		{
			shouldSpawnWallSplitter = true;
			return;
		}

		Transform spawnedS = objectParents[(int)SpawnableObject.SplitWallsPower].GetChild(0);
		int position = UnityEngine.Random.Range(0,_activePillars.Count);

		// An existing pickup on the chosen pillar shows the coin effect and is shifted 100 units
		// along x instead of being recycled.
		if(_activePillars[position].pickUpItem != null)
		{
			PlayerCollision.instance.effects.ShowCoinPickUpEffect(_activePillars[position].pickUpItem.transform.position);
			_activePillars[position].pickUpItem.transform.position += new Vector3(100, 0);
		} 
		Vector3 _newPosition = _activePillars[position].transform.position;
		// x is pulled one unit toward the middle (-4 becomes -3) and y rises half a row. The world
		// position is set before reparenting, and reparenting keeps it.
		_newPosition.x = Mathf.Sign(_newPosition.x) * (Mathf.Abs(_newPosition.x) - 1f);
		_newPosition.y += LevelSpawner.PILLAR_HEIGHT/2;
		spawnedS.position = _newPosition;
		spawnedS.parent = _activePillars[position].transform.parent;
		spawnedObjects.Enqueue(new Tuple<SpawnableObject, Transform>(SpawnableObject.SplitWallsPower, spawnedS));
	}

	/// <summary>
	/// Piecewise linear and rising within each band: 7 to 20 s below 1000, 5 to 10 s below 2000, 3
	/// to 7 s below 3000, then 2 to 5 s repeating every 1000. Example: Height 500 gives 20 - 0.5 *
	/// 13 = 13.5 s.
	/// </summary>
	private float BoulderDelay()
	{
		int height = GameManager.instance.Height;

		if(height < 1000)
			return 20f - (1000 - height)/(1000f)*(20f-7f);
		if(height < 2000)
			return 10f - (2000 - height)/(1000f)*(10f-5f);
		if(height < 3000)
			return 7f - (3000 - height)/(1000f)*(7f-3f);
				
		height %= 1000;
		return 5f - (1000 - height)/(1000f)*(5f-2f);
	}

	private IEnumerator BoulderSpawn()
	{
		// Nothing spawns until Height reaches 100, polled every 5 s.
		while(GameManager.instance.Height < 100)
		{
			yield return new WaitForSeconds(5);
		}

		while(true)
		{
			// The boulder is the pool's first child, taken before any wait.
			var boulder = objectParents[(int)SpawnableObject.Boulder].GetChild(0);

			// Waits in 13 s steps during the arrow or saw field and after game over.
			while(MinigameManager.CurrentMinigame == Minigame.ArrowField || MinigameManager.CurrentMinigame == Minigame.SawField ||
				GameManager.instance.IsGameOver)
			{
				yield return new WaitForSeconds(13f);
			}

			// A boulder needs a spread above the two-boulder width, or retracted pillars and a
			// spread above the single minimum; otherwise it retries after 5 s.
			if(	WallMover.instance.currentSpread > boulderSettings.minimumWallWidthForSpawning2Boulders ||
				(WallMover.arePillarsRetracted && WallMover.instance.currentSpread > boulderSettings.minimumWallWidthForSpawningBoulders)
				)
			{
				// side is -1 or 1 and sets the wall, the warning's x (±300) and the boulder's x.
				// The boulder sits spawnDistanceFromWall inside the spread, 17 units above the
				// player.
				int side = -1 + UnityEngine.Random.Range(0, 2)*2;

				Vector2 pos = boulderSettings.warningMessage.anchoredPosition;
				pos.x = side*300;

				boulderSettings.warningMessage.anchoredPosition = pos;
				boulderSettings.warningMessage.gameObject.SetActive(true);

				boulder.position = new Vector3(side*(WallMover.instance.currentSpread - boulderSettings.spawnDistanceFromWall),
				                               	PlayerCollision.instance.transform.position.y + 17);

				boulder.GetComponent<Boulder>().boulderMeshFilter.mesh = boulderSettings.boulderMeshes[UnityEngine.Random.Range(0, boulderSettings.boulderMeshes.Length)];

				
				boulder.parent = side < 0 ? leftWall : rightWall;	

				// The rock-fall effect is parented to the camera and destroyed after 2 s.
				GameObject fall = GameObject.Instantiate(boulderSettings.rockFallPrefab);
				fall.transform.parent = mainCamera;
				fall.transform.localPosition = new Vector3(-40 + side, boulder.transform.localPosition.y - 10f, 7f);

				Destroy(fall, 2f);
			}
			else
			{
				yield return new WaitForSeconds(5f);
				continue;
			}


			// Velocity is cleared before a spin torque of 100 to 299 in a random direction.
			var rb = boulder.GetComponent<Rigidbody2D>();
			rb.velocity = Vector3.zero;

			var torque = (-1 + UnityEngine.Random.Range(0, 2)*2)*UnityEngine.Random.Range(100,300);

			rb.AddTorque(torque, ForceMode2D.Force);

			yield return new WaitForSeconds(BoulderDelay());

		}
	}

}
