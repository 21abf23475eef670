/*
 * Sets up the arrow-field minigame by adding rows to the spawner's two pillar queues. In each
 * added row one wall gets a shooting pillar and the other a normal pillar, and the shooting side
 * alternates from row to row. PrepareForStart has to run before those rows are dequeued. It stores
 * the target height and returns the height at which the manager starts the game.
 */
using UnityEngine;

public class ArrowFieldMinigame : MinigameClass {

	public int minigamePillarCount;
	
	public override Minigame Type { get { return Minigame.ArrowField; } }
	
	private float targetHeight;
	
	/// <summary>
	/// Both queues are padded to the same length N so that later entries land in the same rows, one
	/// row per entry, PILLAR_HEIGHT apart from currentHeight. Example with N = 3 and
	/// minigamePillarCount = 4: row 3 is an extra normal pair, and rows 4 to 7 alternate shooting
	/// sides. targetHeight is then currentHeight + 7 rows, the last minigame row, and the start
	/// height is currentHeight + 1 row.
	/// </summary>
	public override float PrepareForStart()
	{
		var left = LevelSpawner.instance.leftToSpawn;
		var right = LevelSpawner.instance.rightToSpawn;
		
		while(left.Count < right.Count)
			left.Enqueue(SpawnableObject.NormalPillar);
		
		while(left.Count > right.Count)
			right.Enqueue(SpawnableObject.NormalPillar);
		
		int startHeight = left.Count;
		
		int newHeight = left.Count + minigamePillarCount;
		
		// A coin flip swaps which real queue plays "left", so the first shooting pillar can be on
		// either wall.
		if(UnityEngine.Random.Range(0,2) == 0)
		{
			left = LevelSpawner.instance.rightToSpawn;
			right = LevelSpawner.instance.leftToSpawn;
		}
		
		left.Enqueue(SpawnableObject.NormalPillar);
		right.Enqueue(SpawnableObject.NormalPillar);
		
		for(int i = 0; i < minigamePillarCount; i ++)
		{	
			var l = i%2 == 0 ? left : right;
			var r = i%2 == 0 ? right : left;
			
			l.Enqueue(SpawnableObject.NormalPillar);
			r.Enqueue(SpawnableObject.ShootingPillar);
		}
		
		targetHeight = LevelSpawner.instance.currentHeight + newHeight * LevelSpawner.PILLAR_HEIGHT;
		
		return LevelSpawner.instance.currentHeight + (startHeight-2)*LevelSpawner.PILLAR_HEIGHT;
	}

	internal override float TargetHeight { get { return targetHeight; } }

	internal override void MinigameSuccessful()
	{
		ApplicationManager.GloryPoints += Const.GloryPointAwards.ArrowMinigameCompleted;
		EndMinigame();
	}
	
	internal override void MinigameUnsuccessful()
	{
		EndMinigame();
	}
	
	internal override void MinigameUpdate()
	{
		// The cast to int truncates, so 3.9 units left shows 3; the manager checks for reaching
		// the target before it calls this.
		GameManager.instance.distanceText.text = "" + (int)(targetHeight - PlayerCollision.instance.transform.position.y);
	}
	
	public override void StartMinigame ()
	{
		Tutorial.ShowTutorial(Tutorial.Type.ArrowField);
	}
	
	private void EndMinigame()
	{
		
	}
}
