using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's host afresh, on its own PlayerPrefs file, and keeps what is printed.
/// </summary>
public static class Game
{
    public static StringWriter Output;

    public static void Start(string prefs, params string[] commands)
    {
        // The statics that the scenes share; time stops so the last test's scene does nothing more.
        Global.Score = 0;
        Global.gamestate = GameState.Start;
        FishControl.state = FishState.Idle;
        HUD.Share = false;
        HUD.Watting = false;
        HUD.Failed = false;
        Facebook.FB.Error = null;
        Time.timeScale = 0f;
        Application.isPlaying = true;
        Console.SetOut(Output = new StringWriter());
        Host.Start(prefs ?? Path.GetTempFileName());
        Run(commands);
    }

    // A fresh PlayerPrefs file holding this best score.
    public static string Saved(int best)
    {
        PlayerPrefs.path = Path.GetTempFileName();
        DataManager.SetHighScore(best);
        return PlayerPrefs.path;
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }

    public static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static Transform Fish
    {
        get { return GameObject.Find("Fish").transform; }
    }

    // A round started on the saved best score, with this score, and the fish put on the bottom
    // edge: the frame it dies.
    public static void Die(int score)
    {
        Start(PlayerPrefs.path, "click Play", "click Play");
        Global.Score = score;
        Fish.position = new Vector3(0f, -420f, 0f);
        Run("wait 0");
    }

    // The first pooled obstacle shown 200 units right of the fish: its point zone touches the fish,
    // its box does not.
    public static Transform ObstacleBesideTheFish()
    {
        Transform obstacle = Find<ObstacleManager>("ObstacleManager").Obstacles[0];
        obstacle.gameObject.SetActive(true);
        obstacle.position = Fish.position + new Vector3(200f, 0f, 0f);
        return obstacle;
    }

    public static Transform[] ActiveObstacles()
    {
        return Find<ObstacleManager>("ObstacleManager").Obstacles.Where(o => o.gameObject.activeInHierarchy).ToArray();
    }
}
