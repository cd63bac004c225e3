/*
 * Runs a timed stacking round: the player drags a held object with the mouse, releases it onto the
 * pile, and scores one per drop. Start shows a localized rules screen, and GameStart then chains
 * StartAnimation and FinishAnimation through Invoke; FinishAnimation calls Init, which starts the
 * StateReset and loop coroutines. Each frame Update waits for the pile to settle (CheckMove),
 * snapshots it (CreateCopy) and starts GenerateObj, which lifts the camera clear of the pile and
 * spawns a frozen object at pivotHeight. The flags isGene and isFall and the counter GeneTerm pass
 * control between Update, StateReset and loop. Time running out or a piled object going OUT ends
 * the round, and SetGameOver then stores the score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager_G01 : GameManager
{
    /// <summary>
    /// Prefabs to spawn from. Challenge mode picks from the whole array, but other modes use only
    /// indexes 0 to 2, so the array needs at least three entries.
    /// </summary>
    public GameObject[] objects; //生み出されるオブジェクトがリストに投げ込まれる

    public Camera mainCamera;

    /// <summary>
    /// Static count of dropped objects, shown as the score. SetGameOver turns it into
    /// MainController.resultScore, and a continued run seeds it back from there.
    /// </summary>
    public static int objNum; //積まれていく個数
    private GameObject geneObj; //生み出されるオブジェクトを格納
    /// <summary>
    /// Set when a spawn is requested and cleared by StateReset 0.1 s after the drop. While it is
    /// true, Update handles dragging instead of spawning.
    /// </summary>
    public bool isGene; //生み出されたオブジェクトが左クリックされたの格納
    /// <summary>
    /// Set on release and cleared by StateReset. While it is set, the held object can no longer be
    /// moved or rotated.
    /// </summary>
    public bool isFall; // 落下しているか
    /// <summary>
    /// Lets Update scroll the camera back down after game over. It is set only when the camera had
    /// been raised.
    /// </summary>
    public bool isGameOverCameraMove;         // カメラ移動するか

    /// <summary>
    /// Dropped objects in drop order. CheckMove, CheckCamera and CreateCopy all walk this list.
    /// </summary>
    public List<GameObject> set_objects;

    /// <summary>
    /// Spawn height. GenerateObj raises it by 0.1 for each 0.1 step the camera climbs, so a value
    /// still equal to 4 means the camera never moved.
    /// </summary>
    public float pivotHeight = 4f;

    public GameObject baseObj;
    public GameObject CanvasUI;
    // ルール用
    public GameObject CanvasRule;
    public GameObject Rule_StageName;
    public GameObject Rule_Text;
    public Sprite Stage3_Img;
    public Sprite Stage3_Img_J;
    public Sprite Stage3_RuleText_J;
    public Sprite Stage3_RuleText_E;
    public Sprite Stage3_RuleText_K;
    public Sprite Stage3_RuleText_S;
    public Sprite Stage3_RuleText_T;

    public GameObject BackButton;
    public GameObject StartAnime;
    public Sprite StartAnime_E;
    public Sprite StartAnime_K;
    public Sprite StartAnime_S;
    public Sprite StartAnime_T;
    public GameObject ScoreText;
    public GameObject cameraController;
    public Sprite Face;

    public GameObject TimerText;

    /// <summary>
    /// Seconds left in the round, starting at 60 in Init.
    /// </summary>
    private int Timer;

    /// <summary>
    /// Loop ticks since the last drop. It is reset to 0 on release, so Update spawns again only
    /// after two ticks; Init starts it at 2 so the first spawn is immediate.
    /// </summary>
    private int GeneTerm;

    /// <summary>
    /// Holder found by the "CopyObj" tag or created from CopyObjPrefab. CreateCopy fills it with
    /// inactive clones of the pile.
    /// </summary>
    GameObject CopyObj;

    public GameObject CopyObjPrefab;

    GameObject SoundManager;

    // Start is called before the first frame update
    void Start()
    {
        // 言語ボタンの画像の切り替え
        if (Application.systemLanguage == SystemLanguage.English)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Rule_StageName.GetComponent<Image>().sprite = Stage3_Img;
            Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_T;
        }
        else
		 	{
			// Any language not matched above gets the _J sprites.
			Rule_StageName.GetComponent<Image>().sprite = Stage3_Img_J;
            Rule_Text.GetComponent<Image>().sprite = Stage3_RuleText_J;
        }
        // Only the rules canvas is shown at first; play begins when GameStart runs.
        baseObj.SetActive(false);
        CanvasUI.SetActive(false);
        CanvasRule.SetActive(true);   //ルール実装

        SoundManager = GameObject.FindGameObjectWithTag("Sound");

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }


        // Challenge and continue runs skip the rules screen and go straight to GameStart.
        if (MainController.isChallengeMode || MainController.isContinue)
        {
            GameStart();
        }
    }

    //生成するオブジェクトをシーケンスする
    private IEnumerator loop()
    {
        // Ticks once per second for the whole scene. After game over it keeps waking but does
        // nothing.
        while (true)
        {
            yield return new WaitForSeconds(1f); // 1秒待機
                                                 // これしたにメソッド呼び出し

            if (gameMode != GAME_MODE.GAMEOVER)
            {
                Timer--;
                GeneTerm++;

                // On time up, the timer is clamped and shown as 0, the mode is locked and the base
                // switches to the Face sprite. If the camera was never raised, SetGameOver follows
                // after 0.5 s; otherwise Update first scrolls the camera back down.
                if (Timer <= 0)
                {
                    Timer = 0;
                    TimerText.GetComponent<Text>().text = string.Empty + Timer;

                    gameMode = GAME_MODE.GAMEOVER;

                    baseObj.GetComponent<SpriteRenderer>().sprite = Face;

                    if (pivotHeight == 4f)
                    {
                        Invoke("SetGameOver", 0.5f);
                    }
                    else
                    {
                        isGameOverCameraMove = true;
                    }
                }
                else if (Timer == 4)
                {
                    // Sound effect 3 plays once, on the tick where four seconds remain.
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Instantiates a copy of go under the same parent, with the same local position and scale.
    /// CreateCopy uses it for the pile snapshot.
    /// </summary>
    public GameObject Clone(GameObject go)
    {
        GameObject newInstance = Instantiate(go);
        newInstance.transform.parent = go.transform.parent;
        newInstance.transform.localPosition = go.transform.localPosition;
        newInstance.transform.localScale = go.transform.localScale;

        return newInstance;
    }
    /// <summary>
    /// Resets the round to PLAY mode with a zero count, 60 seconds, GeneTerm 2 and an empty pile
    /// list, then starts StateReset and loop. It runs from FinishAnimation.
    /// </summary>
    private void Init()
    {
        gameMode = GAME_MODE.PLAY;

        objNum = 0;
        Timer = 60;
        GeneTerm = 2;

        set_objects = new List<GameObject>();

        // A fresh run reuses an existing holder as it is, or creates one. A continued run also
        // clears the old holder's children and takes the previous result as the starting count.
        if (!MainController.isContinue)
        {
            CopyObj = GameObject.FindGameObjectWithTag("CopyObj");
            if (CopyObj != null)
            {
                CopyObj = GameObject.FindGameObjectWithTag("CopyObj");
            }
            else
            {
                CopyObj = Instantiate(CopyObjPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            }
        }
        else
        {
            CopyObj = GameObject.FindGameObjectWithTag("CopyObj");
            if (CopyObj != null)
            {
                foreach (Transform childTransform in CopyObj.transform)
                {
                    // Destroy takes effect at the end of the frame, so removing children while
                    // iterating the transform does not disturb the loop.
                    Destroy(childTransform.gameObject);
                }
            }
            else
            {
                CopyObj = Instantiate(CopyObjPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            }

            objNum = MainController.resultScore;
        }

        // Arms the camera-clearance loop in GenerateObj for the first spawn.
        CameraController.isCollision = true;

        StartCoroutine(StateReset());
        StartCoroutine(loop());
    }

    // Update is called once per frame
    void Update()
    {
        // In PLAY mode, each frame either spawns the next object once the pile is still or follows
        // the mouse for the held object. In GAMEOVER mode it only scrolls the camera down.
        if (gameMode == GAME_MODE.PLAY)
        {
            // オブジェクトが動いている時はクリックしない
            if (CheckMove() == true && isGene == false)
            {
                // Waits while any piled object is still moving, unless an object is already held.
                // CheckMove also raises game over for an object that went OUT.
                return;
            }

            if (isGene == false)
            {
                // The score text is left untouched while the count is 0.
                if (objNum > 0)
                {
                    ScoreText.GetComponent<Text>().text = string.Empty + objNum;
                }

                // A new object spawns only when at least two loop ticks have passed since the last
                // drop.
                if (GeneTerm > 1)
                {
                    // The current pile is snapshotted before the new object appears.
                    CreateCopy();

                    // オブジェクト生成
                    StartCoroutine(GenerateObj());
                    isGene = true;


                }
              
            }
            else
            {
                Vector2 pos;

                // The mouse position is taken in world space, with y clamped to a floor of -2.4 so
                // the held object cannot be placed lower. For example, a mouse at world y -3.1
                // gives pos.y -2.4.
                if (mainCamera.ScreenToWorldPoint(Input.mousePosition).y > -2.4f)
                {
                    pos = new Vector2(
                        this.mainCamera.ScreenToWorldPoint(Input.mousePosition).x,
                        this.mainCamera.ScreenToWorldPoint(Input.mousePosition).y);
                }
                else
                {
                    pos = new Vector2(this.mainCamera.ScreenToWorldPoint(Input.mousePosition).x, -2.4f);

                }
              
                if (Input.GetMouseButtonUp(0)) //左クリック＆生成オブジェクトが地面についていなかったら実行
                {
                    // The kinematic check limits release to a still-held object. Releasing turns
                    // physics on and makes the colliders solid again, so the object falls and
                    // lands on the pile.
                    if (isFall == false && geneObj.GetComponent<Rigidbody2D>().isKinematic == true)
                    {
                        geneObj.transform.position = pos;
                        geneObj.GetComponent<Rigidbody2D>().isKinematic = false;

                        if (geneObj.GetComponent<BoxCollider2D>() != null)
                        {
                            geneObj.GetComponent<BoxCollider2D>().isTrigger = false;

                        }

                        if (geneObj.GetComponent<CircleCollider2D>() != null)
                        {
                            geneObj.GetComponent<CircleCollider2D>().isTrigger = false;

                        }


                        // Adding the object here makes CheckMove watch it and counts it in the
                        // score. Setting GeneTerm to 0 starts the wait for the next spawn.
                        set_objects.Add(geneObj);
                        objNum++;
                        isFall = true;
                        GeneTerm = 0;

                        if (SoundManager != null)
                        {
                            SoundManager.GetComponent<SoundManager>().PlaySE(14);
                        }
                    }
                }
                else if (Input.GetMouseButton(0))   //押しっぱにより生成するオブジェクトを動かす
                {
                    // While the button is held, the object follows the clamped mouse position.
                    if (isFall == false && geneObj.GetComponent<Rigidbody2D>().isKinematic == true)
                    {
                        geneObj.transform.position = pos;
                    }
                }

                if (Timer >= 0)
                {
                    TimerText.GetComponent<Text>().text = string.Empty + Timer;
                }

            }
        }
        else if (gameMode == GAME_MODE.GAMEOVER)
        {
            if (isGameOverCameraMove)
            {
                // The camera moves down 0.05 per frame until its local y reaches 0, then snaps to
                // 0, and SetGameOver is called a second later.
                if (mainCamera.transform.localPosition.y > 0)
                {
                    mainCamera.transform.Translate(0, -0.05f, 0);
                }
                else
                {
                    mainCamera.transform.localPosition = new Vector2(0f, 0f);
                    isGameOverCameraMove = false;
                    Invoke("SetGameOver", 1f);
                }
            }
        }
    }

    //生成物体が積まれているかをチェック
    IEnumerator StateReset()
    {
        // Each pass waits for a drop, allows 0.1 s, then clears both flags so Update may spawn
        // again once CheckMove reports the pile still. The mode is tested only before each wait.
        while (gameMode != GAME_MODE.GAMEOVER)
        {
            yield return new WaitUntil(() => { return isFall == true; });//オブジェクトの落下アクション

            yield return new WaitForSeconds(0.1f);

            isFall = false;
            isGene = false;
        }
    }

    //オブジェクトの生成
    IEnumerator GenerateObj()
    {
        // Raises the camera, its controller and pivotHeight by 0.1 per frame until CheckCamera
        // finds no piled object above the view's lower line, then clears
        // CameraController.isCollision. The loop runs only while that flag is true, and in this
        // class only Init sets it true.
        while (CameraController.isCollision)
        {
            yield return new WaitForEndOfFrame();

            if (CheckCamera())
            {
                CameraController.isCollision = false;
                break;
            }

            cameraController.transform.Translate(0f, 0.1f, 0f);
            mainCamera.transform.Translate(0, 0.1f, 0);
            pivotHeight += 0.1f;
        }

        Debug.Log("オブジェクト生成");

        if (MainController.isChallengeMode)
        {
            geneObj = Instantiate(objects[Random.Range(0, objects.Length)], new Vector2(0, pivotHeight), Quaternion.identity);
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so RandomNum is 0, 1 or 2 and every
            // case is covered.
            int RandomNum = Random.Range(0, 3);
            switch (RandomNum)
            {
                case 0:
                    geneObj = Instantiate(objects[0], new Vector2(0, pivotHeight), Quaternion.identity);
                    break;
                case 1:
                    geneObj = Instantiate(objects[1], new Vector2(0, pivotHeight), Quaternion.identity);
                    break;
                case 2:
                    geneObj = Instantiate(objects[2], new Vector2(0, pivotHeight), Quaternion.identity);
                    break;
            }
        }

        // The new object hangs in place with trigger colliders, so it neither falls nor pushes the
        // pile while the player positions it.
        geneObj.GetComponent<Rigidbody2D>().isKinematic = true;

        if (geneObj.GetComponent<BoxCollider2D>() != null)
        {
            geneObj.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        if (geneObj.GetComponent<CircleCollider2D>() != null)
        {
            geneObj.GetComponent<CircleCollider2D>().isTrigger = true;
        }
    }

    //左回転ボタンが押されたときの処理
    public void Rotate()
    {
        // Turns the object 30 degrees clockwise about z, but only while it is still held.
        if (isFall == false && geneObj.GetComponent<Rigidbody2D>().isKinematic == true)
        {
            geneObj.transform.Rotate(0, 0, -30);
        }
    }

    public void Retry()
    {
    }

    /// <summary>
    /// Stores the final score: the full count when time ran out, otherwise one less, because here
    /// the round ended with an object going OUT. For example, 7 drops with one going OUT at 12 s
    /// left gives 6, while 7 drops at time up gives 7.
    /// </summary>
    public void SetGameOver()
    {
        // Stops the camera-clearance loop.
        CameraController.isCollision = false;

        if (objNum > 0)
        {
            if (Timer == 0)
            {
                MainController.resultScore = objNum;
            }
            else
            {
                MainController.resultScore = objNum - 1;
            }
        }
        else
        {
            MainController.resultScore = 0;
        }

        GameOver();
    }

    /// <summary>
    /// Rebuilds the snapshot by destroying the holder's old children, then adding an inactive clone
    /// of each piled object.
    /// </summary>
    private void CreateCopy()
    {
        foreach (Transform childTransform in CopyObj.transform)
        {
            Destroy(childTransform.gameObject);
        }

        for (int i = 0; i < set_objects.Count; i++)
        {
            GameObject copy = Clone(set_objects[i]);
            copy.transform.parent = CopyObj.transform;
            copy.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true if any piled object has status OUT or MOVE, and false for an empty pile. The
    /// first OUT found also switches to game over once, plays sound 15 and takes the same camera
    /// path as time up.
    /// </summary>
    private bool CheckMove()
    {
        if (set_objects.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < set_objects.Count; i++)
        {
            if (set_objects[i].GetComponent<BalanceObject>().status == BalanceObject.STATUS.OUT)
            {
                if (gameMode != GAME_MODE.GAMEOVER)
                {
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(15);
                    }

                    gameMode = GAME_MODE.GAMEOVER;

                    baseObj.GetComponent<SpriteRenderer>().sprite = Face;

                    if (pivotHeight == 4f)
                    {
                        // Here SetGameOver follows after 1 s, compared with 0.5 s on time up.
                        Invoke("SetGameOver", 1f);
                    }
                    else
                    {
                        isGameOverCameraMove = true;
                    }
                }
                return true;
            }
        }

        for (int i = 0; i < set_objects.Count; i++)
        {
            if (set_objects[i].GetComponent<BalanceObject>().status == BalanceObject.STATUS.MOVE)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true when the pile is empty or when no piled object's local y exceeds ScreenMax.
    /// </summary>
    private bool CheckCamera()
    {
        if (set_objects.Count == 0)
        {
            return true;
        }

        // Both values are truncated to int before subtracting. For example, a controller y of 5.7
        // and a sprite height of 3.0 give 5 - 1 = 4, so an object at y 4.2 makes this return
        // false.
        int CameraPositionY = (int)cameraController.GetComponent<Transform>().localPosition.y;
        int CameraScale = (int)(cameraController.GetComponent<SpriteRenderer>().bounds.size.y / 2f);
        int ScreenMax = CameraPositionY - CameraScale;

        for (int i = 0; i < set_objects.Count; i++)
        {
            if (set_objects[i].GetComponent<Transform>().localPosition.y > ScreenMax)
            {
                Debug.Log("カメラに触れている");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Shows the play canvas with the score, timer, back button and start image hidden, then runs
    /// StartAnimation after 1 s. Init runs only at the end of that chain.
    /// </summary>
    public void GameStart()
    {
        CanvasUI.SetActive(true);
        BackButton.SetActive(false);
        ScoreText.SetActive(false);
        StartAnime.SetActive(false);
        TimerText.SetActive(false);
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
    /// Reveals the play HUD and starts the round.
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
