using UnityEngine;

public class Fall : MonoBehaviour {

    public float FallSpeed = Global.FallSpeedDefault;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Moves down at FallSpeed units per second, for example 100 units/s at 60 fps gives about
        // 1.67 units per frame.
        Vector3 pos = transform.position;

        pos.y -= (FallSpeed * Time.deltaTime);

        transform.position = pos;
	}
}
