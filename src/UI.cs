/*
 * Drives the main menu. Start copies the saved high score into Global.Hiscore, and PlayGame
 * removes the banner before loading PlayScene. OnCredits and CloseCredits swap the credits panel
 * with the other menu objects.
 */
using UnityEngine;

public class UI : MonoBehaviour {

    public GameObject Info;
    public GameObject Rate;
    public GameObject Play;
    public GameObject Credits;
    public GameObject Logo;

	void Start () 
    {
        Global.Hiscore = DataManager.GetHighScore();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}   

    void PlayGame()
    {
        AdMobAndroid.destroyBanner();

        Application.LoadLevel("PlayScene");
    }

    void OnRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.RalmeVel.FishieFish");
    }

    void OnCredits()
    {
        // The active check makes a repeated call do nothing, and CloseCredits restores the same
        // objects that are hidden here.
        if (!Credits.activeInHierarchy)
        {
            Credits.SetActive(true);
            Info.SetActive(false);
            Rate.SetActive(false);
            Play.SetActive(false);
            Logo.SetActive(false);
        }
    }

    void CloseCredits()
    {
        if (Credits.activeInHierarchy)
        {
            Credits.SetActive(false);
            Info.SetActive(true);
            Rate.SetActive(true);
            Play.SetActive(true);
            Logo.SetActive(true);
        }
    }
}
