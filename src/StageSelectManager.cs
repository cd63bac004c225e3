/*
 * Runs a stage select screen for two character modes, chosen by the static
 * MainController.isModeGohan, each with a normal and a challenge variant chosen by
 * MainController.isChallengeMode. Start loads the saved clear count for the active mode and
 * variant into clearStageNo, tints the stage buttons by that count, swaps in non-Japanese button
 * art, then calls ChangeMode to show the matching canvas, background, boss image and localized
 * speech bubble. Button handlers compare clearStageNo before loading a scene. The mode buttons
 * flip isModeGohan and rerun Start to rebuild the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageSelectManager : MonoBehaviour {
    /// <summary>
    /// Start tints index i gray when clearStageNo &lt; i, the same test PushStageSelectButton
    /// applies to stage number i+1. On non-Japanese systems indices 0 to 4 are written, so both
    /// arrays need at least five entries.
    /// </summary>
    public GameObject[] pan_stageButtons;
    public GameObject[] gohan_stageButtons;

    public GameObject CanvasPanStage;
    public GameObject CanvasGohanStage;

    public GameObject BackImage;
    /// <summary>
    /// Shown crosswise: Gohan mode activates and tints BossImage_Pan, and Pan mode does the same
    /// for BossImage_Gohan. Challenge mode hides both.
    /// </summary>
    public GameObject BossImage_Pan;
    public GameObject BossImage_Gohan;

    //ボスギャラリー
    public GameObject Special_Gohan;
    /// <summary>
    /// Shown only in challenge mode, for the active mode's character. It uses the real sprite from
    /// five clears on and SpecialImg_Hatena before that.
    /// </summary>
    public GameObject Special_Pan;

    public Sprite SpecialImg_Gohan;
    public Sprite SpecialImg_Pan;
    public Sprite SpecialImg_Hatena;

    public Sprite Back_Pan;
    public Sprite Back_Gohan;

    /// <summary>
    /// ChangeMode picks one sprite for this bubble by Application.systemLanguage: E for English, K
    /// for Korean, S for Chinese or ChineseSimplified, T for ChineseTraditional, and J for every
    /// other language.
    /// </summary>
    public GameObject Fukidashi_Gohan;
    public Sprite Fukidashi_Gohan_J;
    public Sprite Fukidashi_Gohan_E;
    public Sprite Fukidashi_Gohan_K;
    public Sprite Fukidashi_Gohan_S;
    public Sprite Fukidashi_Gohan_T;

    public GameObject Fukidashi_Pan;
    public Sprite Fukidashi_Pan_J;
    public Sprite Fukidashi_Pan_E;
    public Sprite Fukidashi_Pan_K;
    public Sprite Fukidashi_Pan_S;
    public Sprite Fukidashi_Pan_T;

    public Sprite ChallengeFukidashi;
    /// <summary>
    /// Challenge-variant bubbles, shared by both modes and chosen by the same language rule.
    /// </summary>
    public Sprite ChallengeFukidashi_J;
    public Sprite ChallengeFukidashi_E;
    public Sprite ChallengeFukidashi_K;
    public Sprite ChallengeFukidashi_S;
    public Sprite ChallengeFukidashi_T;

    /// <summary>
    /// These replace the Japanese stage button art in Start when the system language is anything
    /// other than Japanese.
    /// </summary>
    public Sprite Gohan_StageButton01_Other;
    public Sprite Gohan_StageButton02_Other;
    public Sprite Gohan_StageButton03_Other;
    public Sprite Gohan_StageButton04_Other;
    public Sprite Gohan_StageButton05_Other;

    public Sprite Pan_StageButton01_Other;
    public Sprite Pan_StageButton02_Other;
    public Sprite Pan_StageButton03_Other;
    public Sprite Pan_StageButton04_Other;
    public Sprite Pan_StageButton05_Other;

    /// <summary>
    /// Saved clear count. Start replaces the initial 1 with the PlayerPrefs value, or 0 when
    /// nothing is saved. A count k opens stages 1 to k+1, and a count of 5 or more also opens the
    /// boss and special items.
    /// </summary>
    private int clearStageNo = 1;

    /// <summary>
    /// Holds the tagged GameObject, not the component. Each use calls
    /// GetComponent&lt;SoundManager&gt;() and skips sound when no tagged object was found.
    /// </summary>
    private GameObject SoundManager;

    // Use this for initialization
    void Start()
    {

        SoundManager = GameObject.FindGameObjectWithTag("Sound");

        if (SoundManager != null)
        {
            // Type 1 selects the BGM01 track. A repeat call while it is current leaves it playing.
            SoundManager.GetComponent<SoundManager>().PlayBGM(1);
        }

        // Four separate keys: CLEAR_G and CLEAR_P for normal play, CL_CLEAR_G and CL_CLEAR_P for
        // challenge play. Each mode and variant keeps its own progress.
        if (!MainController.isChallengeMode)
        {
            if (MainController.isModeGohan)
            {
                clearStageNo = PlayerPrefs.GetInt("CLEAR_G", 0);
            }
            else
            {
                clearStageNo = PlayerPrefs.GetInt("CLEAR_P", 0);
            }
        }
        else
        {
            if (MainController.isModeGohan)
            {
                clearStageNo = PlayerPrefs.GetInt("CL_CLEAR_G", 0);
            }
            else
            {
                clearStageNo = PlayerPrefs.GetInt("CL_CLEAR_P", 0);
            }
        }


		/* ステージ画像のアサインが追い付かず日本語画像が表示されてしまうためローカライズ対応 */
        if (MainController.isModeGohan)
        {
            if ( Application.systemLanguage != SystemLanguage.Japanese)
			{
                gohan_stageButtons[0].GetComponent<Image>().sprite = Gohan_StageButton01_Other;
                gohan_stageButtons[1].GetComponent<Image>().sprite = Gohan_StageButton02_Other;  
                gohan_stageButtons[2].GetComponent<Image>().sprite = Gohan_StageButton03_Other; 
                gohan_stageButtons[3].GetComponent<Image>().sprite = Gohan_StageButton04_Other;  
                gohan_stageButtons[4].GetComponent<Image>().sprite = Gohan_StageButton05_Other;  
			}
			
			// GetUpperBound(0) is Length - 1, so every button is visited. Example: clearStageNo 2
			// leaves indices 0 to 2 white and dims 3 and 4 to gray 100/255 at full alpha.
			for (int i = 0; i <= gohan_stageButtons.GetUpperBound(0); i++)
			{
                if (clearStageNo < i)
                {
                    gohan_stageButtons[i].GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 255f / 255f);
                }
                else
                {
                    gohan_stageButtons[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            /* ボスギャラリー */
            if (!MainController.isChallengeMode)
            {
                // Normal variant only: five clears bring the boss image to full color, and fewer
                // keep it gray.
                if (clearStageNo >= 5)
                {
                    BossImage_Pan.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    BossImage_Pan.GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 255f / 255f);
                }
            }
        }
        else
        {
            if (Application.systemLanguage != SystemLanguage.Japanese)
            {
                pan_stageButtons[0].GetComponent<Image>().sprite = Pan_StageButton01_Other;
                pan_stageButtons[1].GetComponent<Image>().sprite = Pan_StageButton02_Other;
                pan_stageButtons[2].GetComponent<Image>().sprite = Pan_StageButton03_Other;
                pan_stageButtons[3].GetComponent<Image>().sprite = Pan_StageButton04_Other;
                pan_stageButtons[4].GetComponent<Image>().sprite = Pan_StageButton05_Other;
            }
            
			for (int i = 0; i <= pan_stageButtons.GetUpperBound(0); i++)
            {
                if (clearStageNo < i)
                {
                    pan_stageButtons[i].GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 255f / 255f);
                }
                else
                {
                    pan_stageButtons[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }
            }

            /* ボスギャラリー */
            if (!MainController.isChallengeMode)
            {
                // Mirrors the Gohan branch, but tints BossImage_Gohan, the image that Pan mode
                // shows.
                if(clearStageNo >= 5)
                {
                    BossImage_Gohan.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                }else
                {
                    BossImage_Gohan.GetComponent<Image>().color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 255f / 255f);
                }
            }
        }

        // Both branches call ChangeMode, and only the log text differs. The call must follow the
        // clearStageNo load above, since ChangeMode reads it.
        if (MainController.isModeGohan)
        {
            Debug.Log("通常モード：ごはん");
            ChangeMode();
        }
        else
        {
            Debug.Log("通常モード：パン");
            ChangeMode();
        }
    }
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// stageNo is 1-based and is allowed once clearStageNo reaches stageNo - 1. Example: with
    /// clearStageNo 2, stages 1 to 3 load, while stage 4 gives prev 3 and the tap is ignored with
    /// no sound. Stage 3 in Gohan mode loads GohanStage03.
    /// </summary>
    public void PushStageSelectButton(int stageNo)
    {
        int prev = stageNo - 1;
        if (clearStageNo >= prev)
        {
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }
            Debug.Log("ステージ" + stageNo);
            // Static field, so the chosen number is still set after the scene loads.
            MainController.selectStage = stageNo;
            if (MainController.isModeGohan)
            {
                SceneManager.LoadScene("GohanStage0" + stageNo);
            }
            else
            {
                SceneManager.LoadScene("PanStage0" + stageNo);
            }

        }
    }

    //ボスギャラリー
    public void PushSpecialPan()
    {
        // Uses the same five-clear threshold as the boss buttons. It clears SPECIAL_P_NEW and sets
        // SPECIAL_P to 1 before going to the menu, where PushMenuSelectButton plays the sound.
        if (clearStageNo > 4)
        {
            PlayerPrefs.SetInt("SPECIAL_P_NEW", 0);
            PlayerPrefs.SetInt("SPECIAL_P", 1);
            PushMenuSelectButton();
        }
    }
        
    //ボスギャラリー
    public void PushSpecialGohan()
    {
        // Gohan counterpart, writing the SPECIAL_G keys instead.
        if (clearStageNo > 4)
        {
            PlayerPrefs.SetInt("SPECIAL_G_NEW", 0);
            PlayerPrefs.SetInt("SPECIAL_G", 1);
            PushMenuSelectButton();
        }
    }

    /// <summary>
    /// Plays the sound before loading. Normal play goes back to the title, and challenge play goes
    /// back to mode selection.
    /// </summary>
    public void PushBackSelectButton()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        if (!MainController.isChallengeMode)
        {
            SceneManager.LoadScene("TitleScene");
        }
        else
        {
            SceneManager.LoadScene("ModeSelectScene");
        }
    }

    /// <summary>
    /// Reads isModeGohan, isChallengeMode and clearStageNo, so clearStageNo must be loaded first,
    /// as Start does. It activates the mode's canvas and background and shows the other character's
    /// boss image in normal play. In challenge play it replaces that image with the mode's special
    /// item plus the challenge bubble art.
    /// </summary>
    public void ChangeMode()
    {
        if (MainController.isModeGohan)
        {
            CanvasPanStage.SetActive(false);
            CanvasGohanStage.SetActive(true);

            BossImage_Pan.SetActive(true);
            BossImage_Gohan.SetActive(false);
            Special_Pan.SetActive(false);

            BackImage.GetComponent<Image>().sprite = Back_Gohan;

            if (MainController.isChallengeMode)
            {

                /* ボスギャラリー */
                BossImage_Pan.SetActive(false);
                // Example: clearStageNo 4 shows SpecialImg_Hatena, while 5 or more shows
                // SpecialImg_Gohan.
                if (clearStageNo >= 5)
                {
                    Special_Gohan.GetComponent<Image>().sprite = SpecialImg_Gohan;
                }
                else
                {
                    Special_Gohan.GetComponent<Image>().sprite = SpecialImg_Hatena;
                }
                Special_Gohan.SetActive(true);

                // Chinese and ChineseSimplified share the S art. Japanese and any unlisted
                // language fall through to the J art.
                if (Application.systemLanguage == SystemLanguage.English)
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = ChallengeFukidashi_E;
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = ChallengeFukidashi_K;
                }
                else if (Application.systemLanguage == SystemLanguage.Chinese ||
                    (Application.systemLanguage == SystemLanguage.ChineseSimplified))
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = ChallengeFukidashi_S;
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = ChallengeFukidashi_T;
                }
                else
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = ChallengeFukidashi_J;
                }
                
            }
            else
            {
                // Normal play hides the special item, and the bubble uses the mode's own art
                // instead of the challenge art.
                Special_Gohan.SetActive(false);
                if (Application.systemLanguage == SystemLanguage.English)
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = Fukidashi_Gohan_E;
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = Fukidashi_Gohan_K;
                }
                else if (Application.systemLanguage == SystemLanguage.Chinese ||
                    (Application.systemLanguage == SystemLanguage.ChineseSimplified))
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = Fukidashi_Gohan_S;
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = Fukidashi_Gohan_T;
                }
                else
                {
                    Fukidashi_Gohan.GetComponent<Image>().sprite = Fukidashi_Gohan_J;
                }
            }

        }
        else
        {
            // The Pan side mirrors the Gohan side with the two characters' roles swapped.
            CanvasPanStage.SetActive(true);
            CanvasGohanStage.SetActive(false);

            BossImage_Pan.SetActive(false);
            BossImage_Gohan.SetActive(true);
            Special_Gohan.SetActive(false);

            BackImage.GetComponent<Image>().sprite = Back_Pan;

            if (MainController.isChallengeMode)
            {

                /* ボスギャラリー */
                BossImage_Gohan.SetActive(false);
                if (clearStageNo >= 5)
                {
                    Special_Pan.GetComponent<Image>().sprite = SpecialImg_Pan;
                }
                else
                {
                    Special_Pan.GetComponent<Image>().sprite = SpecialImg_Hatena;
                }
                Special_Pan.SetActive(true);

                if (Application.systemLanguage == SystemLanguage.English)
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = ChallengeFukidashi_E;
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = ChallengeFukidashi_K;
                }
                else if (Application.systemLanguage == SystemLanguage.Chinese ||
                    (Application.systemLanguage == SystemLanguage.ChineseSimplified))
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = ChallengeFukidashi_S;
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = ChallengeFukidashi_T;
                }
                else
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = ChallengeFukidashi_J;
                }
            }
            else
            {
                Special_Pan.SetActive(false);
                if (Application.systemLanguage == SystemLanguage.English)
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = Fukidashi_Pan_E;
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = Fukidashi_Pan_K;
                }
                else if (Application.systemLanguage == SystemLanguage.Chinese ||
                    (Application.systemLanguage == SystemLanguage.ChineseSimplified))
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = Fukidashi_Pan_S;
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = Fukidashi_Pan_T;
                }
                else
                {
                    Fukidashi_Pan.GetComponent<Image>().sprite = Fukidashi_Pan_J;
                }
            }
        }
    }

    public void PushMenuSelectButton()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        // Static, so the 0 is still in place when MenuScene starts.
        MainController.collection_back_type = 0;
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// Both boss buttons load the same TransformScene and set no flag. Only the five-clear check
    /// and the sound happen here.
    /// </summary>
    public void SelectGohan_Boss()
    {
        if (clearStageNo > 4)
        {
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }
            SceneManager.LoadScene("TransformScene");
        }
    }

    public void SelectPan_Boss()
    {
        if (clearStageNo > 4)
        {
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }
            SceneManager.LoadScene("TransformScene");
        }
    }

    /// <summary>
    /// Plays the sound, sets the mode flag and activates the canvas, then reruns Start. Start finds
    /// the Sound object again and asks for BGM01, which does not restart if already current. It
    /// then reloads clearStageNo for the new mode, retints the buttons and calls ChangeMode.
    /// </summary>
    public void SelectGameMode_Gohan()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        Debug.Log("チャレンジモード：ごはん");
        MainController.isModeGohan = true;
        CanvasGohanStage.SetActive(true);
        CanvasPanStage.SetActive(false);
        Start();    // 選んだモードのクリア数でボタン・背景・吹き出しを作り直す
    }

    public void SelectGameMode_Pan()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }
        Debug.Log("チャレンジモード：パン");
        MainController.isModeGohan = false;
        CanvasGohanStage.SetActive(false);
        CanvasPanStage.SetActive(true);
        Start();    // 選んだモードのクリア数でボタン・背景・吹き出しを作り直す
    }
}
