/*
 * Defines what MinigameManager drives. PrepareForStart queues content and returns the start
 * height, StartMinigame runs on reaching it, and MinigameUpdate runs each frame until success or
 * failure; timing is off by default.
 */
using UnityEngine;

public abstract class MinigameClass : MonoBehaviour
{
	public Animation startingTextAnimation;
	
	public abstract Minigame Type { get; }
	
	public abstract float PrepareForStart();
	public abstract void StartMinigame();
	
	internal abstract float TargetHeight { get; }
	
	internal abstract void MinigameSuccessful();
	internal abstract void MinigameUnsuccessful();
	internal abstract void MinigameUpdate();

	internal virtual float TargetTime { get { return 0f; } }
	internal virtual bool IsTimeSensitive { get { return false; } }
}
