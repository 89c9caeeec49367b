/*
 * Ends a round when this object's trigger or collider meets anything tagged EndZone or Obstacle.
 * Both handlers do the same work: play the hit sound, save the score if it beats Hiscore, show
 * FlashSprite, and set FishControl.state to Death, which HUD and CallAdMob2 watch for.
 */
using UnityEngine;

public class EndZone : MonoBehaviour {

    public GameObject FlashSprite;

	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if( (other.CompareTag("EndZone")) || (other.CompareTag("Obstacle"))) 
        {
            AudioController.Play("Hit");

            // The test is strictly greater, so tying the high score does not rewrite the save.
            if (Global.Score > Global.Hiscore)
            {
                Global.Hiscore = Global.Score;

                DataManager.SetHighScore(Global.Hiscore);
            }

            FlashSprite.SetActive(true);
            FishControl.state = FishState.Death;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if ((other.transform.CompareTag("EndZone")) || (other.transform.CompareTag("Obstacle")))
        {
            AudioController.Play("Hit");

            if (Global.Score > Global.Hiscore)
            {
                Global.Hiscore = Global.Score;

                DataManager.SetHighScore(Global.Hiscore);
            }

            FlashSprite.SetActive(true);
            FishControl.state = FishState.Death;
        }
    }
}
