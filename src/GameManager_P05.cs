/*
 * Runs the corn-scooping stage. Start shows the rule screen with sprites chosen by system
 * language. GameStart plays a timed start sequence through Invoke calls that ends in Init, which
 * activates the corns, sets the 60-second timer and starts the loop coroutine. While playing,
 * TouchStart, FingerHit and TouchEnd let Update drag one corn under the finger. Scoop collects the
 * indices of corns flagged isRidding into getcorns, and FixedUpdate lifts and scores them, then
 * every few scoops starts the bread phase that rescatters uncollected corns. StartScoop and
 * StartFrance keep the scoop and bread phases from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_P05 : GameManager
{

    /// <summary>
    /// Follows the pointer while a touch is held; it is shown only between TouchStart and TouchEnd,
    /// and Init hides it.
    /// </summary>
    public GameObject Finger;
    public Camera mainCamera;

    public GameObject CanvasUI;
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
    public GameObject StartText;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;

    public GameObject ScoreText;
    public GameObject TimerText;

    /// <summary>
    /// Pool of corn objects, of which only the first max_corn (20 normally, 30 in challenge mode)
    /// take part, so it must hold at least that many entries.
    /// </summary>
    public GameObject[] corns;

    public GameObject Spoon;

    public GameObject ObjFrance;
    public GameObject FrancePan;


    public GameObject ScoopButton;
    public Sprite ScoopButton_E;
    public Sprite ScoopButton_K;
    public Sprite ScoopButton_S;
    public Sprite ScoopButton_T;

    /// <summary>
    /// Indices into corns for the pieces lifted by the current scoop; Scoop rebuilds it and
    /// FixedUpdate reads it only while StartScoop is true.
    /// </summary>
    public List<int> getcorns;


    private int Score;
    public int Hp;
    private int Timer;
    /// <summary>
    /// Index of the dragged corn, meaningful only while isTouchingCorn is true; TouchStart and
    /// TouchEnd reset it to 0.
    /// </summary>
    private int touching_index;
    bool isTouchingCorn;
    bool isTouching;
    /// <summary>
    /// Set by Scoop and cleared when the spoon passes local y 6.0 in FixedUpdate; while set,
    /// further scoops are ignored.
    /// </summary>
    bool StartScoop;
    /// <summary>
    /// True for the whole bread phase, during which both scooping and dragging are blocked.
    /// </summary>
    bool StartFrance;
    /// <summary>
    /// Counts finished scoops since the last bread phase, including scoops that lifted no corn.
    /// </summary>
    int FrancePanTimer;
    private int max_corn;


    private GameObject SoundManager;


    // Start is called before the first frame update
    void Start()
    {
        // Languages not listed fall to the _J sprites, and in that case the scoop button keeps the
        // sprite it has in the scene.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_E;
            ScoopButton.GetComponent<Image>().sprite = ScoopButton_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_K;
            ScoopButton.GetComponent<Image>().sprite = ScoopButton_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_S;
            ScoopButton.GetComponent<Image>().sprite = ScoopButton_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_T;
            ScoopButton.GetComponent<Image>().sprite = ScoopButton_T;
        }
        else
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage2_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage2_RuleText_J;
        }


        // The stage opens on the rule screen with the play UI, the bread object and every corn
        // hidden; Init later shows the first max_corn corns.
        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);
        ObjFrance.SetActive(false);

        for (int i = 0; i < corns.Length; i++)
        {
            corns[i].SetActive(false);
        }


        // The sound manager is found by tag. Only this call checks for null, and every other sound
        // call in this class needs an object tagged Sound to be present.
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        if (SoundManager != null)
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);

        // Challenge and continue runs skip the rule screen and go straight into the start
        // sequence.
        if (MainController.isChallengeMode || MainController.isContinue)
            GameStart();
    }

    /// <summary>
    /// Ticks once per scaled-time second for as long as this component runs. When Timer reaches 0,
    /// it stores Score in MainController.resultScore and calls GameOver once, because the GAMEOVER
    /// mode makes every later tick do nothing. With 4 seconds left, it plays sound effect 3.
    /// </summary>
    IEnumerator loop()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (gameMode != GAME_MODE.GAMEOVER)
            {
                Timer--;

                if (Timer <= 0)
                {
                    Timer = 0;
                    // Update writes the timer only in PLAY mode, so the final 0 has to be written
                    // here before the mode changes.
                    TimerText.GetComponent<Text>().text = string.Empty + Timer;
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

            }

        }
    }

    void Init()
    {

        // A continued run starts from the score already stored in MainController.resultScore; the
        // timer restarts at 60 either way.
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

        if (MainController.isChallengeMode)
        {
            max_corn = 30;
        }
        else
        {
            max_corn = 20;
        }


        for (int i = 0; i < max_corn; i++)
        {
            corns[i].SetActive(true);
            corns[i].GetComponent<Corn>().isInit = true;
        }


        gameMode = GAME_MODE.PLAY;

        // The countdown only starts once the start animation has finished, because Init is reached
        // through FinishAnimation.
        StartCoroutine(loop());

        Finger.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        switch (gameMode)
        {
            case GAME_MODE.PLAY:
                ScoreText.GetComponent<Text>().text = string.Empty + Score;

                if (Timer >= 0)
                    TimerText.GetComponent<Text>().text = string.Empty + Timer;


                // While a touch is held and no bread phase runs, the finger snaps to the pointer's
                // world position, and so does the corn that FingerHit picked. Building a Vector2
                // drops the z value.
                if (isTouching == true && StartFrance == false)
                {
                    float x = mainCamera.ScreenToWorldPoint(Input.mousePosition).x;
                    Vector2 pos = new Vector2(x, mainCamera.ScreenToWorldPoint(Input.mousePosition).y);
                    Finger.transform.position = pos;

                    if (isTouchingCorn)
                    {
                        corns[touching_index].transform.position = pos;
                    }

                }

                break;


        }
    }

    /// <summary>
    /// With isAll, every corn in use is hidden, its Corn flags, collider and sorting order are
    /// restored to their fresh state, and then it is placed again and reactivated. Without isAll,
    /// only corns not yet collected (isGet false) are moved, and their isRidding flag is cleared.
    /// </summary>
    void ResetCorns(bool isAll)
    {

        if (isAll)
        {

            for (int i = 0; i < max_corn; i++)
            {
                corns[i].SetActive(false);
                corns[i].GetComponent<Corn>().isInit = true;
                corns[i].GetComponent<Corn>().isGet = false;
                corns[i].GetComponent<Corn>().isTouch = false;
                corns[i].GetComponent<Corn>().isRidding = false;
                corns[i].GetComponent<CircleCollider2D>().enabled = true;
                corns[i].GetComponent<CircleCollider2D>().isTrigger = false;
                corns[i].GetComponent<SpriteRenderer>().sortingOrder = 2;
            }
        }

        for (int i = 0; i < max_corn; i++)
        {

            // Integer Random.Range excludes its upper bound, so positions fall on a 0.1 grid with
            // x from -2.2 to 2.2 and y from -1.92 to 0.68. For example, x=10 and y=5 give the
            // local position (-1.2, -1.42).
            int x = Random.Range(0, 45);
            int y = Random.Range(0, 27);

            float posiX = -2.2f + (float)(x * 0.1);
            float posiY = -1.92f + (float)(y * 0.1);
            if (isAll)
            {
                corns[i].transform.localPosition = new Vector2(posiX, posiY);
                corns[i].SetActive(true);
            }
            else
            {
                if (corns[i].GetComponent<Corn>().isGet == false)
                {
                    corns[i].GetComponent<Corn>().isRidding = false;
                    corns[i].transform.localPosition = new Vector2(posiX, posiY);
                }
            }
        }

    }

    void FixedUpdate()
    {

        // The spoon and every scooped corn rise 0.1 units along their local up axis on each
        // physics step until the spoon's local y passes 6.0.
        if (StartScoop)
        {
            Spoon.transform.Translate(0f, 0.1f, 0f);
            for (int i = 0; i < getcorns.Count; i++)
            {
                corns[getcorns[i]].transform.Translate(0f, 0.1f, 0f);
            }

            if (Spoon.transform.localPosition.y > 6.0f)
            {

                for (int i = 0; i < getcorns.Count; i++)
                {
                    // Lifted corns become collected and drop back to sorting order 2. The score
                    // rises by one point per corn, and the spoon returns to local y -1.2 further
                    // down.
                    corns[getcorns[i]].GetComponent<Corn>().isGet = true;
                    corns[getcorns[i]].GetComponent<SpriteRenderer>().sortingOrder = 2;
                }

                Score = Score + (getcorns.Count * 1);

                // getCount counts every corn collected so far in this round, not just this scoop's, so
                // the field is refilled with ResetCorns(true) only once all max_corn corns are
                // taken.
                int getCount = 0;

                for (int i = 0; i < max_corn; i++)
                {
                    if (corns[i].GetComponent<Corn>().isGet == true)
                    {
                        getCount++;
                    }
                    corns[i].GetComponent<Corn>().isRidding = false;
                }

                StartScoop = false;
                Spoon.GetComponent<SpriteRenderer>().sortingOrder = 1;
                Spoon.transform.localPosition = new Vector2(Spoon.transform.localPosition.x, -1.2f);


                if (getCount == max_corn)
                {
                    Debug.Log("コーンを全てすくったから復活させる");
                    ResetCorns(true);
                }
                else
                {
                    Debug.Log("ゲットしたコーンの数:" + getCount);
                }

                // The bread phase starts after 3 scoops (2 in challenge mode). ObjFrance swaps for
                // FrancePan, uncollected corns are rescattered at 1 s and 2 s, and FinishFrance
                // swaps back at 3.5 s.
                FrancePanTimer++;

                int FrancePanTimerNum = 0;
                if (!MainController.isChallengeMode)
                {
                    FrancePanTimerNum = 3;
                }
                else
                {
                    FrancePanTimerNum = 2;
                }

                if (FrancePanTimer >= FrancePanTimerNum)
                {
                    StartFrance = true;
                    FrancePanTimer = 0;
                    ObjFrance.SetActive(false);
                    FrancePan.SetActive(true);

                    Invoke("FranceReset", 1f);
                    Invoke("FranceReset", 2f);
                    Invoke("FinishFrance", 2.5f + 1f);
                }

            }

        }

    }

    /// <summary>
    /// Plays sound effect 27 and rescatters only the uncollected corns, leaving collected ones
    /// where they are.
    /// </summary>
    void FranceReset()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(27);
        }
        ResetCorns(false);
    }
    /// <summary>
    /// Ends the bread phase, which makes Scoop and dragging work again.
    /// </summary>
    void FinishFrance()
    {
        ObjFrance.SetActive(true);
        FrancePan.SetActive(false);
        StartFrance = false;
    }

    public void Scoop()
    {

        // A press is ignored while a scoop or a bread phase is still running.
        if (StartFrance || StartScoop)
        {

        }
        else
        {

            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(26);
            }

            //一旦すべてコーンを触れないようにする
            for (int i = 0; i < max_corn; i++)
            {
                // Every still-enabled corn becomes a trigger with isInit cleared while the spoon
                // check runs; the last loop restores the corns that are not picked.
                if (corns[i].GetComponent<CircleCollider2D>().enabled == true)
                {
                    corns[i].GetComponent<Corn>().isInit = false;
                    corns[i].GetComponent<CircleCollider2D>().isTrigger = true;
                }
            }

            //コーンがスプーンに乗ってるかチェック
            getcorns = new List<int>();
            for (int i = 0; i < max_corn; i++)
            {
                // The corn's disabled collider makes the later loops here, and those in TouchEnd,
                // FingerHit and the next Scoop, skip it until ResetCorns(true). Sorting order 4
                // draws it above the spoon at 3.
                if (corns[i].GetComponent<Corn>().isRidding == true)
                {
                    getcorns.Add(i);
                    corns[i].GetComponent<CircleCollider2D>().enabled = false;
                    corns[i].GetComponent<Corn>().isInit = false;
                    corns[i].GetComponent<SpriteRenderer>().sortingOrder = 4;
                }
            }

            Debug.Log("コーンの数：" + getcorns.Count);

            for (int i = 0; i < max_corn; i++)
            {
                // Corns left behind get a solid collider again, isRidding cleared and isInit set
                // again.
                if (corns[i].GetComponent<CircleCollider2D>().enabled == true)
                {
                    corns[i].GetComponent<CircleCollider2D>().isTrigger = false;
                    corns[i].GetComponent<Corn>().isRidding = false;
                    corns[i].GetComponent<Corn>().isInit = true;
                }
            }
            // During the lift the spoon draws at order 3, above resting corns at 2, and
            // FixedUpdate puts it back to 1 when the scoop ends.
            Spoon.GetComponent<SpriteRenderer>().sortingOrder = 3;
            StartScoop = true;
        }
    }
    public void CheckOnSpoon()
    {

    }


    /// <summary>
    /// Starts a drag with no corn held; a later FingerHit is what selects a corn.
    /// </summary>
    public void TouchStart()
    {
        Debug.Log("タッチスタート");
        touching_index = 0;
        isTouchingCorn = false;
        isTouching = true;
        Finger.SetActive(true);
    }

    /// <summary>
    /// Hides the finger, clears its isHaving flag and clears isTouch on every enabled corn, so the
    /// next FingerHit starts from no touched corns.
    /// </summary>
    public void TouchEnd()
    {
        Debug.Log("タッチ終了");
        touching_index = 0;
        isTouching = false;
        isTouchingCorn = false;
        Finger.SetActive(false);
        Finger.GetComponent<Finger>().isHaving = false;

        for (int i = 0; i < max_corn; i++)
        {
            if (corns[i].GetComponent<CircleCollider2D>().enabled == true)
            {
                if (corns[i].GetComponent<Corn>().isTouch == true)
                {
                    corns[i].GetComponent<Corn>().isTouch = false;
                }
            }
        }

    }

    /// <summary>
    /// If several enabled corns have isTouch set, the highest index wins, because each match
    /// overwrites touching_index. If none is set, the previous choice stays.
    /// </summary>
    public void FingerHit()
    {
        for (int i = 0; i < max_corn; i++)
        {
            if (corns[i].GetComponent<CircleCollider2D>().enabled == true)
            {
                if (corns[i].GetComponent<Corn>().isTouch == true)
                {
                    touching_index = i;
                    isTouchingCorn = true;
                }
            }
        }

    }


    /// <summary>
    /// Shows the play canvas with the score, timer, back button and start text hidden, stops the
    /// BGM and plays sound effect 1, then runs StartAnimation one second later.
    /// </summary>
    public void GameStart()
    {
        CanvasUI.SetActive(true);
        BackButton.SetActive(false);
        ScoreText.SetActive(false);
        TimerText.SetActive(false);
        StartText.SetActive(false);

        CanvasRule.SetActive(false);

        ObjFrance.SetActive(true);


        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().StopBGM();
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        Invoke("StartAnimation", 1f);
    }

    void StartAnimation()
    {
        // Languages not listed keep the StartText sprite set in the scene.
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
        // FinishAnimation runs two seconds later, so play begins about three seconds after
        // GameStart.
        Invoke("FinishAnimation", 2f);
    }

    void FinishAnimation()
    {
        ScoreText.SetActive(true);
        TimerText.SetActive(true);
        BackButton.SetActive(true);
        StartText.SetActive(false);
        Init();
    }
}
