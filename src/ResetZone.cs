using UnityEngine;

/// <summary>
/// Re-arms a paired PointZone. When this object drops to ResetPoint's height, or touches anything
/// tagged ResetZone, it reactivates PointZone and deactivates itself. The height check in Update
/// covers the case where no contact happens.
/// </summary>
public class ResetZone : MonoBehaviour {

    public Transform PointZone;
    public Transform ResetPoint;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (transform.position.y <= ResetPoint.position.y)
        {
            PointZone.gameObject.SetActive(true);

            this.gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("ResetZone"))
        {
            PointZone.gameObject.SetActive(true);

            this.gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag("ResetZone"))
        {
            PointZone.gameObject.SetActive(true);

            this.gameObject.SetActive(false);
        }
    }
}
