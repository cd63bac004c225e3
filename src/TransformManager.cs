/*
 * Runs the breakfast-building screen. A rule panel is shown first, then StartTransform switches to
 * the play canvas, where a five-slot tray shows a window of the current mode's item sprites and
 * the player drags copies of them onto the scene. A tray tap makes a draggable copy through
 * MoveItem, and Update moves it with the pointer; on release the object is either kept in
 * putObjects or destroyed, and its tray slot is shown again. The state shared across methods is
 * putObjects, the window start current_Position and the drag fields isMoving and moveObj, and
 * every change to putObjects is followed by CheckButtleOK. SelectOK judges the placed ids, stores
 * the result in PlayerPrefs, saves a PNG of the capture area in a coroutine and then loads the
 * ending scene.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The mode is read from MainController.isModeGohan on each use rather than stored, so each call
/// picks the sprite set and the PlayerPrefs key family it needs.
/// </summary>
public class TransformManager : MonoBehaviour
{
    /// <summary>
    /// Objects currently on the board. Destroyed entries are removed and a second object with an
    /// existing item_id is never added, and the Count (5 to 10) decides whether OK goes ahead.
    /// </summary>
    public List<GameObject> putObjects; //配置されてるオブジェクト
    public Camera mainCamera;

    public Sprite Back_Gohan; //ごはんモードの背景画像
    public Sprite Back_Pan;//パンモードの背景画像
    public GameObject BackImg;//背景画像
    /// <summary>
    /// Both arrays are indexed by item id. LoadFlameItems reads up to current_Position + 4 with
    /// current_Position at most 15, so each array needs at least 20 sprites.
    /// </summary>
    public Sprite[] gohan_items;
    public Sprite[] pan_items;
    /// <summary>
    /// The five tray slots, from left to right, show items current_Position through
    /// current_Position + 4.
    /// </summary>
    public GameObject ItemA;
    public GameObject ItemB;
    public GameObject ItemC;
    public GameObject ItemD;
    public GameObject ItemE;
    public GameObject CanvasTransform;
    public GameObject CanvasRule;
    public GameObject RuleImg;
    public GameObject RuleFood_Gohan;
    public GameObject RuleFood_Pan;
    public GameObject RuleText;
    public GameObject RuleText_01; //ゴハンをお口の近くへ持ってくる
    public GameObject RuleText_02; //スワイプしてミルクを選ぶ

    public Sprite RuleImg_Pan; //配置ルールの画像
    public Sprite RuleImg_Gohan; //配置ルールの画像
    public Sprite RuleText_Pan; //説明テキストの画像
    public Sprite RuleText_Pan_E;
    public Sprite RuleText_Pan_K;
    public Sprite RuleText_Pan_S;
    public Sprite RuleText_Pan_T;
    public Sprite RuleText_Gohan; //説明テキストの画像
    public Sprite RuleText_Gohan_E;
    public Sprite RuleText_Gohan_K;
    public Sprite RuleText_Gohan_S;
    public Sprite RuleText_Gohan_T;
    public Sprite RuleText_01_E; //ゴハンをお口の近くへ吹く
    public Sprite RuleText_01_K;
    public Sprite RuleText_01_S;
    public Sprite RuleText_01_T;
    public Sprite RuleText_02_E; //ミルクを選ぶ
    public Sprite RuleText_02_K;
    public Sprite RuleText_02_S;
    public Sprite RuleText_02_T;

    /// <summary>
    /// Shown by CaptureFinish just before the ending scene loads.
    /// </summary>
    public GameObject CanvasShowImg;
    public GameObject ResultImage;
    public GameObject CharaImg;
    public Sprite Chara_Pan;
    public Sprite Chara_Gohan;

    /// <summary>
    /// The object being dragged: either a new prefab copy made by MoveItem or a placed object
    /// picked up again in Update.
    /// </summary>
    public GameObject moveObj; //動かせるオブジェクト
    public GameObject movePrefab; //動かせるオブジェクトのプレハブ

    /// <summary>
    /// Item id of the dragged object. It is also compared with current_Position to find which tray
    /// slot to hide or show again.
    /// </summary>
    private int current_Moving_type; //どんなオブジェクトが
    public bool isMoving; //動かしている最中か
    /// <summary>
    /// False until StartTransform runs; Update and the tray and arrow handlers ignore input until
    /// then.
    /// </summary>
    public bool isStart;
    /// <summary>
    /// Set by SelectLeft and SelectRight and cleared at the end of LoadFlameItems. Because that
    /// call is synchronous, the flag only blocks a second scroll from starting during the same
    /// refresh.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// Index of the item in the leftmost tray slot, kept between 0 and 15.
    /// </summary>
    private int current_Position; //今食材の選択位置

    private GameObject SoundManager;

    /// <summary>
    /// Rectangle where items may not be dropped in rice mode; see PutAreaCheck.
    /// </summary>
    public GameObject FaceArea;
    /// <summary>
    /// Gives the size and offset of the region that captureScreen saves as the picture.
    /// </summary>
    public GameObject CaptureArea;

    /// <summary>
    /// Dimmed by CheckButtleOK and hidden by SelectOK before the capture.
    /// </summary>
    public GameObject OKButton;

    // Start is called before the first frame update
    void Start()
    {
        //サウンドマネージャー取得
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        // The sound object is found by tag; if there is none, the music call is skipped.
        if(SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(2);
        }

        // The rule panel is shown first, and the play canvas stays hidden until StartTransform.
        CanvasTransform.SetActive(false);
        CanvasRule.SetActive(true);

        ShowRule();
    }

    /// <summary>
    /// Picks the rule picture, the food sample and the localized rule text for the current mode
    /// from the device language. English, Korean, simplified or unspecified Chinese and traditional
    /// Chinese each have their own sprite, and any other language gets the default sprite.
    /// </summary>
    void ShowRule()
    {
        if (MainController.isModeGohan)
        {
            RuleImg.GetComponent<Image>().sprite = RuleImg_Gohan;
            RuleFood_Gohan.SetActive(true);
            RuleFood_Pan.SetActive(false);
            if (Application.systemLanguage == SystemLanguage.English)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Gohan_E;
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Gohan_K;
            }
            else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Gohan_S;
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Gohan_T;
            }
            else
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Gohan;
            }
        }
        else
        {
            RuleImg.GetComponent<Image>().sprite = RuleImg_Pan;
            RuleFood_Gohan.SetActive(false);
            RuleFood_Pan.SetActive(true);
            if (Application.systemLanguage == SystemLanguage.English)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Pan_E;
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Pan_K;
            }
            else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Pan_S;
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Pan_T;
            }
            else
            {
                RuleText.GetComponent<Image>().sprite = RuleText_Pan;
            }
        }

      
        // The two extra captions have no default branch, so for languages other than the four
        // listed they keep whatever sprite they already had.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            RuleText_01.GetComponent<Image>().sprite = RuleText_01_E;
            RuleText_02.GetComponent<Image>().sprite = RuleText_02_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            RuleText_01.GetComponent<Image>().sprite = RuleText_01_K;
            RuleText_02.GetComponent<Image>().sprite = RuleText_02_K;
        }
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            RuleText_01.GetComponent<Image>().sprite = RuleText_01_S;
            RuleText_02.GetComponent<Image>().sprite = RuleText_02_S;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            RuleText_01.GetComponent<Image>().sprite = RuleText_01_T;
            RuleText_02.GetComponent<Image>().sprite = RuleText_02_T;
        }

    }

    /// <summary>
    /// Leaves the rule panel and starts play. It sets the mode's background and character, starts
    /// an empty board, fills the tray from the current window and dims the OK button because
    /// nothing is placed yet.
    /// </summary>
    public void StartTransform()
    {
        //サウンド再生
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        //背景とキャラ画像の設定
        if (MainController.isModeGohan)
        {
            BackImg.GetComponent<Image>().sprite = Back_Gohan;
            CharaImg.GetComponent<Image>().sprite = Chara_Gohan;
        }
        else
        {
            BackImg.GetComponent<Image>().sprite = Back_Pan;
            CharaImg.GetComponent<Image>().sprite = Chara_Pan;
        }

        // Replaces any earlier list, so the board count starts at zero.
        putObjects = new List<GameObject>();
        LoadFlameItems();
        CanvasRule.SetActive(false);
        CanvasTransform.SetActive(true);
        
        isStart = true;
        CheckButtleOK();
    }

    //バトルスタートできるかの状態にOKボタンを変更
    void CheckButtleOK()
    {
        // Drops entries whose objects were destroyed before the count is read.
        for (int i = 0; i < putObjects.Count; i++)
        {
            if (putObjects[i] == null)
            {
                putObjects.Remove(putObjects[i]);
            }
        }

        // The button is fully opaque when 5 to 10 items are placed, the same range SelectOK
        // accepts; otherwise its alpha is 100/255 (about 0.39). Only the colour changes: the
        // button stays clickable, and SelectOK repeats the check itself.
        if ((4 < putObjects.Count && putObjects.Count < 11))
        {
            OKButton.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
        }
        else
        {
            OKButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 100f/255f);
        }
    }
    /// <summary>
    /// Handles the drag cycle each frame. While nothing is held, a press on a collider tagged
    /// MoveObj picks that object up. While something is held, it follows the pointer and is kept or
    /// discarded on release.
    /// </summary>
    void Update()
    {
        if (!isStart)
        {
            return;
        }

        if (isMoving)
        {
            // The pointer is turned into world units because PutAreaCheck's bounds and the
            // object's transform position are both in world space.
            float mouseX = mainCamera.ScreenToWorldPoint(Input.mousePosition).x;
            Vector3 mousePoint = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector2 onMousePos = new Vector2(mouseX, mousePoint.y);
            
            //引き離したら終了
            if (Input.GetMouseButtonUp(0))
            {
                // Cleared before the checks, so the next frame goes back to click detection
                // whatever the outcome.
                isMoving = false;
                //アイテムを置けるかチェック
                if (!PutAreaCheck(onMousePos))
                {
                    //置けなかったら箇所だと削除
                    int move_itemid = moveObj.GetComponent<MovingObject>().item_id;
                    // A drop outside the allowed area deletes the object and removes the list
                    // entries with its id, so a placed item dragged off the board is taken away as
                    // well.
                    Destroy(moveObj);
                    for (int i = 0; i < putObjects.Count; i++)
                    {
                        if (putObjects[i].GetComponent<MovingObject>().item_id == move_itemid || putObjects[i] == null)
                        {
                            putObjects.Remove(putObjects[i]);
                        }
                    }

                    //アイテムトレイを戻す
                    if (current_Moving_type == current_Position)
                    {
                        // The tray slot reappears only if the item's id is still inside the
                        // five-slot window. For example, with current_Position 6 an item with id 8
                        // shows ItemC again, while id 2 shows nothing because it has scrolled out
                        // of view.
                        ItemA.SetActive(true);
                    }
                    else if (current_Moving_type == current_Position + 1)
                    {
                        ItemB.SetActive(true);
                    }
                    else if (current_Moving_type == current_Position + 2)
                    {
                        ItemC.SetActive(true);
                    }
                    else if (current_Moving_type == current_Position + 3)
                    {
                        ItemD.SetActive(true);
                    }
                    else if (current_Moving_type == current_Position + 4)
                    {
                        ItemE.SetActive(true);
                    }
                }
                else
                {
                    //サウンド再生
                    if (SoundManager != null)
                    {
                        SoundManager.GetComponent<SoundManager>().PlaySE(28);
                    }
                    //置いた状態ならそのままにする
                    //リストに登録

                    //nullの配列を削除
                    for (int i = 0; i < putObjects.Count; i++)
                    {
                        // Destroyed entries are cleared before the id scan below.
                        if (putObjects[i] == null)
                        {
                            putObjects.Remove(putObjects[i]);
                        }
                    }

                    //登録済みのものであったら追加はしない
                    bool isDupe = false;
                    // A placed object picked up again already has its id in the list, so it is not
                    // added a second time; a new copy from the tray is added.
                    int itemid = moveObj.GetComponent<MovingObject>().item_id;
                    for (int i = 0; i < putObjects.Count; i++)
                    {
                        if (putObjects[i].GetComponent<MovingObject>().item_id == itemid)
                        {
                            isDupe = true;
                        }
                    }
                    if (!isDupe)
                    {
                        putObjects.Add(moveObj);
                    }

                   
                }

                // Runs after either outcome, because the count may have gone up or down.
                CheckButtleOK();

                // Returning here skips the follow-the-pointer step below in the release frame.
                return;
            }

            if (Input.GetMouseButton(0))
            {
                if(moveObj != null)
                {
                    // Moves the held object to the pointer on every frame the button stays down.
                    moveObj.transform.position = onMousePos;
                }
            }
        }
        else
        {
            // getClickObject returns something only on the frame the button goes down.
            GameObject obj = getClickObject();
            if (obj != null)
            {
                if (obj.tag == "MoveObj")
                {
                    Debug.Log("タップ!");

                    // Picking up a placed object reuses it instead of making a copy. Its id
                    // becomes current_Moving_type so that a failed drop can show the right tray
                    // slot again.
                    moveObj = obj;
                    current_Moving_type = moveObj.GetComponent<MovingObject>().item_id;
                    isMoving = true;
                }
            }
        }
    }

    //置けるエリアならTRUE
    bool PutAreaCheck(Vector2 v)
    {
        //画面外の座標へ離していたら無効
        if(v.y > 2.0f || v.y < -2.8f || v.x < -2.8f || v.x > 2.8f)
        {
            // A drop outside these world-space bounds (x from -2.8 to 2.8, y from -2.8 to 2.0) is
            // refused in either mode. The test uses the pointer point, not the object's edges.
            return false;
        }

        //ゴハンモードなら顔画像の領域は捨てる
        if (MainController.isModeGohan)
        {
            // The bounds are the area's local position plus or minus half its size, with the
            // floats cut to int before the halving. For example, x 100 and width 201 give 100 -
            // 100 = 0 and 100 + 100 = 200.
            int rx_min = (int)FaceArea.GetComponent<RectTransform>().localPosition.x - (int)FaceArea.GetComponent<RectTransform>().sizeDelta.x / 2;
            int rx_max = (int)FaceArea.GetComponent<RectTransform>().localPosition.x + (int)FaceArea.GetComponent<RectTransform>().sizeDelta.x / 2;
            int ry_min = (int)FaceArea.GetComponent<RectTransform>().localPosition.y - (int)FaceArea.GetComponent<RectTransform>().sizeDelta.y / 2;
            int ry_max = (int)FaceArea.GetComponent<RectTransform>().localPosition.y + (int)FaceArea.GetComponent<RectTransform>().sizeDelta.y / 2;

            // The object's centre must lie strictly inside, so a drop exactly on an edge is still
            // allowed.
            if (moveObj.GetComponent<RectTransform>().localPosition.x > rx_min &&
                moveObj.GetComponent<RectTransform>().localPosition.x < rx_max &&
                moveObj.GetComponent<RectTransform>().localPosition.y > ry_min &&
                moveObj.GetComponent<RectTransform>().localPosition.y < ry_max)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the object whose 2D collider covers the pointer on the frame the left button goes
    /// down, or null otherwise. Images without a Collider2D are never found this way.
    /// </summary>
    GameObject getClickObject()
    {
        GameObject result = null;
        if (Input.GetMouseButtonDown(0)) //左クリックされたら
        {
            Collider2D col2D = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (col2D)
            {
                result = col2D.transform.gameObject;
            }
        }

        //クリックしたオブジェクトを返します
        return result;

    }
    

    //アイテム元から動かす
    void MoveItem()
    {
        // Starts a drag from the tray. It hides the tapped slot, makes a new copy of movePrefab
        // under the play canvas and gives it the sprite and item id for current_Moving_type, which
        // the tap handler set just before.
        Debug.Log("アイテムタップ");
        isMoving = true;
        //アイテムトレイを非表示にする
        if (current_Moving_type == current_Position)
        {
            ItemA.SetActive(false);
        }
        else if (current_Moving_type == current_Position + 1)
        {
            ItemB.SetActive(false);
        }
        else if (current_Moving_type == current_Position + 2)
        {
            ItemC.SetActive(false);
        }
        else if (current_Moving_type == current_Position + 3)
        {
            ItemD.SetActive(false);
        }
        else if (current_Moving_type == current_Position + 4)
        {
            ItemE.SetActive(false);
        }

        moveObj = Instantiate(movePrefab);
        // Assigning parent keeps the world transform, so the local scale is set back to 1
        // afterwards.
        moveObj.transform.parent = CanvasTransform.transform;
        moveObj.transform.localScale = new Vector3(1, 1, 1);
        moveObj.SetActive(true);

        //Spriteを変更する
        if (MainController.isModeGohan)
        {
            moveObj.GetComponent<Image>().preserveAspect = true;
            moveObj.GetComponent<Image>().sprite = gohan_items[current_Moving_type];
            moveObj.GetComponent<MovingObject>().item_id = current_Moving_type;
        }
        else
        {
            moveObj.GetComponent<Image>().preserveAspect = true;
            moveObj.GetComponent<Image>().sprite = pan_items[current_Moving_type];
            moveObj.GetComponent<MovingObject>().item_id = current_Moving_type;
        }

        // Sizes the image to the sprite's own pixel size rather than the prefab's.
        moveObj.GetComponent<Image>().SetNativeSize();
    }

    //Itemボタン実装
    public void TapItem_A()
    {
        // A tray tap is accepted only after start, while fewer than 11 items are placed, while
        // nothing is held and when the slot is fully bright. LoadFlameItems draws locked items
        // with red at 60/255, so only unlocked items have red exactly 1.
        if (isStart)
        {
            if (putObjects.Count < 11)
            {
                if (!isMoving)
                {
                    if (ItemA.GetComponent<Image>().color.r == 1)
                    {
                        current_Moving_type = current_Position;
                        MoveItem();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as TapItem_A for the second slot, with item id current_Position + 1; slots C, D and E
    /// use offsets 2, 3 and 4.
    /// </summary>
    public void TapItem_B()
    {
        if (isStart)
        {
            if (putObjects.Count < 11)
            {
                if (!isMoving)
                {
                    if (ItemB.GetComponent<Image>().color.r == 1)
                    {
                        current_Moving_type = current_Position + 1;
                        MoveItem();
                    }
                }
            }
        }
    }
    public void TapItem_C()
    {
        if (isStart)
        {
            if (putObjects.Count < 11)
            {
                if (!isMoving)
                {
                    if (ItemC.GetComponent<Image>().color.r == 1)
                    {
                        current_Moving_type = current_Position + 2;
                        MoveItem();
                    }
                }
            }
        }
    }
    public void TapItem_D()
    {
        if (isStart)
        {
            if (putObjects.Count < 11)
            {
                if (!isMoving)
                {
                    if (ItemD.GetComponent<Image>().color.r == 1)
                    {
                        current_Moving_type = current_Position + 3;
                        MoveItem();
                    }
                }
            }
        }
    }
    public void TapItem_E()
    {
        if (isStart)
        {
            if (putObjects.Count < 11)
            {
                if (!isMoving)
                {
                    if (ItemE.GetComponent<Image>().color.r == 1)
                    {
                        current_Moving_type = current_Position + 4;
                        MoveItem();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scrolls the tray one item left. At position 0 the sound still plays and the tray reloads
    /// unchanged.
    /// </summary>
    public void SelectLeft()
    {
        //スタートしていてかつ動いている最中は動かさない
        if (isStart && !isLoading)
        {
            //サウンド再生
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }

            isLoading = true;
            current_Position -= 1;
            if (current_Position < 0)
            {
                current_Position = 0;
            }

            LoadFlameItems();
        }
    }

    public void SelectRight()
    {
        //スタートしていてかつ動いている最中は動かさない
        if (isStart && !isLoading)
        {
            //サウンド再生
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }

            isLoading = true;

            current_Position += 1;
            // 15 is the last start value that keeps the rightmost slot at index 19.
            if (current_Position > 15)
            {
                current_Position = 15;
            }

            LoadFlameItems();
        }
    }

    /// <summary>
    /// Finishes play when 5 to 10 items are placed. It judges the board and stores the result in
    /// MainController.ending_type, hides the background and OK button so they are left out of the
    /// picture, and starts the save coroutine.
    /// </summary>
    public void SelectOK()
    {
        if (isStart)
        {
             // Uses the same bounds as CheckButtleOK.
             if(4 < putObjects.Count && putObjects.Count < 11)
            {
                MainController.ending_type = CheckResult();

                //サウンド再生
                if (SoundManager != null)
                {
                    SoundManager.GetComponent<SoundManager>().PlaySE(1);
                }

                //画像キャプチャへ移行
                BackImg.SetActive(false);
                OKButton.SetActive(false);

                if (MainController.isModeGohan)
                {
                    // A per-mode counter in PlayerPrefs numbers the files, so each finish writes a
                    // new picture. For example, the first rice-mode finish stores 1 and writes
                    // customize_g_1.png.
                    int no = PlayerPrefs.GetInt("CUSTOM_G", 0) + 1;
                    PlayerPrefs.SetInt("CUSTOM_G", no);
                    StartCoroutine(captureScreen("customize_g_" + no + ".png"));
                }
                else
                {
                    int no = PlayerPrefs.GetInt("CUSTOM_P", 0) + 1;
                    PlayerPrefs.SetInt("CUSTOM_P", no);
                    StartCoroutine(captureScreen("customize_p_" + no + ".png"));
                }
            }
        }
    }

    //ランクが要望されたら勝敗判定する
    //1：勝ち 2：引き分け 3：負け
    int CheckResult()
    {
        //1：勝ち
        if (isWin())
        {
            // Win is tested before lose, but both cannot hold at once, since a win needs 10 items
            // and a loss exactly 5; any other board is a draw. Each outcome sets its mode's flag
            // to 1 and the matching _NEW key to 0, then returns 1, 3 or 2.
            int ending_type = 1;
            Debug.Log("勝ち！");
            if (MainController.isModeGohan)
            {
                PlayerPrefs.SetInt("WIN_G", 1);
                PlayerPrefs.SetInt("WIN_G_NEW", 0);
            }
            else
            {
                PlayerPrefs.SetInt("WIN_P", 1);
                PlayerPrefs.SetInt("WIN_P_NEW", 0);
            }
            return ending_type;
        }
        //3：負け
        else if (isLose())
        {
            int ending_type = 3;
            Debug.Log("負け");

            if (MainController.isModeGohan)
            {
                PlayerPrefs.SetInt("LOSE_G", 1);
                PlayerPrefs.SetInt("LOSE_G_NEW", 0);
            }
            else
            {
                PlayerPrefs.SetInt("LOSE_P", 1);
                PlayerPrefs.SetInt("LOSE_P_NEW", 0);
            }

            return ending_type;
        }
        //2：引き分け
        else
        {
            int ending_type = 2;
            Debug.Log("引き分け");
            if (MainController.isModeGohan)
            {
                PlayerPrefs.SetInt("DRAW_G", 1);
                PlayerPrefs.SetInt("DRAW_G_NEW", 0);
            }
            else
            {
                PlayerPrefs.SetInt("DRAW_P", 1);
                PlayerPrefs.SetInt("DRAW_P_NEW", 0);
            }
            return ending_type;
        }
    }

    bool isWin()
    {
        // The list never holds two objects with the same id, so ten items that include all ten ids
        // below means the board is exactly that set.
        if (putObjects.Count != 10)
        {
            return false;
        }

        //ゲーム上勝つのに必要だったもの
        int[] keepItems = { 2, 3, 6, 7, 10, 11, 14, 15, 18, 19 };
        // These are the ids whose remainder mod 4 is 2 or 3, which LoadFlameItems maps to sub ids
        // 3 and 4 of each stage.
        for (int i = 0; i < keepItems.Length; i++)
        {
            if (!checkHaveItem(keepItems[i]))
            {
                return false;
            }
        }

        return true;
    }

    bool isLose()
    {
        // A loss needs exactly five items that all come from the list below, the ids whose
        // remainder mod 4 is 0 or 1. Four such items plus one other gives a draw.
        if(putObjects.Count != 5)
        {
            return false;
        }

        //配置するとマイナスなオブジェクト
        int[] needlessItems = { 0, 1, 4, 5, 8, 9, 12, 13 ,16, 17};
        int countLessItems = 0;

        for (int i = 0; i < needlessItems.Length; i++)
        {
            if (checkHaveItem(needlessItems[i]))
            {
                countLessItems++;
            }
        }
        // More than 4 of 5 means every placed item is one of these ids.
        if (countLessItems > 4)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True if any placed object carries the id; a linear scan of the board.
    /// </summary>
    bool checkHaveItem(int itemid)
    {
        for (int i = 0; i < putObjects.Count; i++)
        {
            if (putObjects[i].GetComponent<MovingObject>().item_id == itemid)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Maps a tray index to its group of four: 0-3 give 1, 4-7 give 2, 8-11 give 3 and 12-15 give
    /// 4. Anything else, including 16-19 and negative values, gives 5.
    /// </summary>
    int getStageNumber(int position)
    {
        if (0 <= position && position <= 3) return 1;
        if (4 <= position && position <= 7) return 2;
        if (8 <= position && position <= 11) return 3;
        if (12 <= position && position <= 15) return 4;
        return 5;
    }

    /// <summary>
    /// Refreshes the five tray slots for current_Position. It sets each sprite, brightens unlocked
    /// items and dims the rest using PlayerPrefs flags, shows all slots, then hides any whose item
    /// is already on the board. Called at start and after every scroll, and clears isLoading when
    /// done.
    /// </summary>
    void LoadFlameItems()
    {
        //現在の選択位置に応じて画像を変化させる
        if (MainController.isModeGohan)
        {
            ItemA.GetComponent<Image>().sprite = gohan_items[current_Position];

            ItemB.GetComponent<Image>().sprite = gohan_items[current_Position + 1];

            ItemC.GetComponent<Image>().sprite = gohan_items[current_Position + 2];

            ItemD.GetComponent<Image>().sprite = gohan_items[current_Position + 3];

            ItemE.GetComponent<Image>().sprite = gohan_items[current_Position + 4];
        }
        else
        {
            ItemA.GetComponent<Image>().sprite = pan_items[current_Position];

            ItemB.GetComponent<Image>().sprite = pan_items[current_Position + 1];

            ItemC.GetComponent<Image>().sprite = pan_items[current_Position + 2];

            ItemD.GetComponent<Image>().sprite = pan_items[current_Position + 3];

            ItemE.GetComponent<Image>().sprite = pan_items[current_Position + 4];
        }
        

        //階数毎に色付けを行う
        for (int i = current_Position; i < current_Position + 5; i++)
        {
            int stage = getStageNumber(i);
            // Builds the 1-based index inside the group. For example, i = 6 gives stage 2 and
            // sub_id 6 - 4 + 1 = 3, so rice mode reads key G02_Item_3; i = 17 gives stage 5,
            // sub_id 2 and key G05_Item_2.
            int sub_id = i - ((stage - 1) * 4) + 1;

            if (MainController.isModeGohan)
            {
                //ゴハンモード
                if (PlayerPrefs.GetInt("G0" + stage + "_Item_" + sub_id, 0) > 0)
                {
                    // A stored value above 0 makes the slot plain white; a missing key reads as 0.
                    // Otherwise the slot is drawn in 60/255 grey, which also makes the tap
                    // handlers ignore it.
                    if (i == current_Position)
                    {
                        ItemA.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 1)
                    {
                        ItemB.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 2)
                    {
                        ItemC.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 3)
                    {
                        ItemD.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 4)
                    {
                        ItemE.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                }
                else
                {
                    if (i == current_Position)
                    {
                        ItemA.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 1)
                    {
                        ItemB.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 2)
                    {
                        ItemC.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 3)
                    {
                        ItemD.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 4)
                    {
                        ItemE.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                }
            }
            else
            {
                //パンモード
                if (PlayerPrefs.GetInt("P0" + stage + "_Item_" + sub_id, 0) > 0)
                {
                    if (i == current_Position)
                    {
                        ItemA.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 1)
                    {
                        ItemB.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 2)
                    {
                        ItemC.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 3)
                    {
                        ItemD.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 4)
                    {
                        ItemE.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
                    }
                }
                else
                {
                    if (i == current_Position)
                    {
                        ItemA.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 1)
                    {
                        ItemB.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 2)
                    {
                        ItemC.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 3)
                    {
                        ItemD.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                    else if (i == current_Position + 4)
                    {
                        ItemE.GetComponent<Image>().color = new Color(60f / 255f, 60f / 255f, 60f / 255f, 255f / 255f);
                    }
                }
            }


        }

        // All slots are shown again before the hide pass, so a placed item that scrolls into view
        // stays hidden and the others reappear.
        ItemA.SetActive(true);
        ItemB.SetActive(true);
        ItemC.SetActive(true);
        ItemD.SetActive(true);
        ItemE.SetActive(true);

        for (int i = 0; i < putObjects.Count; i++)
        {
            if (putObjects[i] == null)
            {
                putObjects.Remove(putObjects[i]);
            }
        }
        //配置済みのものがあったら配置している位置を表示する
        for (int i = 0; i < putObjects.Count; i++)
        {
            if (putObjects[i] != null)
            {
                if (putObjects[i].GetComponent<MovingObject>().item_id == current_Position)
                {
                    ItemA.SetActive(false);
                }
                else if (putObjects[i].GetComponent<MovingObject>().item_id == current_Position + 1)
                {
                    ItemB.SetActive(false);
                }
                else if (putObjects[i].GetComponent<MovingObject>().item_id == current_Position + 2)
                {
                    ItemC.SetActive(false);
                }
                else if (putObjects[i].GetComponent<MovingObject>().item_id == current_Position + 3)
                {
                    ItemD.SetActive(false);
                }
                else if (putObjects[i].GetComponent<MovingObject>().item_id == current_Position + 4)
                {
                    ItemE.SetActive(false);
                }
            }
        }
        // Cleared last, after the whole refresh has run.
        isLoading = false;
    }

    /// <summary>
    /// Saves the capture area of the finished scene as a PNG under Application.persistentDataPath,
    /// then hands over to CaptureFinish.
    /// </summary>
    IEnumerator captureScreen(string filename)
    {
        //描画が終わるまで待機する
        yield return new WaitForEndOfFrame();

        // Waiting for the end of the frame lets the frame without the background and button finish
        // rendering before ReadPixels copies it.
        int width, height;

        // If the screen is narrower than the capture area, the screen width is used as the width;
        // otherwise the capture area's size is used.
        if (Screen.width < (int)CaptureArea.GetComponent<RectTransform>().sizeDelta.x)
        {
            width = Screen.width;
            height = Screen.width;
        }
        else
        {
            width = (int)CaptureArea.GetComponent<RectTransform>().sizeDelta.x;
            height = (int)CaptureArea.GetComponent<RectTransform>().sizeDelta.y;
        }

        //新しいテクスチャにスクリーンショットの範囲を読み込ませる
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);

        // The rectangle is centred on the screen and shifted by the area's local position, in
        // pixels from the bottom-left corner. For example, a 1080-wide screen with an 800-wide
        // area at local x 0 starts reading at x = 540 - 400 = 140.
        texture.ReadPixels(new Rect(Screen.width/2-width/2 + CaptureArea.GetComponent<RectTransform>().localPosition.x ,
            Screen.height / 2- height / 2 + CaptureArea.GetComponent<RectTransform>().localPosition.y,
            width, height), 0, 0);
        texture.Apply();

        Debug.Log("p x:" + CaptureArea.GetComponent<RectTransform>().position.x);
        Debug.Log("lp x:" + CaptureArea.GetComponent<RectTransform>().localPosition.x);
        Debug.Log("2 p x:" + CaptureArea.GetComponent<RectTransform>().sizeDelta.x);
        Debug.Log("2 lp x:" + CaptureArea.GetComponent<RectTransform>().sizeDelta.y);
        Debug.Log("3 lp x:" + Screen.width);
        Debug.Log("3 lp x:" + Screen.height);

        byte[] bytes = texture.EncodeToPNG();
        // The texture is needed only for encoding, so it is destroyed once the bytes exist.
        Destroy(texture);
        string filepath = Path.Combine(Application.persistentDataPath, filename);

        // Overwrites any file with the same name; the counter from SelectOK gives each finish a
        // new name.
        File.WriteAllBytes(filepath, bytes);

        Debug.Log("captured : " + filepath);
        CaptureFinish();
    }

    /// <summary>
    /// Shows the background again, swaps the play canvas for the result canvas and loads the ending
    /// scene. Called only at the end of captureScreen.
    /// </summary>
    void CaptureFinish()
    {
        //スクリーンショットが終わればエンディングシーンへ移行する
        BackImg.SetActive(true);
        CanvasTransform.SetActive(false);
        CanvasShowImg.SetActive(true);

        SceneManager.LoadScene("EndingScene");
    }
}
