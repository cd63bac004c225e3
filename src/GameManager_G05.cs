/*
 * Runs one timed stage of a minigame in which the player collects ocha and avoids okazu. Start
 * picks rule sprites by system language and shows the rule screen. GameStart then plays a start
 * sequence chained through Invoke: StartAnimation runs one second later and FinishAnimation two
 * seconds after that, and it calls Init to reset score, timer and HP and to start the loop
 * coroutine. Each one-second loop tick counts the timer down and spawns okazu or ocha on their own
 * intervals. GetOcha adds points and HitOkazu removes lives; the game ends at zero time or zero
 * HP, and the score is stored in MainController.resultScore before GameOver is called.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager_G05 : GameManager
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
    public GameObject BackButton;
    public GameObject StartText;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;
    public GameObject ScoreText;
    public GameObject TimerText;
    public GameObject okazu01Prefab;
    public GameObject okazu02Prefab;
    public GameObject okazu03Prefab;
    public GameObject okazu04Prefab;
    public GameObject okazu05Prefab;
    public GameObject okazu06Prefab;
    public GameObject okazu07Prefab;
    public GameObject ochaPrefab;
    public GameObject Goal;
    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;
    /// <summary>
    /// Found by the "Sound" tag in Start; every sound call checks it for null, so the stage still
    /// runs without a sound object in the scene.
    /// </summary>
    GameObject SoundManager;

    int Score = 0; //スコア
    /// <summary>
    /// Init sets this to 3 in normal mode or 1 in challenge mode, and HitOkazu hides one Life
    /// object per point lost.
    /// </summary>
    public int Hp; //HP変数
    int Timer = 0;
    int StartCount = 0;
    /// <summary>
    /// These counters count loop ticks, which are one second apart, so the intervals are in
    /// seconds; OkazuGeneTime 3 means one okazu every third tick, and Init sets OchaGeneTime before
    /// the loop starts.
    /// </summary>
    int OchaStartCount = 0;
    int OchaGeneTime = 0;
    int OkazuGeneTime = 3;

    /// <summary>
    /// Chinese and ChineseSimplified share the S sprites, and every language not tested here,
    /// Japanese included, falls through to the J sprites.
    /// </summary>
    private void Start()
    {
        //言語で日本語（ja）以外を選択しているなら、ルール説明画像をその言語のものに差し替える
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage1_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_T;
        }
        else
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage1_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage1_RuleText_J;
        }
        //ステージに必要ないオブジェクトを非表示に
        CanvasUI.SetActive(false);
        player.SetActive(false);
        //ステージに必要なオブジェクトを表示
        CanvasRule.SetActive(true);
        CanvasGame.SetActive(false);
        Life01.SetActive(false);
        Life02.SetActive(false);
        Life03.SetActive(false);

        //サウンドマネージャを取得
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        //BGM再生
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }
        //挑戦モードである場合
        if (MainController.isChallengeMode || MainController.isContinue)
        {
            GameStart();
        }
    }

    /// <summary>
    /// Each pass waits one second, runs a single tick and then starts a fresh copy of itself, so
    /// there is one chain of coroutines rather than a loop. After GAMEOVER the tick body is
    /// skipped, but the chain keeps rescheduling every second.
    /// </summary>
    IEnumerator loop()
    {
        //1秒ごとに繰り返す
        yield return new WaitForSeconds(1);
        // If anything in the tick throws, the catch logs it and the StartCoroutine call is never
        // reached, so no further ticks are scheduled.
        try
        {
            //ゲームオーバー中は実行しない
            if (gameMode != GAME_MODE.GAMEOVER)
            {
                //タイマーの処理
                Timer--;
                //0秒以下になった場合
                if (Timer <= 0)
                {
                    // Clamped so the display never shows a negative number. The text is written
                    // here because Update stops refreshing it once the mode leaves PLAY.
                    Timer = 0;
                    //表示
                    TimerText.GetComponent<Text>().text = "" + Timer;
                    //ゲーム終了
                    gameMode = GAME_MODE.GAMEOVER;
                    MainController.resultScore = Score;

                    //結果発表
                    GameOver();
                }
                else
                {
                    // Fires only on the tick where exactly four seconds remain, so the countdown
                    // sound starts once.
                    if (Timer == 4)
                    {
                        //カウントダウン
                        if (SoundManager != null)
                        {
                            SoundManager.GetComponent<SoundManager>().PlaySE(3); //4,3,2,1,0
                        }
                    }

                }

                //おかずを生み出す時間を加算する
                StartCount++;
                //生み出す時間がオカズの生みだす時間を上回っていたら
                if (StartCount >= OkazuGeneTime && gameMode != GAME_MODE.GAMEOVER)
                {
                    //とりあえず0にリセットする。
                    StartCount = 0;
                    //おかずを生み出すメソッドを発動させる。
                    OkazuStart(false);
                }
                //お茶をうみだす時間を加算する
                OchaStartCount++;
                //生み出す時間がお茶の生み出す時間を上回っていたら
                if (OchaStartCount >= OchaGeneTime && gameMode != GAME_MODE.GAMEOVER)
                {
                    //とりあえず0にリセットする。
                    OchaStartCount = 0;
                    //お茶を生み出すメソッドを発動させる。
                    OkazuStart(true);
                }
            }
            //再度loopを発動する
            StartCoroutine(loop());
        }
        catch (Exception e)
        {
            Debug.Log("错误：" + e);
        }
    }

    private void OkazuStart(bool ocha)
    {
        try
        {
            //選択的にGameObjectを作成
            if (!ocha)
            {
                // The integer overload excludes the upper bound, so rand is 0 to 6 and each of the
                // seven okazu prefabs is equally likely.
                int rand = UnityEngine.Random.Range(0, 7);
                switch (rand)
                {
                    case 0:
                        // Every spawned prefab is placed at the world origin with no rotation.
                        Instantiate(okazu01Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 1:
                        Instantiate(okazu02Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 2:
                        Instantiate(okazu03Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 3:
                        Instantiate(okazu04Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 4:
                        Instantiate(okazu05Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 5:
                        Instantiate(okazu06Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                    case 6:
                        Instantiate(okazu07Prefab, new Vector3(0, 0, 0), Quaternion.identity);
                        break;
                }
            }
            else
            {
                Instantiate(ochaPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            }
        }
        catch (Exception e)
        {
            Debug.Log("错误：" + e);
        }
    }

    public void GetOcha() //お茶を取った際に呼び出すメソッド
    {
        //効果音を流す
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(11);
        }
        // One point per ocha; Update writes the score to the screen only once it is above zero.
        Score += 1;
    }

    public void HitOkazu() //おかずに当たった際に呼び出すメソッド
    {
        //効果音を流す
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(12);
        }
        // Normal mode goes 3→2 (hide Life03), 2→1 (hide Life02), 1→0 (hide Life01 and end the
        // game). In challenge mode Hp starts at 1 with Life02 and Life03 already hidden, so the
        // first hit ends the game.
        Hp -= 1;
        if (Hp == 2)
        {
            Life03.SetActive(false);
        }
        else if (Hp == 1)
        {
            Life02.SetActive(false);
        }
        //HPが0になったら
        if (Hp <= 0)
        {
            Life01.SetActive(false);
            //ゲーム終了
            gameMode = GAME_MODE.GAMEOVER;
            MainController.resultScore = Score;

            //結果発表
            GameOver();
        }
    }

    void Init()
    {
        // All three lives are shown first, and challenge mode hides two of them again below.
        Life01.SetActive(true);
        Life02.SetActive(true);
        Life03.SetActive(true);
        //プレイヤー出現
        player.SetActive(true);
        //スコアとライフ初期化
        if (MainController.isContinue)
        {
            // A continue run keeps the score saved at the previous game over instead of starting
            // from zero.
            Score = MainController.resultScore;
        }
        else
        {
            Score = 0;
        }
        // Sixty one-second ticks make the stage last about sixty seconds.
        Timer = 60;
        if (MainController.isChallengeMode)
        {
            OchaGeneTime = 1;
            Hp = 1;
            Life03.SetActive(false);
            Life02.SetActive(false);
        }
        else
        {
            OchaGeneTime = 2;
            Hp = 3;
        }
        //プレイモードに移行
        gameMode = GAME_MODE.PLAY;

        //ループ
        StartCoroutine(loop());
    }

    void Update()
    {
        if (gameMode == GAME_MODE.PLAY)
        {
            //スコアの表示
            if (Score > 0)
            {
                // While the score is zero, ScoreText keeps whatever text it already has.
                ScoreText.GetComponent<Text>().text = "" + Score;
            }

            //時間の表示
            if (Timer >= 0)
            {
                TimerText.GetComponent<Text>().text = "" + Timer;
            }
        }
    }


    public void GameStart()
    {
        // Only the UI canvas stays up during the start sequence; the HUD items come back in
        // FinishAnimation.
        CanvasUI.SetActive(true);
        BackButton.SetActive(false);
        ScoreText.SetActive(false);
        TimerText.SetActive(false);
        StartText.SetActive(false);
        CanvasRule.SetActive(false);

        //BGM停止
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().StopBGM();
        }
        //効果音を流す
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        //1秒後に開始アニメーションを流す
        Invoke("StartAnimation", 1f);
    }

    void StartAnimation()
    {
        //言語で日本語（ja）以外を選択しているなら、開始アニメーション画像をその言語のものに差し替える
        if (Application.systemLanguage == SystemLanguage.English)
        {
            // No branch covers Japanese or other languages, so for those StartText keeps the
            // sprite it already has.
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
        //開始テキストを表示
        StartText.SetActive(true);
        //効果音を流す
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(2);
        }

        //２秒後にアニメーション終了を指示するメソッド
        Invoke("FinishAnimation", 2f);
    }

    //アニメーション終了
    void FinishAnimation()
    {
        //プレイヤー出現
        player.SetActive(true);
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartText.SetActive(false);

        // Init starts the loop, so the first tick comes about one second after this, roughly four
        // seconds after GameStart.
        CanvasGame.SetActive(true);
        Init();
    }
}
