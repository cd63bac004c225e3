/*
 * Drives the two rice stages and the Sequences scene through the Play host with scripted commands
 * (load, wait, click, tap, show). Each test checks both the log text that Do returns and live
 * objects found in the scene. Stage loads a scene, sets the static challenge flag and waits out
 * the start, so each test begins in play. Clones counts the live copies of a prefab. Final scores
 * are read from MainController.resultScore once the result scene has loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// GohanStage01 (side dishes and tea), GohanStage02 (punching nori) and the Sequences animation.
public class GohanStageTests
{
    /// <summary>Loads the stage and starts play as the player does: Init (the 60-second timer) runs at the end.</summary>
    static Play Stage(string scene, bool challenge = false)
    {
        var play = new Play();
        // Set before the load so the stage is loaded in the wanted mode. Passing false also clears
        // a true left in this static field by an earlier test.
        MainController.isChallengeMode = challenge;
        play.Do("load " + scene);
        if (!challenge) play.Do("wait 0.1", "click GameStart"); // challenge skips the rule screen
        // Three seconds covers the start animation after GameStart (or after the load in
        // challenge), so the caller's next command already runs in play.
        play.Do("wait 3");
        return play;
    }

    /// <summary>
    /// Unity names each instance of a prefab after it with "(Clone)" appended, so this lists the
    /// live copies. Destroyed ones drop out of the list.
    /// </summary>
    static List<GameObject> Clones(string prefab) => Scenes.All().Where(g => g.name == prefab + "(Clone)").ToList();

    [Fact]
    public void Stage01PlaysToResultWithTheTeaTaken()
    {
        using var play = Stage("GohanStage01");
        // Two teas are taken 10 s apart, then 52 s more runs to about 62 s from the start, past
        // the 60-second timer.
        string output = play.Do("click GetOcha", "wait 10", "click GetOcha", "wait 52");
        // Each tea plays SE_GS1_1 once and adds one point, giving a final score of 2.
        Assert.Equal(2, Regex.Count(output, @"\[se\] SE_GS1_1"));
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(2, MainController.resultScore);
    }

    [Theory]
    [InlineData(false, 3)]
    [InlineData(true, 6)]
    public void Stage01BringsASideDishEvery3sAndTeaEvery2sOrEverySecondInChallenge(bool challenge, int teas)
    {
        using var play = Stage("GohanStage01", challenge);
        // In 6.5 s of play, a tea every 2 s gives 3 and a tea every second gives 6, while a side
        // dish every 3 s gives 2. Counting clones also shows that none has been removed yet.
        play.Do("wait 6.5");
        Assert.Equal(teas, Clones("ochaPrefab").Count);
        Assert.Equal(2, Scenes.All().Count(g => g.name.StartsWith("okazu") && g.name.EndsWith("(Clone)")));
    }

    [Theory]
    [InlineData(false, 3)]
    [InlineData(true, 1)]
    public void Stage01SideDishHitsTakeTheLivesThenEndThePlay(bool challenge, int lives)
    {
        using var play = Stage("GohanStage01", challenge);
        // One tea is taken first so the score is 1 and can still be checked after the play ends.
        play.Do("click GetOcha");
        // Every hit but the last takes a life without loading a scene: two hits with 3 lives, none
        // with 1.
        for (int i = 1; i < lives; i++) Assert.DoesNotContain("[scene]", play.Do("click HitOkazu", "wait 0.1"));
        var gm = Object.FindObjectOfType<GameManager_G05>();
        // Either way exactly one life icon is left here: 3 lives minus 2 hits, or the single
        // challenge life.
        Assert.False(gm.Life02.activeSelf);
        Assert.True(gm.Life01.activeSelf);
        // The last hit plays SE_GS1_2 and ends the play, and the tea point survives as the result.
        string output = play.Do("click HitOkazu", "wait 0.1");
        Assert.Contains("[se] SE_GS1_2", output);
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(1, MainController.resultScore);
    }

    [Fact]
    public void GoalGlidesToItsEndPointIn5s()
    {
        using var play = new Play();
        // Move is clicked without clicking GameStart.
        play.Do("load GohanStage01", "wait 0.1", "click Move", "wait 2.5");
        Transform goal = GameObject.Find("Goal").transform;
        // Halfway through the 5 s glide, y is 0.84, half of the 1.68 end point, which shows an
        // even rate from 0. It is checked to 2 decimals.
        Assert.Equal(0.84f, goal.localPosition.y, 2);
        play.Do("wait 2.5");
        Assert.Equal(1.68f, goal.localPosition.y, 2);
        play.Do("wait 1");
        // After 6 s the position equals the end point exactly, so the glide stops there and does
        // not overshoot.
        Assert.Equal(new Vector3(0, 1.68f, 0), goal.localPosition);
    }

    [Fact]
    public void Stage02PlaysToResultWithANoriPunched()
    {
        using var play = Stage("GohanStage02");
        // The first nori falls at the start and reaches the punch about 2.9 s later.
        string output = play.Do("wait 2.9", "tap 540 900", "wait 0.05");
        // One punched nori scores 1 and shows hitObj. The 59 s wait then runs past the timer,
        // keeping that point as the result.
        Assert.Equal("1", Object.FindObjectOfType<GameManager_G02>().ScoreText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(GameObject.Find("hitObj").activeSelf);
        output += play.Do("wait 59");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(1, MainController.resultScore);
    }

    [Fact]
    public void SecondTapWithin03sThrowsTheDoublePunch()
    {
        using var play = Stage("GohanStage02");
        var gm = Object.FindObjectOfType<GameManager_G02>();
        play.Do("tap 540 900");
        Assert.True(gm.punch.activeSelf);
        // A second tap right after the first replaces the punch with the double punch.
        play.Do("tap 540 900");
        Assert.False(gm.punch.activeSelf);
        Assert.True(gm.dowblepunch.activeSelf);
        play.Do("tap 540 900"); // a tap while the double punch lasts does nothing
        Assert.False(gm.punch.activeSelf);
        // Within 0.5 s the double punch is over and baseObj is fully opaque again.
        play.Do("wait 0.5");
        Assert.False(gm.dowblepunch.activeSelf);
        Assert.Equal(1f, gm.baseObj.GetComponent<SpriteRenderer>().color.a);
        // A single punch is gone within 0.3 s.
        play.Do("tap 540 900", "wait 0.3");
        Assert.False(gm.punch.activeSelf);
        // This tap comes 0.3 s after the last one, outside the window, so it throws a single punch
        // again.
        play.Do("tap 540 900");
        Assert.True(gm.punch.activeSelf);
        Assert.False(gm.dowblepunch.activeSelf);
    }

    [Fact]
    public void PunchedRiceBringsNoriEverySecondFor10s()
    {
        using var play = Stage("GohanStage02");
        var gm = Object.FindObjectOfType<GameManager_G02>();
        // The rice falls at 10 s and reaches the punch about 2.9 s later.
        play.Do("wait 12.9", "tap 540 900", "wait 0.1");
        // Punching the rice removes it and sets HasCome for the nori burst.
        Assert.Empty(Clones("comePrefab"));
        Assert.True(gm.HasCome);
        var nori = new HashSet<GameObject>();
        // Distinct nori are collected once a second, since each one may have left before the next
        // look.
        for (int s = 0; s < 10; s++) { play.Do("wait 1"); nori.UnionWith(Clones("noriPrefab")); }
        Assert.False(gm.HasCome);
        // That is about one nori a second over 10 s; the two extra allow for other nori falling in
        // the same time. HasCome is false again after the burst, and nothing has scored.
        Assert.InRange(nori.Count, 10, 12);
        Assert.Equal(0, MainController.resultScore);
    }

    [Theory]
    [InlineData(false, 17.9)]
    [InlineData(true, 6.9)]
    public void PunchedBombTakesALifeAndTheLastEndsThePlay(bool challenge, double arrives)
    {
        using var play = Stage("GohanStage02", challenge);
        // Bombs fall every 15 s, every 5 s in challenge, and reach the punch a little under 3 s later (2 s in challenge).
        string output = play.Do("wait " + (arrives - 0.1), "tap 540 900", "wait 0.1");
        // The tap came 0.1 s before arrival, at 17.8 s or 6.8 s (15 + 2.9 or 5 + 1.9, less 0.1),
        // so the bomb meets an active punch and SE_GS2_2 plays.
        Assert.Contains("[se] SE_GS2_2", output);
        // Challenge has one life, so the bomb ends the play there. Otherwise the bomb is removed
        // and only Life03 goes out.
        Assert.Equal(challenge, output.Contains("[scene] ResultScene"));
        if (!challenge)
        {
            Assert.Empty(Clones("bombPrefab"));
            var gm = Object.FindObjectOfType<GameManager_G02>();
            Assert.False(gm.Life03.activeSelf);
            Assert.True(gm.Life02.activeSelf);
        }
    }

    [Theory]
    [InlineData(false, 3f)]
    [InlineData(true, 4.5f)]
    public void FallingNoriGoesFasterInTheLast30sAndLeavesOffScreen(bool challenge, float speed)
    {
        using var play = Stage("GohanStage02", challenge);
        play.Do("wait 1");
        // After 1 s of play the first nori has dropped about one second's worth of its speed: 3
        // units, or 4.5 in challenge.
        GameObject first = Clones("noriPrefab").Single();
        // falls from y 6 to the punch at y -2.5 on a slope: 96 % to 100 % of the speed downwards
        Assert.InRange(6 - first.transform.position.y, speed * 0.95f, speed * 1.01f);
        // The total wait is 12.3 / speed s, e.g. 4.1 s at speed 3. By then it has dropped at least
        // 0.96 × 12.3 ≈ 11.8 units from y 6, to below -5.5.
        play.Do("wait " + (12.3f / speed - 1));
        Assert.True(first.transform.position.y < -5.5f);
        play.Do("wait " + (1.2f / speed));
        // 1.2 / speed s later it has been destroyed, and Unity's == reports a destroyed object as
        // null.
        Assert.True(first == null);
        // the first nori after the timer shows 30 falls fast
        var timer = Object.FindObjectOfType<GameManager_G02>().TimerText.GetComponent<UnityEngine.UI.Text>();
        while (timer.text != "30") play.Do("wait 0.05");
        // Captures the nori present when 30 shows, then polls in 0.02 s steps for the first new
        // one.
        var before = Clones("noriPrefab");
        while (Clones("noriPrefab").All(before.Contains)) play.Do("wait 0.02");
        GameObject fast = Clones("noriPrefab").Except(before).Single();
        play.Do("wait 1");
        // One second later it has fallen 1.5 times the speed: 4.5 units normally, 6.75 in
        // challenge.
        Assert.InRange(6 - fast.transform.position.y, speed * 1.5f * 0.95f, speed * 1.5f * 1.01f);
    }

    [Fact]
    public void SequencesRisesTurnsFlattensAndDriftsRightInFourLoops()
    {
        using var play = new Play();
        play.Do("load SequencesScene"); // its Start ran in the last of these frames: 1/60 s played
        Transform target = GameObject.Find("target").transform;
        // 0.98 s plus that 1/60 s brings play to about 1 s, with the target at (1, 2) and turned
        // to 135° about y.
        Assert.Contains("position=(1.00, 2.00, 0.00)", play.Do("wait 0.98", "show target"));
        Assert.Equal(135f, target.eulerAngles.y, 1);
        // At 2 s it reaches (2, 2) with its y scale flattened to 0.2.
        Assert.Contains("position=(2.00, 2.00, 0.00)", play.Do("wait 1", "show target"));
        Assert.Equal(0.2f, target.localScale.y, 3);
        // At 4 s it is back at (-2, -2) at full scale, and then it alternates every 2 s.
        Assert.Contains("position=(-2.00, -2.00, 0.00)", play.Do("wait 2", "show target"));
        Assert.Equal(1f, target.localScale.y, 3);
        Assert.Contains("position=(2.00, 2.00, 0.00)", play.Do("wait 2", "show target"));
        Assert.Contains("position=(-2.00, -2.00, 0.00)", play.Do("wait 2", "show target"));
        // After the fourth loop it stays at (-2, -2), and its y rotation is back at 0.
        Assert.Contains("position=(-2.00, -2.00, 0.00)", play.Do("wait 2", "show target"));
        Assert.Equal(0f, target.eulerAngles.y, 1);
    }
}
