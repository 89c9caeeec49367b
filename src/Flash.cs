using UnityEngine;

public class Flash : MonoBehaviour {

    public AnimatedAlpha AAlpha;

    public float FlashSpeed = 0.5f;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Alpha drops by FlashSpeed every frame, not per second, so the flash lasts frames; with
        // 0.5 it is gone in two frames.
        if (AAlpha.alpha > 0f)
        {
            AAlpha.alpha -= FlashSpeed;
        }
        else
        {
            // Alpha is restored before hiding so the next activation flashes at full strength.
            AAlpha.alpha = 1f;
            this.gameObject.SetActive(false);
        }
	}
}
