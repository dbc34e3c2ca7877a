/*
 * Keeps one object alive across scenes that activates Google Play Games as the Social platform,
 * signs the local user in, and wraps leaderboard and achievement calls. errormsg holds the latest
 * status text from each call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class PocketGameCenter : MonoBehaviour
{
	public static PocketGameCenter instance;

    private string errormsg = "HSD";

    void Awake()
    {
        if (instance == null)
        {
            // The first instance survives scene loads and is the only one that authenticates.
            // Later copies are destroyed.
            DontDestroyOnLoad(gameObject);
            instance = this;

            // Activation comes before Authenticate so that the Social calls are routed to Play
            // Games.
            PlayGamesPlatform.Activate();

            Social.localUser.Authenticate(ProcessAuthentication);
        }
        else if (instance != this)
        {
            Destroy (gameObject);
        }
    }

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
    private void ProcessAuthentication (bool success)
    {
        if (success) {
            Debug.Log ("Authenticated, checking achievements");
            errormsg = "auth success";
        } else {
            errormsg = "auth error";
            Debug.Log ("Failed to authenticate");
        }
     }

    void ProcessLoadedAchievements (IAchievement[] achievements)
    {
      // Expects a non-null array; an empty one is only logged.
      if (achievements.Length == 0)
          Debug.Log ("Error: no achievements found");
      else
          Debug.Log ("Got " + achievements.Length + " achievements");
    
    }

    public void ShowLeaderBoard()
    {
        // Goes through the Play Games instance directly to open this one leaderboard's screen.
        PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID_PLACEHOLDER");
        errormsg = "open leader board";
    }

    public void PostHighScore(int score)
    {
        // Scores are dropped silently when no user is signed in. The outcome arrives in
        // HighScoreCheck.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "LEADERBOARD_ID_PLACEHOLDER", HighScoreCheck);
        }
    }

    public void HighScoreCheck(bool result)
    {
        if (result)
        {
            errormsg = "score submission successful";
            Debug.Log("score submission successful");
        }
        else
        {
            errormsg = "score submission failed";
            Debug.Log("score submission failed");
        }
    }
 
    public void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    public void PostAchievement(string achievementid)
    {
        // Progress 100 marks the achievement as fully earned. The result is only logged.
        Social.ReportProgress (achievementid, 100.0f, (bool result) => {
          if (result) 
              Debug.Log ("Successfully reported achievement progress");
          else
              Debug.Log ("Failed to report achievement");
        });
    }
}
