// The result screen, the collection menu and the boss screen, played through the host.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a Play, drives scenes with its text commands, then reads the live scene
/// objects, the command output and the stored prefs to check the result, collection and boss
/// screens.
/// </summary>
public class CollectionTests
{
    /// <summary>
    /// First throws when no object in the scene has the name, so a misspelt or missing object fails
    /// the test here. Every helper below goes through this lookup.
    /// </summary>
    static GameObject Get(string name) => Scenes.All().First(g => g.name == name);
    static bool On(string name) => Get(name).activeInHierarchy;
    static string Img(string name) => Get(name).GetComponent<Image>().sprite.name;
    static string Sr(string name) => Get(name).GetComponent<SpriteRenderer>().sprite.name;
    static string Txt(string name) => Get(name).GetComponent<Text>().text;
    /// <summary>
    /// Tests that write saved pictures make picture n an n by n texture, so this width tells which
    /// saved file a slot shows.
    /// </summary>
    static int Width(string name) => Get(name).GetComponent<Image>().sprite.texture.width;

    /// <summary>
    /// The tuple writes all four static MainController fields before ResultScene loads, so the
    /// scene opens with this mode, stage, score and challenge flag. Each call reloads the scene, so
    /// one test can call it several times in a row.
    /// </summary>
    static void Result(Play play, bool gohan, int stage, int score, bool challenge = false)
    {
        (MainController.isModeGohan, MainController.selectStage, MainController.resultScore, MainController.isChallengeMode) = (gohan, stage, score, challenge);
        play.Do("load ResultScene", "wait 0.1");
    }

    // ---- 5. Result ----

    [Fact]
    public void StageOverShowsClearWindowWithBandItem()
    {
        using var play = new Play();
        MainController.selectStage = 1;
        // Stage 1 in bread mode ends with score 300. That score gives item 2 of stage 1, which is
        // stored as P01_Item_2, shown as sprite index 1, and sets CLEAR_P to 1.
        var output = play.Do("load PanStage01", "wait 0.1", "click GameStart", "wait 3.1", "click GetFloat 300", "click OutArea", "wait 0.1");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal("300", Txt("ScoreText"));
        Assert.Equal("こげたベーコン", Txt("ItemText"));
        Assert.Equal("pan_Item_Img[1]", Img("ItemImage"));
        Assert.Equal(1, play.Pref("P01_Item_2"));
        Assert.Equal(1, play.Pref("CLEAR_P"));
    }

    [Theory]
    [InlineData(true, 4, 49, null)]
    [InlineData(true, 4, 50, "G04_Item_1")]
    [InlineData(true, 1, 19, "G01_Item_3")]
    [InlineData(false, 1, 100, null)]
    [InlineData(false, 5, 8, "P05_Item_4")]
    public void ThresholdDecidesGameOverElseScoreBandGivesItem(bool gohan, int stage, int score, string item)
    {
        // CLEAR_G starts at 5 and CLEAR_P is absent, which the last assertion treats as 0.
        using var play = new Play(("CLEAR_G", 5));
        Result(play, gohan, stage, score);
        Assert.Equal(item == null, On("GameOverFace"));
        Assert.Equal(item != null, On("ScoreText"));
        // Searching the whole prefs file for "_Item_" shows that a game-over row stored no item at
        // all, not merely a different one.
        Assert.Equal(item != null, File.ReadAllText(Path.Combine(play.DataPath, "PlayerPrefs.txt")).Contains("_Item_"));
        if (item != null) Assert.Equal(1, play.Pref(item));
        // In rice mode CLEAR_G stays 5 even after a clear of stage 4 or stage 1. In bread mode a
        // game over leaves 0, and the stage 5 clear with score 8 stores 5.
        Assert.Equal(gohan ? 5 : item == null ? 0 : stage, play.Pref(gohan ? "CLEAR_G" : "CLEAR_P")); // never lowered
    }

    [Fact]
    public void ChallengeKeepsBestScoreAndChallengeProgress()
    {
        // A stored best of 9 for bread stage 3 is compared first with a score of 5 and then with a
        // score of 12.
        using var play = new Play(("Best_P_S3", 9));
        Result(play, false, 3, 5, true);
        Assert.Equal("9", Txt("BestScoreText"));
        Assert.False(On("ItemImage"));
        // A challenge clear records progress under CL_CLEAR_P only, shows no item and leaves the
        // normal CLEAR_P at 0.
        Assert.Equal(3, play.Pref("CL_CLEAR_P"));
        Assert.Equal(0, play.Pref("CLEAR_P"));
        Result(play, false, 3, 12, true);
        Assert.Equal("12", Txt("BestScoreText"));
        Assert.Equal(12, play.Pref("Best_P_S3"));
    }

    [Fact]
    public void ItemNameAndButtonsFollowTheLanguage()
    {
        using var play = new Play();
        play.Do("lang English");
        Result(play, false, 1, 300);
        Assert.Equal("Burnt Bacon", Txt("ItemText"));
        // Rice stage 2 with score 3 is a game over, so the English sprites with the _E suffix
        // appear on the game-over screen.
        Result(play, true, 2, 3);
        Assert.Equal("GameOverText_E", Sr("GameOverText"));
        Assert.Equal("RetryButton_E", Img("RetryButton"));
    }

    [Fact]
    public void BackGoesToTitleCollectionToMenuWithBackType()
    {
        using var play = new Play();
        Result(play, true, 2, 22);
        Assert.Contains("[scene] TitleScene", play.Do("click SelectBack", "wait 0.1"));
        Result(play, true, 2, 22);
        Assert.Contains("[scene] MenuScene", play.Do("click SelectCollection", "wait 0.1"));
        // Back type 1 is the value that the theory further down maps back to ResultScene.
        Assert.Equal(1, MainController.collection_back_type);
    }

    [Fact]
    public void WatchedRewardContinuesWithScoreUnwatchedLeavesScreen()
    {
        using var play = new Play();
        Result(play, false, 1, 300);
        // After the reward button, the 3.2 second wait and the OutArea click resume stage 1 with
        // the earlier 300 still on the score text.
        var output = play.Do("click SelectReword", "wait 3.2", "click OutArea", "wait 0.1");
        Assert.Contains("[scene] PanStage01", output);
        Assert.Equal("300", Txt("ScoreText"));
        // The variable is set for the whole test process and is not reset here. The video then
        // reports an early stop: a message appears, no scene loads, and Retry still restarts the
        // stage.
        System.Environment.SetEnvironmentVariable("AD_VIDEO_RESULT", "FAILURE");
        output = play.Do("click SelectReword", "wait 0.1");
        Assert.Contains("途中で終了した", output);
        Assert.DoesNotContain("[scene]", output);
        Assert.Contains("[scene] PanStage01", play.Do("click SelectRetry", "wait 0.1"));
    }

    [Fact]
    public void ShareSendsTextLinkAndPictureLineEscapesText()
    {
        using var play = new Play();
        Result(play, true, 2, 22);
        var output = play.Do("click SelectTwitter", "click SelectLine");
        // The share line is cut at its fixed prefix, and the rest is checked for mode, stage,
        // score, link and the rice-mode picture path under streamingAssetsPath.
        string share = output.Replace("\r", "").Split("[share] text=アプリ #")[1];
        Assert.Contains("\nごはんモード ステージ2クリア! 記録 22 \nDL↓ url=http://share.example/app image="
            + Application.streamingAssetsPath + "/sns_g.png", share);
        string url = output.Split('\n').First(l => l.StartsWith("[url] "));
        // The LINE message is percent-encoded with lowercase hex; only its start and its end are
        // checked.
        Assert.StartsWith("[url] http://line.naver.jp/R/msg/text/?%e3%82%a2", url);
        Assert.EndsWith("DL%e2%86%92%20http%3a%2f%2fshare.example%2fapp", url.TrimEnd());
        Result(play, false, 1, 0);
        // Bread stage 1 with score 0 is a game over, and its share text carries an empty image.
        Assert.Contains("ゲームオーバー\nDL↓ url=http://share.example/app image=\n", play.Do("click SelectTwitter").Replace("\r", ""));
    }

    // ---- 6. Collection ----

    [Fact]
    public void CollectionLightsStoredItemsAndOpensNewEnding()
    {
        // Owning P01_Item_2 lights collection slot 1 white while slot 0 stays black. WIN_P opens
        // the bread win picture both in its frame and enlarged.
        using var play = new Play(("P01_Item_2", 1), ("WIN_P", 1));
        play.Do("load MenuScene", "wait 0.1");
        Assert.Equal(Color.white, Get("pan_stageItem[1]").GetComponent<Image>().color);
        Assert.Equal(Color.black, Get("pan_stageItem[0]").GetComponent<Image>().color);
        Assert.Equal("result_p_win", Img("Tyoshoku_Waku01_Result"));
        Assert.True(On("KakudaiImg"));
        Assert.Equal("result_p_win", Img("KakudaiImgContents"));
    }

    [Fact]
    public void NewEndingsOpenOnePerVisitAndChangeTypeSwitchesMode()
    {
        // Slot index is (stage − 1) × 4 + (item − 1), so G03_Item_1 gives (3 − 1) × 4 + 0 = 8,
        // matching gohan_stageItem[8] below.
        using var play = new Play(("WIN_G", 1), ("DRAW_G", 1), ("G03_Item_1", 1));
        MainController.isModeGohan = true;
        play.Do("load MenuScene", "wait 0.1");
        Assert.Equal("result_g_win", Img("KakudaiImgContents"));
        // With two new endings, the first visit shows the win picture and leaves DRAW_G_NEW at 0.
        // The draw picture only appears on the next visit.
        Assert.Equal(0, play.Pref("DRAW_G_NEW"));
        play.Do("load MenuScene", "wait 0.1");
        Assert.Equal("result_g_draw", Img("KakudaiImgContents"));
        Assert.Equal(Color.white, Get("gohan_stageItem[8]").GetComponent<Image>().color);
        // Switching to bread mode closes the enlarged picture, swaps the item panels and the
        // background, and hides the result frame, which has no bread ending stored.
        play.Do("click ChangeType");
        Assert.False(On("KakudaiImg"));
        Assert.True(On("PanItems"));
        Assert.False(On("GohanItems"));
        Assert.Equal("Back_pan", Img("BackGround"));
        Assert.False(On("Tyoshoku_Waku01_Result"));
    }

    [Fact]
    public void HintAfterRewardLeavesTabsWorking()
    {
        using var play = new Play();
        // Hint 3 hides the main canvas and shows the lose hint; after closing it, the
        // transformation tab still opens.
        play.Do("load MenuScene", "wait 0.1", "click HintSelect 3");
        Assert.False(On("CanvasUI"));
        Assert.Equal("HintText_Lose", Img("HintText"));
        play.Do("click HintClose", "click SelectHenshin");
        Assert.True(On("Tab_Henshin"));
        System.Environment.SetEnvironmentVariable("AD_VIDEO_RESULT", "FAILURE");
        // With the video set to fail, hint 1 leaves the hint canvas closed, and the item tab still
        // responds.
        play.Do("click HintSelect 1", "click SelectItem");
        Assert.False(On("CanvasHint"));
        Assert.True(On("Tab_Item"));
    }

    [Fact]
    public void TransformationPicturesFourToAPageNewestFirst()
    {
        using var play = new Play(("CUSTOM_P", 5));
        // Five pictures of widths 1 to 5 are written before the menu loads, matching CUSTOM_P = 5.
        for (int n = 1; n <= 5; n++)
            File.WriteAllBytes(Path.Combine(play.DataPath, "customize_p_" + n + ".png"), new Texture2D(n, n).EncodeToPNG());
        play.Do("load MenuScene", "wait 0.1", "click SelectHenshin");
        Assert.True(On("Henshin_Right"));
        // The newest picture comes first, so page one holds widths 5, 4, 3 and 2 in slots 01 to
        // 04.
        Assert.Equal(5, Width("Henshin_Img01"));
        Assert.Equal(2, Width("Henshin_Img04"));
        Sprite shown = Get("Henshin_Img01").GetComponent<Image>().sprite;
        // Page two holds only picture 1, so its second frame is hidden.
        play.Do("click HenshinRight", "click HenshinRight", "wait 0.1");
        Assert.True(shown == null && shown.texture == null);   // the page's pictures are let go when it is redrawn
        Assert.Equal(1, Width("Henshin_Img01"));
        Assert.False(On("Henshin_Waku02"));
        // Back on page one, enlarging slot 2 shows picture 4. The left arrow is hidden because no
        // page lies before the first.
        play.Do("click HenshinLeft", "click Result_ImgBig 2");
        Assert.Equal(4, Width("KakudaiImgContents"));
        Assert.False(On("Henshin_Left"));
        // Closing the enlarged view leaves page one with all four frames shown.
        play.Do("click Kakudai_Close true");
        Assert.True(On("Henshin_Waku04"));
    }

    [Theory]
    [InlineData(0, "SelectStageScene")]
    [InlineData(1, "ResultScene")]
    [InlineData(2, "ModeSelectScene")]
    public void BackGoesWhereCollectionWasOpenedFrom(int type, string scene)
    {
        using var play = new Play();
        MainController.collection_back_type = type;
        // Back type 0 returns to stage select, 1 to the result screen and 2 to mode select.
        Assert.Contains("[scene] " + scene, play.Do("load MenuScene", "wait 0.1", "click PushBackSelectButton", "wait 0.1"));
    }

    // ---- 7. Boss screen ----

    int pos;

    /// <summary>
    /// pos is the item id in tray slot A. xUnit creates a new class instance for each test, so pos
    /// starts at 0 every time. The loops scroll until id is one of the five visible ids, then tap
    /// that slot letter and drop the item at (x, y). For example, id 7 from pos 0 takes three right
    /// clicks (pos 3) and taps E, since 7 − 3 = 4.
    /// </summary>
    string Put(Play play, int id, int x = 540, int y = 1200)
    {
        for (; id < pos; pos--) play.Do("click SelectLeft");
        for (; id > pos + 4; pos++) play.Do("click SelectRight");
        return play.Do("click TapItem_" + "ABCDE"[id - pos], "press " + x + " " + y, "release");
    }

    /// <summary>
    /// Looked up on each use because every scene load brings a new TransformManager.
    /// </summary>
    static TransformManager Boss => Object.FindObjectOfType<TransformManager>();

    [Fact]
    public void WinningBoardIsSavedAndShownInCollection()
    {
        // Items 3 and 4 of each of the five rice stages are owned. With id = (stage − 1) × 4 +
        // item − 1 these are ids 2, 3, 6, 7 and so on up to 18, 19, the ten placed below.
        using var play = new Play(Enumerable.Range(1, 5).SelectMany(s => new[] { ("G0" + s + "_Item_3", 1), ("G0" + s + "_Item_4", 1) }).ToArray());
        MainController.isModeGohan = true;
        play.Do("load TransformScene", "wait 0.1", "click StartTransform");
        foreach (int id in new[] { 2, 3, 6, 7, 10, 11, 14, 15, 18, 19 }) Put(play, id);
        var output = play.Do("click SelectOK", "wait 0.1");
        Assert.Contains("勝ち！", output);
        Assert.Contains("[scene] EndingScene", output);
        Assert.Equal(1, play.Pref("WIN_G"));
        play.Do("load MenuScene", "wait 0.1");
        Assert.Equal("result_g_win", Img("KakudaiImgContents"));
        // The board picture saved on the win is the first picture in the collection, 800 pixels
        // wide.
        Assert.Equal(800, Width("Henshin_Img01"));
    }

    [Fact]
    public void CopyKeptInsideBoardRemovedOutsideAndSlotShownAgain()
    {
        using var play = new Play(("P01_Item_1", 1), ("P01_Item_2", 1));
        play.Do("load TransformScene", "wait 0.1", "click StartTransform");
        // Dropped at (700, 1100), the copy stays on the board and its tray slot hides.
        play.Do("click TapItem_A", "press 540 1200", "move 700 1100", "release");
        Assert.Single(Boss.putObjects);
        Assert.False(On("ItemA"));
        // Dropped at (540, 300), the copy is removed, so the count stays at one and slot B shows
        // again.
        play.Do("click TapItem_B", "press 540 1200", "move 540 300", "release", "wait 0.1");
        Assert.Single(Boss.putObjects);
        Assert.True(On("ItemB"));
        // Dragging the placed copy to the right screen edge removes it, which brings back slot A
        // and dims the OK button to alpha 100/255.
        play.Do("press 700 1100", "move 1079 1100", "release", "wait 0.1");
        Assert.Empty(Boss.putObjects);
        Assert.True(On("ItemA"));
        Assert.Equal(100 / 255f, Get("OKButton").GetComponent<Image>().color.a, 3);
    }

    [Fact]
    public void RiceFaceRefusesItemsBreadTakesThem()
    {
        using var play = new Play(("G01_Item_1", 1), ("P01_Item_1", 1));
        MainController.isModeGohan = true;
        play.Do("load TransformScene", "wait 0.1", "click StartTransform");
        // The same item dropped at y 880 is refused in rice mode but taken at y 1200. In bread
        // mode, y 880 is accepted.
        Put(play, 0, 540, 880);
        Assert.Empty(Boss.putObjects);
        Put(play, 0, 540, 1200);
        Assert.Single(Boss.putObjects);
        MainController.isModeGohan = false;
        play.Do("load TransformScene", "wait 0.1", "click StartTransform");
        Put(play, 0, 540, 880);
        Assert.Single(Boss.putObjects);
    }

    [Theory]
    [InlineData(new[] { 0, 1, 4, 5, 8 }, "LOSE_P", 3)]
    [InlineData(new[] { 0, 1, 4, 5, 2 }, "DRAW_P", 2)]
    public void FiveToTenItemsJudgedAndNumberedPictureSaved(int[] ids, string key, int ending)
    {
        // All 20 bread items are owned: i maps to P0{i / 4 + 1}_Item_{i % 4 + 1}, so i = 8 is
        // P03_Item_1. CUSTOM_P = 2 makes the saved picture number 3.
        using var play = new Play(Enumerable.Range(0, 20).Select(i => ("P0" + (i / 4 + 1) + "_Item_" + (i % 4 + 1), 1)).Append(("CUSTOM_P", 2)).ToArray());
        play.Do("load TransformScene", "wait 0.1", "click StartTransform");
        foreach (int id in ids.Take(4)) Put(play, id);
        // Four placed items are too few, so OK does not leave the board.
        Assert.DoesNotContain("[scene]", play.Do("click SelectOK", "wait 0.1"));
        Put(play, ids[4]);
        Assert.Contains("[scene] EndingScene", play.Do("click SelectOK", "wait 0.1"));
        Assert.Equal(1, play.Pref(key));
        // ids {0, 1, 4, 5, 8} give the lose ending, numbered 3, and {0, 1, 4, 5, 2} give the draw
        // ending, numbered 2.
        Assert.Equal(ending, MainController.ending_type);
        Assert.Equal(3, play.Pref("CUSTOM_P"));
        Assert.True(File.Exists(Path.Combine(play.DataPath, "customize_p_3.png")));
    }

    [Fact]
    public void TrayScrollsWithinItsTwentyItemsAndHidesPlacedOnes()
    {
        using var play = new Play(("G01_Item_1", 1));
        MainController.isModeGohan = true;
        // Only item 0 is owned, so tapping slot B (id 1) creates no dragged object tagged MoveObj.
        play.Do("load TransformScene", "wait 0.1", "click StartTransform", "click TapItem_B");
        Assert.DoesNotContain(Scenes.All(), g => g.tag == "MoveObj");
        Put(play, 0);
        // This click and the ones below bypass Put, so pos no longer tracks the tray. Nothing
        // calls Put after this point.
        play.Do("click SelectLeft");
        Assert.False(On("ItemA")); // placed, so not in the tray
        play.Do("click SelectRight");
        Assert.True(On("ItemA"));
        // Twenty right clicks stop where slot E shows the last item, 19, leaving slot A at 15 = 20
        // − 5.
        play.Do(Enumerable.Repeat("click SelectRight", 20).ToArray());
        Assert.Equal("gohan_items[15]", Img("ItemA"));
        Assert.Equal("gohan_items[19]", Img("ItemE"));
        // Fifteen left clicks return slot A to item 0, which is placed and therefore hidden.
        play.Do(Enumerable.Repeat("click SelectLeft", 15).ToArray());
        Assert.False(On("ItemA"));
    }
}
