/*
 * Keeps a pool of inactive obstacle clones and activates one every ObstacleDeltaTime seconds of
 * scaled time. Init makes MaxNumberObstacle clones of each prefab, so 3 prefabs and a value of 5
 * give 15. Destroy removes them all, and Reset does both so the pool is rebuilt rather than grown.
 * Start and HUD.OnAgain call Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour 
{
    public int MaxNumberObstacle = 5;

    public Transform Target;
    

    public List<Transform> Obstacles = new List<Transform>();

    public List<Transform> ObstaclePrefabs = new List<Transform>();

    public Camera maincamera;

    public float ObstacleDeltaTime = 0.5f;

    public float TimeCount;

    public float range = 80f;

    private float OldRandom;    

	// Use this for initialization
	void Start () 
    {
        Reset();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (TimeCount < ObstacleDeltaTime)
        {
            TimeCount += Time.deltaTime;
        }
        else
        {
            TimeCount = 0f;
            RandomObstacle();
        }
	}

    public void Init()
    {
        for(int i = 0; i < ObstaclePrefabs.Count; i++)
        {
            for(int j = 0; j < MaxNumberObstacle; j++)
            {
                Transform newObstacle = Instantiate(ObstaclePrefabs[i]) as Transform;

                newObstacle.parent = ObstaclePrefabs[i].parent;

                newObstacle.gameObject.SetActive(false);

                Obstacles.Add(newObstacle);
            }
        }
    }

    public void Destroy()
    {
        for (int i = Obstacles.Count - 1; i >= 0; i--)
        {
            Destroy(Obstacles[i].gameObject);
        }

        Obstacles.Clear();
    }

    public void Reset()
    {
        TimeCount = 0f;

        Destroy();

        Init();
    }

    public void RandomObstacle()
    {
        int indexRandom;

        do
        {
            // Integer Random.Range excludes the upper bound, so any index in the pool can be
            // picked. The loop retries until it lands on an inactive clone.
            indexRandom = Random.Range(0, Obstacles.Count);
        }
        while (Obstacles[indexRandom].gameObject.activeInHierarchy);

        Vector3 pos = ObstaclePrefabs[0].position;

        // Height and depth come from the first prefab. X falls within range of the target: a
        // target at 50 with range 80 gives -30 to 130, which is then clamped.
        pos.x = Target.position.x + Random.Range( -range, range);
        pos.x = Mathf.Clamp(pos.x, -maincamera.GetScreenWidth(), maincamera.GetScreenWidth());

        Obstacles[indexRandom].gameObject.SetActive(true);
        Obstacles[indexRandom].position = pos;
    }    
}
