/*
 * Builds an endless vertical backdrop from a fixed set of objects as the game camera rises. Start
 * lays out wall tiles in left-right pairs, stacked background tiles, chains and snail pairs.
 * Update moves walls and backgrounds that fall far below the camera back to the top, returns low
 * chains and snails to their pool parents, and places new ones when the camera nears the next
 * spawn height. Each queue holds its objects lowest first, so Peek sees the next one to leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundSpawner : MonoBehaviour {

	private const float BACKGROUND_HEIGHT = 8.295f;

	private Transform mainCamera;

	public Transform backgroundWall;
	public Transform leftWall;
	public Transform rightWall;
	public GameObject firstWall;
	public GameObject firstBackground;
	public Transform chainsParent;
	public Transform snailsParent;

	private Queue<Transform> wallsQueue = new Queue<Transform>();
	private Queue<Transform> backgroundQueue = new Queue<Transform>();
	private Queue<Transform> chainsQueue = new Queue<Transform>();
	private Queue<Transform> snailsQueue = new Queue<Transform>();

	/// <summary>
	/// Heights at which the next object of each kind will be placed.
	/// </summary>
	private float wallSpawnHeight = -10;
	private float backgroundSpawnHeight = -3.41f;
	private float chainSpawnHeight = 10;
	private float snailSpawnHeight = 10;

	void Start () {
		mainCamera = GameCamera.instance.transform;

		for (int i = 0; i < 6; i++) {
			GameObject newObj = (i == 0 ? firstWall : Instantiate(firstWall));
			// Even indices go to the left wall at x -1 and odd indices to the right wall at x +1,
			// mirrored. An odd tile first lowers wallSpawnHeight by one tile height so that it
			// sits beside the tile before it.
			Transform wall = (i & 1) == 0 ? leftWall : rightWall;
			if ((i & 1) != 0){
				Vector3 lScale = newObj.transform.localScale;
				lScale.x = -lScale.x;
				newObj.transform.localScale = lScale;

				wallSpawnHeight -= firstWall.GetComponent<Renderer>().bounds.size.y;
			}

			newObj.transform.parent = wall;
			newObj.transform.localPosition = new Vector3(-1 + 2 * (i & 1), wallSpawnHeight, -0.2f);
			// The next tile starts at this tile's top edge.
			wallSpawnHeight = newObj.GetComponent<Renderer>().bounds.max.y;
			wallsQueue.Enqueue(newObj.transform);
		}

		for (int i = 0; i < 6; i++) {
			GameObject newObj = (i == 0 ? firstBackground : Instantiate(firstBackground));
			newObj.transform.parent = backgroundWall;
			newObj.transform.localPosition = new Vector3(0, backgroundSpawnHeight, firstBackground.transform.position.z);
			backgroundSpawnHeight += BACKGROUND_HEIGHT;
			backgroundQueue.Enqueue(newObj.transform);
		}

		for (int i = 0; i < 3; i++)
			SpawnChain();

		for (int i = 0; i < 4; i++)
			SpawnSnails();
	}

	void Update() {
		Vector3 mainCamPos = mainCamera.position;
		if (wallsQueue.Peek().position.y < mainCamPos.y - 45)
			RotateWall();
		if (backgroundQueue.Peek().position.y < mainCamPos.y - 40)
			RotateBackground();
		// Chains and snails are not moved in place; they go back to their pool parent, from which
		// SpawnChain and SpawnSnails take them again.
		if (chainsQueue.Peek().position.y < mainCamPos.y - 30)
			chainsQueue.Dequeue().parent = chainsParent;
		if (snailsQueue.Peek().position.y < mainCamPos.y - 30)
			snailsQueue.Dequeue().parent = snailsParent;

		// Spawning runs ahead of the camera, 20 units above it for chains and 25 for snails, with
		// at most one spawn of each kind per frame.
		if (chainSpawnHeight < mainCamPos.y + 20)
			SpawnChain();
		if (snailSpawnHeight < mainCamPos.y + 25)
			SpawnSnails();
	}

	void SpawnSnails() {
		// Taking child 0 twice yields two different snails because the first is reparented in
		// between, so the pool needs at least two children.
		Transform leftSnail = snailsParent.GetChild(0);
		leftSnail.parent = backgroundWall;
		leftSnail.localPosition = new Vector3( 3.3f, snailSpawnHeight - 3.5f, 3.5f);
		Vector3 localScale = leftSnail.localScale;
		localScale.x = Mathf.Abs(localScale.x);
		leftSnail.localScale = localScale;
		snailsQueue.Enqueue(leftSnail);

		Transform rightSnail = snailsParent.GetChild(0);
		rightSnail.parent = backgroundWall;
		rightSnail.localPosition = new Vector3(-3.3f, snailSpawnHeight, 3.5f);
		localScale.x = -Mathf.Abs(localScale.x);
		rightSnail.localScale = localScale;
		snailsQueue.Enqueue(rightSnail);

		snailSpawnHeight += 21.25f;
	}

	void SpawnChain() {
		Transform newChain = chainsParent.GetChild(Random.Range(0, chainsParent.childCount));
		newChain.parent = backgroundWall;
		newChain.localPosition = new Vector3(Random.Range(-2f, 2f), chainSpawnHeight, 0);
		newChain.localScale = new Vector3(RandomBool ? 1 : -1, 1, 1);
		chainSpawnHeight += Random.Range(10f, 20f);
		chainsQueue.Enqueue(newChain);
		HandleMinigameColor(newChain.GetComponent<Animator>());
	}

	/// <summary>
	/// Walls are queued in left-right pairs, so two dequeues move one whole pair to the top
	/// together.
	/// </summary>
	void RotateWall() {
		Transform left = wallsQueue.Dequeue();
		Vector3 position = left.localPosition;
		position.y = wallSpawnHeight;
		left.localPosition = position;
		Transform right = wallsQueue.Dequeue();
		position = right.localPosition;
		position.y = wallSpawnHeight;
		right.localPosition = position;
		wallsQueue.Enqueue(left);
		wallsQueue.Enqueue(right);
		wallSpawnHeight = right.GetComponent<Renderer>().bounds.max.y;
	}

	void RotateBackground() {
		Transform back = backgroundQueue.Dequeue();
		Vector3 position = back.localPosition;
		position.y = backgroundSpawnHeight;
		back.localPosition = position;
		backgroundQueue.Enqueue(back);
		backgroundSpawnHeight += BACKGROUND_HEIGHT;
	}

	private bool RandomBool {
		get { return Random.value > 0.5f; }
	}

	/// <summary>
	/// Reapplies the minigame flags to placed backgrounds and chains; pooled chains receive them
	/// when SpawnChain places them.
	/// </summary>
	public void MinigameStateChanged() {
		foreach (Transform background in backgroundQueue)
			HandleMinigameColor(background.GetComponent<Animator>());
		foreach (Transform chain in chainsQueue)
			HandleMinigameColor(chain.GetComponent<Animator>());
	}

	/// <summary>
	/// Sets one bool per minigame, so at most the current one is true.
	/// </summary>
	void HandleMinigameColor(Animator background) {
		background.SetBool("rush", MinigameManager.CurrentMinigame == Minigame.RushForGlory);
		background.SetBool("arrows", MinigameManager.CurrentMinigame == Minigame.ArrowField);
		background.SetBool("saw", MinigameManager.CurrentMinigame == Minigame.SawField);
		background.SetBool("gold", MinigameManager.CurrentMinigame == Minigame.GoldRush);

	}
}
