/*
 * Runs a timed climb. StartMinigame sets the deadline, five seconds later when the
 * RUSHFORGLORYBOOSTEDTODAY preference exists, and a goal minigameQuestHeight above the player. The
 * manager ends it with success at that height, or with failure at the deadline or game over; only
 * a timeout collapses the walls.
 */
using UnityEngine;

public class RushForGloryMinigame : MinigameClass
{
	public float minigameDuration;
	public float minigameQuestHeight;
	
	public override Minigame Type { get { return Minigame.RushForGlory; } }
	
	private float minigameEnd;
	private float questHeight;
	
	
	public override float PrepareForStart ()
	{
		// Returning 0 starts the game once the player is at or above y = 0.
		return 0f;
	}
	
	public override void StartMinigame ()
	{
		minigameEnd = Time.time + minigameDuration;
		
		if(PlayerPrefs.HasKey("RUSHFORGLORYBOOSTEDTODAY"))
		{
			minigameEnd += 5;
		}
		
		questHeight = PlayerCollision.instance.transform.position.y + minigameQuestHeight;

		Tutorial.ShowTutorial(Tutorial.Type.RushForGlory, 1f);
	}
	
	public void EndMinigame()
	{
		
	}
	
	internal override bool IsTimeSensitive { get { return true; } }
	internal override float TargetTime { get { return minigameEnd; } }
	
	internal override float TargetHeight { get { return questHeight; } }
	
	internal override void MinigameUpdate()
	{
		GameManager.instance.distanceText.text = "" + (int)(questHeight - PlayerCollision.instance.transform.position.y);
	}
	
	internal override void MinigameSuccessful()
	{
		ApplicationManager.GloryPoints += Const.GloryPointAwards.RushMinigameCompleted;
		EndMinigame();
	}
	
	internal override void MinigameUnsuccessful()
	{
		if(TargetTime < Time.time)
		{
			WallMover.instance.CollapseWalls();
		}

		EndMinigame();
	}
}
