/*
 * Runs a timed catching stage in which balls are thrown at a fixed interval and catching them
 * raises the score. Start sets the rule-screen sprites by system language, hides the life icons
 * and, in challenge or continue mode, calls GameStart at once. GameStart, StartAnimation and
 * FinishAnimation follow each other through Invoke after one and two seconds. FinishAnimation
 * calls Init, which resets score, timer and life, throws the first ball and starts the loop
 * coroutine. The loop counts the timer down and throws a ball every BallGeneTime ticks. Play ends
 * when the timer reaches zero or, outside challenge mode, when HitApple drains Hp to zero; either
 * way gameMode becomes GAMEOVER, Score is saved to MainController.resultScore and GameOver is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager_P03 : GameManager
{
    public GameObject player;
    public GameObject CanvasUI;
    public GameObject CanvasRule;
    public GameObject CanvasGame;
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    public Sprite Stage3_Img;
    public Sprite Stage3_Img_J;
    public Sprite Stage3_RuleText_J;
    public Sprite Stage3_RuleText_E;
    public Sprite Stage3_RuleText_K;
    public Sprite Stage3_RuleText_S;
    public Sprite Stage3_RuleText_T;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;
    public GameObject BackButton;
    public GameObject StartText;
    public GameObject ScoreText;
    public GameObject TimerText;
    public GameObject applePrefab;
    public GameObject eggPrefab;
    int Score = 0;            //スコア
    public int Hp = 0;        //ライフポイント
    int Timer = 0;            //残り時間
    int StartCount = 0;       //ゲームスタート時のカウントダウン
    /// <summary>
    /// Icons that HitApple turns off from Life03 down to Life01 as Hp falls from 3 to 0. They are
    /// shown only outside challenge mode.
    /// </summary>
    public GameObject Life01;     //ライフ残数１
    public GameObject Life02;
    public GameObject Life03;
    /// <summary>
    /// Number of one-second ticks between throws. The first throw does not wait for it, because
    /// Init makes that one at once.
    /// </summary>
    int BallGeneTime = 4;      //球の生成間隔
    GameObject SoundManager;

    void Start()
    {
        // English, Korean and both Chinese variants use Stage3_Img with their own rule text. Every
        // other language falls to the default pair with Stage3_Img_J.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_E;
                break;
            case SystemLanguage.Korean:
                Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_K;
                break;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_S;
                break;
            case SystemLanguage.ChineseTraditional:
                Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
                Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_T;
                break;
            default:
                Rule_StageName.GetComponent<Image>().sprite = Stage3_Img_J;
                Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_J;
                break;
        }
        // The life icons stay hidden until Init shows them, and in challenge mode they are never
        // shown.
        Life01.SetActive(false);
        Life02.SetActive(false);
        Life03.SetActive(false);

        CanvasUI.SetActive(false);
        player.SetActive(false);
        CanvasRule.SetActive(true);
        CanvasGame.SetActive(false);
        //サウンド取得
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }
        if (MainController.isChallengeMode || MainController.isContinue)
        {
            GameStart();
        }
    }


    /// <summary>
    /// Example with BallGeneTime 4: StartCount reaches 4 on ticks 4, 8 and so on up to 56, so
    /// together with the throw in Init, balls come at 0, 4 and so on up to 56 seconds. On tick 60
    /// the timer hits zero first, so the gameMode check blocks the throw.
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
                    // Written here because Update stops refreshing the timer once gameMode is
                    // GAMEOVER, which would otherwise leave 1 on screen.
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
                // StartCount counts ticks since the last throw and is reset only when a throw
                // happens.
                StartCount++;
                if (StartCount >= BallGeneTime && gameMode != GAME_MODE.GAMEOVER)
                {
                    StartCount = 0;
                    BallThrow();
                }
            }
        }
    }

    void BallThrow()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(31);
        }
        /*---球の生成-----------------------------------*/
        int appleRand = Random.Range(0, 10);
        // Random.Range(0, 10) gives 0 to 9, so values 0 to 2 make an apple (30%) and values 3 to 9
        // make an egg (70%).
        if (appleRand < 3)
        {
            //リンゴ
            GameObject ball = Instantiate(applePrefab, new Vector3(0, 0, 0), Quaternion.identity);
            // SendMessage calls setFallType on every component of the new object that has it,
            // passing 2 in challenge mode and 1 otherwise. With the default options, Unity logs an
            // error if no component has it.
            if (MainController.isChallengeMode)
            {
                ball.gameObject.SendMessage("setFallType", 2);
            }
            else
            {
                ball.gameObject.SendMessage("setFallType", 1);
            }
        }
        else
        {
            //卵
            GameObject ball = Instantiate(eggPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            if (MainController.isChallengeMode)
            {
                ball.gameObject.SendMessage("setFallType", 2);
            }
            else
            {
                ball.gameObject.SendMessage("setFallType", 1);
            }
        }
    }

    /// <summary>
    /// Only plays a sound; score and life are unchanged.
    /// </summary>
    public void SukaCatch()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(29);
        }
    }

    public void CatchBall()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(28);
        }
        // One point per catch, with no upper cap.
        Score ++;
    }

    public void FailBall()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(30);
        }
        // Loses one point, floored at zero, so a score of 0 becomes -1 and is reset to 0.
        Score -=1;
        if (Score <= 0)
        {
            Score = 0;
        }
        Debug.Log("Score:" + Score);
    }

    public void HitApple()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(30);
        }
        if (MainController.isChallengeMode == false)
        {
            //チャレンジ以外でリンゴにぶつかったらライフ減らす
            Hp --;
            // Starting from Hp 3, the first hit hides Life03 and the second hides Life02. The
            // third brings Hp to 0, hides Life01 and ends play.
            if (Hp == 2)
            {
                Life03.SetActive(false);
            }
            else if(Hp == 1)
            {
                Life02.SetActive(false);
            }
            if (0 >= Hp)
            {
                //ライフが無くなったらゲーム終了
                Life01.SetActive(false);
                gameMode = GAME_MODE.GAMEOVER;
                MainController.resultScore = Score;
                GameOver();
            }
        }
    }

    /*--------共通部分-------*/
    //処理終了後、変数を初期化
    void Init()
    {
        player.SetActive(true);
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
        //チャレンジ以外はライフ表示
        if (!MainController.isChallengeMode)
        {
            Life01.SetActive(true);
            Life02.SetActive(true);
            Life03.SetActive(true);
        }
        // PLAY is set before the first throw and the coroutine so that Update starts showing score
        // and time.
        gameMode = GAME_MODE.PLAY;
        BallThrow();            //最初に球を一回投げる
        // Reset after the first throw so the next throw comes BallGeneTime ticks later.
        StartCount = 0;
        StartCoroutine(loop());
    }

    void Update()
    {
        //スコアとゲームの時間をテキストに反映
        switch (gameMode)
        {
            case GAME_MODE.PLAY:
                // Written every frame while playing. FailBall keeps the score at zero or above.
                ScoreText.GetComponent<Text>().text = "" + Score;
                if (Timer >= 0)
                {
                    TimerText.GetComponent<Text>().text = "" + Timer;
                }
                break;

            case GAME_MODE.GAMEOVER: break;
        }
    }

    //スタートボタンが押されたとき
    public void GameStart()
    {
        // Hides the back button, score, timer and start text so only the countdown shows.
        // FinishAnimation turns them back on about three seconds later.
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
    /// Runs one second after GameStart through Invoke by name and schedules FinishAnimation two
    /// seconds later in the same way, so renaming either method breaks the sequence.
    /// </summary>
    void StartAnimation()
    {
        //言語ごとにスタートアニメション取得
        switch (Application.systemLanguage)
        {
            // There is no default case, so for Japanese and other languages StartText keeps its
            // existing sprite.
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
    /// Shows the game view and calls Init, which throws the first ball immediately.
    /// </summary>
    void FinishAnimation()
    {
        //スタートアニメション終了
        player.SetActive(true);
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartText.SetActive(false);
        CanvasGame.SetActive(true);
        Init();
    }
}
