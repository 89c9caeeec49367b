/*
 * Drives the player fish with a state machine that Update runs through CheckState. Tapping the
 * fish while Idle records the touch point. Jump then picks a target on the far side of the fish,
 * and Jumping moves toward it until reached, then returns to Idle. Death swaps the sprite. The
 * static state is shared: EndZone sets Death, and HUD and CallAdMob2 read it.
 */
using UnityEngine;

public enum FishState
{
    Idle,
    Jump,
    Jumping,
    Death
}

public class FishControl : MonoBehaviour {

    public static FishState state = FishState.Idle;

    public Vector3 direction = Vector3.zero;

    public Vector3 TouchPoint = Vector3.zero;

    public float JumpDistance = 100f;

    public float JumpSpeed = 50f;

    public GameObject selected;

    public Transform Fish;

    public Vector3 JumpToPoint;

    public Camera PlayCamera;

    public Transform TouchSprite;

    private Vector3 deltaPosition = Vector3.zero;

    private float timer;

    private Vector3 TouchOutPoint;

	// Use this for initialization
	void Start () 
    {
        timer = 0f;
	}
	
	// Update is called once per frame
	void Update () 
    {
        CheckState();

        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.touchCount > 0)
        {
            timer += RealTime.deltaTime;
        }
        else
        {
            timer = 0f;
        }

        // Holding a touch for 2 seconds reloads the first scene; lifting all fingers resets the
        // timer.
        if (timer >= 2f)
        {
            Application.LoadLevel(0);
        }
	}

    void CheckState()
    {
        // Each click during play spawns a copy of TouchSprite at the touch point, whatever the
        // fish state.
        if(Input.GetMouseButtonDown(0) && (Global.gamestate == GameState.Play))
        {
            TouchPoint = PlayCamera.ScreenToWorldPoint(Input.mousePosition);

            Transform newSprite = Instantiate(TouchSprite) as Transform;

            newSprite.parent = TouchSprite.parent;

            newSprite.position = TouchPoint;

            newSprite.gameObject.SetActive(true);
        }

        if (state == FishState.Idle)
        {
            selected = UICamera.hoveredObject;

            if ((selected == this.gameObject) && (Input.GetMouseButtonDown(0)))
            {
                TouchPoint = PlayCamera.ScreenToWorldPoint(Input.mousePosition);
                
                state = FishState.Jump;
            }
        }

        if (state == FishState.Jump)
        {
            AudioController.Play("Tap");

            direction = Fish.transform.position - TouchPoint;

            direction.Normalize();

            // Example: with the fish at (0,0) and a touch at (0,-30), the direction normalises to
            // (0,1). With JumpDistance 100 the target is (0,70), which pushes the fish away from
            // the finger.
            JumpToPoint = TouchPoint + (direction * JumpDistance);

            deltaPosition = Vector3.zero;

            state = FishState.Jumping;
        }

        if (state == FishState.Jumping)
        {
            // The target sinks at the Fall speed too, so the jump keeps its course while the fish
            // falls.
            JumpToPoint.y -= Fish.GetComponent<Fall>().FallSpeed * Time.deltaTime;

            Fish.transform.position = Vector3.MoveTowards(Fish.transform.position, JumpToPoint, JumpSpeed * Time.deltaTime);
            
            if (Fish.transform.position == JumpToPoint)
            {
                state = FishState.Idle;
            }
        }

        if (state == FishState.Death)
        {
            Fish.GetComponent<UISprite>().spriteName = "DieFish";
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Gizmos.DrawWireSphere(TouchPoint, 10.0f);

        Gizmos.DrawLine(TouchPoint, JumpToPoint);
    }
}
