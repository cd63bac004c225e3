/*
 * Runs a timed stage in which objects are spawned once per second and collecting them raises the
 * score. Start sets the rule-screen sprites by system language, then either waits on the rule
 * screen or, in challenge or continue mode, calls GameStart at once. GameStart, StartAnimation and
 * FinishAnimation follow each other through Invoke delays of one and two seconds. FinishAnimation
 * calls Init, which resets score, timer and life and starts the loop coroutine. The loop counts
 * the timer down and calls FloatStart every second. OutArea, HitBomb and a zero timer all end play
 * the same way: they set gameMode to GAMEOVER, copy Score into MainController.resultScore and call
 * the inherited GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager_P02 : GameManager
{
    public GameObject player;
    public GameObject CanvasUI;
    public GameObject CanvasRule;
    public GameObject CanvasGame;
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    public Sprite Stage1_Img;
    public Sprite Stage1_Img_J;
    public Sprite Stage1_RuleText_J;
    public Sprite Stage1_RuleText_E;
    public Sprite Stage1_RuleText_K;
    public Sprite Stage1_RuleText_S;
    public Sprite Stage1_RuleText_T;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;
    public GameObject BackButton;
    public GameObject StartText;
    public GameObject ScoreText;
    public GameObject TimerText;
    public GameObject float01Prefab;
    public GameObject float02Prefab;
    public GameObject float03Prefab;
    public GameObject float04Prefab;
    public GameObject float05Prefab;
    public GameObject float06Prefab;
    public GameObject float07Prefab;
    public GameObject floatTaracoPrefab;
    public GameObject Goal;
    /// <summary>
    /// Private running total. Init sets it, GetFloat adds to it and HitTaraco subtracts from it
    /// with a floor of zero.
    /// </summary>
    int Score = 0;            //スコア
    public int Hp = 0;        //ライフポイント
    /// <summary>
    /// Seconds left. Init sets it to 60 and loop takes one off per tick, so a round lasts about 60
    /// seconds after the start animation ends.
    /// </summary>
    int Timer = 0;            //残り時間
    int StartCount = 0;       //ゲームスタート時のカウントダウン
    int FloatGeneTime = 1;     //id.floatを生成する間隔
    /// <summary>
    /// Found by the "Sound" tag in Start and null when no such object exists, which is why every
    /// sound call checks it first.
    /// </summary>
    GameObject SoundManager;

    void Start()
    {
        // English, Korean and both Chinese variants use Stage1_Img for the stage name with their
        // own rule text. Every other language, Japanese included, falls to the default pair with
        // Stage1_Img_J.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_E;
                break;
            case SystemLanguage.Korean:
                Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_K;
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_S;
                break;
            case SystemLanguage.ChineseTraditional:
                Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_T;
                break;
            default:
                Rule_StageName.GetComponent<Image>().sprite = Stage1_Img_J;
                Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_J;
                break;
        }
        // Opens on the rule screen with the in-game UI, game canvas and player hidden until
        // FinishAnimation turns them on.
        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);
        CanvasGame.SetActive(false);
        player.SetActive(false);
        //サウンド取得
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }
        // Challenge and continue runs skip the rule screen and go straight into the start
        // sequence.
        if (MainController.isChallengeMode || MainController.isContinue)
        {
            GameStart();
        }
    }

    /// <summary>
    /// The loop never breaks, so it ticks once a second for the rest of the scene, and after game
    /// over each tick does nothing because the gameMode check fails. Example: Timer starts at 60
    /// and reaches 0 on the 60th tick, which ends the game, so FloatStart runs on ticks 1 to 59
    /// only.
    /// </summary>
    IEnumerator loop()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (gameMode != GAME_MODE.GAMEOVER)
            {
                Timer--;
                if (Timer <= 0)
                {
                    // The timer text is written here because Update refreshes it only while
                    // gameMode is PLAY. Without this line the display would stay at 1 after the
                    // game ends.
                    Timer = 0;
                    TimerText.GetComponent<Text>().text = "" + Timer;
                    gameMode = GAME_MODE.GAMEOVER;
                    MainController.resultScore = Score;
                    GameOver();
                }
                else if (Timer == 4)
                {
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }
                // Checked again so that no object is spawned on the tick that ended the game.
                if (gameMode != GAME_MODE.GAMEOVER)
                {
                    FloatStart();
                }
            }
        }
    }

    //ゲーム場外に出たら獲得スコアを決め、ゲーム終了
    public void OutArea()
    {
        // The mode is set before GameOver so the loop stops counting down and spawning from its
        // next tick.
        gameMode = GAME_MODE.GAMEOVER;
        MainController.resultScore = Score;
        GameOver();
    }

    void FloatStart()
    {
        // Spawns one object at the origin per call. Integer Random.Range excludes its upper bound,
        // so in challenge mode half the calls pick one of float01 to float06 (1/12 each). The
        // other half split evenly between floatTaraco and float07 (1/4 each).
        if (MainController.isChallengeMode)
        {
            int randomID = Random.Range(0, 2);
            if (randomID == 0)
            {
                int rand = Random.Range(0, 6);

                switch (rand)
                {
                    case 0:
                        Instantiate(float01Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 1:
                        Instantiate(float02Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 2:
                        Instantiate(float03Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 3:
                        Instantiate(float04Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 4:
                        Instantiate(float05Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 5:
                        Instantiate(float06Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                }
            }
            else
            {
                int tarcoRand = Random.Range(0, 2);
                if (tarcoRand < 1)
                {
                    Instantiate(floatTaracoPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                }
                else
                {
                    Instantiate(float07Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                }
            }
        }
        else
        {
            // Outside challenge mode all eight prefabs are equally likely, 1/8 each, and
            // floatTaraco sits at case 4 between float04 and float05.
            int rand = Random.Range(0, 8);

            switch (rand)
            {
                case 0:
                    Instantiate(float01Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 1:
                    Instantiate(float02Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 2:
                    Instantiate(float03Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 3:
                    Instantiate(float04Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 4:
                    Instantiate(floatTaracoPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 5:
                    Instantiate(float05Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 6:
                    Instantiate(float06Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
                case 7:
                    Instantiate(float07Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                    break;
            }
        }
    }

    //ベーコン取得時
    public void BaconJump()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(24);
        }
    }

    /// <summary>
    /// Adds sc to the score exactly as passed, with no clamp or cap, so the point value comes from
    /// the caller.
    /// </summary>
    public void GetFloat(int sc)
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(23);
        }
        Score += sc;
        Debug.Log("Score:" + Score);
    }

    public void HitTaraco()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(25);
        }
        // Takes 50 points but never goes below zero. For example, 30 becomes -20 and is clamped to
        // 0, while 120 becomes 70.
        Score -= 50;
        if (0 >= Score)
        {
            Score = 0;
        }
        Debug.Log("Score:" + Score);
    }

    public void HitBomb()
    {
        //爆弾の場合は即死
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(25);
        }

        // Ends play at once no matter how much time is left, recording the score held at this
        // moment.
        gameMode = GAME_MODE.GAMEOVER;
        MainController.resultScore = Score;
        GameOver();
    }

    /*--------共通部分-------*/
    //処理終了後、変数を初期化
    void Init()
    {
        // A continued run starts from MainController.resultScore, which this class writes whenever
        // play ends, instead of from zero.
        if (MainController.isContinue)
        {
            Score = MainController.resultScore;
        }
        else
        {
            Score = 0;
        }
        Timer = 60;
        Hp = 3;
        // PLAY is set before the coroutine starts so that Update begins showing score and time and
        // the first tick counts down.
        gameMode = GAME_MODE.PLAY;
        // Init is reached only through FinishAnimation, so each start sequence starts one
        // coroutine.
        StartCoroutine(loop());
    }

    void Update()
    {
        //スコアとゲームの時間をテキストに反映
        switch (gameMode)
        {
            case GAME_MODE.PLAY:
                // Text is refreshed every frame while playing. After game over, the last written
                // values stay on screen.
                if (Score >= 0)
                {
                    ScoreText.GetComponent<Text>().text = "" + Score;
                }
                if (Timer >= 0)
                {
                    TimerText.GetComponent<Text>().text = "" + Timer;
                }
                break;

            case GAME_MODE.GAMEOVER: break;
        }
    }

    //ゲームスタートボタンが押されたとき
    public void GameStart()
    {
        // Shows the UI canvas but hides its back button, score, timer and start text, so only the
        // countdown sequence is visible. FinishAnimation turns them back on.
        CanvasUI.SetActive(true);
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
        //アニメーション開始
        Invoke("StartAnimation", 1);
    }

    /// <summary>
    /// Runs one second after GameStart through Invoke, which finds it by name, so renaming it
    /// breaks the sequence. It schedules FinishAnimation two seconds later in the same way.
    /// </summary>
    void StartAnimation()
    {
        //言語ごとにスタートアニメション取得
        switch (Application.systemLanguage)
        {
            // There is no default case, so for Japanese and other languages StartText keeps the
            // sprite it already has.
            case SystemLanguage.English:
                StartText.GetComponent<Image>().sprite = StartAnime_E;
                break;
            case SystemLanguage.Korean:
                StartText.GetComponent<Image>().sprite = StartAnime_K;
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                StartText.GetComponent<Image>().sprite = StartAnime_S;
                break;
            case SystemLanguage.ChineseTraditional:
                StartText.GetComponent<Image>().sprite = StartAnime_T;
                break;
        }
        StartText.SetActive(true);
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(2);
        }
        Invoke("FinishAnimation", 2);
    }

    /// <summary>
    /// Reveals the game view and player, then calls Init to start the round, about three seconds
    /// after GameStart.
    /// </summary>
    void FinishAnimation()
    {
        //スタートアニメション終了
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartText.SetActive(false);
        CanvasGame.SetActive(true);
        player.SetActive(true);
        Init();
    }
}
