/*
 * Runs a timed stage in which obstacle prefabs are spawned at random intervals and the player
 * earns points for passing, riding or collecting them, or loses lives on hits. Start shows the
 * localized rule screen and, in challenge or continue mode, goes straight into the GameStart →
 * StartAnimation → FinishAnimation → Init chain of delayed Invoke calls. Init resets the stage and
 * starts a one-second loop coroutine. That loop counts down the timer, spawns objects into the
 * bills list and calls CheckOver, which awards jump points by comparing x positions. HitObj,
 * FrameOut, GetTamago, RideGohan and TaracoJump are public entry points that adjust score, lives
 * or sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_G04 : GameManager
{
    public GameObject player;
    public GameObject CanvasUI;
    public GameObject CanvasRule;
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
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;

    public GameObject ScoreText;
    public GameObject TimerText;
    /// <summary>
    /// BillStart chooses among these seven prefabs. TamagoStart uses bill01Prefab alone.
    /// </summary>
    public GameObject bill01Prefab;
    public GameObject bill02Prefab;
    public GameObject bill03Prefab;
    public GameObject bill04Prefab;
    public GameObject gohan01Prefab;
    public GameObject gohan02Prefab;
    public GameObject gohan03Prefab;
    public GameObject Goal;


    private int Score;
    public int Hp;
    private int Timer;

    public GameObject Life01;
    public GameObject Life02;
    public GameObject Life03;
    /// <summary>
    /// Seconds since the last BillStart spawn. StartCount02 does the same for TamagoStart and is
    /// only advanced in challenge mode.
    /// </summary>
    private int StartCount;
    private int StartCount02;
    /// <summary>
    /// Holds every spawned object so CheckOver can test it. Entries become null when their objects
    /// are destroyed, and spawning prunes them.
    /// </summary>
    public List<GameObject> bills; // いらないオブジェクトが紛れてしまったので、Listに入れ直す
    private GameObject SoundManager;

    private int BillGeneTime = 3;

    // Start is called before the first frame update
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_K;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage4_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_T;
        }
        else
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage4_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage4_RuleText_J;
        }
        CanvasUI.SetActive(false);
        player.SetActive(false);
        CanvasRule.SetActive(true);
        // Life icons stay hidden until Init, which shows three, or one in challenge mode.
        Life01.SetActive(false);
        Life02.SetActive(false);
        Life03.SetActive(false);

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

    public void TaracoJump()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(16);
        }
    }


    /// <summary>
    /// Ticks once per second after a one-second wait. Once gameMode is GAMEOVER the body is
    /// skipped, but the loop keeps running.
    /// </summary>
    private IEnumerator loop()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if(gameMode != GAME_MODE.GAMEOVER)
            {
                Timer--;
                // At zero the timer is clamped, drawn one last time, saved as the result score,
                // and GameOver is called.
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
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }
                // The spawn threshold is rolled again on every tick: Random.Range(2, 4) gives 2 or
                // 3. After a reset the count reaches 1 (no spawn), then 2 (spawns if the roll is
                // 2), then 3 (always spawns), so gaps are 2 or 3 seconds.
                StartCount = StartCount + 1;
                if (MainController.isChallengeMode)
                {
                    StartCount02 = StartCount02 + 1;
                    // No new objects are spawned in the last two seconds of the timer.
                    if (Timer >= 3)
                    {
                        int StartNum = UnityEngine.Random.Range(2, 4);
                        if (StartCount >= StartNum)
                        {
                            StartCount = 0;
                            BillStart();
                        }
                        // Random.Range(1, 4) gives 1–3, so this extra spawn fires after 1, 2 or at
                        // most 3 seconds.
                        int StartNum02 = UnityEngine.Random.Range(1, 4);
                        if (StartCount02 >= StartNum02)
                        {
                            StartCount02 = 0;
                            TamagoStart();
                        }
                    }
                }
                else
                {
                    if (Timer >= 3)
                    {
                        int StartNum = UnityEngine.Random.Range(2, 4);
                        if (StartCount >= StartNum)
                        {
                            StartCount = 0;
                            BillStart();
                        }
                    }
                }
                // Runs every tick, so a passed object is scored up to a second after the player
                // overtakes it.
                CheckOver();
            }
        }
    }

    private void BillStart()
    {
        GameObject bill = null;
        int randNum;
        // 0–3 pick one of the four bill prefabs and 4–6 pick one of the three gohan prefabs. All
        // of them are created at the origin with no rotation.
        randNum = Random.Range(0, 7);
        switch (randNum)
        {
            case 0:
                bill = Instantiate(bill01Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 1:
                bill = Instantiate(bill02Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 2:
                bill = Instantiate(bill03Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 3:
                bill = Instantiate(bill04Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 4:
                bill = Instantiate(gohan01Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 5:
                bill = Instantiate(gohan02Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
            case 6:
                bill = Instantiate(gohan03Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
                break;
        }

        // Drops entries that compare equal to null because their objects were destroyed, then
        // records the new object.
        for (int i = 0; i < bills.Count; i++)
        {
            if (bills[i] == null)
            {
                bills.Remove(bills[i]);
            }
        }

        bills.Add(bill);
    }

    private void TamagoStart()
    {
        GameObject bill = null;
        bill = Instantiate(bill01Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity);

        for (int i = 0; i < bills.Count; i++)
        {
            if (bills[i] == null)
            {
                bills.Remove(bills[i]);
            }
        }

        bills.Add(bill);
    }

    /// <summary>
    /// Awards the jump bonus for each object the player has moved past on x.
    /// </summary>
    public void CheckOver()
    {
        for(int i = 0; i < bills.Count; i++)
        {
            if(bills[i] != null)
            {
                // Objects tagged B01 never give a jump bonus.
                if (!bills[i].gameObject.tag.Equals("B01"))
                {
                    if (player.transform.position.x > bills[i].gameObject.transform.position.x)
                    {
                        // An object that was hit, already scored (isOK) or ridden gets nothing.
                        // Setting isOK right away means each object pays out at most once.
                        if (bills[i].gameObject.GetComponent<BillMoving>().isHit == false && bills[i].gameObject.GetComponent<BillMoving>().isOK == false && bills[i].gameObject.GetComponent<BillMoving>().isRide == false)
                        {
                            bills[i].gameObject.GetComponent<BillMoving>().isOK = true;
                            Debug.Log(bills[i].gameObject.tag + " 飛び越えた");
                            JumpOK();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the stage: three life icons and the player are shown, and the score starts at 0 or,
    /// when continuing, at MainController.resultScore. The timer starts at 60.
    /// </summary>
    void Init()
    {
        Life01.SetActive(true);
        Life02.SetActive(true);
        Life03.SetActive(true);
        player.SetActive(true);
        if (MainController.isContinue)
        {
            Score = MainController.resultScore;
        }
        else
        {
            Score = 0;
        }
        Timer = 60;
        // Challenge mode allows a single life, so only Life01 stays visible.
        if (MainController.isChallengeMode)
        {
            Hp = 1;
            Life03.SetActive(false);
            Life02.SetActive(false);
        }
        else
        {
            Hp = 3;
        }
        gameMode = GAME_MODE.PLAY;
        // The list is created after the coroutine starts. This is fine because the coroutine's
        // first wait means no spawn or CheckOver runs before the assignment.
        StartCoroutine(loop());
        bills = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameMode != GAME_MODE.PLAY)
        {
            return;
        }
        if (Score > 0)
        {
            ScoreText.GetComponent<Text>().text = string.Empty + Score;
        }
        if (Timer >= 0)
        {
            TimerText.GetComponent<Text>().text = string.Empty + Timer;
        }
        
    }


    /// <summary>
    /// Ends the game at once regardless of the remaining lives: all icons are hidden and the score
    /// is saved before GameOver.
    /// </summary>
    public void FrameOut()
    {
        Life03.SetActive(false);
        Life02.SetActive(false);
        Life01.SetActive(false);
        Hp = 0;
        gameMode = GAME_MODE.GAMEOVER;
        MainController.resultScore = Score;
        GameOver();
    }

    public void GetTamago()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(19);
        }
        // Collecting a tamago is worth 15 points, compared with 10 for riding gohan and 5 for a
        // jump.
        Score = Score + 15;
    }

    public void RideGohan()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(18);
        }
        Score = Score + 10;
    }

    public void JumpOK()
    {
        Score = Score + 5;
    }

    public void HitObj()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(17);
        }
        // Lives are removed from the right. Example: 3→2 hides Life03, 2→1 hides Life02, and 1→0
        // hides Life01 and ends the game. In challenge mode the first hit goes straight from 1 to
        // 0.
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
            MainController.resultScore = Score;
            GameOver();
        }
    }

    /// <summary>
    /// Hides the rule screen and the labels, then chains StartAnimation after 1 s, FinishAnimation
    /// 2 s later, and then Init. The Invoke calls use method names as strings.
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
        Invoke("StartAnimation", 1f);
    }

    void StartAnimation()
    {
        // Without a fallback branch, other languages keep the sprite already on the Image.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_K;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            StartText.GetComponent<Image>().sprite = StartAnime_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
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
        Init();
    }



}
