/*
 * Sets up the saw-field minigame by adding normal, saw, normal groups to the spawner's queues. One
 * wall's groups are offset by a row, so the saws on the two walls are staggered. PrepareForStart
 * records the target height and returns the start height. While this game is current, LevelSpawner
 * places no middle pillars and the boulder coroutine waits.
 */
using UnityEngine;

public class SawFieldMinigame : MinigameClass 
{

	public int minigamePillarCount;
	
	public override Minigame Type { get { return Minigame.SawField; } }

	private float targetHeight;

	/// <summary>
	/// Example with both queues at N = 2 and minigamePillarCount 2: the left queue gets normals at
	/// rows 2 and 3 and saws at 5 and 8. The right queue gets a normal at row 2, saws at 4 and 7,
	/// and a final normal at row 9 that evens the counts. startHeight is 4, so the game starts 2
	/// rows up and targetHeight is 10 rows up.
	/// </summary>
	public override float PrepareForStart ()
	{
		var left = LevelSpawner.instance.leftToSpawn;
		var right = LevelSpawner.instance.rightToSpawn;
		
		while(left.Count < right.Count)
			left.Enqueue(SpawnableObject.NormalPillar);
		
		while(left.Count > right.Count)
			right.Enqueue(SpawnableObject.NormalPillar);
		
		if(UnityEngine.Random.Range(0,2) == 0)
		{
			left = LevelSpawner.instance.rightToSpawn;
			right = LevelSpawner.instance.leftToSpawn;
		}
		
		left.Enqueue(SpawnableObject.NormalPillar);
		left.Enqueue(SpawnableObject.NormalPillar);
		right.Enqueue(SpawnableObject.NormalPillar);
		
		int startHeight = left.Count;
		
		int newHeight = left.Count + minigamePillarCount*3;
		
		for(int i = 0; i < minigamePillarCount; i ++)
		{
			
			
			for(int j = 0; j < 3; j ++)
			{
				if(j != 1)
				{
					left.Enqueue(SpawnableObject.NormalPillar);
					right.Enqueue(SpawnableObject.NormalPillar);
					continue;
				}
				
				left.Enqueue(SpawnableObject.MultiPillarSaw);
				right.Enqueue(SpawnableObject.MultiPillarSaw);
			}
		}

		right.Enqueue(SpawnableObject.NormalPillar);
		
		targetHeight = LevelSpawner.instance.currentHeight + newHeight * LevelSpawner.PILLAR_HEIGHT;
		
		return LevelSpawner.instance.currentHeight + (startHeight-2)*LevelSpawner.PILLAR_HEIGHT;
	}

	internal override float TargetHeight { get { return targetHeight; } }
	
	internal override void MinigameSuccessful()
	{
		ApplicationManager.GloryPoints += Const.GloryPointAwards.SawMinigameCompleted;
		EndMinigame();
	}
	
	internal override void MinigameUnsuccessful()
	{
		EndMinigame();
	}
	
	internal override void MinigameUpdate()
	{
		GameManager.instance.distanceText.text = "" + (int)(targetHeight - PlayerCollision.instance.transform.position.y);
	}
	
	public override void StartMinigame ()
	{
		Tutorial.ShowTutorial(Tutorial.Type.SawScreamer);
	}
	
	public void EndMinigame()
	{
		
	}
}
