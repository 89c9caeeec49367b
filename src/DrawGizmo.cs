/*
 * Draws red wire cubes with edge length size in the Scene view, one at this object and one at each
 * Transform in DrawObject, to mark positions while editing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawGizmo : MonoBehaviour {

    public List<Transform> DrawObject = new List<Transform>();
    public float size = 10f;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, Vector3.one * size);

        if(DrawObject.Count > 0)
        {
            for (int i = 0; i < DrawObject.Count; i++)
            {
                Gizmos.DrawWireCube(DrawObject[i].position, Vector3.one * size);
            }
        }
    }
}
