using UnityEngine;

public static class CameraExtensions
{
    /// <summary>
    /// Half the width that the camera shows, in world units: its orthographic size (half the
    /// height) times the screen's width over height.
    /// </summary>
    public static float GetScreenWidth(this Camera camera)
    {
        return camera.orthographicSize * Screen.width / Screen.height;
    }
}
