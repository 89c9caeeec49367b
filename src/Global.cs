using UnityEngine;

public enum GameState
{
    Start,
    Starting,
    Play,
    Playing,
    EndRound,
    EndGame,
    Reset,
    Pick
}

/// <summary>
/// Static state shared by all scripts; HUD resets Score on replay and UI loads Hiscore from
/// DataManager.
/// </summary>
public class Global
{
    public static float FallSpeedDefault = 100f;
    
    public static GameState gamestate;

    public static bool SFX = true;

    public static bool Music = true;

    public static int Score;

    public static int Hiscore;
}
