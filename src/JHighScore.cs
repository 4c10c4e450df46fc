/*
 * Signs in to Google Play shortly after the object wakes. On the first connection it pushes any
 * locally saved high scores to their leaderboards, then opens the leaderboard UI. Scores and
 * achievement unlocks go through GooglePlayManager. Each achievement is sent at most once per
 * device, because an unlock first records a local ES2 key and is skipped when that key already
 * exists.
 */
using UnityEngine;
using GooglePlayGames;

public class JHighScore : MonoBehaviour {
    /// <summary>
    /// Guards OnPlayerConnected so the score push and the leaderboard UI run only for the first
    /// connection event this component sees.
    /// </summary>
    private bool connected;
    public string LEADERBOARD_ID = string.Empty;
    string TEST_ACHIEVEMENT_1_ID = "ONE";
    string TEST_ACHIEVEMENT_2_ID = "LIKE_A_BOSS";
    string TEST_ACHIEVEMENT_3_ID = "Pro";
    string TEST_ACHIEVEMENT_4_ID = "Drifter";
    string TEST_ACHIEVEMENT_5_ID = "Addicted";

	static bool IsInitialized = false;
	void Awake(){
		// The handler is attached here and Connect is delayed 1.2 seconds with Invoke, so the
		// handler is in place before SignIn connects.
		SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.ActionPlayerConnected += OnPlayerConnected;
		Invoke("SignIn",1.2F);
	}
	void SignIn(){
		SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
	}
	void OnPlayerConnected(){
        if (!connected)
        {
            connected = true;
			ShowScores();
        }
	}

	public void ShowScores() {
		showLeaderBoard ();
	}
	
	public void PostScore(string leadernameorid, string leadername,int score) {
		LEADERBOARD_ID = leadernameorid;
		// The int score is widened to long for the submit call, and the chosen id stays in
		// LEADERBOARD_ID afterwards.
		GooglePlayManager.instance.SubmitScoreById (LEADERBOARD_ID, (long)score);
	}
	
	void PostMine(int score) { PostScore("LEADERBOARD_ID_MINE", "Mine", score); }
	void PostSurvival(int score) { PostScore("LEADERBOARD_ID_SURVIVAL", "Survival", score); }
	void PostProHigh(int score) { PostScore("LEADERBOARD_ID_PRO", "Pro", score); }
	
	public void ShowAchievements() {
		SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}
	
	
	
	public void SubmitAchievements(int id) {
		if(id == 1){
			// The ES2 key checked is the literal name, while the stored value is the field's
			// string. Only the key's existence matters, so once saved this achievement is not sent
			// again from this device.
			if ((!ES2.Exists("TEST_ACHIEVEMENT_1_ID")))
			{
				ES2.Save(TEST_ACHIEVEMENT_1_ID, "TEST_ACHIEVEMENT_1_ID");
				GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_1");
			}
		}
		
		if(id == 2){
			if ((!ES2.Exists("TEST_ACHIEVEMENT_2_ID")))
			{
				ES2.Save(TEST_ACHIEVEMENT_2_ID, "TEST_ACHIEVEMENT_2_ID");
				GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_2");
			}
		}
		
		if(id == 3){//pro
			if ((!ES2.Exists("TEST_ACHIEVEMENT_3_ID")))
			{
				ES2.Save(TEST_ACHIEVEMENT_3_ID, "TEST_ACHIEVEMENT_3_ID");
				GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_3");
			}
			
		}
		
		if(id == 4){//drifter
			if ((!ES2.Exists("TEST_ACHIEVEMENT_4_ID")))
			{
				ES2.Save(TEST_ACHIEVEMENT_4_ID, "TEST_ACHIEVEMENT_4_ID");
				GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_4");
			}
		}

		
		if(id == 5){//addicted
			if ((!ES2.Exists("TEST_ACHIEVEMENT_5_ID")))
			{
				ES2.Save(TEST_ACHIEVEMENT_5_ID, "TEST_ACHIEVEMENT_5_ID");
				GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_5");
			}
		}

	}

	public void showLeaderBoard(){
		int possibleScore = 0;
		if (ES2.Exists("mineHigh"))
		{
			possibleScore = ES2.Load<int>("mineHigh");
			LEADERBOARD_ID = "LEADERBOARD_ID_MINE";
			GooglePlayManager.instance.SubmitScoreById (LEADERBOARD_ID, (long)possibleScore);
		}
		
		if (ES2.Exists("survivalHigh"))
		{
			possibleScore = ES2.Load<int>("survivalHigh");
			LEADERBOARD_ID = "LEADERBOARD_ID_SURVIVAL";
			GooglePlayManager.instance.SubmitScoreById (LEADERBOARD_ID, (long)possibleScore);
		}
		
		if (ES2.Exists("proHigh"))
		{
			possibleScore = ES2.Load<int>("proHigh");
			LEADERBOARD_ID = "LEADERBOARD_ID_PRO";
			GooglePlayManager.instance.SubmitScoreById (LEADERBOARD_ID, (long)possibleScore);
		}
		
		// After the three optional submits, LEADERBOARD_ID is left at the survival id whichever
		// saved scores existed.
		LEADERBOARD_ID = "LEADERBOARD_ID_SURVIVAL";
		GooglePlayManager.instance.ShowLeaderBoardsUI();
	}
}
