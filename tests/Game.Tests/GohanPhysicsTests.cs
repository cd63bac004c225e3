// Rice stages 03 (stacking), 04 (running) and 05 (pulling), played through the host.
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the three rice stages through Play's commands, from presses and waits to the scene change,
/// and checks scores, sounds, lives and object states.
/// </summary>
public class GohanPhysicsTests
{
    /// <summary>
    /// The returned Play is disposed by the caller's using statement.
    /// </summary>
    static Play Start(string stage)
    {
        var play = new Play();
        play.Do("load " + stage, "wait 0.5", "click GameStart", "wait 3.1");
        return play;
    }

    // ---- GohanStage03: stacking

    [Fact]
    public void Stage03StacksPiecesCameraClimbsAndTimeUpScoresThem()
    {
        using var play = Start("GohanStage03");
        // Each piece is held for 0.1 s, released, then given 2.5 s to settle before the next one
        // is pressed.
        for (int i = 0; i < 8; i++) play.Do("press 540 1600", "wait 0.1", "release", "wait 2.5");
        Assert.True(Camera.main.transform.position.y > 1);
        string output = play.Do("wait 50");
        Assert.Contains("[scene] ResultScene", output);
        // Time running out after 50 s scores one point for each of the eight stacked pieces.
        Assert.Equal(8, MainController.resultScore);
    }

    static BalanceObject[] Pieces() => Object.FindObjectsOfType<BalanceObject>();
    /// <summary>
    /// Single throws unless exactly one piece is kinematic, so this also checks that only the held
    /// piece is.
    /// </summary>
    static BalanceObject Held() => Pieces().Single(p => p.GetComponent<Rigidbody2D>().isKinematic);

    [Fact]
    public void Stage03PieceFallingOffEndsOnceCameraIsBackDown()
    {
        using var play = Start("GohanStage03");
        for (int i = 0; i < 7; i++) play.Do("press 540 1600", "wait 0.1", "release", "wait 2.5");
        Transform cam = Camera.main.transform;
        Assert.True(cam.position.y > 0.5f);
        // A press at x 156, far left of the stack, drops the eighth piece off it. The loop then
        // waits until the camera is back down.
        string output = play.Do("press 156 1600", "wait 0.1", "release");
        while (cam.position.y > 0) output += play.Do("wait 0.1");
        Assert.Contains("[se] SE_GS3_2", output);
        Assert.Contains(BalanceObject.STATUS.OUT, Pieces().Select(p => p.status));
        Assert.DoesNotContain("[scene] ResultScene", output);
        Assert.Contains("[scene] ResultScene", play.Do("wait 1.1"));
        // The fallen piece ends the stage only after the extra second, and just the seven stacked
        // pieces count toward the score.
        Assert.Equal(7, MainController.resultScore);
    }

    [Fact]
    public void Stage03RotateTurnsHeldPieceAndNextWaitsUntilStackRests()
    {
        using var play = Start("GohanStage03");
        play.Do("press 540 1000", "click Rotate", "click Rotate", "wait 0.2");
        BalanceObject piece = Held();
        // Euler z is read in 0 to 360, so two Rotate clicks totalling −60 degrees read as 300.
        Assert.Equal(300, piece.transform.eulerAngles.z, 1);
        play.Do("release", "wait 0.2", "click Rotate");   // it has landed: the button no longer turns it
        Assert.Equal(300, piece.transform.eulerAngles.z, 1);
        Assert.Equal(BalanceObject.STATUS.MOVE, piece.status);
        Assert.Single(Pieces());
        play.Do("wait 2.5");
        Assert.Equal(BalanceObject.STATUS.STOP, piece.status);
        // The next piece appears only once the landed one has stopped.
        Assert.Equal(2, Pieces().Length);
    }

    // ---- GohanStage04: running

    /// <summary>Plays like a player: jumps high over buildings, low onto rice bowls and up to eggs, as each comes near.</summary>
    static string Run(Play play, float seconds)
    {
        var output = new StringBuilder();
        var player = GameObject.Find("player");
        // The player is looked up again at the end of each 0.05 s step, so the loop ends once it
        // is no longer found, or after the given seconds.
        for (float t = 0; t < seconds && player != null; t += 0.05f)
        {
            float x = player.transform.position.x + 0.3f;
            var next = Object.FindObjectsOfType<BillMoving>().Select(b => b.GetComponent<BoxCollider2D>())
                .Where(c => c.transform.position.x - c.size.x / 2 > x).OrderBy(c => c.transform.position.x).FirstOrDefault();
            float gap = next == null ? 99 : next.transform.position.x - next.size.x / 2 - x;
            string tag = next?.tag ?? "";
            // Tags starting B0, except B01, get a 0.8 s hold; tags starting G get 0.3 s; B01,
            // other tags and no target get 0.2 s.
            float hold = tag.StartsWith("B0") && tag != "B01" ? 0.8f : tag.StartsWith("G") ? 0.3f : 0.2f;
            // The player jumps only from the ground (y below 0.05), once the gap falls under 0.3
            // for B01 or under 0.8 for anything else.
            if (gap < (tag == "B01" ? 0.3f : 0.8f) && player.transform.position.y < 0.05f)
            {
                output.Append(play.Do("press 540 300", "wait " + hold, "release"));
            }
            else output.Append(play.Do("wait 0.05"));
            player = GameObject.Find("player");
        }
        return output.ToString();
    }

    [Fact]
    public void Stage04JumpsOverRidesRiceAndTakesEggsUntilTimeUp()
    {
        using var play = Start("GohanStage04");
        string output = Run(play, 70);
        Assert.Contains("[scene] ResultScene", output);
        int passed = Count(output, "飛び越えた"), rode = Count(output, "踏んだ"), eggs = Count(output, "[se] SE_GS4_4");
        Assert.True(passed > 0 && rode > 0 && eggs > 0, output);
        Assert.DoesNotContain("当たった", output);
        // Each jump over scores 5, each ride 10 and each egg 15.
        Assert.Equal(5 * passed + 10 * rode + 15 * eggs, MainController.resultScore);
    }

    /// <summary>
    /// Counts non-overlapping matches from the length removed: "abab" with "ab" gives (4 − 0) / 2 =
    /// 2. part must not be empty.
    /// </summary>
    static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

    [Fact]
    public void Stage04HitCostsALifeThenObstaclePushesOffLeftEdge()
    {
        using var play = Start("GohanStage04");
        var gm = Object.FindObjectOfType<GameManager_G04>();
        Transform player = gm.player.transform;
        // With no input for 15 s, exactly one hit sound plays. The player is then pushed past x
        // −3.24, which ends the stage with score 0.
        string output = play.Do("wait 15");
        Assert.Equal(1, Count(output, "[se] SE_GS4_2"));
        Assert.True(player.position.x < -3.24f);
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(0, MainController.resultScore);
    }

    [Fact]
    public void Stage04ChallengeEndsAtFirstHit()
    {
        using var play = new Play();
        MainController.isChallengeMode = true;
        // Challenge mode is loaded with no GameStart click. Life02 is already hidden and the first
        // hit sets Hp to 0, ending the stage before any push.
        play.Do("load GohanStage04", "wait 3.1");
        var gm = Object.FindObjectOfType<GameManager_G04>();
        Assert.False(gm.Life02.activeSelf);
        Transform player = gm.player.transform;
        string output = play.Do("wait 15");
        Assert.Equal(1, Count(output, "[se] SE_GS4_2"));
        Assert.Equal(0, gm.Hp);
        Assert.True(player.position.x > -3.24f);
        Assert.Contains("[scene] ResultScene", output);
    }

    // ---- GohanStage05: pulling

    /// <summary>Drags the vegetable (at screen 540, 480) by the pull given in pixels and lets go.</summary>
    static string Pull(Play play, float x, float y) =>
        play.Do("press 540 480", "move 540 481", $"move {540 + x} {481 + y}", "release");

    /// <summary>The pull that sends the vegetable through the rice ball: it slows by 1% a frame and stops below speed 1.</summary>
    static Vector2 Aim()
    {
        Vector2 d = (Vector2)GameObject.Find("obj01").transform.position - new Vector2(0, -2.5f);
        // d runs from (0, −2.5) to the rice ball. The pull points the other way with length 20 ×
        // (1 + 0.6 × (|d| + 0.5)). For example, d = (0, 4) gives 20 × 3.7 = 74 pixels straight
        // down.
        return -d.normalized * (1 + 0.6f * (d.magnitude + 0.5f)) * 20;
    }

    /// <summary>Waits until the vegetable is back in place and the rice ball is set for the next throw.</summary>
    static string Ready(Play play)
    {
        var output = new StringBuilder();
        var gm = Object.FindObjectOfType<GameManager_G03>();
        // The gm check lets the loop end after the stage scene has gone, instead of waiting for a
        // ready state that will not come.
        while (gm && !(gm.ball.GetComponent<PullObjectManager>().isReady && gm.state == GameManager_G03.STATUS01.READY))
            output.Append(play.Do("wait 0.1"));
        return output.ToString();
    }

    [Fact]
    public void Stage05ThrowsThatHitRiceBallScoreUntilTimeUp()
    {
        using var play = Start("GohanStage05");
        var output = new StringBuilder(Ready(play));
        // Throws continue until obj01 can no longer be found, which the final assertion ties to
        // the move to ResultScene.
        while (GameObject.Find("obj01") != null)
        {
            Vector2 a = Aim();
            output.Append(Pull(play, a.x, a.y)).Append(Ready(play));
        }
        int hits = Count(output.ToString(), "成功！");
        Assert.True(hits > 10);
        Assert.DoesNotContain("失敗", output.ToString());
        Assert.Contains("[scene] ResultScene", output.ToString());
        Assert.Equal(hits, MainController.resultScore);
    }

    [Fact]
    public void Stage05StoppingShortOrLeavingFieldCostsLivesAndThirdEnds()
    {
        using var play = Start("GohanStage05");
        var gm = Object.FindObjectOfType<GameManager_G03>();
        Ready(play);
        Vector2 a = Aim();
        Pull(play, a.x, a.y);
        var veg = gm.ball.GetComponent<PullObjectManager>();
        while (veg.isMoving) play.Do("wait 0.02");
        // Converts the ball's world position to screen pixels at 192 pixels per unit around the
        // screen centre (540, 960).
        Vector2 at = new Vector2(540, 960) + (Vector2)gm.ball.transform.position * 192;   // a drag while the hit is judged
        play.Do($"press {at.x} {at.y}", $"move {at.x} {at.y + 1}", $"move {at.x} {at.y - 100}", "release");
        Ready(play);
        // The drag during judging cost no life, and the first throw still counts as a hit.
        Assert.True(gm.Life03.activeSelf);
        Pull(play, 0, -10);   // too weak: stops at once
        Assert.Equal("Batsu", gm.Hantei.GetComponent<SpriteRenderer>().sprite.name);
        Ready(play);
        Assert.False(gm.Life03.activeSelf);
        Pull(play, 0, 300);   // backwards, off the bottom
        Ready(play);
        Assert.False(gm.Life02.activeSelf);
        Pull(play, a.x * 0.3f, a.y * 0.3f);   // short of the rice ball
        string output = play.Do("wait 3");
        Assert.Contains("[scene] ResultScene", output);
        // Three misses end the stage, leaving the first throw as the only point.
        Assert.Equal(1, MainController.resultScore);
    }

    [Fact]
    public void Stage05EveryFifthIsNattoAndRiceBallJumpsUntilThrown()
    {
        using var play = Start("GohanStage05");
        var gm = Object.FindObjectOfType<GameManager_G03>();
        Transform target = gm.obj01.transform;
        // Four normal throws leave the fifth rice ball as natto.
        for (int i = 0; i < 4; i++)
        {
            Ready(play);
            Assert.Equal("Base_Nuka", gm.Base.GetComponent<SpriteRenderer>().sprite.name);
            Vector2 a = Aim();
            Pull(play, a.x, a.y);
        }
        Ready(play);
        Assert.Equal("nattou", gm.ball.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("Base_Nattou", gm.Base.GetComponent<SpriteRenderer>().sprite.name);
        // The natto ball changes place in more than 2 of 8 one-second looks.
        Assert.True(Moves(play, target, 8) > 2);
        play.Do("press 540 480", "move 540 481", "move 540 300");   // aimed, not yet thrown: it keeps jumping
        Assert.True(Moves(play, target, 4) > 1);
        play.Do("release");
        Ready(play);
        Assert.Equal("Base_Nuka", gm.Base.GetComponent<SpriteRenderer>().sprite.name);
        // After the natto throw the next ball is normal again and stays put.
        Assert.Equal(0, Moves(play, target, 4));
    }

    [Fact]
    public void Stage05ChallengeRiceBallJumpsEveryOtherSecond()
    {
        using var play = new Play();
        MainController.isChallengeMode = true;
        play.Do("load GohanStage05", "wait 3.5");
        Transform target = Object.FindObjectOfType<GameManager_G03>().obj01.transform;
        // Each entry records whether the ball moved during one second, over ten seconds.
        var moved = Enumerable.Range(0, 10).Select(_ => Moves(play, target, 1)).ToList();
        Assert.True(moved.Sum() >= 3);
        // No two neighbouring seconds both show a move, so the ball jumps at most every other
        // second.
        Assert.DoesNotContain(Enumerable.Range(0, 9), i => moved[i] + moved[i + 1] > 1);

        var gm = Object.FindObjectOfType<GameManager_G03>();
        var veg = gm.ball.GetComponent<PullObjectManager>();
        Ready(play);
        Pull(play, 0, -60);                                   // stops short of the rice ball
        while (veg.isMoving || veg.transform.position.y < -2.4f) play.Do("wait 0.02");
        target.position = veg.transform.position;             // which then jumps onto it
        var output = play.Do("wait 1.5");
        Assert.DoesNotContain("当たった", output);
        // The ball jumping onto the stopped vegetable is not reported as a hit, and Hp reads 2
        // afterwards.
        Assert.Equal(2, gm.Hp);
    }

    /// <summary>How many times the rice ball changed place over the seconds given, looked at each second.</summary>
    static int Moves(Play play, Transform target, int seconds)
    {
        int moves = 0;
        for (int i = 0; i < seconds; i++)
        {
            Vector3 before = target.position;
            play.Do("wait 1");
            // Only the position at the end of each second is compared with the one at its start.
            if (target.position != before) moves++;
        }
        return moves;
    }
}
