using UnityEngine;

public class Rotate : MonoBehaviour {
    public float RotateSpeed = 0.174532924f;

    int Direction = 1;

	// Use this for initialization
	void Start () 
    {
        // Range has an exclusive upper bound, so this gives -5 to 5; zero means the object never
        // spins.
        Direction = Random.Range(-5, 6);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Degrees per frame scaled by timeScale, so spinning stops when paused but depends on
        // frame rate.
        transform.Rotate(Vector3.forward, RotateSpeed * Time.timeScale * Direction);
	}
}
