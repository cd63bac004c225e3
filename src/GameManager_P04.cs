/*
 * Runs a timed card-pairing stage: it shows a language-specific rule screen, then a start
 * animation, then sets up a fixed board of 10 cards (20 in challenge mode) and counts down 60
 * seconds. Update lets the player turn a card over only while no check or shuffle is pending, and
 * CheckResult runs one second later to score a matching pair, flip back a mismatch, or shuffle the
 * board when a type-99 card was turned. State is shared with MainController through static fields:
 * the mode flags are read, and the score and the set of cleared card types are written so a
 * continued game can restore them. The steps are chained with Invoke by method name, so renaming
 * CheckResult, ResetCard, FinishSuffle, StartAnimation or FinishAnimation breaks the chain without
 * any compile error.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_P04 : GameManager
{
    // Canvas
    public GameObject CanvasUI;
    /// <summary>
    /// The rule canvas is shown first; the game canvas stays hidden until FinishAnimation.
    /// </summary>
    public GameObject CanvasRule;
    public GameObject CanvasGame;
    //ゲーム舞台　ルール説明
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    /// <summary>
    /// Only Stage5_Img_J and Stage5_RuleText_J are used by the fallback branch in Start, so any
    /// language not tested there gets the Japanese images.
    /// </summary>
    public Sprite Stage5_Img;
    public Sprite Stage5_Img_J;
    public Sprite Stage5_RuleText_J;
    public Sprite Stage5_RuleText_E;
    public Sprite Stage5_RuleText_K;
    public Sprite Stage5_RuleText_S;
    public Sprite Stage5_RuleText_T;

    // 戻るボタン
    public GameObject BackButton;

    // ゲーム開始
    public GameObject StartText;
    /// <summary>
    /// There is no Japanese start sprite, because StartAnimation leaves the sprite already on
    /// StartText when no language branch matches.
    /// </summary>
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;

    // スコアテキスト
    public GameObject ScoreText;
    // タイマーテキスト
    public GameObject TimerText;
    // カード
    public GameObject[] cards;

    /// <summary>
    /// Life icons, where Life0N stands for the Nth remaining HP point; Failed hides them from the
    /// top down.
    /// </summary>
    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;
    public GameObject Life04;
    public GameObject Life05;

    //　答えだよ。
    public GameObject Maru01;
    public GameObject Maru02;
    /// <summary>
    /// One point per matched pair; it carries over through MainController.resultScore when
    /// continuing.
    /// </summary>
    private int Score;
    public int Hp;
    /// <summary>
    /// Remaining seconds, set to 60 by Init and lowered once per second by loop.
    /// </summary>
    private int Timer;
    /// <summary>
    /// Number of cards in play (10 or 20); it stays 0 until Init, which makes CheckDobleOpen return
    /// false before then.
    /// </summary>
    private int max_card;
    /// <summary>
    /// Blocks clicks while a CheckResult call or a shuffle is pending.
    /// </summary>
    bool isLoading;

    // サウンドマネージャー
    GameObject SoundManager;

    void Start()
    {
        /* ルール説明 */
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_T;
        }
        else
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_J;
        }
        Life01.SetActive(false);
        Life02.SetActive(false);
        Life03.SetActive(false);
        Life04.SetActive(false);
        Life05.SetActive(false);
        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);
        CanvasGame.SetActive(false);

        // サウンドマネージャーを探す
        SoundManager = GameObject.FindGameObjectWithTag("Sound");

        // The sound object is optional, so every sound call is guarded against it being absent.
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }

        // チャレンジモードの場合はシャッフル画面をスキップ
        // コンティニュー時もスキップ
        if (MainController.isChallengeMode || MainController.isContinue)
        {
            // Otherwise the rule screen stays up until the public GameStart is called.
            GameStart();
        }
    }

    /// <summary>
    /// Never exits; after GAMEOVER it keeps waking each second without changing Timer.
    /// </summary>
    IEnumerator loop()
    {
        while (true)
        {
            // 1秒毎にタイマーを-1する
            yield return new WaitForSeconds(1);

            // ゲームプレイ中は毎秒時間を減らす
            if (gameMode != GAME_MODE.GAMEOVER)
            {
                Timer--;
                if (Timer <= 0)
                {
                    // The cleared types must be saved before GameOver so that a continue can
                    // restore them through setgetCards.
                    checkFinishCards();
                    Timer = 0;
                    TimerText.GetComponent<Text>().text = "" + Timer;
                    gameMode = GAME_MODE.GAMEOVER;
                    MainController.resultScore = Score;

                    GameOver();
                }
                else if (Timer == 4)
                {
                    // A one-off sound plays when four seconds remain.
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// クリア済みカードのタイプを記憶しておく
    /// </summary>
    void checkFinishCards()
    {
        // Collects the distinct types of finished cards; the inner loop skips a type already in
        // the list.
        List<int> checkList = new List<int>();

        for (int i=0; i < max_card; i++)
        {
            if (cards[i].GetComponent<CardMoving>().isFinish)
            {
                bool bCheck = false;

                for(int j=0; j < checkList.Count; j++)
                {
                    if(checkList[j] == cards[i].GetComponent<CardMoving>().cardtype)
                    {
                        bCheck = true;
                    }
                }

                if (bCheck == false)
                {
                    checkList.Add(cards[i].GetComponent<CardMoving>().cardtype);
                }
            }
        }

        if (MainController.isChallengeMode == false)
        {
            // The normal board has four pairable types (3, 4, 7, 8), so 4 types means every pair
            // is gone and an empty list is stored instead; in the code here a type-99 card never
            // becomes finished.
            if (checkList.Count == 4)
            {
                MainController.getcards = new List<int>();
            }
            else
            {
                MainController.getcards = checkList;
            }
        }
        else
        {
            // The challenge board has nine pairable types (1 to 9), so 9 works the same way as the
            // 4 above.
            if (checkList.Count == 9)
            {
                MainController.getcards = new List<int>();
            }
            else
            {
                MainController.getcards = checkList;
            }
        }

        Debug.Log("count:" + checkList.Count);
    }

    GameObject getClickObject()
    {
        GameObject result = null;
        //マウスでクリックした時
        if (Input.GetMouseButtonDown(0))
        {
            // OverlapPoint converts the screen position of the mouse to a world point and returns
            // the 2D collider there, or nothing when the press hits empty space.
            Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (col)
            {
                result = col.transform.gameObject;
            }
        }
        // Returns null on every frame where the left button was not just pressed.
        return result;
    }
    public void Success()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(34);
        }
        Score += 1;
    }
    public void Failed()
    {
        Hp -= 1;
        // Each lost point hides the icon above the remaining HP, for example going from 5 to 4
        // hides Life05.
        if(Hp == 4)
        {
            Life05.SetActive(false);
        }else if(Hp == 3)
        {
            Life04.SetActive(false);
        }
        else if (Hp == 2)
        {
            Life03.SetActive(false);
        }
        else if (Hp == 1)
        {
            Life02.SetActive(false);
        }

        // Reaching 0 or below ends the game immediately and stores the score for the result
        // screen.
        if (0 >= Hp)
        {
            Life01.SetActive(false);
            gameMode = GAME_MODE.GAMEOVER;
            MainController.resultScore = Score;
            GameOver();
        }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Init()
    {
        // ライフ表示
        Life01.SetActive(true);
        Life02.SetActive(true);
        Life03.SetActive(true);
        Life04.SetActive(true);
        Life05.SetActive(true);
        // Both mode branches below also set Hp to 1 and hide all five icons, so the only
        // difference between modes is max_card.
        Timer = 60;
        // Every card starts hidden, and only the first max_card are shown again, so cards 10 to 19
        // stay off in normal mode.
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].SetActive(false);
        }


        if (MainController.isChallengeMode == false)
        {
            max_card = 10;
            Hp = 1;
            Life01.SetActive(false);
            Life02.SetActive(false);
            Life03.SetActive(false);
            Life04.SetActive(false);
            Life05.SetActive(false);
        }
        else
        {
            max_card = 20;
            Hp = 1;
            Life01.SetActive(false);
            Life02.SetActive(false);
            Life03.SetActive(false);
            Life04.SetActive(false);
            Life05.SetActive(false);
        }
        gameMode = GAME_MODE.PLAY;
        // Types must be set before setgetCards, because it matches saved types against cardtype.
        setCardType();

        for (int i = 0; i < max_card; i++)
        {
            cards[i].SetActive(true);
        }
        if (MainController.isContinue)
        {
            Score = MainController.resultScore;
            // Continue reuses the stored score and hides the cards whose types were cleared
            // before.
            setgetCards();
        }
        else
        {
            Score = 0;
        }
        // 常に監視するのでCoroutineを呼び出す
        StartCoroutine(loop());
    }

    /// <summary>
    /// クリアしていたカード情報を反映させる
    /// </summary>
    void setgetCards()
    {
        List<int> getcardsData = MainController.getcards;
        Debug.Log("count:" + getcardsData.Count);

        for (int i = 0; i < max_card; i++){
            for (int j = 0; j < getcardsData.Count; j++)
            {
                // For example, a saved list of [3, 7] in normal mode hides cards 1, 7, 2 and 9.
                if (getcardsData[j] == cards[i].GetComponent<CardMoving>().cardtype)
                {
                    cards[i].GetComponent<CardMoving>().isFinish = true;
                    cards[i].GetComponent<CardMoving>().isOpen = false;
                    cards[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// カードの種類を設定する
    /// </summary>
    void setCardType()
    {
        // Fixed layout: indices 0 to 9 hold types 3, 4, 7 and 8 twice plus two type-99 cards, and
        // indices 10 to 19 hold types 1, 2, 5, 6 and 9 twice. Shuffle moves the cards around but
        // never changes these types.
        cards[0].GetComponent<CardMoving>().cardtype = 4;
        cards[1].GetComponent<CardMoving>().cardtype = 3;
        cards[2].GetComponent<CardMoving>().cardtype = 7;
        cards[3].GetComponent<CardMoving>().cardtype = 99;
        cards[4].GetComponent<CardMoving>().cardtype = 8;
        cards[5].GetComponent<CardMoving>().cardtype = 4;
        cards[6].GetComponent<CardMoving>().cardtype = 99; // 焦げカード
        cards[7].GetComponent<CardMoving>().cardtype = 3;
        cards[8].GetComponent<CardMoving>().cardtype = 8;
        cards[9].GetComponent<CardMoving>().cardtype = 7;

        cards[10].GetComponent<CardMoving>().cardtype = 9;
        cards[11].GetComponent<CardMoving>().cardtype = 1;
        cards[12].GetComponent<CardMoving>().cardtype = 2;
        cards[13].GetComponent<CardMoving>().cardtype = 9;
        cards[14].GetComponent<CardMoving>().cardtype = 6;
        cards[15].GetComponent<CardMoving>().cardtype = 2;
        cards[16].GetComponent<CardMoving>().cardtype = 1;
        cards[17].GetComponent<CardMoving>().cardtype = 5;
        cards[18].GetComponent<CardMoving>().cardtype = 6;
        cards[19].GetComponent<CardMoving>().cardtype = 5;
    }
    
    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // プレイ中の処理
        if (gameMode != GAME_MODE.PLAY)
        {
            return;
        }

        ScoreText.GetComponent<Text>().text = "" + Score;
        // Timer is clamped to 0 in loop, so the text never shows a negative value.
        if (Timer >= 0)
        {
            TimerText.GetComponent<Text>().text = "" + Timer;
        }

        if (isLoading == false)
        {
            bool isClick = false;
            GameObject g = getClickObject();

            if (g != null)
            {
                if (g.tag == "Card")
                {
                    // Cards that are already face up or already cleared cannot be tapped; clicks
                    // on objects without the "Card" tag are ignored.
                    if (g.GetComponent<CardMoving>().isOpen || g.GetComponent<CardMoving>().isFinish) { isClick = false; }
                    else { isClick = true; }
                }
                if (isClick)
                {
                    // すでに2枚出していたら無視する
                    if (CheckDobleOpen() == false)
                    {
                        g.GetComponent<CardMoving>().Tap();
                        isLoading = true;  // 判定中は判定しない
                        if (SoundManager != null)
                        {
                            SoundManager.GetComponent<SoundManager>().PlaySE(35);
                        }
                        // One second lets the card show its face before CheckResult evaluates it.
                        Invoke("CheckResult", 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the matched pair and both markers after the delay, so the circles stay visible over
    /// the cards until then.
    /// </summary>
    IEnumerator MaruAnimation(float waitTime, int p01, int p02)
    {
        yield return new WaitForSeconds(waitTime);
        cards[p01].SetActive(false);
        cards[p02].SetActive(false);
        Maru01.SetActive(false);
        Maru02.SetActive(false);
    }

    /// <summary>
    /// 盤面リセット
    /// </summary>
    public void ResetCard()
    {
        // Calls CardMoving.Reset on every card in play and reactivates them, which brings cleared
        // pairs back for another round.
        for (int i = 0; i < max_card; i++)
        {
            cards[i].GetComponent<CardMoving>().Reset();
            cards[i].SetActive(true);
        }
    }

    void CheckResult()
    {
        isLoading = false;  // シャッフルするときはShuffleがまた立てる
        // Two open cards means a pair to judge; otherwise only a lone type-99 card needs handling,
        // in the else branch.
        if (CheckDobleOpen())
        {
            int firstType = 0;
            int firstIndex = 0;
            bool bInit = false;

            bool bSuccess = false;
            for (int i = 0; i < max_card; i++)
            {
                if (cards[i].GetComponent<CardMoving>().isOpen)
                {
                    // firstType stays 0 until the first open card is found; all card types are
                    // positive, so 0 works as "none yet".
                    if (firstType > 0)
                    {
                        // For example, cards 0 and 5 (both type 4) score, and both are marked
                        // finished and closed so the flip-back loop below skips them.
                        if (firstType == cards[i].GetComponent<CardMoving>().cardtype)// 成功
                        {
                            Debug.Log("成功！");
                            bSuccess = true;
                            Success();
                            cards[i].GetComponent<CardMoving>().isFinish = true;
                            cards[i].GetComponent<CardMoving>().isOpen = false;
                            cards[firstIndex].GetComponent<CardMoving>().isFinish = true;
                            cards[firstIndex].GetComponent<CardMoving>().isOpen = false;

                            // ○
                            Maru01.transform.localPosition = cards[i].transform.localPosition;
                            Maru02.transform.localPosition = cards[firstIndex].transform.localPosition;
                            Maru01.SetActive(true);
                            Maru02.SetActive(true);

                            StartCoroutine(MaruAnimation(2f, i, firstIndex));
                            // カードは一時消そう
                            break;
                        }
                        else if (cards[i].GetComponent<CardMoving>().cardtype == 99)
                        {
                            bInit = true;
                            break;
                        }
                    }
                    else
                    {
                        // A type-99 card as the first open card triggers a shuffle at once,
                        // whatever the second card is.
                        if (cards[i].GetComponent<CardMoving>().cardtype == 99)
                        {
                            bInit = true;
                            break;
                        }
                        firstType = cards[i].GetComponent<CardMoving>().cardtype;
                        firstIndex = i;
                    }
                }
            }
            // 失敗
            for (int i = 0; i < max_card; i++)
            {
                // Anything still open is flipped back here: both cards of a mismatch, or the cards
                // left open when a type-99 card was found.
                if (cards[i].GetComponent<CardMoving>().isOpen)
                {
                    cards[i].GetComponent<CardMoving>().Tap();
                }
            }
            if (bInit)
            {
                CheckDobleOpen();
                Shuffle();

            }
            // 成功のみ
            else if (bSuccess)
            {
                int checkCount = 0;
                for (int i = 0; i < max_card; i++)
                {
                    if (cards[i].GetComponent<CardMoving>().isFinish)
                    {
                        checkCount++;
                    }
                }
                // Counting finished cards: 8 is every non-99 card in normal mode and 18 in
                // challenge mode. The 3-second delay outlasts MaruAnimation's 2 seconds, so the
                // last pair is hidden before the board comes back.
                if ((MainController.isChallengeMode == false) && checkCount == 8)
                {
                    Invoke("ResetCard", 3f);
                }
                else if ((MainController.isChallengeMode == true) && checkCount == 18)
                {
                    Invoke("ResetCard", 3f);
                }
            }
        }
        else
        {
            bool bInit = false;
            for (int i = 0; i < max_card; i++)
            {
                // A single open type-99 card is closed again and triggers a shuffle without
                // waiting for a second card.
                if (cards[i].GetComponent<CardMoving>().isOpen && cards[i].GetComponent<CardMoving>().cardtype == 99)
                {
                    Debug.Log("焦げカードなのでシャッフル");
                    cards[i].GetComponent<CardMoving>().Tap();
                    bInit = true;
                    break;
                }
            }
            if (bInit)
            {
                Shuffle();
            }
        }
    }

    void Shuffle()
    {
        // Keeps clicks blocked until FinishSuffle runs, even though CheckResult has just cleared
        // the flag.
        isLoading = true;
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(36);
        }
        // 入れ替えはカードの行き先どうしで行う（前の入れ替えの移動はまだ終わっていない）
        Vector3[] goal = new Vector3[max_card];
        for (int i = 0; i < max_card; i++)
        {
            goal[i] = cards[i].transform.localPosition;
        }
        // Each card i swaps destinations with a card chosen at random, and goal tracks the swaps
        // so later picks use the updated destinations. Random.Range with ints excludes max_card,
        // so the index is always valid; when ramdomnum equals i, both tweens target the same
        // point. Cleared, hidden cards are moved as well.
        for (int i = 0; i < max_card; i++)
        {
            int ramdomnum = Random.Range(0, max_card);
            Transform p1 = cards[i].GetComponent<Transform>();
            Transform p2 = cards[ramdomnum].GetComponent<Transform>();
            Vector3 goal1 = goal[i];
            Vector3 goal2 = goal[ramdomnum];
            goal[i] = goal2;
            goal[ramdomnum] = goal1;
            // The first path point bends the route outward by a factor of 1.5 (goal1.x with
            // goal2.y), so the card arcs before it reaches its new place.
            Vector3[] path1 = new Vector3[] {
                new Vector3(goal1.x * 1.5f, goal2.y * 1.5f, goal1.z),
                new Vector3(goal2.x, goal2.y, goal2.z),
            };
            Vector3[] path2 = new Vector3[] {
                new Vector3(goal2.x * 1.5f, goal1.y * 1.5f, goal2.z),
                new Vector3(goal1.x, goal1.y, goal1.z),
            };

            p2.DOLocalPath(path2, 1.5f, PathType.CatmullRom).SetEase(Ease.OutQuad);
            p1.DOLocalPath(path1, 1.5f, PathType.CatmullRom).SetEase(Ease.OutQuad);
        }
        // The 2-second wait outlasts the 1.5-second tweens before clicks are allowed again.
        Invoke("FinishSuffle", 2f);

    }
    public void FinishSuffle()
    {
        isLoading = false;
    }

    /// <summary>
    /// 2枚めくっているか
    /// true == 2枚めくっている
    /// false == 2枚めくってない
    /// </summary>
    /// <returns></returns>
    bool CheckDobleOpen()
    {
        if (max_card == 0)
        {
            return false;
        }
        int checkcount = 0;
        for (int i = 0; i < max_card; i++)
        {
            if (cards[i].GetComponent<CardMoving>().isOpen)
            {
                checkcount++;
            }
        }
        // Counts open cards over the whole board, so any count of 2 or more returns true.
        if (checkcount >= 2)
        {
            return true;
        }
        return false;
    }

    public void GameStart()
    {
        CanvasUI.SetActive(true);
        // The HUD stays hidden during the start animation and is shown by FinishAnimation.
        BackButton.SetActive(false);
        ScoreText.SetActive(false);
        TimerText.SetActive(false);
        StartText.SetActive(false);
        CanvasRule.SetActive(false);
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().StopBGM();
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        // Start sequence: after 1 second StartAnimation runs, and 2 seconds after that
        // FinishAnimation calls Init, which starts play.
        Invoke("StartAnimation", 1f);
    }
    void StartAnimation()
    {
        /* ゲームスタート */
        if (Application.systemLanguage == SystemLanguage.English)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_S;
        }

        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_T;
        }

        StartText.SetActive(true);
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(2);
        }
        Invoke("FinishAnimation", 2f);
    }

    void FinishAnimation()
    {
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartText.SetActive(false);
        CanvasGame.SetActive(true);
        // Init also sets gameMode to PLAY, so Update ignores input until this point.
        Init();
    }
}
