// PanStage04 (toaster and milk, GameManager_P01) and PanStage05 (cards, GameManager_P04) played through the host.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanToasterCardsTests
{
    /// <summary>
    /// Returns the sprite name, or null when there is no sprite; ImageOf does the same for UI
    /// images.
    /// </summary>
    static string SpriteOf(GameObject g) => g.GetComponent<SpriteRenderer>().sprite?.name;
    static string ImageOf(GameObject g) => g.GetComponent<UnityEngine.UI.Image>().sprite?.name;

    // The milk level (Milk_0n shows level n-1) that matches the line drawn this round.
    static string MilkAtLine(GameManager_P01 gm) =>
        "Milk_0" + (Array.IndexOf(new[] { -628, -547, -458, -367, -293 }, (int)gm.Milk_Sen.transform.localPosition.y) + 2);

    static GameManager_P01 StartToaster(Play play, params string[] start)
    {
        // Loads the stage, waits 0.1 s, runs the start commands and returns its manager.
        play.Do(new[] { "load PanStage04", "wait 0.1" }.Concat(start).ToArray());
        return UnityEngine.Object.FindObjectOfType<GameManager_P01>();
    }

    [Fact]
    public void PanStage04_PlayedWellRunsToTimeUpAndStoresTheScore()
    {
        using var play = new Play();
        // Five lives after GameStart and the start animation.
        var gm = StartToaster(play, "click GameStart", "wait 3.1");
        Assert.Equal(5, gm.Hp);
        string output = "";
        // Up to 130 half-second steps, about 65 s, stopping early once the scene change destroys
        // the manager.
        for (int i = 0; i < 130 && gm != null; i++)
        {
            // Taps the toaster only while it shows Toaster_03.
            if (gm.Toaster.activeSelf && SpriteOf(gm.Toaster) == "Toaster_03") output += play.Do("click ToasterTap");
            // MilkAtLine finds the line's truncated local y in its table and adds 2. A line at
            // -458 is index 2, giving "Milk_04"; a y not in the table gives -1 and "Milk_01".
            if (SpriteOf(gm.Milk) == MilkAtLine(gm)) output += play.Do("click MilkTap");
            output += play.Do("wait 0.5");
        }
        // Each of the two OK log lines counts one point. The sum must match the stored score, and
        // the result scene loads exactly once.
        int scored = output.Split("パンOK").Length - 1 + output.Split("ミルクOK").Length - 1;
        Assert.True(scored >= 10, output);
        Assert.Equal(scored, MainController.resultScore);
        Assert.Contains("[se] SE03", output);
        Assert.Equal(1, output.Split("[scene] ResultScene").Length - 1);
    }

    [Fact]
    public void PanStage04_WrongTapBurntToastAndOverflowCostLivesAndRestartAfterTwoSeconds()
    {
        using var play = new Play();
        var gm = StartToaster(play, "click GameStart", "wait 3.1");
        // Tapping before the toast is done costs a life (5 to 4), shows ResultNG and resets the
        // bread to Pan_01.
        var output = play.Do("click ToasterTap");   // toast still white
        Assert.Equal(4, gm.Hp);
        Assert.False(gm.Life05.activeSelf);
        Assert.Equal("ResultNG", SpriteOf(gm.Toaster_Result));
        Assert.Equal("Pan_01", SpriteOf(gm.Pan));
        Assert.Contains("[se] SE_PS4_2", output);
        // The toaster restarts after 2 s: its ready line is absent after 1 s and present after 2,
        // with Toaster_01 shown again.
        Assert.DoesNotContain("パン準備完了", play.Do("wait 1"));
        output = play.Do("wait 1");
        Assert.Contains("パン準備完了", output);
        Assert.True(gm.Toaster.activeSelf);
        Assert.Equal("Toaster_01", SpriteOf(gm.Toaster));

        // A second early tap takes Hp to 3.
        play.Do("click ToasterTap", "wait 2");       // again: one more life, toast back
        Assert.Equal(3, gm.Hp);
        // If the milk happens to match the line, 2 s more moves it off so that the tap is wrong.
        if (SpriteOf(gm.Milk) == MilkAtLine(gm)) play.Do("wait 2");
        play.Do("click MilkTap");                    // milk below or above the line
        Assert.Equal(2, gm.Hp);
        Assert.Equal("ResultNG", SpriteOf(gm.Milk_Result));

        // With no taps, a burnt toast and an overflow take the last two lives, so the result loads
        // with 0 points.
        output = play.Do("wait 16");                 // no taps: the toast burns, the milk overflows
        Assert.Contains("パン失敗", output);
        Assert.Contains("ミルク失敗", output);
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(0, MainController.resultScore);
    }

    [Fact]
    public void PanStage04_ChallengeStartsAtOnceWithThreeLivesAndEndsWhenTheyAreGone()
    {
        using var play = new Play();
        // Set before the load: SE01 plays without GameStart, the rule screen is hidden, and play
        // has three lives with Life04 off.
        MainController.isChallengeMode = true;
        var gm = StartToaster(play);
        play.Do("wait 3");
        Assert.Contains("[se] SE01", play.Output);
        Assert.False(gm.CanvasRule.activeSelf);
        Assert.Equal(3, gm.Hp);
        Assert.False(gm.Life04.activeSelf);
        Assert.True(gm.Life03.activeSelf);
        var output = play.Do("wait 5");
        Assert.Contains("[se] SE_PS4_2", output);        // burnt after 5 s, not 9
        Assert.Contains("パン失敗", output);
        // The burn costs one life, 3 to 2, and 10 s more ends the play.
        Assert.Equal(2, gm.Hp);
        output = play.Do("wait 10");
        Assert.Contains("[scene] ResultScene", output);
    }

    [Fact]
    public void PanStage04_ContinueCarriesTheScoreAndEndsTheContinue()
    {
        using var play = new Play();
        // The continue starts from 7 points without GameStart.
        MainController.isContinue = true;
        MainController.resultScore = 7;
        var gm = StartToaster(play);
        // 8.5 s after the load the toaster shows Toaster_03, and tapping it adds one point, making
        // 8.
        play.Do("wait 3.1", "wait 5.4");
        Assert.Equal("Toaster_03", SpriteOf(gm.Toaster));
        play.Do("click ToasterTap", "wait 0.1");
        Assert.Equal("8", gm.ScoreText.GetComponent<UnityEngine.UI.Text>().text);
        // At time up, 8 is stored and isContinue is cleared.
        Assert.Contains("[scene] ResultScene", play.Do("wait 60"));
        Assert.Equal(8, MainController.resultScore);
        Assert.False(MainController.isContinue);
    }

    static GameManager_P04 StartCards(Play play, params string[] start)
    {
        play.Do(new[] { "load PanStage05", "wait 0.1" }.Concat(start).ToArray());
        return UnityEngine.Object.FindObjectOfType<GameManager_P04>();
    }

    static CardMoving Card(GameManager_P04 gm, int i) => gm.cards[i].GetComponent<CardMoving>();

    /// <summary>
    /// Returns the first active index after `after` that holds the type. Range(after + 1, 20 -
    /// after - 1) covers after + 1 to 19, e.g. after = 5 gives 6 to 19. First throws if there is no
    /// such card.
    /// </summary>
    static int Find(GameManager_P04 gm, int type, int after = -1) =>
        Enumerable.Range(after + 1, 20 - after - 1).First(i => Card(gm, i).cardtype == type && gm.cards[i].activeSelf);

    // The player taps where the card is seen on the screen.
    static string Tap(GameManager_P04 gm, int i)
    {
        // Uses the same 192-pixel mapping around 540 960 as Screen in the stage tests, rounded to
        // whole pixels.
        Vector3 p = gm.cards[i].transform.position;
        return "tap " + Mathf.RoundToInt(540 + p.x * 192) + " " + Mathf.RoundToInt(960 + p.y * 192);
    }

    /// <summary>
    /// Formats positions to three decimals and sorts them, so two sets compare equal when the same
    /// places are filled, whichever card fills each.
    /// </summary>
    static string[] Slots(System.Collections.Generic.IEnumerable<Vector3> at) =>
        at.Select(p => p.x.ToString("0.000") + " " + p.y.ToString("0.000")).OrderBy(p => p).ToArray();

    static string TapPair(Play play, GameManager_P04 gm, int type)
    {
        // b is searched after a, so the two taps land on different cards, with 1.1 s after each
        // tap.
        int a = Find(gm, type), b = Find(gm, type, a);
        return play.Do(Tap(gm, a), "wait 1.1", Tap(gm, b), "wait 1.1");
    }

    [Fact]
    public void PanStage05_PairScoresAndVanishesAndTimeUpKeepsTheFoundTypes()
    {
        using var play = new Play();
        var gm = StartCards(play, "click GameStart", "wait 3.1");
        // A normal round deals 10 cards.
        Assert.Equal(10, gm.cards.Count(c => c.activeSelf));
        int a = Find(gm, 4), b = Find(gm, 4, a);
        // The first tap turns the card, shows CardFront[3] for type 4 and plays SE_PS5_2.
        var output = play.Do(Tap(gm, a));
        Assert.True(Card(gm, a).isOpen);
        Assert.Equal("CardFront[3]", SpriteOf(gm.cards[a]));
        Assert.Contains("[se] SE_PS5_2", output);
        // The matching second card scores: SE_PS5_1 plays, both cards are finished, Maru01 shows
        // and the score is 1.
        output = play.Do("wait 1.1", Tap(gm, b), "wait 1.1");
        Assert.Contains("成功！", output);
        Assert.Contains("[se] SE_PS5_1", output);
        Assert.True(Card(gm, a).isFinish && Card(gm, b).isFinish);
        Assert.True(gm.Maru01.activeSelf);
        Assert.Equal("1", gm.ScoreText.GetComponent<UnityEngine.UI.Text>().text);
        play.Do(Tap(gm, a), "wait 1.1", Tap(gm, b), "wait 1.1");   // the circled pair can't be scored twice
        Assert.Equal("1", gm.ScoreText.GetComponent<UnityEngine.UI.Text>().text);
        // Afterwards both cards and the circle are hidden.
        Assert.False(gm.cards[a].activeSelf || gm.cards[b].activeSelf || gm.Maru01.activeSelf);
        // At time up, the found type 4 is kept in MainController.getcards.
        output = play.Do("wait 60");
        Assert.Contains("[scene] ResultScene", output);
        Assert.Equal(1, MainController.resultScore);
        Assert.Equal(new[] { 4 }, MainController.getcards);
    }

    [Fact]
    public void PanStage05_DifferentCardsTurnBackAndTheBurntCardShuffles()
    {
        using var play = new Play();
        var gm = StartCards(play, "click GameStart", "wait 3.1");
        int a = Find(gm, 4), b = Find(gm, 3);
        // Two different types turn back face down and score nothing.
        play.Do(Tap(gm, a), "wait 1.1", Tap(gm, b), "wait 1.1");
        Assert.False(Card(gm, a).isOpen || Card(gm, b).isOpen || Card(gm, a).isFinish);
        Assert.Equal("CardBack", SpriteOf(gm.cards[b]));
        Assert.Equal("0", gm.ScoreText.GetComponent<UnityEngine.UI.Text>().text);

        var before = gm.cards.Take(10).Select(c => c.transform.position).ToArray();
        // Tapping the burnt card (type 99) alone logs the shuffle, plays SE_PS5_3 and closes every
        // card.
        var output = play.Do(Tap(gm, Find(gm, 99)), "wait 1.1");      // burnt card alone
        Assert.Contains("焦げカードなのでシャッフル", output);
        Assert.Contains("[se] SE_PS5_3", output);
        Assert.DoesNotContain(gm.cards, c => c.GetComponent<CardMoving>().isOpen);
        int moving = Find(gm, 4);
        Assert.DoesNotContain("[se] SE_PS5_2", play.Do(Tap(gm, moving)));   // no card turns while they move
        Assert.False(Card(gm, moving).isOpen);
        // 1.5 s later at least one card has moved, yet the sorted slot lists match, so the cards
        // only trade places.
        play.Do("wait 1.5");
        Assert.Contains(Enumerable.Range(0, 10), i => gm.cards[i].transform.position != before[i]);
        Assert.Equal(Slots(before), Slots(gm.cards.Take(10).Select(c => c.transform.position)));   // one card a slot

        before = gm.cards.Take(10).Select(c => c.transform.position).ToArray();
        // 0.5 s more passes before this round. The burnt card as the second tap also shuffles and
        // closes the open card.
        output = play.Do("wait 0.5", Tap(gm, Find(gm, 8)), "wait 1.1", Tap(gm, Find(gm, 99)), "wait 1.1");   // burnt card second
        Assert.Contains("[se] SE_PS5_3", output);
        Assert.DoesNotContain(gm.cards, c => c.GetComponent<CardMoving>().isOpen);
        play.Do("wait 1.5");
        Assert.Contains(Enumerable.Range(0, 10), i => gm.cards[i].transform.position != before[i]);
    }

    [Fact]
    public void PanStage05_ContinueHidesFoundTypesAndAllPairsDealAgainAfterThreeSeconds()
    {
        using var play = new Play();
        MainController.isContinue = true;
        // The continue starts with 2 points and types 4 and 3 already found. Those two pairs stay
        // hidden, leaving 6 cards, and card 0 is marked finished.
        MainController.resultScore = 2;
        MainController.getcards = new System.Collections.Generic.List<int> { 4, 3 };
        var gm = StartCards(play, "wait 3.1");
        Assert.Equal(6, gm.cards.Count(c => c.activeSelf));
        Assert.True(Card(gm, 0).isFinish);
        // Two more pairs make 4 points.
        TapPair(play, gm, 7);
        TapPair(play, gm, 8);
        Assert.Equal("4", gm.ScoreText.GetComponent<UnityEngine.UI.Text>().text);
        // 2 s later only 2 cards remain. At 3 s all 10 are dealt again, face down and unfinished,
        // and type 4 scores again, making 5.
        play.Do("wait 2");
        Assert.Equal(2, gm.cards.Count(c => c.activeSelf));
        play.Do("wait 1");
        Assert.Equal(10, gm.cards.Count(c => c.activeSelf));
        Assert.DoesNotContain(gm.cards.Take(10), c => c.GetComponent<CardMoving>().isFinish || SpriteOf(c) != "CardBack");
        TapPair(play, gm, 4);
        Assert.Equal("5", gm.ScoreText.GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void PanStage05_ChallengeStartsAtOnceWithTwentyCards()
    {
        using var play = new Play();
        // Challenge starts without GameStart, hides the rule screen and deals 20 cards.
        MainController.isChallengeMode = true;
        var gm = StartCards(play, "wait 3.1");
        Assert.False(gm.CanvasRule.activeSelf);
        Assert.Equal(20, gm.cards.Count(c => c.activeSelf));
        TapPair(play, gm, 9);
        Assert.Contains("成功！", play.Output);
        play.Do("wait 60");
        // Only the type found in this play, 9, is stored.
        Assert.Equal(new[] { 9 }, MainController.getcards);
    }

    [Fact]
    public void RuleScreensFollowTheSystemLanguage()
    {
        using var play = new Play();
        // The lang command switches the language before each load: English picks the _E rule
        // sprites, Japanese the _J ones.
        play.Do("lang English");
        Assert.Equal("Stage4_RuleText_E", ImageOf(StartToaster(play).Rule_Text));
        Assert.Equal("Stage5_RuleText_E", ImageOf(StartCards(play).Rule_Text));
        play.Do("lang Japanese");
        Assert.Equal("Stage4_Img_J", ImageOf(StartToaster(play).Rule_StageName));
        Assert.Equal("Stage5_RuleText_J", ImageOf(StartCards(play).Rule_Text));
    }
}
