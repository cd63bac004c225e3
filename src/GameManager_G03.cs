/*
 * Runs a timed stage in which a randomly chosen face object appears at one of six fixed spots, and
 * a success or failure result adds a point or costs one of three lives. Start shows the localized
 * rule screen and jumps straight to GameStart in challenge or continue mode. GameStart,
 * StartAnimation and FinishAnimation are chained by delayed Invoke calls into Init, which starts
 * the one-second loop coroutine. Update reacts to the ball's PullObjectManager.isReady flag and to
 * the public result field, and each result is consumed once by resetting it to FINISH. The game
 * ends when the timer reaches zero or the lives run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_G03 : GameManager
{
    /// <summary>
    /// NOTREADY means a new object may be spawned. setObject sets READY, and Update sets it back to
    /// NOTREADY once the ball's isReady goes false, so each ready phase of the ball spawns exactly
    /// one object.
    /// </summary>
    public STATUS01 state = STATUS01.NOTREADY;
    public GameObject ball;
    public GameObject obj01;
    public GameObject Face01;
    public GameObject Face02;
    public GameObject Face03;
    public GameObject Face04;

    public GameObject CanvasUI;
    public GameObject CanvasRule;
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    public Sprite Stage5_Img;
    public Sprite Stage5_Img_J;
    public Sprite Stage5_RuleText_J;
    public Sprite Stage5_RuleText_E;
    public Sprite Stage5_RuleText_K;
    public Sprite Stage5_RuleText_S;
    public Sprite Stage5_RuleText_T;

    public GameObject BackButton;
    public GameObject StartAnime;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;

    public GameObject ScoreText;
    public GameObject TimerText;
    private int Score;
    public int Hp;
    private int Timer;

    public GameObject Base;
    public Sprite Base_Nuka;
    public Sprite Base_Nattou;
    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;

    public GameObject Hantei;
    public Sprite Maru;
    public Sprite Batsu;

    /// <summary>
    /// Set by setBaseObj and cleared by ReleaseObj. While it is true, loop moves the object every
    /// second whenever the ball is not moving.
    /// </summary>
    private bool NattouMode;
    /// <summary>
    /// Toggled by loop in challenge mode so that the object moves only on every other idle tick.
    /// </summary>
    private bool ChallengeMode_Stay;
    private GameObject SoundManager;
    /// <summary>
    /// Written from outside with SUCCESS or FAILED. Update applies the score or life change and
    /// then sets it to FINISH, so a value counts once.
    /// </summary>
    public STATUS02 result = STATUS02.FINISH;
    public enum STATUS01
    {
        NOTREADY,
        READY,
    }
    public enum STATUS02
    {
        SUCCESS,
        FAILED,
        FINISH
    }
    // Start is called before the first frame update
    void Start()
    {
        // English, Korean, Chinese and Thai share the Stage5_Img title. Every other language,
        // Japanese included, falls to the final branch with the _J title and rule text.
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
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_T;
        }
        else
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage5_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage5_RuleText_J;
        }
        ball.SetActive(false);
        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);
        obj01.SetActive(false);

        // The sound manager is looked up by tag and may be absent, so every sound call below is
        // guarded by a null check.
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }

        // In challenge or continue mode the rule screen is skipped and the start sequence begins
        // at once.
        if (MainController.isChallengeMode == true || MainController.isContinue == true)
        {
            GameStart();
        }
    }

    /// <summary>
    /// Waits one second before each pass, so the first tick happens one second after Init. The loop
    /// never exits; once gameMode is GAMEOVER it keeps waking but skips its body.
    /// </summary>
    private IEnumerator loop()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if(gameMode != GAME_MODE.GAMEOVER)
            {
                Timer--;
                // When the countdown reaches zero it is clamped, drawn one last time and saved as
                // the result score before GameOver, because Update stops redrawing once gameMode
                // leaves PLAY.
                if (Timer <= 0)
                {
                    Timer = 0;
                    TimerText.GetComponent<Text>().text = string.Empty + Timer;
                    gameMode = GAME_MODE.GAMEOVER;
                    MainController.resultScore = Score;
                    GameOver();
                }
                else if (Timer == 4)
                {
                    // Sound effect 3 plays once, on the tick where four seconds remain.
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }

                // In the mode set by setBaseObj the object jumps to a new spot every idle second.
                // When the ball is moving, control falls to the else branch, whose own isMoving
                // check then does nothing.
                if (NattouMode && !ball.GetComponent<PullObjectManager>().isMoving)
                {
                    setRandomMove();
                }
                else
                {
                    if (MainController.isChallengeMode)
                    {
                        if(!ball.GetComponent<PullObjectManager>().isMoving)
                        {
                            // Example of the alternation: on idle tick 1 the flag goes false→true
                            // and the object moves; on tick 2 it goes true→false and the object
                            // stays; on tick 3 it moves again.
                            if (ChallengeMode_Stay == false)
                            {
                                ChallengeMode_Stay = true;
                                setRandomMove();
                            }
                            else
                            {
                                ChallengeMode_Stay = false;
                            }
                        }
                    }
                }
            }
        }
    }

    public void ObjectPull()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(20);
        }
    }


    void Init()
    {
        // Resets the stage for a run: 60 seconds and 3 lives. A continued run keeps the score
        // stored in MainController.resultScore.
        Timer = 60;
        Hp = 3;
        if (MainController.isContinue)
        {
            Score = MainController.resultScore;
        }
        else
        {
            Score = 0;
        }
        gameMode = GAME_MODE.PLAY;
        state = STATUS01.NOTREADY;
        // The coroutine's first wait delays any timer change by one second, so starting it before
        // the ball is shown is harmless.
        StartCoroutine(loop());
        ball.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameMode != GAME_MODE.PLAY)
        {
            return;
        }
        // The score label is only rewritten once the score is above zero, so at 0 it keeps
        // whatever text it already had.
        if (Score > 0)
        {
            ScoreText.GetComponent<Text>().text = string.Empty + Score;
        }
        if (Timer >= 0)
        {
            TimerText.GetComponent<Text>().text = string.Empty + Timer;
        }
        // Spawning happens only on the frame where the ball reports ready while no object is
        // armed. The previous result mark is hidden at the same moment.
        if (ball.GetComponent<PullObjectManager>().isReady && state == STATUS01.NOTREADY)
        {
            Hantei.SetActive(false);
            setObject();
        }
        if (ball.GetComponent<PullObjectManager>().isReady == false && state == STATUS01.READY)
        {
            state = STATUS01.NOTREADY;
        }
        // Success adds one point, plays sound 21 and clears the result so the next frame does not
        // count it again.
        if (result == STATUS02.SUCCESS)
        {
            result = STATUS02.FINISH;
            Debug.Log("成功！");
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(21);
            }
            Score = Score + 1;
        }
        if (result == STATUS02.FAILED)
        {
            result = STATUS02.FINISH;
            Debug.Log("失敗。。");
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(22);
            }
            // Lives are removed from the right. Example: 3→2 hides Life03, 2→1 hides Life02, and
            // 1→0 hides Life01 and ends the game. Hp is clamped at 0.
            Hp = Hp - 1;
            if (Hp == 2)
            {
                Life03.SetActive(false);
            }
            else if (Hp == 1)
            {
                Life02.SetActive(false);
            }
            if (Hp <= 0)
            {
                Life01.SetActive(false);
                Hp = 0;
                gameMode = GAME_MODE.GAMEOVER;
                // The score is stored in MainController before GameOver, and Init reads it back
                // from there when the run continues.
                MainController.resultScore = Score;
                GameOver();
            }
        }
    }

    /// <summary>
    /// Shows the success mark (Maru) or the failure mark (Batsu) at the object's current position
    /// and hides the ball. It does not change the score or lives; that happens through the result
    /// field.
    /// </summary>
    public void SetResult(bool isSuccess)
    {
        if(isSuccess)
        {
            Hantei.GetComponent<SpriteRenderer>().sprite = Maru;
        }
        else
        {
            Hantei.GetComponent<SpriteRenderer>().sprite = Batsu;
        }
        ball.GetComponent<PullObjectManager>().setShow(false);
        Hantei.GetComponent<Transform>().position = obj01.GetComponent<Transform>().position;
        Hantei.SetActive(true);
    }

    /// <summary>
    /// Turns off the moving-object mode without changing the base sprite that setBaseObj chose.
    /// </summary>
    public void ReleaseObj()
    {
        if(NattouMode == true)
        {
            NattouMode = false;
        }
    }

    /// <summary>
    /// Picks the base sprite and whether the object moves every idle second (true) or stays put
    /// (false).
    /// </summary>
    public void setBaseObj(bool isNattou)
    {
        if(isNattou == true)
        {
            NattouMode = true;
            Base.GetComponent<SpriteRenderer>().sprite = Base_Nattou;
        }
        else
        {
            NattouMode = false;
            Base.GetComponent<SpriteRenderer>().sprite = Base_Nuka;
        }
    }

    private void setRandomMove()
    {
        int randNum;
        // Random.Range with ints excludes the upper bound, giving 0–5, one value per case. These
        // six positions match the table in setObject and must be kept in step with it.
        randNum = Random.Range(0, 6);
        switch (randNum)
        {
            case 0:
                Vector3 point01 = new Vector3(253f, 608f, -172f);
                obj01.gameObject.transform.localPosition = point01;
                break;
            case 1:
                Vector3 point02 = new Vector3(-252f, 608f, -172f);
                obj01.gameObject.transform.localPosition = point02;
                break;
            case 2:
                Vector3 point03 = new Vector3(402f, 149f, -172f);
                obj01.gameObject.transform.localPosition = point03;
                break;
            case 3:
                Vector3 point04 = new Vector3(26f, 551f, -172f);
                obj01.gameObject.transform.localPosition = point04;
                break;
            case 4:
                Vector3 point05 = new Vector3(-173f, 352f, -172f);
                obj01.gameObject.transform.localPosition = point05;
                break;
            case 5:
                Vector3 point06 = new Vector3(274f, 487f, -172f);
                obj01.gameObject.transform.localPosition = point06;
                break;
        }
    }

    // おむすびを生成（初期化）
    private void setObject()
    {
        int randNum;
        obj01.SetActive(true);
        // Picks 0–3 and shows exactly one of the four faces, hiding the other three.
        randNum = Random.Range(0, 4);
        switch (randNum)
        {
            case 0:
                Face01.SetActive(true);
                Face02.SetActive(false);
                Face03.SetActive(false);
                Face04.SetActive(false);
                break;
            case 1:
                Face01.SetActive(false);
                Face02.SetActive(true);
                Face03.SetActive(false);
                Face04.SetActive(false);
                break;
            case 2:
                Face01.SetActive(false);
                Face02.SetActive(false);
                Face03.SetActive(true);
                Face04.SetActive(false);
                break;
            case 3:
                Face01.SetActive(false);
                Face02.SetActive(false);
                Face03.SetActive(false);
                Face04.SetActive(true);
                break;
        }

        // Places the new object at one of the same six local positions that setRandomMove uses.
        randNum = Random.Range(0, 6);
        switch (randNum)
        {
            case 0:
                Vector3 point01 = new Vector3(253f, 608f, -172f);
                obj01.gameObject.transform.localPosition = point01;
                break;
            case 1:
                Vector3 point02 = new Vector3(-252f, 608f, -172f);
                obj01.gameObject.transform.localPosition = point02;
                break;
            case 2:
                Vector3 point03 = new Vector3(402f, 149f, -172f);
                obj01.gameObject.transform.localPosition = point03;
                break;
            case 3:
                Vector3 point04 = new Vector3(26f, 551f, -172f);
                obj01.gameObject.transform.localPosition = point04;
                break;
            case 4:
                Vector3 point05 = new Vector3(-173f, 352f, -172f);
                obj01.gameObject.transform.localPosition = point05;
                break;
            case 5:
                Vector3 point06 = new Vector3(274f, 487f, -172f);
                obj01.gameObject.transform.localPosition = point06;
                break;
        }
        // Arms the object so Update does not spawn again until the ball's isReady has gone false
        // and back to true.
        state = STATUS01.READY;
    }

    /// <summary>
    /// Hides the rule screen and the in-game labels, then chains the start: StartAnimation 1 s
    /// later, FinishAnimation 2 s after that, and then Init. Invoke looks methods up by name, so
    /// renaming them breaks the chain silently.
    /// </summary>
    public void GameStart()
    {
        CanvasUI.SetActive(true);
        BackButton.SetActive(false);
        ScoreText.SetActive(false);
        TimerText.SetActive(false);
        StartAnime.SetActive(false);
        CanvasRule.SetActive(false);

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().StopBGM();
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        Invoke("StartAnimation", 1f);
    }

    void StartAnimation()
    {
        // There is no fallback branch here, so other languages keep the sprite already set on the
        // Image.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_K;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            StartAnime.GetComponent<Image>().sprite = StartAnime_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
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

    void FinishAnimation()
    {
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartAnime.SetActive(false);
        // Labels and the back button return just before Init starts the timer and shows the ball.
        Init();
    }


}
