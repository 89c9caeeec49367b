/*
 * Saves and reads the high score through ES2, always with the one HIGHSCORE_FILENAME string, so a
 * load only finds what was saved under it.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

    #region CODING DATA
    const string HIGHSCORE_FILENAME = "file.es?tag=m_nHighScore&encrypt=true&password=YOUR_SAVE_PASSWORD&savelocation=playerprefs";

    #endregion

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public static void SetHighScore(int highscore)
    {
        ES2.Save(highscore, HIGHSCORE_FILENAME);
    }

    public static int GetHighScore()
    {
        if (ES2.Exists(HIGHSCORE_FILENAME))
        {
            return ES2.Load<int>(HIGHSCORE_FILENAME);
        }
        else
        {
            Debug.Log("HighScore is null");
            // When nothing has been saved yet, the high score counts as 0.
            return 0;   
        }
    }

}
