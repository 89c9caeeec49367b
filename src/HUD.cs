/*
 * Runs the play scene's flow from Update. It shows scores during play, handles the death sequence
 * and the game-over panel, and tracks a share through the static flags Watting, Share and Failed
 * that SNS_Facebook sets. Button handlers start play, restart the round, start a share or close
 * the result panels. Time.timeScale stays 0 except between OnPlay and a death.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
    public static bool Share = false;

    public ObstacleManager OM;

    public GameObject GameOver;

    public GameObject Fish;

    public GameObject Tutorial;

    public GameObject ShareCompleted;

    public GameObject ShareFailed;

    public GameObject ShareWatting;

    public GameObject ButtonShare;

    public GameObject ButtonAgain;

    public UILabel Score;

    public UILabel HighScore;

    public UILabel ValueScore;

    public float DieTime = 0.5f;

    private float counter = 0.5f;

    public static bool Watting;

    public static bool Failed;

    private float countershare = 1.0f;

	// Use this for initialization
	void Start () 
    {
        counter = DieTime;

        // Game time stays frozen until OnPlay sets the scale back to 1.
        Time.timeScale = 0f;

        AudioController.PlayMusic("Background1");
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Global.gamestate == GameState.Play)
        {
            AdMobAndroid.hideBanner( true );
            
            // The "00" format pads to two digits: 7 shows as 07 and 123 as 123.
            Score.text = Global.Score.ToString("00");
            HighScore.text = Global.Hiscore.ToString("00");
        }
		
        if (FishControl.state == FishState.Death)
        {
            Score.text = string.Empty;
            Global.gamestate = GameState.EndRound;
            Time.timeScale = 0f;
            
            // Counts DieTime down with RealTime.deltaTime. It then shows the game-over panel once,
            // hides the fish and clears the obstacle pool.
            if (counter > 0f)
            {
                counter -= RealTime.deltaTime;
            }
            else
            {
                if (!GameOver.activeInHierarchy)
                {
                    ValueScore.text = Global.Score.ToString("00");
                    GameOver.SetActive(true);
                    Fish.SetActive(false);
                    OM.Destroy();
                }
                    
                // Returning to Idle stops this block, and CallAdMob2's death handling, from
                // running again on the next frame.
                FishControl.state = FishState.Idle;
            }
        }

        // Everything after the panel toggles in this block only runs once the upload succeeds; a
        // failure is handled below.
        if (Watting)
        {
            ShareWatting.SetActive(true);
            ShareCompleted.SetActive(false);
            ShareFailed.SetActive(false);

            if (Share)
            {
                
                // After a successful upload the completed panel shows for countershare seconds (1
                // by default) before the buttons come back and the share ends.
                if (countershare > 0f)
                {
                    if (!ShareCompleted.activeInHierarchy)
                    {
                        ShareCompleted.SetActive(true);
                        ShareFailed.SetActive(false);
                        ShareWatting.SetActive(false);
                    }
                    countershare -= RealTime.deltaTime;
                }
                else
                {
                    ButtonShare.GetComponent<BoxCollider>().enabled = true;
                    ButtonAgain.GetComponent<BoxCollider>().enabled = true;
                    ShareCompleted.SetActive(false);
                    ShareFailed.SetActive(false);
                    ShareWatting.SetActive(false);
                    Watting = false;
                }
            }
        }

        // A cancelled login or a failed upload shows the failure panel and gives the buttons back.
        if (Failed)
        {
            ShareFailed.SetActive(true);
            ShareWatting.SetActive(false);
            ButtonShare.GetComponent<BoxCollider>().enabled = true;
            ButtonAgain.GetComponent<BoxCollider>().enabled = true;
            Watting = false;
            // Cleared here so that each failure report is handled only once.
            Failed = false;
        }
        }

    /// <summary>
    /// Restarts the round: recreates the ad banner, resets Score, the timers and the share flags,
    /// shows the tutorial and rebuilds the obstacle pool. OnPlay is then needed to unfreeze time.
    /// </summary>
    void OnAgain()
    {
        Share = false;
        AdMobAndroid.destroyBanner();
        CallAdMob2.Start();
        AdMobAndroid.createBanner(AdMobAndroidAd.SmartBanner, AdMobAdPlacement.MiddleCenter);
        FishControl.state = FishState.Idle;
        Global.Score = 0;
        counter = DieTime;
        countershare = 1.0f;
        Watting = false;

        GameOver.SetActive(false);
        Tutorial.SetActive(true);


        Fish.transform.position = Vector2.zero;

        OM.Reset();
    }

    void OnFBShare()
    {
        
        // Share stays true after a success until OnAgain, so only one share per round goes
        // through. The button colliders stay off until the Watting or Failed block turns them back
        // on.
        if (!Share)
        {
            SNS_Facebook.TakeScreenAndPost("I scored " + Global.Score + " on Fishie Fish. Can you beat me? https://play.google.com/store/apps/details?id=com.RalmeVel.FishieFish");
            ButtonShare.GetComponent<BoxCollider>().enabled    = false;
            ButtonAgain.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void OnPlay()
    {
        Global.gamestate = GameState.Play;
        Fish.SetActive(true);
        Tutorial.SetActive(false);
        Time.timeScale = 1f;
    }

    void OnClose()
    {
        ShareCompleted.SetActive(false);
        ShareFailed.SetActive(false);
    }
}
