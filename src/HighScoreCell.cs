/*
 * Fills one leaderboard row with name, score, rank text and position number. For an entry with an
 * id, it shows a profile picture read from a PNG cached under the persistent data path. If no
 * cached file exists, it requests a 100×100 picture from the Graph API, writes it to that cache,
 * and shows it only if the cell still holds the same id. Entries without an id hide the picture.
 */
using UnityEngine;

public class HighScoreCell : MonoBehaviour {
	public TextMesh number, playerName, score, rank;
	public GameObject goldenPlayer;
	public MeshRenderer playerImage;
	string pictureId;


	public void SetUp(HighScoreTable.FBScore score, int number) {
		playerName.text = score.name.Replace('ć', 'c');
		this.score.text = "" + score.score;
		rank.text = AchievementManager.GetRank(score.score);
		this.number.text = number + ".";

		string id = score.id;
		// Records which entry this cell shows now, so the asynchronous picture callback can tell
		// whether it still applies.
		pictureId = id;

		if (id != null) {
			goldenPlayer.SetActive(false);

			// The cache file is keyed by user id, so every cell showing the same user reads the
			// same file.
			string profile_picture_source_name = Application.persistentDataPath + "/profile_picture_" + id + ".png";
			if (System.IO.File.Exists(profile_picture_source_name)) {
				//load the picture from local file
				System.IO.FileStream file_source = System.IO.File.Open(profile_picture_source_name, System.IO.FileMode.Open);
				System.IO.BinaryReader do_source = new System.IO.BinaryReader(file_source);
				byte[] profile_picture_data = do_source.ReadBytes((int)file_source.Length);
				file_source.Close();

				// The 100×100 size is only a starting size; LoadImage replaces it with the decoded
				// image's dimensions.
				Texture2D texture = new Texture2D(100,100);
				texture.LoadImage(profile_picture_data);

				// The texture is placed on a new Material built from the renderer's current one
				// and assigned back to this renderer.
				Material newMaterial = new Material(playerImage.material);
				newMaterial.mainTexture = texture;
				playerImage.material = newMaterial;
				playerImage.gameObject.SetActive(true);
			} else {
				// The callback can arrive after the cell is reused for another entry, which then
				// keeps its own picture.
				playerImage.gameObject.SetActive(false);
				Facebook.Unity.FB.API ("/" + id + "/picture", Facebook.Unity.HttpMethod.GET, res => {   
	        		if ( res.Error != null ) {
	        			print (res.Error);
					} else if ( res.Texture != null ) {

						//save the picture to a local file
						byte[] imageData = res.Texture.EncodeToPNG();
						System.IO.FileStream file_source = System.IO.File.Open(profile_picture_source_name, System.IO.FileMode.Create);
						System.IO.BinaryWriter recorder = new System.IO.BinaryWriter(file_source);
						recorder.Write(imageData);
						file_source.Close();
						// The picture is written to the cache before this check, so a reused cell
						// still leaves the file for later loads.
						if (pictureId != id)
							return;

						Material newMaterial = new Material(playerImage.material);
						newMaterial.mainTexture = res.Texture;
						playerImage.material = newMaterial;
						playerImage.gameObject.SetActive(true);
	        		}
	        	}, new System.Collections.Generic.Dictionary<string,string>(){{"height", "100"},{"width", "100"}});
			}
		} else {
			// Without an id the picture is hidden, and goldenPlayer is left in whatever state it
			// had.
			playerImage.gameObject.SetActive(false);
		}
	}
}
