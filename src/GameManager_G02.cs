/*
 * Runs a timed catching round in which nori, rice and bomb objects are spawned from prefabs and
 * configured by SendMessage, while the player taps to punch. Start shows a localized rules screen,
 * and GameStart chains StartAnimation and FinishAnimation through Invoke; FinishAnimation calls
 * Init, which spawns one nori and starts loop. The loop ticks once per second, driving the spawn
 * counters and the 60-second timer, while Update runs the single or double punch state and
 * refreshes the score and timer text. GetNori, GetCome and HitBomb are public entry points that
 * add score, start the rice bonus or take a life. Time up or the loss of the last life stores
 * Score in MainController.resultScore and calls GameOver.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_G02 : GameManager
{
    // ゲーム用
    public GameObject baseObj;
    public GameObject CanvasUI;
    // ルール用
    public GameObject CanvasRule;
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    public Sprite Stage2_Img;
    public Sprite Stage2_Img_J;
    public Sprite Stage2_RuleText_J;
    public Sprite Stage2_RuleText_E;
    public Sprite Stage2_RuleText_K;
    public Sprite Stage2_RuleText_S;
    public Sprite Stage2_RuleText_T;

    public GameObject BackButton;
    public GameObject StartAnime;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;

    public GameObject ScoreText;
    public GameObject TimerText;

    // 生成オブジェクト
    public GameObject noriPrefab;
    public GameObject comePrefab;
    public GameObject bombPrefab;

    // ダブルタップ
    public GameObject punch;
    public GameObject dowblepunch;
    public GameObject hitObj;

    /// <summary>
    /// Set by the first press, and cleared once the 0.3 s window ends or the second press lands.
    /// </summary>
    private bool isDoubleTapStart;
    /// <summary>
    /// True from a completed double tap until ResetPlayerState runs 0.5 s later; new presses are
    /// ignored while it is set.
    /// </summary>
    private bool isDoubleTapFinish;

    /// <summary>
    /// Seconds since the first press, accumulated from the following frame.
    /// </summary>
    private float doubleTapTime;

    /// <summary>
    /// Loop ticks between nori spawns: 3 normally, and 1 during the rice bonus.
    /// </summary>
    private int NoriFallTime = 3;
    private int NoriFallCount;    

    /// <summary>
    /// Ticks elapsed in the rice bonus, where a value of 10 means no bonus is running. GetCome sets
    /// it to 0.
    /// </summary>
    private int ComeTime = 10;
    private int ComeFallCount;

    /// <summary>
    /// Bomb spawn counter, with a threshold of 5 in challenge mode and 15 otherwise.
    /// </summary>
    private int BombFallCount;

    /// <summary>
    /// While this is true, no rice spawns and nori fall every tick.
    /// </summary>
    public bool HasCome; // 米を取った状態

    /// <summary>
    /// Lives left: 3 normally, or 1 in challenge mode.
    /// </summary>
    private int BombHp;

    private int Score;

    private int Timer;

    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;

    GameObject SoundManager;

    // Start is called before the first frame update
    void Start()
    {
        // 言語ボタンの画像の切り替え
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_T;
        }
        else
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_J;
        }

        // Life icons stay hidden until Init shows them for the round.
        Life01.SetActive(false);
        Life02.SetActive(false);
        Life03.SetActive(false);
        baseObj.SetActive(false);
        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);   //ルール実装

        SoundManager = GameObject.FindGameObjectWithTag("Sound");

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }

        // Challenge and continue runs skip the rules screen.
        if (MainController.isChallengeMode || MainController.isContinue)
        {
            GameStart();
        }
    }

    /// <summary>
    /// Spawns one nori at the origin and configures it by message with the challenge-mode flag, a
    /// speed-up once 30 s or less remain, and a random fall type from 0 to 5.
    /// </summary>
    private void NoriFall()
    {
        GameObject NoriObj = Instantiate(noriPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        // 難易度調整(チャレンジモード)
        if (MainController.isChallengeMode)
        {
            NoriObj.gameObject.SendMessage("setChallengeMode", true);
        }

        // 後半になると落下スピードアップ
        if (Timer <= 30)
        {
            NoriObj.gameObject.SendMessage("setFast", true);
        }

        // 左からか右からか
        int RandomNum = Random.Range(0, 6);
        NoriObj.gameObject.SendMessage("setFallType", RandomNum);
    }

    /// <summary>
    /// Follows the same pattern as NoriFall for rice, with a fall type from 0 to 2.
    /// </summary>
    private void ComeFall()
    { 
    GameObject ComeObj = Instantiate(comePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        // 難易度調整(チャレンジモード)
        if (MainController.isChallengeMode)
        {
            ComeObj.gameObject.SendMessage("setChallengeMode", true);
        }

        // 後半になると落下スピードアップ
        if (Timer <= 30)
        {
            ComeObj.gameObject.SendMessage("setFast", true);
        }

        // 左からか右からか真ん中から
        int RandomNum = Random.Range(0, 3);
        ComeObj.gameObject.SendMessage("setFallType", RandomNum);
    }

    /// <summary>
    /// Follows the same pattern for bombs, with a fall type from 0 to 2.
    /// </summary>
    private void BombFall()
    {
        GameObject BombObj = Instantiate(bombPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        // 難易度調整(チャレンジモード)
        if (MainController.isChallengeMode)
        {
            BombObj.gameObject.SendMessage("setChallengeMode", true);
        }

        // 後半になると落下スピードアップ
        if (Timer <= 30)
        {
            BombObj.gameObject.SendMessage("setFast", true);
        }

        // 左からか右からか真ん中から
        int RandomNum = Random.Range(0, 3);
        BombObj.gameObject.SendMessage("setFallType", RandomNum);
    }

    //生成するオブジェクトをシーケンスする
    private IEnumerator loop()
    {
        // Once per second while not in GAMEOVER, it spawns by counter, advances the rice bonus,
        // then counts the timer down. Spawning runs before the decrement, so the final second
        // still spawns.
        while (true)
        {
            yield return new WaitForSeconds(1f); // 1秒待機
                                                 // ここしたにメソッド呼び出し

            if (gameMode != GAME_MODE.GAMEOVER)
            {
                // With NoriFallTime 3, nori appear on every third tick; with 1, they appear on
                // every tick.
                NoriFallCount++;
                if (NoriFallCount >= NoriFallTime)
                {
                    NoriFallCount = 0;
                    NoriFall();
                }


                // Rice spawns every 10 ticks, but its counter pauses during the bonus. A catch
                // sets ComeTime to 0, so ten ticks later the bonus ends and nori return to every
                // third tick.
                if (HasCome == false)
                {
                    ComeFallCount++;
                    if (ComeFallCount >= 10)
                    {
                        ComeFallCount = 0;
                        ComeFall();

                    }
                }
                else
                {
                    ComeTime++;
                    if (ComeTime >= 10)
                    {
                        HasCome = false;
                        ComeTime = 10;
                        NoriFallTime = 3;
                    }
                }

                BombFallCount++;

                if (MainController.isChallengeMode)
                {
                    // Challenge mode drops a bomb every 5 ticks, and other modes every 15.
                    if (BombFallCount >= 5)
                    {
                        BombFallCount = 0;
                        BombFall();
                    }
                }
                else
                {
                    if (BombFallCount >= 15)
                    {
                        BombFallCount = 0;
                        BombFall();
                    }
                }

                Timer--;
                if (Timer <= 0)
                {
                    // On time up, 0 is shown, the mode is locked, Score is stored and the round
                    // ends.
                    Timer = 0;
                    TimerText.GetComponent<Text>().text = string.Empty + Timer;

                    gameMode = GAME_MODE.GAMEOVER;
                    MainController.resultScore = Score;

                    GameOver();
                }
                else if (Timer == 4)
                {
                    // Sound 3 plays on the tick where four seconds remain.
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }
            }
        }
    }

    public void HideHitObj()
    {
        hitObj.SetActive(false);
    }

    /// <summary>
    /// Each bomb hit plays sound 42, flashes hitObj at the hit point for 0.5 s and takes a life,
    /// hiding the icons from Life03 down. In normal mode, going from 3 to 2 hides Life03, 2 to 1
    /// hides Life02, and 1 to 0 hides Life01 and ends the round.
    /// </summary>
    public void HitBomb(Vector3 position)
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(42);
        }

        hitObj.GetComponent<Transform>().position = position;
        hitObj.SetActive(true);
        Invoke("HideHitObj", 0.5f);
        BombHp--;

        if (BombHp == 2)
        {
            Life03.SetActive(false);
        }
        else if (BombHp == 1)
        {
            Life02.SetActive(false);
        }

        if (BombHp <= 0)
        {
            Life01.SetActive(false);

            gameMode = GAME_MODE.GAMEOVER;
            MainController.resultScore = Score;

            GameOver();
        }
    }

    /// <summary>
    /// A nori catch flashes hitObj and adds one to the score.
    /// </summary>
    public void GetNori(Vector3 position)
    {
        hitObj.GetComponent<Transform>().position = position;
        hitObj.SetActive(true);
        Invoke("HideHitObj", 0.5f);
        Score++;
    }

    /// <summary>
    /// A rice catch starts the bonus, during which nori fall every tick for ten ticks and no new
    /// rice spawns.
    /// </summary>
    public void GetCome(Vector3 position)
    {
        hitObj.GetComponent<Transform>().position = position;
        hitObj.SetActive(true);
        Invoke("HideHitObj", 0.5f);
        HasCome = true;
        ComeTime = 0;
        NoriFallTime = 1;
    }

    /// <summary>
    /// Shows all lives, takes the previous result as the score on continue, resets the timer and
    /// mode, hides both punch images, spawns one nori at once and starts loop.
    /// </summary>
    private void Init()
    {
        Life01.SetActive(true);
        Life02.SetActive(true);
        Life03.SetActive(true);

        if (MainController.isContinue)
        {
            Score = MainController.resultScore;
        }
        else
        {
            Score = 0;
        }

        Timer = 60;

        if (MainController.isChallengeMode)
        {
            // In challenge mode there is one life, and only Life01 is shown.
            BombHp = 1;
            Life03.SetActive(false);
            Life02.SetActive(false);
        }
        else
        {
            BombHp = 3;
        }

        gameMode = GAME_MODE.PLAY;

        punch.SetActive(false);
        dowblepunch.SetActive(false);

        NoriFall();
        StartCoroutine(loop());


    }

    // Update is called once per frame
    void Update()
    {
        // Input and HUD updates happen only while playing.
        if (gameMode != GAME_MODE.PLAY)
        {
            return;
        }

        // ダブルタップ
        if (isDoubleTapStart && !isDoubleTapFinish)
        {
            // ダブルタップが有効なのは、最初の1タップ目から2タップできるまでの0.3秒(変更可能)
            doubleTapTime += Time.deltaTime;
            // A second press within 0.3 s of the first switches to the double punch, and
            // ResetPlayerState runs 0.5 s later. After 0.3 s the single punch ends and the base
            // sprite returns; that sprite is hidden by zero alpha, not deactivated.
            if (doubleTapTime < 0.3f)
            {
                // 形態変化タイミング
                if (Input.GetMouseButtonDown(0))
                {
                    isDoubleTapStart = false;
                    doubleTapTime = 0f;

                    punch.SetActive(false);
                    dowblepunch.SetActive(true);
                    baseObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

                    isDoubleTapFinish = true;

                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(13);
                    }

                    Invoke("ResetPlayerState", 0.5f);
                }
            }
            else
            {
                isDoubleTapStart = false;
                doubleTapTime = 0f;

                punch.SetActive(false);
                dowblepunch.SetActive(false);
                baseObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // A first press shows the single punch, but it is ignored while a double punch is
            // still showing.
            if (!isDoubleTapFinish)
            {
                isDoubleTapStart = true;
                punch.SetActive(true);
                dowblepunch.SetActive(false);
                baseObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                if (SoundManager != null)
                {
                    SoundManager.GetComponent<SoundManager>().PlaySE(13);
                }
            }
        }

        // The score and timer text are refreshed every frame.
        if (Score >= 0)
        {
            ScoreText.GetComponent<Text>().text = string.Empty + Score;
        }

        if (Timer >= 0)
        {
            TimerText.GetComponent<Text>().text = string.Empty + Timer;
        }
    }

    /// <summary>
    /// Returns to idle after a double punch by clearing all tap state and restoring the base
    /// sprite's full alpha.
    /// </summary>
    private void ResetPlayerState()
    {
        isDoubleTapFinish = false;
        isDoubleTapStart = false;
        doubleTapTime = 0f;

        punch.SetActive(false);
        dowblepunch.SetActive(false);
        baseObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Shows the play canvas with the HUD hidden and stops the BGM, then runs StartAnimation after
    /// 1 s.
    /// </summary>
    public void GameStart()
    {
        CanvasUI.SetActive(true);
        BackButton.SetActive(false);
        ScoreText.SetActive(false);
        TimerText.SetActive(false);
        StartAnime.SetActive(false);
        CanvasRule.SetActive(false);
        baseObj.SetActive(true);

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().StopBGM();
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        Invoke("StartAnimation", 1f);
    }

    /// <summary>
    /// Picks the localized start image; other languages keep the sprite already set.
    /// FinishAnimation follows after 2 s.
    /// </summary>
    private void StartAnimation()
    {
        if (Application.systemLanguage == SystemLanguage.English)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_T;
        }
        StartAnime.SetActive(true);

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(2);
        }
        Invoke("FinishAnimation", 2f);
    }

    /// <summary>
    /// Reveals the HUD and starts the round through Init.
    /// </summary>
    private void FinishAnimation()
    {
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartAnime.SetActive(false);

        Init();
    }
}
