/*
 * Each test restarts the host through Game.Start, drives it with text commands such as click, tap,
 * wait and hold, and then checks scene objects, shared statics, the PlayerPrefs file or the
 * captured console output. A round needs two Play clicks, because the first only brings up the
 * tutorial. Deaths come from Game.Die, which reads PlayerPrefs.path, so these tests call
 * Game.Saved first. The tests share statics and files, so they run one at a time.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One test a job, driven as a player would through the example's scenes and commands.
public class JobTests
{
    [Fact]
    public void CameraFitsTheDesignAreaToTheScreen()
    {
        Game.Start(null, "wait 0");
        Camera camera = Game.Find<Camera>("Camera");

        // 720 x 1280 is scaled less along x: the design width 480 stays, the height is 480 * 16 / 9.
        Assert.Equal(426.667f, camera.orthographicSize, 3);
        // An m00 of 2 / 480 means the visible width is exactly 480 units. m11 is 1 /
        // orthographicSize, and GetScreenWidth gives half the width, 240.
        Assert.Equal(2f / 480f, camera.projectionMatrix.m00, 6);
        Assert.Equal(1f / 426.667f, camera.projectionMatrix.m11, 6);
        Assert.Equal(240f, camera.GetScreenWidth(), 3);

        // Turned to 1280 x 720, the screen is scaled less along y, so the height of 800 stays
        // (size 400) and the width grows to 800 * 16 / 9 = 1422.222.
        Screen.width = 1280;
        Screen.height = 720;
        Game.Run("wait 0");
        Assert.Equal(400f, camera.orthographicSize, 3);
        Assert.Equal(2f / 1422.222f, camera.projectionMatrix.m00, 6);
    }

    [Fact]
    public void BestScoreIsKeptEncryptedAndReadBackAfterARestart()
    {
        // A fresh file holds no best score, so GetHighScore gives 0.
        string file = Path.GetTempFileName();
        PlayerPrefs.path = file;
        Assert.Equal(0, DataManager.GetHighScore());

        DataManager.SetHighScore(42);
        // Setting the path to the same file again stands for a restart, so the 42 must come back
        // from the file.
        PlayerPrefs.path = file;
        Assert.Equal(42, DataManager.GetHighScore());
        // No line ends in a tab followed by 42, so the number is not kept as plain text.
        Assert.DoesNotContain(File.ReadAllLines(file), line => line.EndsWith("\t42"));
    }

    [Fact]
    public void MenuShowsBestScoreCreditsRateAndPlay()
    {
        Game.Start(Game.Saved(7), "wait 0");
        Assert.Equal("7", Game.Find<UILabel>("HiScore").text);

        // Info swaps Play for the credits, and a click on Credits swaps them back.
        Game.Run("click Info");
        Assert.NotNull(GameObject.Find("Credits"));
        Assert.Null(GameObject.Find("Play"));
        Game.Run("click Credits");
        Assert.Null(GameObject.Find("Credits"));
        Assert.NotNull(GameObject.Find("Play"));

        // Rate only prints the store URL it opens; Play then brings up the HUD.
        Game.Run("click Rate", "click Play");
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", Game.Output.ToString());
        Assert.NotNull(GameObject.Find("HUD"));
    }

    [Fact]
    public void PlayOnTheTutorialStartsTheRound()
    {
        // The first Play only shows the tutorial: time stays stopped and there is no fish yet.
        Game.Start(null, "click Play");
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.Find("Fish"));

        Game.Run("click Play");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Play, Global.gamestate);
        Assert.NotNull(GameObject.Find("Fish"));
        Assert.Null(GameObject.Find("Tutorial"));
    }

    [Fact]
    public void TapBelowMakesTheFishJumpUpAndLeavesAMarkerForHalfASecond()
    {
        Game.Start(null, "click Play", "click Play", "tap 360 630");
        float before = Game.Fish.position.y;
        Assert.NotNull(GameObject.Find("TouchSprite"));

        // Within 0.1 s the fish has risen more than 30 units. The marker is still there at 0.4 s
        // and gone by 0.6 s.
        Game.Run("wait 0.1");
        Assert.True(Game.Fish.position.y > before + 30f);
        Game.Run("wait 0.3");
        Assert.NotNull(GameObject.Find("TouchSprite"));
        Game.Run("wait 0.2");
        Assert.Null(GameObject.Find("TouchSprite"));
    }

    [Fact]
    public void FishAndObstaclesFallAndObstaclesSpin()
    {
        // After 2.9 s of play, obstacles have spawned and at least one of them has turned.
        Game.Start(null, "click Play", "click Play", "wait 2.9");
        Transform[] obstacles = Game.ActiveObstacles();
        float fish = Game.Fish.position.y;
        float obstacle = obstacles[0].position.y;
        Assert.Contains(obstacles, o => o.eulerAngles.z != 0f);

        // In 0.1 s the fish falls 10 units and the first obstacle falls 30, which is 100 and 300
        // units a second.
        Game.Run("wait 0.1");
        Assert.Equal(fish - 10f, Game.Fish.position.y, 2);
        Assert.Equal(obstacle - 30f, obstacles[0].position.y, 2);
    }

    [Fact]
    public void ObstaclesSpawnFromThePoolNearTheFish()
    {
        Game.Start(null, "click Play", "click Play");
        // The pool holds 10 obstacles, and none is active until it spawns.
        Assert.Equal(10, Game.Find<ObstacleManager>("ObstacleManager").Obstacles.Count);
        Assert.Empty(Game.ActiveObstacles());

        Game.Fish.position = new Vector3(200f, 0f, 0f);
        // After 0.6 s exactly one obstacle has spawned, within 80 units of the fish along x and
        // above y 400.
        Game.Run("wait 0.6");
        Transform obstacle = Assert.Single(Game.ActiveObstacles());
        Assert.InRange(obstacle.position.x, Game.Fish.position.x - 80f, Game.Fish.position.x + 80f);
        Assert.True(obstacle.position.y > 400f);
    }

    [Fact]
    public void PassingAPointZoneScores()
    {
        Game.Start(null, "click Play", "click Play");
        Game.ObstacleBesideTheFish();

        // The score and the sound change in the frame of the overlap. The labels follow a frame
        // later, with the score label showing two digits.
        Game.Run("wait 0");
        Assert.Equal(1, Global.Score);
        Assert.Contains("Audio: play Score", Game.Output.ToString());
        Game.Run("wait 0");
        Assert.Equal("01", Game.Find<UILabel>("Score").text);
        Assert.Equal("1", Game.Find<UILabel>("Points").text);
    }

    [Fact]
    public void DeathFlashesSavesTheBeatenBestAndShowsGameOver()
    {
        // A best of 0 is beaten by 3, so the new best is saved.
        Game.Saved(0);
        Game.Die(3);
        Assert.Equal(FishState.Death, FishControl.state);
        Assert.Contains("Audio: play Hit", Game.Output.ToString());
        Assert.NotNull(GameObject.Find("Flash"));

        // One second later the flash and the fish are gone, the game over labels show 03 and 3,
        // and the pool is empty.
        Game.Run("wait 1");
        Assert.Null(GameObject.Find("Flash"));
        Assert.Null(GameObject.Find("Fish"));
        Assert.Equal("03", Game.Find<UILabel>("ValueScore").text);
        Assert.Equal("3", Game.Find<UILabel>("Best").text);
        Assert.Equal(3, DataManager.GetHighScore());
        Assert.Empty(Game.Find<ObstacleManager>("ObstacleManager").Obstacles);
    }

    [Fact]
    public void AgainResetsTheRound()
    {
        Game.Saved(0);
        Game.Die(2);
        // Again brings back a score of 0, the idle fish at the origin, the tutorial and a full
        // pool of 10. The log goes from no banner to a banner in the middle of the screen.
        Game.Run("wait 1", "click Again");
        Assert.Equal(0, Global.Score);
        Assert.Equal(FishState.Idle, FishControl.state);
        Assert.NotNull(GameObject.Find("Tutorial"));
        Assert.Null(GameObject.Find("GameOver"));
        Assert.Equal(10, Game.Find<ObstacleManager>("ObstacleManager").Obstacles.Count);
        Assert.Equal(Vector3.zero, Game.Find<HUD>("HUD").Fish.transform.position);
        Assert.Contains("AdMob: no banner\nAdMob: banner at MiddleCenter", Game.Output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void ShareUploadsAScreenshotWithTheScoreThenGivesTheButtonsBack()
    {
        Game.Saved(0);
        Game.Die(4);
        // While the share completed panel is up, a click on Again is refused with a message.
        Game.Run("wait 1", "click Share", "wait 0");
        Assert.Contains("POST me/photos: image=fishies_fish_screenshot.png (2764800 bytes), message=I scored 4 on", Game.Output.ToString());
        Assert.NotNull(GameObject.Find("ShareCompleted"));
        Game.Run("click Again");
        Assert.Contains("Button Again is disabled.", Game.Output.ToString());

        // Close is reached through its OnClick message. After 1.1 s more the panel stays gone, and
        // both buttons take clicks again.
        GameObject.Find("Close").SendMessage("OnClick");
        Assert.Null(GameObject.Find("ShareCompleted"));
        Game.Run("wait 1.1");
        Assert.Null(GameObject.Find("ShareCompleted"));
        Assert.True(Game.Find<BoxCollider>("Again").enabled);
        Assert.True(Game.Find<BoxCollider>("Share").enabled);

        // A failed upload shows the failure panel and gives the buttons back.
        Game.Die(4);
        // Setting FB.Error before the share makes the upload fail.
        Facebook.FB.Error = "upload failed";
        Game.Run("wait 1", "click Share", "wait 0");
        Assert.NotNull(GameObject.Find("ShareFailed"));
        Assert.True(Game.Find<BoxCollider>("Again").enabled);
        Game.Run("click Close");
        Assert.Null(GameObject.Find("ShareFailed"));
    }

    [Fact]
    public void AdsLayOutTheMenuBannerHideInPlayAndShowOnDeath()
    {
        Game.Saved(0);
        Game.Start(PlayerPrefs.path, "wait 0");
        // The menu puts the banner at the bottom, hides it and puts it back.
        Assert.Contains("AdMob: banner at BottomCenter\nAdMob: banner hidden\nAdMob: banner at BottomCenter", Game.Output.ToString().Replace("\r", ""));

        Game.Die(0);
        Assert.Contains("AdMob: banner at MiddleCenter\nAdMob: banner hidden", Game.Output.ToString().Replace("\r", ""));
        // Clearing the output leaves only what follows the death for the next checks: an
        // interstitial after 0.1 s, then the middle banner.
        Game.Output.GetStringBuilder().Clear();
        Game.Run("wait 0.1");
        Assert.Contains("AdMob: interstitial shown\nAdMob: banner at MiddleCenter", Game.Output.ToString().Replace("\r", ""));
        Game.Run("wait 1", "click Again", "click Play");
        // Starting the next round hides the banner again.
        Assert.EndsWith("AdMob: banner at MiddleCenter\nAdMob: banner hidden", Game.Output.ToString().Replace("\r", "").TrimEnd());
    }

    [Fact]
    public void HoldingTwoSecondsGoesToTheMenuAndEscapeQuits()
    {
        // A hold of 1.9 s keeps the round going; a hold of 2 s goes back to the menu UI.
        Game.Start(null, "click Play", "click Play", "hold 1.9");
        Assert.NotNull(GameObject.Find("HUD"));
        Game.Run("hold 2");
        Assert.NotNull(GameObject.Find("UI"));

        // Escape on the menu stops the application.
        Game.Run("click Play", "escape");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void GizmosOutlineTheListedObjectsAndTheJump()
    {
        Game.Start(null, "click Play", "gizmos");
        string drawn = Game.Output.ToString();
        // Before any jump, the jump line runs from the origin to itself.
        Assert.Contains("wire cube at (0.0, -500.0, 0.0) size (10.0, 10.0, 10.0)", drawn);
        Assert.Contains("wire sphere at (0.0, 0.0, 0.0) radius 10", drawn);
        Assert.Contains("line (0.0, 0.0, 0.0) to (0.0, 0.0, 0.0)", drawn);
    }
}
