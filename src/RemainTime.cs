using UnityEngine;

public class RemainTime : MonoBehaviour 
{

    public float DelayTime = 0.5f;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Counts unscaled time, so the object is destroyed even while the game is paused.
        if (DelayTime > 0f)
        {
            DelayTime -= RealTime.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
	}
}
