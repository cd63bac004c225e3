/*
 * Runs a one-minute timed stage with two stations, a toaster and a milk glass. Each station
 * advances one stage per second, and the player must tap it at the right stage. Start picks
 * localized rule sprites and shows the rule canvas. GameStart, called from Start in challenge or
 * continue mode and public otherwise, chains through StartAnimation and FinishAnimation with
 * Invoke delays to Init, which resets score, lives and timer and starts the loop coroutine. The
 * loop ticks the countdown and both stations once per second, while ToasterTap and MilkTap judge a
 * tap against the stage the loop last set. Apart from the reset in Init, Success and Failed are
 * the only places in this class that change Score and Hp, and Failed or the countdown reaching
 * zero sets GAMEOVER and calls the inherited GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// gameMode, the GAME_MODE values and GameOver come from GameManager; the per-second logic below
/// runs only while gameMode is not GAMEOVER.
/// </summary>
public class GameManager_P01 : GameManager
{
    /// <summary>
    /// Seconds a station stays idle after a hit, miss or overrun before the loop restarts it; both
    /// Set timers are compared with &gt;=, so with 2 a station stopped on one tick restarts two
    /// ticks later.
    /// </summary>
    int ReadyTime = 2;
    /// <summary>
    /// Start leaves only CanvasRule active, GameStart swaps it for CanvasUI, and FinishAnimation
    /// finally enables CanvasGame.
    /// </summary>
    public GameObject CanvasUI;
    public GameObject CanvasRule;
    public GameObject CanvasGame;

    /// <summary>
    /// Rule-screen images whose sprites Start picks by system language; the Japanese stage name and
    /// rule text are the fallback for every language not matched.
    /// </summary>
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    public Sprite Stage4_Img;
    public Sprite Stage4_Img_J;
    public Sprite Stage4_RuleText_J;
    public Sprite Stage4_RuleText_E;
    public Sprite Stage4_RuleText_K;
    public Sprite Stage4_RuleText_S;
    public Sprite Stage4_RuleText_T;
    public GameObject BackButton;
    public GameObject StartText;
    /// <summary>
    /// Start banner sprites for English, Korean, Chinese and Thai; there is none for the fallback
    /// case, so StartAnimation then leaves StartText's scene sprite in place.
    /// </summary>
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;

    /// <summary>
    /// ScoreText and TimerText hold uGUI Text components refreshed by Update; Pan, Milk, Toaster
    /// and the two result objects use SpriteRenderers whose sprite is swapped as stages change.
    /// </summary>
    public GameObject ScoreText;
    public GameObject TimerText;
    public GameObject Pan;
    public GameObject Milk;
    public GameObject Milk_Sen;
    public GameObject Toaster;
    public GameObject Toaster_Result;
    public GameObject Milk_Result;
    /// <summary>
    /// Shown when ToasterTap takes the toast out, hit or miss, and hidden again when the loop
    /// restarts the toaster.
    /// </summary>
    public GameObject Toaster_Obj;

    /// <summary>
    /// Toaster frames: the first four match panstate 1 to 4, and Toaster_05 is shown when the toast
    /// overruns.
    /// </summary>
    public Sprite Toaster_01;
    public Sprite Toaster_02;
    public Sprite Toaster_03;
    public Sprite Toaster_04;
    public Sprite Toaster_05;
    /// <summary>
    /// Pan sprite shown after a toaster tap, chosen by the panstate at the moment of the tap.
    /// </summary>
    public Sprite Pan_01;
    public Sprite Pan_02;
    public Sprite Pan_03;
    public Sprite Pan_04;
    /// <summary>
    /// Milk_01 to Milk_06 match milkstate 0 to 5; Milk_07 is shown on overflow.
    /// </summary>
    public Sprite Milk_01;
    public Sprite Milk_02;
    public Sprite Milk_03;
    public Sprite Milk_04;
    public Sprite Milk_05;
    public Sprite Milk_06;
    public Sprite Milk_07;
    /// <summary>
    /// Marker sprites placed on Toaster_Result or Milk_Result after each hit or miss.
    /// </summary>
    public Sprite ResultOK;
    public Sprite ResultNG;

    /// <summary>
    /// Score counts hits; Hp is lives left, 5 normally or 3 in challenge mode; Timer is seconds
    /// left, set to 60 by Init and lowered once per loop tick.
    /// </summary>
    int Score;
    public int Hp;
    int Timer;

    /// <summary>
    /// Whole-second counters per station: MilkTimer and ToastTimer count the running stage, the Set
    /// timers count the idle gap before a restart.
    /// </summary>
    int MilkTimer;
    int MilkSetTimer;
    int ToastTimer;
    int ToastSetTimer;

    /// <summary>
    /// Current stage as last set by the loop or ReadySet: panstate runs 1 to 4, milkstate 0 to 5.
    /// </summary>
    int panstate;
    int milkstate;
    /// <summary>
    /// True while a station runs and accepts taps; a hit, a miss or an overrun clears it, and the
    /// loop then counts the idle gap instead.
    /// </summary>
    bool MilkStart;
    bool ToastStart;

    /// <summary>
    /// Set on a good tap; together with the Start flags it makes the tap methods return early.
    /// </summary>
    bool PanSccuess;
    bool MilkSccuess;

    /// <summary>
    /// Target milk level, 1 to 5, drawn by setMilkSen; a milk tap hits only when milkstate equals
    /// it, so a tap at milkstate 0 always misses.
    /// </summary>
    int Milk_Sentype;

    /// <summary>
    /// Set once Timer drops below 30, and nothing in this class clears it; outside challenge mode
    /// it switches both stations to the one-second stage timing that challenge mode always uses.
    /// </summary>
    bool isFast;

    /// <summary>
    /// One icon per point of Hp; each loss in Failed hides the icon numbered Hp + 1.
    /// </summary>
    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;
    public GameObject Life04;
    public GameObject Life05;

    /// <summary>
    /// Object tagged Sound, looked up once in Start; every sound call checks it for null, so the
    /// stage runs silently without it.
    /// </summary>
    GameObject SoundManager;

    /// <summary>
    /// Sets the localized rule sprites, hides all life icons until Init shows them, and leaves only
    /// the rule canvas active. In challenge or continue mode it calls GameStart at once, skipping
    /// the rule screen.
    /// </summary>
    void Start()
    {

        // Simplified and Traditional Chinese share one rule sprite; Japanese and any unmatched
        // language fall to the last branch.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            this.Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            this.Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            this.Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            this.Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_K;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            this.Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            this.Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            this.Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            this.Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_T;
        }
        else
        {
            this.Rule_StageName.GetComponent<Image>().sprite = Stage4_Img_J;
            this.Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_J;
        }


        Life01.SetActive(false);
        Life02.SetActive(false);
        Life03.SetActive(false);
        Life04.SetActive(false);
        Life05.SetActive(false);

        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);
        CanvasGame.SetActive(false);
        // Looked up by tag; if no object has the tag this stays null and all later sound calls are
        // skipped.
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }

        if (MainController.isChallengeMode == true || MainController.isContinue == true)
        {
            GameStart();
        }
    }

    /// <summary>
    /// Runs once per second for the object's lifetime. While gameMode is not GAMEOVER, each tick
    /// lowers Timer and, for each station, either advances the running stage or counts down the
    /// idle gap. Each stage counter is raised before its stage is picked, so the first running tick
    /// after a reset sees 1, never 0.
    /// </summary>
    IEnumerator loop()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (this.gameMode != GAME_MODE.GAMEOVER)
            {
                // Lowered before it is checked: from 60 the first tick shows 59 and the sixtieth
                // tick ends the game.
                Timer -= 1;
                // At zero the value is clamped and written to TimerText here, since Update writes
                // only while in PLAY, and the score is saved to MainController.resultScore before
                // GameOver. The rest of this tick still runs, but Failed returns early once the
                // mode is GAMEOVER.
                if (Timer <= 0)
                {
                    Timer = 0;
                    TimerText.GetComponent<Text>().text = "" + Timer;
                    gameMode = GAME_MODE.GAMEOVER;
                    MainController.resultScore = Score;
                    GameOver();
                }else if (Timer == 4)
                {
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }

                // True from Timer 29 downward; because this runs before the station updates, the
                // same tick already uses the faster thresholds.
                if(Timer < 30)
                {
                    isFast = true;
                }

                // Running toaster: ToastTimer picks the stage, and reaching the overrun value
                // burns the toast, shows the NG marker, stops the station and costs one life.
                if (ToastStart == true)
                {
                    ToastTimer += 1;

                    // Challenge mode always uses fast timing: ToastTimer 1 to 4 give stages 1 to 4
                    // and 5 overruns, so stage 3, the only stage ToasterTap accepts, lasts one
                    // tick.
                    if (MainController.isChallengeMode == true)
                    {
                        if (0 <= ToastTimer && ToastTimer < 2)
                        {
                            Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_01;
                            panstate = 1;
                        }
                        else if (2 <= ToastTimer && ToastTimer < 3)
                        {
                            Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_02;
                            panstate = 2;
                        }
                        else if (3 <= ToastTimer && ToastTimer < 4)
                        {
                            Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_03;
                            panstate = 3;
                        }
                        else if (4 <= ToastTimer && ToastTimer < 5)
                        {
                            Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_04;
                            panstate = 4;
                        }

                        // ToastStart is cleared and the counter reset here, so the next tick
                        // enters the idle branch; Toaster keeps showing Toaster_05 until the
                        // restart.
                        if (5 <= ToastTimer)
                        {
                            Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_05;
                            Debug.Log("パン失敗");
                            ToastTimer = 0;
                            ToastStart = false;
                            PanSccuess = false;
                            Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                            Toaster_Result.SetActive(true);
                            Failed();
                        }
                    }
                    else
                    {
                        // Normal timing: ToastTimer 1-2 is stage 1, 3-4 stage 2, 5-6 stage 3, 7-8
                        // stage 4, and 9 overruns, so a tap scores only on ticks 5 or 6.
                        if (isFast == false)
                        {
                            if (0 <= ToastTimer && ToastTimer < 3)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_01;
                                panstate = 1;
                            }
                            else if (3 <= ToastTimer && ToastTimer < 5)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_02;
                                panstate = 2;
                            }
                            else if (5 <= ToastTimer && ToastTimer < 7)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_03;
                                panstate = 3;
                            }
                            else if (7 <= ToastTimer && ToastTimer < 9)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_04;
                                panstate = 4;
                            }

                            if (9 <= ToastTimer)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_05;
                                Debug.Log("パン失敗");
                                ToastTimer = 0;
                                ToastStart = false;
                                PanSccuess = false;
                                Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                                Toaster_Result.SetActive(true);
                                Failed();
                            }
                        }
                        else
                        {
                            // Fast timing once Timer is below 30, identical to the challenge
                            // thresholds.
                            if (0 <= ToastTimer && ToastTimer < 2)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_01;
                                panstate = 1;
                            }
                            else if (2 <= ToastTimer && ToastTimer < 3)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_02;
                                panstate = 2;
                            }
                            else if (3 <= ToastTimer && ToastTimer < 4)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_03;
                                panstate = 3;
                            }
                            else if (4 <= ToastTimer && ToastTimer < 5)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_04;
                                panstate = 4;
                            }

                            if (5 <= ToastTimer)
                            {
                                Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_05;
                                Debug.Log("パン失敗");
                                ToastTimer = 0;
                                ToastStart = false;
                                PanSccuess = false;
                                Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                                Toaster_Result.SetActive(true);
                                Failed();
                            }
                        }
                    }

                }
                else
                {
                    // Idle toaster: after ReadyTime ticks it restarts at stage 1, the pan and
                    // Toaster_Obj are hidden, and the toaster is shown again.
                    ToastSetTimer += 1;
                    if (ToastSetTimer >= ReadyTime)
                    {
                        Debug.Log("パン準備完了");
                        Toaster.GetComponent<SpriteRenderer>().sprite = Toaster_01;
                        ToastSetTimer = 0;
                        ToastTimer = 0;
                        panstate = 1;
                        ToastStart = true;
                        PanSccuess = false;
                        Toaster_Result.SetActive(false);

                        Pan.SetActive(false);
                        Toaster.SetActive(true);
                        Toaster_Obj.SetActive(false);
                    }
                }

                //start milk
                if (MilkStart == true)
                {
                    // Running milk: MilkTimer is raised first, then mapped to milkstate 0 to 5;
                    // overflow shows Milk_07 and the NG marker and costs a life.
                    MilkTimer += 1;

                    // One tick per level: MilkTimer 1 to 6 give milkstate 0 to 5 and 7 overflows.
                    // Example: with Milk_Sentype 4 the tap must come after the tick that sets
                    // MilkTimer to 5.
                    if (MainController.isChallengeMode == true)
                    {
                        if (0 <= MilkTimer && MilkTimer < 2)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_01;
                            milkstate = 0;
                        }
                        else if (2 <= MilkTimer && MilkTimer < 3)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_02;
                            milkstate = 1;
                        }
                        else if (3 <= MilkTimer && MilkTimer < 4)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_03;
                            milkstate = 2;
                        }
                        else if (4 <= MilkTimer && MilkTimer < 5)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_04;
                            milkstate = 3;
                        }
                        else if (5 <= MilkTimer && MilkTimer < 6)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_05;
                            milkstate = 4;
                        }
                        else if (6 <= MilkTimer && MilkTimer < 7)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_06;
                            milkstate = 5;
                        }

                        if (7 <= MilkTimer)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_07;
                            Debug.Log("ミルク失敗");
                            MilkTimer = 0;
                            MilkStart = false;
                            MilkSccuess = false;

                            Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                            Milk_Result.SetActive(true);
                            Failed();
                        }
                    }
                    else if(isFast == false)
                    {
                        // Normal timing: MilkTimer 1-2 is milkstate 0, then each level lasts two
                        // ticks (3-4 is 1, up to 11-12 is 5), and 13 overflows. Example: with
                        // Milk_Sentype 3 a tap hits while MilkTimer is 7 or 8.
                        if (0 <= MilkTimer && MilkTimer < 3)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_01;
                            milkstate = 0;
                        }
                        else if (3 <= MilkTimer && MilkTimer < 5)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_02;
                            milkstate = 1;
                        }
                        else if (5 <= MilkTimer && MilkTimer < 7)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_03;
                            milkstate = 2;
                        }
                        else if (7 <= MilkTimer && MilkTimer < 9)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_04;
                            milkstate = 3;
                        }
                        else if (9 <= MilkTimer && MilkTimer < 11)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_05;
                            milkstate = 4;
                        }
                        else if (11 <= MilkTimer && MilkTimer < 13)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_06;
                            milkstate = 5;
                        }

                        if (13 <= MilkTimer)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_07;
                            Debug.Log("ミルク失敗");
                            MilkTimer = 0;
                            MilkStart = false;
                            MilkSccuess = false;

                            Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                            Milk_Result.SetActive(true);
                            Failed();
                        }
                    }
                    else
                    {
                        // Fast timing once Timer is below 30, matching the challenge thresholds.
                        if (0 <= MilkTimer && MilkTimer < 2)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_01;
                            milkstate = 0;
                        }
                        else if (2 <= MilkTimer && MilkTimer < 3)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_02;
                            milkstate = 1;
                        }
                        else if (3 <= MilkTimer && MilkTimer < 4)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_03;
                            milkstate = 2;
                        }
                        else if (4 <= MilkTimer && MilkTimer < 5)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_04;
                            milkstate = 3;
                        }
                        else if (5 <= MilkTimer && MilkTimer < 6)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_05;
                            milkstate = 4;
                        }
                        else if (6 <= MilkTimer && MilkTimer < 7)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_06;
                            milkstate = 5;
                        }

                        if (7 <= MilkTimer)
                        {
                            Milk.GetComponent<SpriteRenderer>().sprite = Milk_07;
                            Debug.Log("ミルク失敗");
                            MilkTimer = 0;
                            MilkStart = false;
                            MilkSccuess = false;

                            Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                            Milk_Result.SetActive(true);
                            Failed();
                        }
                    }

                }
                else
                {
                    // Idle milk: after ReadyTime ticks a new target line is drawn and the glass
                    // restarts at milkstate 0 with its marker hidden.
                    MilkSetTimer += 1;
                    if (MilkSetTimer >= ReadyTime)
                    {
                        Debug.Log("ミルク準備完了");
                        Milk.GetComponent<SpriteRenderer>().sprite = Milk_01;
                        setMilkSen();
                        MilkSetTimer = 0;
                        MilkStart = true;
                        MilkSccuess = false;
                        milkstate = 0;
                        Milk_Result.SetActive(false);
                    }

                }

            }

        }


    }

    /// <summary>
    /// Draws the milk target. Random.Range with int bounds returns 0 to 4, which maps to
    /// Milk_Sentype 1 to 5. The marker line moves to a local height that rises with the type, from
    /// -628 for type 1 to -293 for type 5, and x stays at -33 in every case.
    /// </summary>
    void setMilkSen()
    {
        int i = Random.Range(0, 5);

        if (i == 0)
        {
            Milk_Sentype = 1;
            Milk_Sen.transform.localPosition = new Vector2(-33, -628);
        }
        else if (i == 1)
        {
            Milk_Sentype = 2;
            Milk_Sen.transform.localPosition = new Vector2(-33, -547);
        }
        else if (i == 2)
        {
            Milk_Sentype = 3;
            Milk_Sen.transform.localPosition = new Vector2(-33, -458);
        }
        else if (i == 3)
        {
            Milk_Sentype = 4;
            Milk_Sen.transform.localPosition = new Vector2(-33, -367);
        }
        else
        {
            Milk_Sentype = 5;
            Milk_Sen.transform.localPosition = new Vector2(-33, -293);
        }

    }

    /// <summary>
    /// Costs one life, plays sound effect 33 and hides the matching icon; at zero Hp it hides the
    /// last icon, saves the score and ends the game. It returns at once after GAMEOVER, so a miss
    /// or overrun on the tick that ended the game costs nothing.
    /// </summary>
    void Failed()
    {
        if (gameMode == GAME_MODE.GAMEOVER)
        {
            return;
        }
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(33);
        }
        // Example: with 5 lives the first miss leaves Hp 4 and hides Life05; in challenge mode Hp
        // starts at 3, so the first miss hides Life03, because Init already hid Life04 and Life05.
        Hp -= 1;

        //残HP表示
        if (Hp == 4)
        {
            Life05.SetActive(false);
        }
        else if (Hp == 3)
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

        // Uses <= rather than ==, so any Hp at or below zero ends the game.
        if (Hp <= 0)
        {
            Life01.SetActive(false);
            gameMode = GAME_MODE.GAMEOVER;
            MainController.resultScore = Score;
            GameOver();
        }
    }


    /// <summary>
    /// Adds one point and plays sound effect 32; the new score reaches the screen through Update
    /// and reaches MainController.resultScore only when the game ends.
    /// </summary>
    void Success()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(32);
        }
        Score += 1;
    }

    /// <summary>
    /// Prepares play after the start banner. All five icons are shown, and the score is carried
    /// over from MainController.resultScore in continue mode or reset to 0. Timer is set to 60, and
    /// Hp to 3 in challenge mode (two icons hidden) or 5 otherwise. gameMode is set to PLAY before
    /// the loop starts so its first tick runs, and ReadySet then starts both stations together.
    /// </summary>
    void Init()
    {

        Life01.SetActive(true);
        Life02.SetActive(true);
        Life03.SetActive(true);
        Life04.SetActive(true);
        Life05.SetActive(true);

        if (MainController.isContinue == true)
        {
            Score = MainController.resultScore;
        }
        else
        {
            Score = 0;
        }

        Timer = 60;

        if (MainController.isChallengeMode == true)
        {
            Hp = 3;

            Life04.SetActive(false);
            Life05.SetActive(false);

        }
        else
        {
            Hp = 5;
        }

        gameMode = GAME_MODE.PLAY;
        StartCoroutine(loop());

        ReadySet();

    }



    /// <summary>
    /// Mirrors Score and Timer into the UI each frame while playing. Score is written only once it
    /// is above 0, so the text keeps its scene value until the first point; after GAMEOVER nothing
    /// is written here.
    /// </summary>
    void Update()
    {

        if (gameMode == GAME_MODE.PLAY)
        {
            if (Score > 0)
            {
                ScoreText.GetComponent<Text>().text = "" + Score;
            }
            if (Timer >= 0)
            {
                TimerText.GetComponent<Text>().text = "" + Timer;
            }
        }

    }

    /// <summary>
    /// Starts both stations at once: the toaster at stage 1 and the milk at level 0, counters at 0,
    /// a new milk target, and the pan and both markers hidden. The loop's next tick raises both
    /// counters to 1.
    /// </summary>
    public void ReadySet()
    {

        Debug.Log("セット");
        panstate = 1;
        milkstate = 0;
        ToastStart = true;
        MilkStart = true;
        ToastTimer = 0;
        MilkTimer = 0;
        PanSccuess = false;
        MilkSccuess = false;
        Pan.SetActive(false);

        setMilkSen();
        Toaster_Result.SetActive(false);
        Milk_Result.SetActive(false);
    }

    /// <summary>
    /// Judges a milk tap against the level the loop last set. The tap is ignored while the glass is
    /// idle or already hit; otherwise it hits only if milkstate equals Milk_Sentype. Either outcome
    /// stops the glass, so the idle countdown begins on the next tick.
    /// </summary>
    public void MilkTap()
    {

        if (MilkStart == false || MilkSccuess == true)
        {
            return;
        }

        if (MainController.isChallengeMode == true)
        {
            // The MilkTimer range check passes on any running tick, because the loop resets
            // MilkTimer on overflow; the level comparison alone decides the outcome.
            if (0 <= MilkTimer && MilkTimer < 7)
            {
                if (Milk_Sentype == milkstate)
                {
                    MilkSccuess = true;
                    Debug.Log("ミルクOK");
                    MilkTimer = 0;
                    MilkStart = false;
                    Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultOK;
                    Milk_Result.SetActive(true);
                    Success();
                }
                else
                {
                    MilkSccuess = false;
                    MilkTimer = 0;
                    MilkStart = false;

                    Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                    Milk_Result.SetActive(true);
                    Failed();
                }
            }
        }
        else if (isFast == false)
        {
            // Normal timing lets MilkTimer reach 12 while running, so this wider range again
            // admits every running tick.
            if (0 <= MilkTimer && MilkTimer < 13)
            {
                if (Milk_Sentype == milkstate)
                {
                    MilkSccuess = true;
                    Debug.Log("ミルクOK");
                    MilkTimer = 0;
                    MilkStart = false;
                    Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultOK;
                    Milk_Result.SetActive(true);
                    Success();
                }
                else
                {
                    MilkSccuess = false;
                    MilkTimer = 0;
                    MilkStart = false;

                    Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                    Milk_Result.SetActive(true);
                    Failed();
                }
            }
        }
        else
        {
            if (0 <= MilkTimer && MilkTimer < 7)
            {
                if (Milk_Sentype == milkstate)
                {
                    MilkSccuess = true;
                    Debug.Log("ミルクOK");
                    MilkTimer = 0;
                    MilkStart = false;
                    Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultOK;
                    Milk_Result.SetActive(true);
                    Success();
                }
                else
                {
                    MilkSccuess = false;
                    MilkTimer = 0;
                    MilkStart = false;

                    Milk_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                    Milk_Result.SetActive(true);
                    Failed();
                }
            }
        }
            


    }


    /// <summary>
    /// Judges a toaster tap. The tap is ignored while the toaster is idle or already hit. Otherwise
    /// the toast is taken out either way: Pan shows the sprite for the current panstate, the
    /// toaster is hidden, Toaster_Obj is shown, and the station stops until the loop restarts it.
    /// Only panstate 3 scores; 1, 2 or 4 costs a life.
    /// </summary>
    public void ToasterTap()
    {
        if (ToastStart == false || PanSccuess == true)
        {
            return;
        }

        if (MainController.isChallengeMode == true)
        {
            // The ToastTimer bound holds on every running tick, so panstate 3 decides; this
            // condition also makes the sprite chosen below Pan_03.
            if (0 <= ToastTimer && ToastTimer < 5 && panstate == 3)
            {
                PanSccuess = true;
                Debug.Log("パンOK");

                if (panstate == 1)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_01;
                }
                else if (panstate == 2)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_02;
                }
                else if (panstate == 3)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_03;
                }
                else if (panstate == 4)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_04;
                }

                Pan.SetActive(true);
                Toaster.SetActive(false);

                Toaster_Obj.SetActive(true);

                ToastTimer = 0;
                ToastStart = false;
                Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultOK;
                Toaster_Result.SetActive(true);
                Success();
            }
            else
            {
                // Miss: the pan shows the stage it was taken out at, with the NG marker.
                PanSccuess = false;

                if (panstate == 1)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_01;
                }
                else if (panstate == 2)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_02;
                }
                else if (panstate == 3)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_03;
                }
                else if (panstate == 4)
                {
                    Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_04;
                }

                Pan.SetActive(true);
                Toaster.SetActive(false);
                Toaster_Obj.SetActive(true);

                ToastTimer = 0;
                ToastStart = false;
                Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                Toaster_Result.SetActive(true);
                Failed();
            }
        }
        else
        {
            if (isFast == false)
            {
                // Normal timing: panstate 3 holds while ToastTimer is 5 or 6, a two-second hit
                // window.
                if (0 <= ToastTimer && ToastTimer < 9 && panstate == 3)
                {
                    PanSccuess = true;
                    Debug.Log("パンOK");

                    if (panstate == 1)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_01;
                    }
                    else if (panstate == 2)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_02;
                    }
                    else if (panstate == 3)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_03;
                    }
                    else if (panstate == 4)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_04;
                    }

                    Pan.SetActive(true);
                    Toaster.SetActive(false);

                    Toaster_Obj.SetActive(true);

                    ToastTimer = 0;
                    ToastStart = false;
                    Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultOK;
                    Toaster_Result.SetActive(true);
                    Success();
                }
                else
                {
                    PanSccuess = false;

                    if (panstate == 1)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_01;
                    }
                    else if (panstate == 2)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_02;
                    }
                    else if (panstate == 3)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_03;
                    }
                    else if (panstate == 4)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_04;
                    }

                    Pan.SetActive(true);
                    Toaster.SetActive(false);
                    Toaster_Obj.SetActive(true);

                    ToastTimer = 0;
                    ToastStart = false;
                    Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                    Toaster_Result.SetActive(true);
                    Failed();
                }
            }
            else
            {
                // Fast timing once Timer is below 30: panstate 3 holds only while ToastTimer is 3,
                // a one-second window.
                if (0 <= ToastTimer && ToastTimer < 5 && panstate == 3)
                {
                    PanSccuess = true;
                    Debug.Log("パンOK");

                    if (panstate == 1)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_01;
                    }
                    else if (panstate == 2)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_02;
                    }
                    else if (panstate == 3)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_03;
                    }
                    else if (panstate == 4)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_04;
                    }

                    Pan.SetActive(true);
                    Toaster.SetActive(false);

                    Toaster_Obj.SetActive(true);

                    ToastTimer = 0;
                    ToastStart = false;
                    Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultOK;
                    Toaster_Result.SetActive(true);
                    Success();
                }
                else
                {
                    PanSccuess = false;

                    if (panstate == 1)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_01;
                    }
                    else if (panstate == 2)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_02;
                    }
                    else if (panstate == 3)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_03;
                    }
                    else if (panstate == 4)
                    {
                        Pan.GetComponent<SpriteRenderer>().sprite = this.Pan_04;
                    }

                    Pan.SetActive(true);
                    Toaster.SetActive(false);
                    Toaster_Obj.SetActive(true);

                    ToastTimer = 0;
                    ToastStart = false;
                    Toaster_Result.GetComponent<SpriteRenderer>().sprite = this.ResultNG;
                    Toaster_Result.SetActive(true);
                    Failed();
                }
            }
        }
    }

    /// <summary>
    /// Leaves the rule screen. It shows the UI canvas with score, timer, back button and banner
    /// hidden, stops the BGM and plays sound effect 1. It then schedules StartAnimation one second
    /// later by name through Invoke, so the method name must match that string.
    /// </summary>
    public void GameStart()
    {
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

        Invoke("StartAnimation", 1.0f);
    }
    /// <summary>
    /// Shows the start banner with the sprite for the system language, plays sound effect 2, and
    /// schedules FinishAnimation two seconds later, again by name.
    /// </summary>
    void StartAnimation()
    {

        // No branch sets a sprite for Japanese or other languages; the banner then keeps the
        // sprite it has in the scene.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            this.StartText.GetComponent<Image>().sprite = StartAnime_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            this.StartText.GetComponent<Image>().sprite = StartAnime_K;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            this.StartText.GetComponent<Image>().sprite = StartAnime_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            this.StartText.GetComponent<Image>().sprite = StartAnime_T;
        }


        StartText.SetActive(true);
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(2);
        }
        Invoke("FinishAnimation", 2.0f);
    }

    /// <summary>
    /// Ends the intro: shows score, timer, back button and the game canvas, then calls Init, which
    /// starts the play loop. Play therefore begins three seconds after GameStart.
    /// </summary>
    void FinishAnimation()
    {
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartText.SetActive(false);
        CanvasGame.SetActive(true);
        this.Init();
    }
}
