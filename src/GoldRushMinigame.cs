/*
 * Runs a timed coin-collecting minigame. StartMinigame records the coin total and the end time and
 * swaps the height icon for a coin. MinigameUpdate shows the coins still needed and ends the game
 * itself once enough are collected, and EndMinigame restores the height text and icon.
 * TargetHeight is infinite, so the manager's height check never ends this game, and
 * PrepareForStart's 0 means it starts once the player is at or above y = 0.
 */
using UnityEngine;

public class GoldRushMinigame : MinigameClass {

	public float lengthOfGame;
	public int coinsRequired;

	public override Minigame Type { get { return Minigame.GoldRush; } }

	private float targetTime;

	internal override bool IsTimeSensitive { get { return true; } }
	internal override float TargetTime { get { return targetTime; } }

	private int coinsAtTheBeggining;

	public Sprite coinImage;
	private Sprite originalImage;
	
	public override float PrepareForStart ()
	{
		return 0;
	}
	
	public override void StartMinigame ()
	{
		targetTime = Time.time + lengthOfGame;
		coinsAtTheBeggining = AchievementManager.TotalCoinsCollected;

		originalImage = UIManager.instance.canvasUI.heightImage.sprite;
		UIManager.instance.canvasUI.heightImage.sprite = coinImage;

		Tutorial.ShowTutorial(Tutorial.Type.GoldRush, 1f);
	}
	
	public void EndMinigame()
	{
		GameManager.instance.distanceText.text = "" + GameManager.instance.Height;
		UIManager.instance.canvasUI.heightImage.sprite = originalImage;
	}
	
	internal override void MinigameSuccessful()
	{
		ApplicationManager.GloryPoints += Const.GloryPointAwards.GoldRushMinigameCompleted;
		EndMinigame();
	}
	
	/// <summary>
	/// Walls collapse only when time actually ran out; ending early through game over leaves them
	/// standing.
	/// </summary>
	internal override void MinigameUnsuccessful()
	{
		if(TargetTime < Time.time)
		{
			WallMover.instance.CollapseWalls();
		}

		EndMinigame();
	}
	
	internal override void MinigameUpdate()
	{
		// Example: with 50 coins at start and coinsRequired 10, the game ends at 60 coins, and at
		// 57 the text shows 3.
		if(AchievementManager.TotalCoinsCollected >= coinsRequired + coinsAtTheBeggining)
		{
			MinigameSuccessful();
			MinigameManager.MinigameEnded(true);
		}
		else
		{
			GameManager.instance.distanceText.text = "" + (coinsAtTheBeggining + coinsRequired - AchievementManager.TotalCoinsCollected);
		}
	}

	internal override float TargetHeight {get{ return float.PositiveInfinity;	}}
}
