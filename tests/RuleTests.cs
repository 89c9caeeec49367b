/*
 * Each test checks one rule beneath the jobs: the jump aim, the spawn range and pool reset, a
 * point zone scoring only once, when the best score is written, and when Facebook shares are
 * refused.
 */
using System.IO;
using Facebook;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void JumpAimsJumpDistanceAwayFromTheTapAndEndsIdleAtTheTarget()
    {
        // A tap 80 units left of the fish sends it right.
        Game.Start(null, "click Play", "click Play", "tap 240 635");
        var control = Game.Find<FishControl>("TouchArea");
        // With 100 / 60 added back along y, the aim from the touch to the target is 100 units long
        // and points right, away from the tap.
        Vector3 aim = control.JumpToPoint + new Vector3(0f, 100f / 60f, 0f) - control.TouchPoint;
        Assert.Equal(100f, aim.magnitude, 3);
        Assert.True(aim.x > 99f);

        // Up to 60 frames are stepped until the jump ends. The fish must then be idle and exactly
        // on JumpToPoint.
        for (int i = 0; i < 60 && FishControl.state == FishState.Jumping; i++)
        {
            Game.Run("wait 0");
        }

        Assert.Equal(FishState.Idle, FishControl.state);
        Assert.Equal(control.JumpToPoint, Game.Fish.position);
    }

    [Fact]
    public void SpawnsStayOnScreenAndResetRebuildsThePool()
    {
        Game.Start(null, "click Play", "click Play");
        var om = Game.Find<ObstacleManager>("ObstacleManager");
        // With the fish at x 235, the range would be 155 to 315, but spawns stop at the half
        // screen width of 240.
        Game.Fish.position = new Vector3(235f, 0f, 0f);
        for (int i = 0; i < om.Obstacles.Count; i++)
        {
            om.RandomObstacle();
        }

        Transform[] spawned = Game.ActiveObstacles();
        Assert.Equal(10, spawned.Length);
        Assert.All(spawned, o => Assert.InRange(o.position.x, 155f, om.maincamera.GetScreenWidth()));

        // Reset destroys the spawned obstacles, which compare equal to null a frame later, and
        // fills a fresh pool of 10 inactive ones.
        om.Reset();
        Game.Run("wait 0");
        Assert.All(spawned, o => Assert.True(o == null));
        Assert.Equal(10, om.Obstacles.Count);
        Assert.Empty(Game.ActiveObstacles());
    }

    [Fact]
    public void APointZoneScoresOnceUntilItsObstacleIsRecycled()
    {
        Game.Start(null, "click Play", "click Play");
        Transform obstacle = Game.ObstacleBesideTheFish();
        Game.Run("wait 0");
        // Moving the fish out of the zone and back does not score again.
        Game.Fish.position += new Vector3(0f, 50f, 0f);
        Game.Run("wait 0");
        Game.Fish.position -= new Vector3(0f, 50f, 0f);
        Game.Run("wait 0");
        Assert.Equal(1, Global.Score);

        // Dropped to y -500, the obstacle is put away within a frame. Shown again, its zone scores
        // once more.
        obstacle.position = new Vector3(200f, -500f, 0f);
        Game.Run("wait 0");
        Assert.False(obstacle.gameObject.activeInHierarchy);
        Game.ObstacleBesideTheFish();
        Game.Run("wait 0");
        Assert.Equal(2, Global.Score);
    }

    [Fact]
    public void TheBestScoreIsWrittenOnlyWhenBeaten()
    {
        // A death with a score equal to the best leaves the file text as it was, yet Hiscore still
        // holds 5.
        string saved = File.ReadAllText(Game.Saved(5));

        Game.Die(5);
        Assert.Equal(saved, File.ReadAllText(PlayerPrefs.path));
        Assert.Equal(5, Global.Hiscore);
    }

    [Fact]
    public void ASecondShareIsRefusedUntilAgainAndAnEmptyMessageBeforeAnyLogin()
    {
        Game.Start(null, "click Play");
        Game.Output.GetStringBuilder().Clear();
        // Before any login, an empty message is refused with a warning.
        SNS_Facebook.TakeScreenAndPost("");
        Assert.Equal("Facebook warning: Message can't be null", Game.Output.ToString().Trim());

        Game.Die(1);
        // The second Share, 1.2 s after the first, posts nothing: splitting on the post text gives
        // 2 parts, which means one post.
        Game.Run("wait 1", "click Share", "wait 1.2", "click Share", "wait 0");
        Assert.Equal(2, Game.Output.ToString().Split("POST me/photos").Length);
        Game.Run("click Again");
        // After Again, OnFBShare sent straight to the HUD posts once more.
        GameObject.Find("HUD").SendMessage("OnFBShare");
        Game.Run("wait 0");
        Assert.Equal(3, Game.Output.ToString().Split("POST me/photos").Length);

        // Feed accepts an empty message and prints it as ''.
        SNS_Facebook.Feed("", "https://example.org/", "The game");
        Assert.Contains("Facebook: feed to '' link https://example.org/ name The game", Game.Output.ToString());
    }
}
