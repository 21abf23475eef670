/*
 * Plays automatically for testing. After skipping its first frames, it picks a pillar on the side
 * opposite the player whenever the controller has no target. Once the game is over it disables
 * itself.
 */
using UnityEngine;

public class TestingScript : MonoBehaviour {

	PlayerCollision pc;
	PlayerController pcntrl;
	PlayerBoost boost;
	int count;
	void Start () {
		pc = GetComponent<PlayerCollision>();
		pcntrl = GetComponent<PlayerController>();
		boost = GetComponent<PlayerBoost>();
	}

	void Update () {
		// Post-increment returns for counts 0 to 9, so targeting starts on the eleventh Update.
		if (count++ < 10){
			return;
		}
		
		if (GameManager.instance.IsGameOver) {
			enabled = false;
			return;
		}


		// Only looks for a target when the controller has none, so an existing target is never
		// replaced.
		if ( pcntrl.nextCollider == null){
			System.Collections.ObjectModel.Collection<Pillar> pillars;

			pillars = LevelSpawner.instance.GetNormalPillarsInScreen( Camera.main);

			for(int i = 0; i < pillars.Count; i++){
				Pillar p = pillars[i];
				Collider col = p.GetComponent<Collider>();

				Vector2 pillarPos;
				pillarPos.y = col.bounds.center.y;
				pillarPos.x = transform.position.x < p.transform.position.x ? col.bounds.min.x - Const.DistanceFromWall : col.bounds.max.x + Const.DistanceFromWall;


				// A pillar counts as left when its x position is below 0.
				bool isLeft = p.transform.position.x < 0;

				// The loop does not break, so the last opposite-side pillar in the collection
				// becomes the target.
				if (isLeft != pc.isLeft){
					pcntrl.nextCollider = col;
				}
			}
		}
	}

	/// <summary>
	/// Casts a grid of rays against the Pillar layer. With a 1000-pixel-high screen, rows start at
	/// about 142.9 and step by 100, giving 8 rows. Columns are x = 1 and x = width - 2; the next
	/// step, 2·width - 5, exceeds the width once width is at least 5.
	/// </summary>
	public System.Collections.ObjectModel.Collection<Pillar> GetPillarsInScreen ( Camera cam ){
		System.Collections.ObjectModel.Collection<Pillar> pillars = new System.Collections.ObjectModel.Collection<Pillar>();
		
		float yStep = cam.pixelHeight / 10.0f;
		float yStart = cam.pixelHeight / 7.0f;
		
		for( float yPos = yStart; yPos < cam.pixelHeight; yPos += yStep ){
			for( float xPos = 1; xPos < cam.pixelWidth; xPos += cam.pixelWidth - 3 ){
				Ray 		ray = Camera.main.ScreenPointToRay(new Vector2(xPos, yPos));
				RaycastHit 	hit;
				int layerMask = Const.PhysicsLayers.Pillar;
				
				if (Physics.Raycast (ray, out hit, 200, layerMask)){
					Pillar p = hit.collider.GetComponent<Pillar>();
					// Contains keeps each pillar once, even when several rays hit it.
					if (p != null && !pillars.Contains(p)){
						// The pillar the player currently stands on is never returned.
						if ( p == PlayerCollision.instance.currentPillar){
							continue;
						}
						
						pillars.Add(p);
					}
				}
			}
		}
		
		return pillars;
	}
}
