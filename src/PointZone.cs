/*
 * Scores when this object meets a PointZone trigger, with the score sound, or a ResetZone
 * collider, without sound. It then deactivates the zone it hit so that zone counts once until
 * something reactivates it.
 */
using UnityEngine;

public class PointZone : MonoBehaviour {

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
        if(other.CompareTag("PointZone"))
        {
            AudioController.Play("Score");

            Global.Score++;

            other.gameObject.SetActive(false);
        }

    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag("ResetZone"))
        {
            Global.Score++;

            other.gameObject.SetActive(false);
        }
    }

}
