/*
 * Builds the leaderboard list and shows it four entries per page. On enable, a logged-in user gets
 * friends' scores from the Graph scores endpoint, after a check that all three read permissions
 * are granted. Otherwise a single local entry from PlayerPrefs is shown. The callback parses the
 * response into FBScore entries, raises the user's own entry to the saved local best when that is
 * higher, and shows page 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class HighScoreTable : UITable {
	public HighScoreCell[] cells;

	/// <summary>
	/// Null until GetMyScore or a successful callback assigns it; NumberOfItems and UpdateTable
	/// both read it.
	/// </summary>
	List<FBScore> scores;

	public class FBScore {
		public string name, id;
		public int score;
	}

	public void OnEnable() {
		if (FB.IsLoggedIn) {
			GetFriendsHighscores();
		} else {
			// The local entry has no id, so its cell shows no picture.
			GetMyScore();
		}
	}

	void GetMyScore()
	{
		scores = new List<FBScore>();
		scores.Add(new FBScore() {
			name = "My Score",
			score = PlayerPrefs.GetInt("MyHighscore", 0),
		});
		UpdateTable(0);
	}

	public void GetFriendsHighscores()
	{
		List<string> perms = new List<string>() {"public_profile", "email", "user_friends"};

		// Stays false when not logged in, which sends control to the login request.
		bool hasAllPerms = false;

		if(FB.IsLoggedIn)
		{
			IEnumerable<string> enumPerms = Facebook.Unity.AccessToken.CurrentAccessToken.Permissions;
			hasAllPerms = true;

			// Every requested permission must appear in the token's granted list; the first one
			// missing ends the check.
			foreach (string perm in perms)
			{
				bool hasPerm = false;
				foreach(string perm2 in enumPerms)
				{
					if ( perm2.Equals(perm) )
					{
						hasPerm = true;
					}
				}
				if ( !hasPerm )
				{
					hasAllPerms = false;
					break;
				}
			}
		}

		if ( !hasAllPerms )
		{
			// Scores are requested only if the login callback finds the user logged in.
			FB.LogInWithReadPermissions(perms, res => {
				if ( FB.IsLoggedIn )
					FB.API ("/YOUR_FACEBOOK_APP_ID/scores", Facebook.Unity.HttpMethod.GET, HighScoreCallback, null);
			});
		}
		else
		{
			FB.API ("/YOUR_FACEBOOK_APP_ID/scores", Facebook.Unity.HttpMethod.GET, HighScoreCallback, null);
		}
	}

	void HighScoreCallback(IGraphResult result)
	{
		if (result.Error != null) {
			print(result.Error);
		}
		else if (result.ResultDictionary != null) {
			object scoreData;

			// Expected shape: "data" is a list of dictionaries, each with a "score" and a "user"
			// dictionary holding "name" and "id".
			scoreData = result.ResultDictionary["data"];

			var highscoreList = scoreData as System.Collections.IList;

			List<FBScore> ret = new List<FBScore>();

			foreach(System.Collections.IDictionary item in highscoreList)
			{
				var user = item["user"] as System.Collections.IDictionary;

				var fbScore = new FBScore()
				{
					score = System.Convert.ToInt32(item["score"]),
					name = user["name"] as string,
					id = user["id"] as string,
				};

				int mySavedScore = PlayerPrefs.GetInt("MyHighscore", 0);
				// If the server's score for the current user is below the locally saved best, the
				// local value is submitted and shown instead.
				if (Facebook.Unity.AccessToken.CurrentAccessToken.UserId == fbScore.id && fbScore.score < mySavedScore) {
					ApplicationManager.SubmitHighScoreFacebook(mySavedScore);
					fbScore.score = mySavedScore;
				}

				ret.Add(fbScore);


			}
			scores = ret;
			// An empty result leaves the cells as they were.
			if (scores.Count > 0)
				UpdateTable(0);
		} else {
			Debug.Log("Error while getting the Highscores");
		}
	}

	public override int NumberOfItems {
		get { return scores.Count;}
	}
	public override int PageSize {
		get {return 4;}
	}

	public override void UpdateTable (int page) {
		UpdatePageButtons(page);
		currentPage = page;

		// Slots past the end of the list stay null. With 6 scores, page 1 fills slots 0–1 from
		// indices 4–5, and cells 2–3 are hidden.
		FBScore[] scoresToTransmit = new FBScore[PageSize];
		int toBeginAt = page * PageSize;
		for(int i = toBeginAt; i < toBeginAt + PageSize; i++)
		{
			if (i < scores.Count) {
				scoresToTransmit[i - toBeginAt] = scores[i];
			}
		}

		for(int i = 0; i < PageSize; i++)
		{
			if (scoresToTransmit[i] == null) {
				cells[i].gameObject.SetActive(false);
			} else {
				// The position number is 1-based: page 1, slot 0 shows "5.".
				cells[i].SetUp(scoresToTransmit[i], toBeginAt + i + 1);
				cells[i].gameObject.SetActive(true);
			}
		}
	}
}
