using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraTests
{
    [Fact]
    public void FitVisibleFitsTheDesignAreaAndFollowsTheScreen()
    {
        Screen.width = 720;
        Screen.height = 1280;
        Camera camera = null;
        Application.AddScene("CameraOnly", () =>
        {
            var go = new GameObject("Camera");
            camera = go.AddComponent<Camera>();
            go.AddComponent<CCamera>().m_pDefaultResolution = new Vector2(480f, 800f);
        });
        Application.LoadLevel("CameraOnly");
        Application.Frame();
        Application.Frame();

        // 720 x 1280 is scaled less along x: the design width 480 stays, the height is 480 * 16 / 9.
        Assert.Equal(426.667f, camera.orthographicSize, 3);
        Assert.Equal(2f / 480f, camera.projectionMatrix.m00, 6);
        Assert.Equal(1f / 426.667f, camera.projectionMatrix.m11, 6);
        Assert.Equal(240f, camera.GetScreenWidth(), 3);

        Screen.width = 1280;
        Screen.height = 720;
        Application.Frame();
        Assert.Equal(400f, camera.orthographicSize, 3);
        Assert.Equal(2f / 1422.222f, camera.projectionMatrix.m00, 6);
        Screen.width = 720;
        Screen.height = 1280;
    }
}

public class DataManagerTests
{
    [Fact]
    public void BestScoreIsKeptEncryptedAndReadBackAfterARestart()
    {
        string file = Path.GetTempFileName();
        PlayerPrefs.path = file;
        Assert.Equal(0, DataManager.GetHighScore());

        DataManager.SetHighScore(42);
        PlayerPrefs.path = file;

        Assert.Equal(42, DataManager.GetHighScore());
        Assert.DoesNotContain(File.ReadAllLines(file), line => line.EndsWith("\t42"));
        File.Delete(file);
    }
}
