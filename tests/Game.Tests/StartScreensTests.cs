// The first screens played through the host: opening, title, stage select, test stage select, sound.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own Play, which starts the game in a new temporary data folder with the
/// given prefs, Japanese as the system language, Random seeded with 1 and the game's statics reset.
/// Assertions then read the host's printed lines. The assembly turns off parallel runs because
/// every Play redirects the shared Console and resets the shared statics.
/// </summary>
public class StartScreensTests
{
    /// <summary>
    /// The printed color of a locked button. The tests pair it with stages that are not yet open.
    /// </summary>
    const string Dim = "color=RGBA(0.392, 0.392, 0.392, 1.000)";
    /// <summary>
    /// The printed color of an open button. Each "show" line is matched with one of these two
    /// strings appended, so a change in the printed color format breaks both.
    /// </summary>
    const string Lit = "color=RGBA(1.000, 1.000, 1.000, 1.000)";

    /// <summary>
    /// Taps(n) builds 2n commands, each tap followed by a three-second wait. For example, Taps(4)
    /// gives eight commands, which is enough for four page changes with their fades.
    /// </summary>
    static string[] Taps(int n) => Enumerable.Range(0, n).SelectMany(_ => new[] { "click TapScreen", "wait 3" }).ToArray();

    // ---- Opening ----

    [Fact]
    public void FirstStartPlaysFivePagesThenLoadsTitle()
    {
        // No prefs are given, so LaunchApp is missing and the game treats this as a first start.
        using var play = new Play();
        // The first wait lets page one fade in. Its sprite ends in _J because Play sets Japanese
        // before booting.
        var first = play.Do("wait 3", "show Op01_1", "click TapScreen", "wait 3", "show Op01_1");
        Assert.Contains("[show] Op01_1: active sprite=Op01_1_J", first);
        Assert.Contains("[show] Op01_1: inactive", first);
        var rest = play.Do(Taps(4));
        // The whole Output since boot is searched, so the five opening sounds must appear once
        // each and in order 1 to 5.
        var se = Regex.Matches(play.Output, @"\[se\] SE_OPENING0(\d)").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, se);
        Assert.Contains("[scene] TitleScene", rest);
        Assert.DoesNotContain("[scene] TitleScene", first);
    }

    /// <summary>
    /// A stored LaunchApp of 1 stands for an earlier run. Title is expected after a tenth of a
    /// second, with no opening sound.
    /// </summary>
    [Fact]
    public void LaterStartSkipsOpeningButTitleCanReplayIt()
    {
        using var play = new Play(("LaunchApp", 1));
        play.Do("wait 0.1");
        Assert.Contains("[scene] TitleScene", play.Output);
        Assert.DoesNotContain("SE_OPENING01", play.Output);
        var replay = play.Do("click Select_Opening", "wait 2", "show Op01_1");
        Assert.Contains("[se] SE_OPENING01", replay);
        Assert.Contains("[show] Op01_1: active", replay);
    }

    /// <summary>
    /// Timing check: after 0.95 s the fade-in must be done, with alpha at 1. After a further 0.1 s,
    /// a tap and 0.95 s, the fade-out must be done, with alpha at 0. Another 1.05 s brings page
    /// two, Opening02, fully shown.
    /// </summary>
    [Fact]
    public void FadesEndWithinASecondAndPagesChangeSprite()
    {
        using var play = new Play();
        // The object is looked up before any wait. Host.Boot in the constructor has already built
        // the opening scene.
        var img = GameObject.Find("OpeningImg");
        var fade = img.GetComponent<FadeController>();
        play.Do("wait 0.95");
        Assert.False(fade.isFadeIn);
        Assert.Equal(1f, img.GetComponent<Image>().color.a);
        play.Do("wait 0.1", "click TapScreen", "wait 0.95");
        Assert.False(fade.isFadeOut);
        Assert.Equal(0f, img.GetComponent<Image>().color.a);
        play.Do("wait 0.1", "wait 0.95");
        Assert.Equal("Opening02", img.GetComponent<Image>().sprite.name);
        Assert.Equal(1f, img.GetComponent<Image>().color.a);
    }

    [Fact]
    public void TapDuringFadeIsIgnored()
    {
        using var play = new Play();
        // At 0.5 s the first fade-in is still running, so the tap must play no SE01 and leave page
        // one showing.
        var output = play.Do("wait 0.5", "click TapScreen", "wait 3", "show Op01_1");
        Assert.DoesNotContain("[se] SE01", output);
        Assert.Contains("[show] Op01_1: active", output);
    }

    [Fact]
    public void LanguagePicksOpeningSprites()
    {
        using var play = new Play();
        // Switching language before the first wait changes the sprite suffix from _J to _K. Two
        // taps reach page Op02.
        var output = play.Do("lang Korean", "wait 3", "show Op01_2", "click TapScreen", "wait 3", "click TapScreen", "wait 3", "show Op02");
        Assert.Contains("[show] Op01_2: active sprite=Op01_2_K", output);
        Assert.Contains("[show] Op02: active sprite=Op02_K", output);
    }

    // ---- Title ----

    [Fact]
    public void TitleModesLoadStageSelect()
    {
        using var play = new Play(("LaunchApp", 1));
        var output = play.Do("wait 0.1", "click SelectMode_Gohan", "wait 0.1");
        Assert.Contains("[scene] SelectStageScene", output);
        Assert.True(MainController.isModeGohan);
        // The host can load the title directly. Choosing Pan must reset the static mode flag that
        // the earlier Gohan choice set.
        output = play.Do("load TitleScene", "wait 0.1", "click SelectMode_Pan", "wait 0.1", "show CanvasPanStage");
        Assert.False(MainController.isModeGohan);
        Assert.Contains("[show] CanvasPanStage: active", output);
    }

    [Fact]
    public void SoundSettingIsStoredAndRestoredOnNextStart()
    {
        // Each Play has its own data folder, so the second block gets no carry-over. It gives
        // SoundState 1 itself to stand for the value the first block stored. A value of 1 means
        // sound off, and 0 means sound on.
        using (var play = new Play(("LaunchApp", 1)))
        {
            var output = play.Do("wait 0.1", "click Select_Setting", "show SoundButton");
            Assert.Equal(1, play.Pref("SoundState"));
            Assert.Contains("[bgm] stop BGM01", output);
            Assert.Contains("sprite=Sound_OFF", output);
        }
        using (var play = new Play(("LaunchApp", 1), ("SoundState", 1)))
        {
            var output = play.Do("wait 0.1", "show SoundButton");
            Assert.Contains("sprite=Sound_OFF", output);
            Assert.DoesNotContain("[bgm] play", output);
            output = play.Do("click Select_Setting");
            Assert.Equal(0, play.Pref("SoundState"));
            Assert.Contains("[bgm] play BGM01", output);
        }
    }

    [Fact]
    public void ChallengeWaitsForAClearedStory()
    {
        // Without ClearStory_G the challenge button is dim and clicking it loads nothing.
        using (var play = new Play(("LaunchApp", 1)))
        {
            var output = play.Do("wait 0.1", "show ChallengeModeButtton", "click SelectMode_Challenge", "wait 0.1");
            Assert.Contains("[show] ChallengeModeButtton: active sprite=none " + Dim, output);
            Assert.DoesNotContain("ModeSelectScene", output);
        }
        using (var play = new Play(("LaunchApp", 1), ("ClearStory_G", 1)))
        {
            var output = play.Do("wait 0.1", "show ChallengeModeButtton", "click SelectMode_Challenge", "wait 0.1");
            Assert.Contains("[show] ChallengeModeButtton: active sprite=none " + Lit, output);
            Assert.Contains("[scene] ModeSelectScene", output);
            Assert.True(MainController.isChallengeMode);
            // Picking a normal mode from the title must clear isChallengeMode again.
            play.Do("load TitleScene", "wait 0.1", "click SelectMode_Gohan");
            Assert.False(MainController.isChallengeMode);
        }
    }

    [Fact]
    public void TitleLanguageAppsTenjinAndQuit()
    {
        using var play = new Play(("LaunchApp", 1));
        // The tenjin connect count is exact: a title start that connects twice, or a reload that
        // skips it, fails this.
        var output = play.Do("lang English", "wait 0.1", "show TitleText", "click Select_OtherApps", "load TitleScene", "wait 0.1");
        Assert.Contains("[show] TitleText: active sprite=Title_E", output);
        Assert.Contains("[url] https://apps.example", output);
        Assert.Equal(2, Regex.Matches(output, @"\[tenjin\] connect").Count);
        Assert.Contains("[quit]", play.Do("key Escape"));
        // A second Play is started while the first is still open. Disposal runs in reverse order,
        // so this one restores the first Play's writer and the first then restores the real
        // console.
        using var again = new Play(("LaunchApp", 1));
        Assert.Contains("[quit]", again.Do("wait 0.1", "click QuitGame"));
    }

    // ---- Stage select ----

    [Fact]
    public void StageOpensOnlyAfterThePreviousIsCleared()
    {
        // With CLEAR_P at 2 the third stage is open and the fourth is not: CLEAR_P n opens stages
        // up to n+1. Index 2 in the button array is stage 3.
        using var play = new Play(("LaunchApp", 1), ("CLEAR_P", 2));
        var output = play.Do("wait 0.1", "click SelectMode_Pan", "wait 0.1", "show pan_stageButtons[2]", "show pan_stageButtons[3]",
            "click PushStageSelectButton 4", "wait 0.1");
        Assert.Contains("[show] pan_stageButtons[2]: active sprite=none " + Lit, output);
        Assert.Contains("[show] pan_stageButtons[3]: active sprite=none " + Dim, output);
        Assert.DoesNotContain("PanStage04", output);
        // A locked stage click must leave selectStage at its reset value of 0.
        Assert.Equal(0, MainController.selectStage);
        Assert.Contains("[scene] PanStage03", play.Do("click PushStageSelectButton 3", "wait 0.1"));
        Assert.Equal(3, MainController.selectStage);
    }

    [Fact]
    public void ChallengeCountsChallengeClears()
    {
        // Challenge mode reads CL_CLEAR_P, here 1, rather than CLEAR_P, here 5. Stage 3 therefore
        // stays dim even though the story has passed it.
        using var play = new Play(("LaunchApp", 1), ("ClearStory_P", 1), ("CLEAR_P", 5), ("CL_CLEAR_P", 1));
        var output = play.Do("wait 0.1", "click SelectMode_Challenge", "wait 0.1", "show pan_stageButtons[2]", "show Special_Pan",
            "click PushStageSelectButton 3", "wait 0.1", "click PushBackSelectButton", "wait 0.1");
        Assert.Contains("[show] pan_stageButtons[2]: active sprite=none " + Dim, output);
        Assert.Contains("[show] Special_Pan: active sprite=SpecialImg_Hatena", output);
        Assert.DoesNotContain("PanStage03", output);
        // Two ModeSelectScene lines are expected: one from entering challenge and one from the
        // back button. The back button returns there instead of the title.
        Assert.Equal(2, Regex.Matches(output, @"\[scene\] ModeSelectScene").Count);

        // Switching to Gohan inside challenge uses the Gohan challenge count. None is stored, so
        // stage 2 is locked and the Pan special image is hidden.
        output = play.Do("click SelectGameMode_Gohan", "show gohan_stageButtons[1]", "show BackImage", "show Special_Pan",
            "click PushStageSelectButton 2", "wait 0.1");        // no rice challenge cleared yet
        Assert.Contains("[show] Special_Pan: inactive", output);
        Assert.Contains("[show] gohan_stageButtons[1]: active sprite=none " + Dim, output);
        Assert.Contains("[show] BackImage: active sprite=Back_Gohan", output);
        Assert.DoesNotContain("GohanStage02", output);
    }

    [Fact]
    public void BossGalleryOpensAfterStageFive()
    {
        // The Pan boss image depends on Gohan clears. At CLEAR_G 4 it is dim, and neither click
        // loads a scene or sets SPECIAL_P.
        using (var play = new Play(("LaunchApp", 1), ("CLEAR_G", 4)))
        {
            var output = play.Do("wait 0.1", "click SelectMode_Gohan", "wait 0.1", "show BossImage_Pan",
                "click SelectPan_Boss", "click PushSpecialPan", "wait 0.1");
            Assert.Contains("[show] BossImage_Pan: active sprite=none " + Dim, output);
            Assert.DoesNotContain("TransformScene", output);
            Assert.DoesNotContain("MenuScene", output);
            Assert.Equal(0, play.Pref("SPECIAL_P"));
        }
        // At CLEAR_G 5 opening the Pan special stores SPECIAL_P as 1 and clears the SPECIAL_P_NEW
        // mark.
        using (var play = new Play(("LaunchApp", 1), ("CLEAR_G", 5), ("SPECIAL_P_NEW", 1)))
        {
            var output = play.Do("wait 0.1", "click SelectMode_Gohan", "wait 0.1", "show BossImage_Pan", "click PushSpecialPan");
            Assert.Contains("[show] BossImage_Pan: active sprite=none " + Lit, output);
            Assert.Equal(1, play.Pref("SPECIAL_P"));
            Assert.Equal(0, play.Pref("SPECIAL_P_NEW"));
            play.Do("load SelectStageScene", "wait 0.1");
            Assert.Contains("[scene] TransformScene", play.Do("click SelectGohan_Boss", "wait 0.1"));
        }
    }

    [Fact]
    public void SelectButtonsBackMenuAndModeSwitch()
    {
        using var play = new Play(("LaunchApp", 1));
        var output = play.Do("wait 0.1", "click SelectMode_Pan", "wait 0.1", "click SelectGameMode_Gohan",
            "show CanvasGohanStage", "show CanvasPanStage");
        Assert.True(MainController.isModeGohan);
        Assert.Contains("[show] CanvasGohanStage: active", output);
        Assert.Contains("[show] CanvasPanStage: inactive", output);
        // The static is set by hand so the test can check that the menu button resets it to 0.
        MainController.collection_back_type = 2;
        Assert.Contains("[scene] MenuScene", play.Do("click PushMenuSelectButton", "wait 0.1"));
        Assert.Equal(0, MainController.collection_back_type);
        Assert.Contains("[scene] TitleScene", play.Do("load SelectStageScene", "wait 0.1", "click PushBackSelectButton", "wait 0.1"));
    }

    [Fact]
    public void OtherLanguagesGetOtherStageButtons()
    {
        // In English the stage buttons use the _Other sprites and the speech bubble uses the _E
        // suffix.
        using var play = new Play(("LaunchApp", 1));
        var output = play.Do("lang English", "wait 0.1", "click SelectMode_Gohan", "wait 0.1", "show gohan_stageButtons[4]", "show Fukidashi_Gohan");
        Assert.Contains("sprite=Gohan_StageButton05_Other", output);
        Assert.Contains("sprite=Fukidashi_Gohan_E", output);
    }

    // ---- Test stage select ----

    [Fact]
    public void TestSelectOpensAnyStageInItsMode()
    {
        // The test select scene is loaded straight from the host. Each button sets both the mode
        // flag and selectStage before loading.
        using var play = new Play(("LaunchApp", 1));
        Assert.Contains("[scene] GohanStage05", play.Do("wait 0.1", "load TestGameSelectScene", "click GohanStageSelectButton 5", "wait 0.1"));
        Assert.True(MainController.isModeGohan);
        Assert.Equal(5, MainController.selectStage);
        Assert.Contains("[scene] PanStage04", play.Do("load TestGameSelectScene", "click PanStageSelectButton 4", "wait 0.1"));
        Assert.False(MainController.isModeGohan);
    }

    // ---- Sound ----

    [Fact]
    public void TitleAndSelectPlayBgm1StagesBgm2()
    {
        using var play = new Play(("LaunchApp", 1));
        var output = play.Do("wait 0.1", "click SelectMode_Pan", "wait 0.1");
        // BGM01 must start only once across title and stage select; the select screen must not
        // restart it.
        Assert.Single(Regex.Matches(output, @"\[bgm\] play BGM01"));
        output = play.Do("load PanStage01", "wait 0.1");
        Assert.Contains("[bgm] stop BGM01", output);
        Assert.Contains("[bgm] play BGM02", output);
    }

    [Fact]
    public void EachSoundNumberHasItsOwnClip()
    {
        using var play = new Play(("LaunchApp", 1));
        var sound = GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundManager>();
        play.Do("wait 0.1");
        // Offset taken after the wait, so only the 42 PlaySE calls below are counted.
        int from = play.Output.Length;
        for (int n = 1; n <= 42; n++) sound.PlaySE(n);
        var clips = Regex.Matches(play.Output.Substring(from), @"\[se\] (\S+)").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(42, clips.Count);
        // 42 distinct names means no two sound numbers share a clip.
        Assert.Equal(42, clips.Distinct().Count());
    }

    [Fact]
    public void SoundOffKeepsEverythingSilent()
    {
        // With SoundState 1 stored, no music or effect may print from title through stage load.
        using var play = new Play(("LaunchApp", 1), ("SoundState", 1));
        var output = play.Do("wait 0.1", "click SelectMode_Gohan", "wait 0.1", "click PushStageSelectButton 1", "wait 0.1");
        Assert.Contains("[scene] GohanStage01", output);
        Assert.DoesNotContain("[bgm] play", output);
        Assert.DoesNotContain("[se]", output);
    }

    [Fact]
    public void ScreensPlayOnWithoutASoundObject()
    {
        // No LaunchApp is stored, so boot plays the opening. P01_Item_1 is stored before the
        // transform step below, which expects exactly one placed object.
        using var play = new Play(("P01_Item_1", 1));
        // The Sound-tagged object is destroyed before any wait, so every following screen runs
        // without it.
        Object.Destroy(GameObject.FindGameObjectWithTag("Sound"));
        var output = play.Do(new[] { "wait 0.1", "load OpeningScene", "wait 3" }.Concat(Taps(5)).ToArray());
        Assert.Contains("[scene] TitleScene", output);                            // the opening's five pages
        // The press at 540,1200 followed by release places the tapped item before moving right.
        play.Do("load TransformScene", "wait 0.1", "click StartTransform", "click TapItem_A", "press 540 1200", "release",
            "click SelectRight");
        Assert.Single(Object.FindObjectOfType<TransformManager>().putObjects);
        // 3.1 s after GameStart the game must be in PLAY mode.
        play.Do("load PanStage01", "wait 0.1", "click GameStart", "wait 3.1");
        Assert.Equal(GameManager.GAME_MODE.PLAY, Object.FindObjectOfType<GameManager>().gameMode);
        // The whole output since boot must hold no exception line, even with the Sound object
        // gone.
        Assert.DoesNotContain("[exception]", play.Output);
    }
}
