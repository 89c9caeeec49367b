using UnityEngine;

public class Score : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Rewritten every frame from the shared score.
        GetComponent<UILabel>().text = Global.Score.ToString();
	}
}
