// PanStage01 (floats, GameManager_P02), PanStage02 (corns, GameManager_P05) and PanStage03 (eggs,
// GameManager_P03) played through the host, with the frame every stage shares.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanStageTests
{
    /// <summary>
    /// Counts non-overlapping occurrences: "a X b X" splits into 3 pieces, giving 2.
    /// </summary>
    static int Count(string output, string text) => output.Split(text).Length - 1;
    static string Text(GameObject g) => g.GetComponent<Text>().text;
    /// <summary>
    /// Maps a world point to screen pixels at 192 per unit, with world (0, 0) at 540 960. For
    /// example, (1.2, -0.2) gives "770 922".
    /// </summary>
    static string Screen(Vector3 world) => (540 + world.x * 192).ToString("0") + " " + (960 + world.y * 192).ToString("0");

    static T Load<T>(Play play, string scene, params string[] then) where T : Object
    {
        // Loads the scene, waits 0.1 s and runs the extra commands, then returns the first T
        // found, so T should exist only once in the scene.
        play.Do(new[] { "load " + scene, "wait 0.1" }.Concat(then).ToArray());
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void StageFrame_RuleScreenStartAnimationTimeUpAndContinue()
    {
        using var play = new Play();
        // Set before the load so the rule screen picks the English sprites ending in _E.
        play.Do("lang English");
        var gm = Load<GameManager_P02>(play, "PanStage01");
        Assert.Equal("Stage1_RuleText_E", gm.Rule_Text.GetComponent<Image>().sprite.name);
        Assert.True(gm.CanvasRule.activeSelf);
        Assert.False(gm.player.activeSelf);

        // SE01 plays within 0.5 s of GameStart, and SE02 with the start text only after 1.5 s. By
        // 3.5 s play has begun, with the timer at 60.
        var output = play.Do("click GameStart", "wait 0.5");
        Assert.Contains("[se] SE01", output);
        Assert.DoesNotContain("[se] SE02", output);
        output = play.Do("wait 1");
        Assert.Contains("[se] SE02", output);
        Assert.True(gm.StartText.activeSelf);
        Assert.Equal("StartAnime_E", gm.StartText.GetComponent<Image>().sprite.name);
        play.Do("wait 2");
        Assert.Equal(GameManager.GAME_MODE.PLAY, gm.gameMode);
        Assert.False(gm.StartText.activeSelf);
        Assert.Equal("60", Text(gm.TimerText));

        // 30 points, then 59 s: the timer is nearly out but the result has not loaded yet.
        output = play.Do("click GetFloat 30", "wait 59");
        Assert.DoesNotContain("[scene] ResultScene", output);
        Assert.Contains("[se] SE03", output);     // four seconds left
        output = play.Do("wait 2");                       // a 1 s wait takes 61 frames now and then
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(30, MainController.resultScore);

        // The result screen's reward video sets isContinue: the stage starts at once from that score.
        MainController.isContinue = true;
        // There is no GameStart here: with isContinue set, the load goes into play by itself
        // within 3 s. The new points add to the kept 30, giving 40, and isContinue is cleared
        // afterwards.
        gm = Load<GameManager_P02>(play, "PanStage01", "wait 3");
        Assert.Equal(GameManager.GAME_MODE.PLAY, gm.gameMode);
        output = play.Do("click GetFloat 10", "wait 62");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(40, MainController.resultScore);
        Assert.False(MainController.isContinue);
    }

    [Theory]
    [InlineData("PanStage01")]
    [InlineData("PanStage02")]
    [InlineData("PanStage03")]
    [InlineData("PanStage04")]
    [InlineData("PanStage05")]
    [InlineData("GohanStage01")]
    [InlineData("GohanStage02")]
    [InlineData("GohanStage03")]
    [InlineData("GohanStage04")]
    [InlineData("GohanStage05")]
    public void StageFrame_CountdownShowsOncePlayBegins(string scene)
    {
        using var play = new Play();
        // For all ten stages, the timer text is hidden right after GameStart and shown once the 3
        // s start animation is over.
        Assert.Contains("[show] TimerText: inactive", play.Do("load " + scene, "wait 0.1", "click GameStart", "show TimerText"));
        Assert.Contains("[show] TimerText: active", play.Do("wait 3.1", "show TimerText"));
    }

    [Fact]
    public void PanStage01_FloatsEverySecondScoreGoalAndBomb()
    {
        using var play = new Play();
        // 8.5 s after GameStart is about 5 s of play, so five floats at one a second. The regex
        // shows that every clone in the scene is a float.
        var gm = Load<GameManager_P02>(play, "PanStage01", "click GameStart", "wait 8.5");
        var floats = Scenes.All().Where(g => g.name.EndsWith("(Clone)")).Select(g => g.name).ToList();
        Assert.Equal(5, floats.Count);
        Assert.All(floats, n => Assert.Matches(@"^float(0[1-7]|Taraco)Prefab\(Clone\)$", n));

        // Two floats add 10 + 25 = 35, with one SE_PS1_1 each. BaconJump only plays SE_PS1_2 and
        // does not score.
        var output = play.Do("click GetFloat 10", "click GetFloat 25", "click BaconJump", "wait 0.1");
        Assert.Equal(2, Count(output, "[se] SE_PS1_1"));
        Assert.Contains("[se] SE_PS1_2", output);
        Assert.Equal("35", Text(gm.ScoreText));

        // The goal has moved to y 3.4 to 3.8 after 2.5 s and rests at (0, 1.68, 0) by 5.1 s.
        play.Do("click Move", "wait 2.5");
        Assert.InRange(gm.Goal.transform.position.y, 3.4f, 3.8f);
        play.Do("wait 2.6");
        Assert.Equal(new Vector3(0, 1.68f, 0), gm.Goal.transform.position);

        // A bomb hit ends the play at once and keeps 35 as the result.
        output = play.Do("click HitBomb", "wait 0.1");
        Assert.Contains("[se] SE_PS1_3", output);
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(35, MainController.resultScore);
    }

    [Fact]
    public void PanStage01_TaracoTakesFiftyNotBelowZeroAndOutAreaEndsTheGame()
    {
        using var play = new Play();
        var gm = Load<GameManager_P02>(play, "PanStage01", "click GameStart", "wait 3.1");
        // Each taraco takes 50: 80 becomes 30, then 30 stops at 0 instead of going to -20.
        play.Do("click GetFloat 80", "click HitTaraco", "wait 0.1");
        Assert.Equal("30", Text(gm.ScoreText));
        play.Do("click HitTaraco", "wait 0.1");
        Assert.Equal("0", Text(gm.ScoreText));
        // Leaving the area ends the game, with the 5 points scored after the floor as the result.
        var output = play.Do("click GetFloat 5", "click OutArea", "wait 0.1");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(5, MainController.resultScore);
    }

    /// <summary>Takes the corn with the finger (a drag on the touch panel) and lets it fall onto the spoon at x.</summary>
    static string DragOntoSpoon(Play play, GameObject corn, float x)
    {
        // Pressing and moving on the corn's own screen point grabs it. The corn is then moved to
        // (x, -0.2), released, and given 0.6 s to land.
        Vector3 at = corn.transform.position;
        return play.Do("press " + Screen(at), "move " + Screen(at), "wait 0.05",
            "move " + Screen(new Vector3(x, -0.2f)), "wait 0.05", "release", "wait 0.6");
    }

    [Fact]
    public void PanStage02_CornsOnTheSpoonAndOneDraggedThereScoreToTimeUp()
    {
        using var play = new Play();
        // Four seconds after GameStart the field holds 20 corns. Some already ride the spoon,
        // sitting between y -1.2 and -0.6.
        var gm = Load<GameManager_P05>(play, "PanStage02", "click GameStart", "wait 4");
        Assert.Equal(20, gm.corns.Count(c => c.activeSelf));
        var riding = gm.corns.Where(c => c.GetComponent<Corn>().isRidding).ToList();
        Assert.NotEmpty(riding);
        Assert.All(riding, c => Assert.InRange(c.transform.position.y, -1.2f, -0.6f));

        // A scoop plays SE_PS2_1 and lifts the spoon. 2 s after the click, each riding corn is
        // taken, the score equals their count and the spoon is back at local y -1.2.
        var output = play.Do("click Scoop", "wait 1");
        Assert.Contains("[se] SE_PS2_1", output);
        Assert.True(gm.Spoon.transform.position.y > 0);      // lifting
        play.Do("wait 1");
        Assert.Equal(riding.Count.ToString(), Text(gm.ScoreText));
        Assert.All(riding, c => Assert.True(c.GetComponent<Corn>().isGet));
        Assert.Equal(-1.2f, gm.Spoon.transform.localPosition.y);

        // An untaken corn is grabbed: the finger shows, holds it and marks it touched.
        GameObject corn = gm.corns.First(c => !c.GetComponent<Corn>().isGet);
        play.Do("press " + Screen(corn.transform.position), "move " + Screen(corn.transform.position), "wait 0.05");
        Assert.True(gm.Finger.activeSelf);
        Assert.True(gm.Finger.GetComponent<Finger>().isHaving);
        Assert.True(corn.GetComponent<Corn>().isTouch);
        play.Do("move " + Screen(new Vector3(1.2f, -0.2f)), "wait 0.05");
        // The corn follows the finger to within 0.01 of (1.2, -0.2).
        Assert.True(Vector3.Distance(new Vector3(1.2f, -0.2f, 0), corn.transform.position) < 0.01f);
        // Release hides the finger and leaves the corn riding the spoon, so the next scoop adds
        // exactly one point.
        play.Do("release", "wait 0.6");
        Assert.False(gm.Finger.activeSelf);
        Assert.False(corn.GetComponent<Corn>().isTouch);
        Assert.True(corn.GetComponent<Corn>().isRidding);

        play.Do("click Scoop", "wait 2");
        Assert.Equal((riding.Count + 1).ToString(), Text(gm.ScoreText));
        // 56 s more runs past the timer, with that score kept.
        output = play.Do("wait 56");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(riding.Count + 1, MainController.resultScore);
    }

    [Fact]
    public void PanStage02_TakingEveryCornRefillsTheField()
    {
        using var play = new Play();
        var gm = Load<GameManager_P05>(play, "PanStage02", "click GameStart", "wait 4", "click Scoop", "wait 2");
        // Takes the corns still untaken among the first 20, highest first.
        var left = gm.corns.Take(20).Where(c => !c.GetComponent<Corn>().isGet).OrderByDescending(c => c.transform.position.y).ToList();
        // Drop points spread along the spoon in six places 0.25 apart: i = 0 goes to 0.55, i = 5
        // to 1.80, and i = 6 starts over at 0.55.
        for (int i = 0; i < left.Count; i++) DragOntoSpoon(play, left[i], 0.55f + i % 6 * 0.25f);
        Assert.All(left, c => Assert.True(c.GetComponent<Corn>().isRidding));

        // With every corn taken, the scoop logs the refill line and the score reaches 20. All 20
        // corns return untaken and collidable, within y -2.5 to 0.7.
        var output = play.Do("click Scoop", "wait 2");
        Assert.Contains("コーンを全てすくったから復活させる", output);
        Assert.Equal("20", Text(gm.ScoreText));
        Assert.All(gm.corns.Take(20), c =>
        {
            Assert.True(c.activeSelf);
            Assert.False(c.GetComponent<Corn>().isGet);
            Assert.True(c.GetComponent<CircleCollider2D>().enabled);
            Assert.InRange(c.transform.position.y, -2.5f, 0.7f);
        });
    }

    [Fact]
    public void PanStage02_BreadScattersCornsLeftAfterThreeScoopsOrTwoInChallenge()
    {
        using var play = new Play();
        // After two scoops (4 s) the bread is not out yet. The third scoop brings it within 1.6 s
        // and hides ObjFrance.
        var gm = Load<GameManager_P05>(play, "PanStage02", "click GameStart", "wait 4", "click Scoop", "wait 2", "click Scoop", "wait 2");
        Assert.False(gm.FrancePan.activeSelf);
        var output = play.Do("click Scoop", "wait 1.6");
        Assert.True(gm.FrancePan.activeSelf);
        Assert.False(gm.ObjFrance.activeSelf);
        var before = gm.corns.Take(20).Select(c => c.transform.position).ToList();
        // Clicking Scoop while the bread is out plays no SE_PS2_1; the one counted belongs to the
        // third scoop. Two SE_PS2_2 play, and the corns have moved.
        output += play.Do("click Scoop", "wait 2");
        Assert.Equal(1, Count(output, "[se] SE_PS2_1"));     // no scoop while the bread is out
        Assert.Equal(2, Count(output, "[se] SE_PS2_2"));
        Assert.NotEqual(before, gm.corns.Take(20).Select(c => c.transform.position).ToList());
        // 1.5 s later the bread is gone and ObjFrance is back.
        play.Do("wait 1.5");
        Assert.True(gm.ObjFrance.activeSelf);
        Assert.False(gm.FrancePan.activeSelf);

        using var challenge = new Play();
        // Challenge starts without GameStart, with 30 corns, and the bread comes after the second
        // scoop.
        MainController.isChallengeMode = true;
        gm = Load<GameManager_P05>(challenge, "PanStage02", "wait 4");
        Assert.Equal(30, gm.corns.Count(c => c.activeSelf));
        challenge.Do("click Scoop", "wait 2", "click Scoop", "wait 1.6");
        Assert.True(gm.FrancePan.activeSelf);
    }

    /// <summary>Plays each throw as it comes: steps aside from an apple and back if dodge, holds catch for an egg if catchEgg.</summary>
    static string PlayThrows(Play play, GameManager_P03 gm, bool dodge, System.Func<bool> catchEgg)
    {
        string output = "";
        var seen = new System.Collections.Generic.List<BallMoving>();
        // Runs until the manager is destroyed by the scene change (Unity's == then reports null)
        // or leaves PLAY.
        while (gm != null && gm.gameMode == GameManager.GAME_MODE.PLAY)
        {
            // Picks a ball not handled yet, so each throw gets exactly one response. With none in
            // flight, it waits 0.05 s and looks again.
            BallMoving ball = Object.FindObjectsOfType<BallMoving>().FirstOrDefault(b => !seen.Contains(b));
            if (ball == null) { output += play.Do("wait 0.05"); continue; }
            seen.Add(ball);
            // A dodge steps left for 0.7 s, waits 2 s, then steps right for 0.7 s to return.
            // catchEgg is called only for eggs, since && skips it otherwise, so a stateful
            // callback counts eggs alone. Every other throw gets 2.5 s.
            if (ball.tag == "Apple" && dodge)
                output += play.Do("click PushLeftButton", "wait 0.7", "click ReleaseMoveButton", "wait 2", "click PushRightButton", "wait 0.7", "click ReleaseMoveButton");
            else output += play.Do(ball.tag == "Egg" && catchEgg() ? "click PushCatchButton" : "click ReleaseMoveButton", "wait 2.5");
        }
        return output;
    }

    [Fact]
    public void PanStage03_CatchingEveryEggAndDodgingApplesRunsToTimeUp()
    {
        using var play = new Play();
        var gm = Load<GameManager_P03>(play, "PanStage03", "click GameStart", "wait 3.05");
        // 3.05 s after GameStart exactly one ball is out, the throw made at Init, and all three
        // lives are shown.
        Assert.Single(Object.FindObjectsOfType<BallMoving>());     // thrown at Init
        Assert.True(gm.Life03.activeSelf);
        var output = PlayThrows(play, gm, true, () => true);
        // Every catch logged plays SE_PS3_1 and scores one. With the apples dodged, SE_PS3_3 never
        // plays.
        int caught = Count(output, "キャッチ成功");
        Assert.True(caught >= 8, output);
        Assert.Equal(caught, Count(output, "[se] SE_PS3_1"));
        Assert.Equal(0, Count(output, "[se] SE_PS3_3"));
        Assert.Equal(14, Count(output, "[se] SE_PS3_4"));      // one throw every 4 s, none as time is up
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(caught, MainController.resultScore);
    }

    [Fact]
    public void PanStage03_MissedEggCostsAPointNotBelowZeroAndThreeApplesEndTheGame()
    {
        using var play = new Play();
        var gm = Load<GameManager_P03>(play, "PanStage03", "click GameStart", "wait 3.05");
        bool caughtOne = false;
        // The callback is true on its first call only: caughtOne starts false, and the assignment
        // sets it and yields true. Later calls stop at !caughtOne.
        var output = PlayThrows(play, gm, false, () => !caughtOne && (caughtOne = true));   // catches the first egg only
        Assert.Contains("キャッチ成功", output);
        // Later eggs are missed at least twice, and the score stays at 0. The undodged apples take
        // every life icon and bring Hp to 0.
        Assert.True(Count(output, "キャッチ失敗") >= 2, output);
        Assert.False(gm.Life01.activeSelf || gm.Life02.activeSelf || gm.Life03.activeSelf);
        Assert.Equal(0, gm.Hp);
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(0, MainController.resultScore);

        using var challenge = new Play();
        MainController.isChallengeMode = true;
        // Challenge begins without GameStart and without Life03.
        gm = Load<GameManager_P03>(challenge, "PanStage03", "wait 3");
        Assert.False(gm.Life03.activeSelf);
        output = challenge.Do("wait 1.6");                   // thrown faster than in 2 s
        Assert.Contains("当たった", output);
        output += challenge.Do("wait 52");
        Assert.True(Count(output, "当たった") > Count(output, "卵 当たり中:1"), output);   // apples too
        // Hp reads 3 near the end of play, and the next 9 s reach the result.
        Assert.Equal(3, gm.Hp);
        output = challenge.Do("wait 9");
        Assert.Contains("[scene] ResultScene", output);
    }
}
