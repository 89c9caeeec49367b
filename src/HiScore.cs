using UnityEngine;

public class HiScore : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Rewritten every frame, so the label tracks Global.Hiscore without events.
        GetComponent<UILabel>().text = Global.Hiscore.ToString();
	}
}
