/*
 * Drives a collection screen with three tabs: collected stage items, four result pictures unlocked
 * by game outcomes, and user-made PNG images shown four per page. The set shown depends on a
 * two-way mode flag. Start copies that flag from MainController.isModeGohan, and ChangeType flips
 * it. Each tab reads its unlocked state or image count from PlayerPrefs keys whose names carry a G
 * or P letter for that mode. Start localizes the sprites, builds all three tabs, and may then jump
 * straight to an enlarged view of a newly unlocked result. A rewarded-ad hint flow sets
 * isRewardPlaying, and while it is set the tab, enlarge, paging, back and mode handlers return
 * early until the ad callback clears it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// MonoBehaviour whose public fields are wired in the Inspector. SoundManager is the only reference
/// checked for null, so every other object a method touches must be assigned before that method
/// runs.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Twenty-slot grid per mode in stage-major order: stage i in 1..5 and item j in 1..4 map to
    /// index (i - 1) * 4 + (j - 1). SetItems therefore needs at least 20 entries; for example stage
    /// 3, item 2 lands at index 9.
    /// </summary>
    public GameObject[] gohan_stageItem;
    /// <summary>
    /// Same layout as gohan_stageItem, filled from the P-prefixed PlayerPrefs keys instead of the
    /// G-prefixed ones.
    /// </summary>
    public GameObject[] pan_stageItem;
    /// <summary>
    /// Mode toggle button; SetItems gives it the icon of the mode that a press would switch to, not
    /// the current one.
    /// </summary>
    public GameObject ChangeButton;

    /// <summary>
    /// True while a rewarded ad is running. It is cleared only in HandleShowResult, and most public
    /// handlers return at once while it is true.
    /// </summary>
    bool isRewardPlaying = false;
    /// <summary>
    /// Which hint the pending ad will reveal, 1 to 4. HintSelect stores it before the ad starts so
    /// that the callback can pick the matching text sprite.
    /// </summary>
    int hint_type = 0;

    /// <summary>
    /// Three tab panels; Start and each Select method leave exactly one of them active.
    /// </summary>
    public GameObject Tab_Henshin;
    public GameObject Tab_Tyoshoku;
    public GameObject Tab_Item;

    /// <summary>
    /// Background image, given Back_gohan or Back_pan by SetItems according to the mode.
    /// </summary>
    public GameObject BackGround;
    public Sprite Back_pan;
    public Sprite Back_gohan;

    public Sprite icon_gohan;
    public Sprite icon_pan;

    public GameObject PanItems;
    public GameObject GohanItems;


    public GameObject TitleImg;
    public GameObject TabName_I;
    public GameObject TabName_C;
    public GameObject TabName_H;

    /// <summary>
    /// Title and tab-label sprites per language. Suffix E is English, K Korean, S both Chinese
    /// variants, T Thai, and J is used by the final fallback branch in Start.
    /// </summary>
    public Sprite TitleImg_J;
    public Sprite TitleImg_E;
    public Sprite TitleImg_K;
    public Sprite TitleImg_S;
    public Sprite TitleImg_T;

    public Sprite TabName_I_J;
    public Sprite TabName_I_E;
    public Sprite TabName_I_K;
    public Sprite TabName_I_S;
    public Sprite TabName_I_T;

    public Sprite TabName_C_J;
    public Sprite TabName_C_E;
    public Sprite TabName_C_K;
    public Sprite TabName_C_S;
    public Sprite TabName_C_T;

    public Sprite TabName_H_J;
    public Sprite TabName_H_E;
    public Sprite TabName_H_K;
    public Sprite TabName_H_S;
    public Sprite TabName_H_T;

    /// <summary>
    /// Enlarged view: KakudaiImg carries the frame background and KakudaiImgContents the picture.
    /// Result_ImgBig fills and shows it, and Kakudai_Close hides it.
    /// </summary>
    public GameObject KakudaiImg;
    public GameObject KakudaiImgContents;

    /// <summary>
    /// Four result frames in fixed order: win, draw, lose, special. This matches the type numbers 1
    /// to 4 used by Result_ImgBig and the four checks in SetTyoshoku.
    /// </summary>
    public GameObject Tyoshoku_Waku01;
    public GameObject Tyoshoku_Waku02;
    public GameObject Tyoshoku_Waku03;
    public GameObject Tyoshoku_Waku04;

    /// <summary>
    /// For each frame, Hatena and Button are shown while the result is locked and Result while it
    /// is unlocked. SetTyoshoku always sets all three together so they stay mutually exclusive.
    /// </summary>
    public GameObject Tyoshoku_Waku01_Hatena;
    public GameObject Tyoshoku_Waku01_Button;
    public GameObject Tyoshoku_Waku01_Result;

    public GameObject Tyoshoku_Waku02_Hatena;
    public GameObject Tyoshoku_Waku02_Button;
    public GameObject Tyoshoku_Waku02_Result;

    public GameObject Tyoshoku_Waku03_Hatena;
    public GameObject Tyoshoku_Waku03_Button;
    public GameObject Tyoshoku_Waku03_Result;

    public GameObject Tyoshoku_Waku04_Hatena;
    public GameObject Tyoshoku_Waku04_Button;
    public GameObject Tyoshoku_Waku04_Result;

    /// <summary>
    /// flame_back is the locked-frame background. The special result uses result_back_special in
    /// both modes, while the other three use the mode's own result background.
    /// </summary>
    public Sprite flame_back;
    public Sprite result_back_g;
    public Sprite result_back_p;
    public Sprite result_back_special;
    public Sprite result_g_win;
    public Sprite result_g_lose;
    public Sprite result_g_draw;
    public Sprite result_g_special;
    public Sprite result_p_win;
    public Sprite result_p_lose;
    public Sprite result_p_draw;
    public Sprite result_p_special;

    /// <summary>
    /// Four slots of the custom-image page; slot 1 holds the highest-numbered image of the current
    /// page, and the numbers fall toward slot 4.
    /// </summary>
    public GameObject Henshin_Waku01;
    public GameObject Henshin_Waku02;
    public GameObject Henshin_Waku03;
    public GameObject Henshin_Waku04;

    public GameObject Henshin_Img01;
    public GameObject Henshin_Img02;
    public GameObject Henshin_Img03;
    public GameObject Henshin_Img04;

    public GameObject Henshin_Button01;
    public GameObject Henshin_Button02;
    public GameObject Henshin_Button03;
    public GameObject Henshin_Button04;

    /// <summary>
    /// Hint button labels exist only for E, K, S and T. In the fallback language branch, Start
    /// leaves the buttons with whatever sprite the scene gave them.
    /// </summary>
    public Sprite Hint_Button_E;
    public Sprite Hint_Button_K;
    public Sprite Hint_Button_S;
    public Sprite Hint_Button_T;

    /// <summary>
    /// Page arrows; SetHenshin shows them only when more than four custom images are saved, and
    /// Result_ImgBig hides them while a custom image is enlarged.
    /// </summary>
    public GameObject Henshin_Left;
    public GameObject Henshin_Right;
    /// <summary>
    /// henshin_no marks empty custom slots; henshin_back backs filled slots and the enlarged custom
    /// view.
    /// </summary>
    public Sprite henshin_no;
    public Sprite henshin_back;

    /// <summary>
    /// Active tab: 1 items, 2 results, 3 custom images. Result_ImgBig acts only when this is 2 or
    /// 3.
    /// </summary>
    public int current_tab = 0;
    /// <summary>
    /// Zero-based custom-image page. With all images saved, page p starts at image all - 4p and
    /// counts down through at most four images.
    /// </summary>
    public int current_custom_page = 0;
    // GetCustomImg で作った画像（ページを作り直すときに破棄する）
    System.Collections.Generic.List<Sprite> customSprites = new System.Collections.Generic.List<Sprite>();


    /// <summary>
    /// Local copy of the mode. ChangeType flips it without writing MainController.isModeGohan.
    /// </summary>
    bool isModeGohan = false;

    /// <summary>
    /// Object tagged Sound, looked up once in Start. It may stay null, so every sound call checks
    /// it first and silently skips sound when it is missing.
    /// </summary>
    private GameObject SoundManager = null;

    public GameObject CanvasUI;

    /// <summary>
    /// Hint overlay, shown in place of CanvasUI after a finished ad and swapped back by HintClose.
    /// </summary>
    public GameObject CanvasHint;

    public GameObject HintText;
    public GameObject HintImg;

    /// <summary>
    /// Hint pictures per language. The fallback branch of HandleShowResult never sets HintImg, so
    /// in that branch it keeps its current sprite.
    /// </summary>
    public Sprite HintImg_E;
    public Sprite HintImg_K;
    public Sprite HintImg_S;
    public Sprite HintImg_T;

    public Sprite HintText_Callenge_E;
    public Sprite HintText_Callenge_K;
    public Sprite HintText_Callenge_S;
    public Sprite HintText_Callenge_T;

    public Sprite HintText_Win_E;
    public Sprite HintText_Win_K;
    public Sprite HintText_Win_S;
    public Sprite HintText_Win_T;

    public Sprite HintText_Draw_E;
    public Sprite HintText_Draw_K;
    public Sprite HintText_Draw_S;
    public Sprite HintText_Draw_T;

    public Sprite HintText_Lose_E;
    public Sprite HintText_Lose_K;
    public Sprite HintText_Lose_S;
    public Sprite HintText_Lose_T;

    /// <summary>
    /// Unsuffixed hint texts, used by the fallback language branch of HandleShowResult.
    /// </summary>
    public Sprite HintText_Callenge;
    public Sprite HintText_Win;
    public Sprite HintText_Draw;
    public Sprite HintText_Lose;

    // Start is called before the first frame update
    void Start()
    {
        // Localization keyed on the device language. Both Chinese variants share the S sprites,
        // and any language not listed takes the final branch.
        if (Application.systemLanguage == SystemLanguage.English)
        {
            // English
            TitleImg.GetComponent<Image>().sprite = TitleImg_E;
            TabName_I.GetComponent<Image>().sprite = TabName_I_E;
            TabName_C.GetComponent<Image>().sprite = TabName_C_E;
            TabName_H.GetComponent<Image>().sprite = TabName_H_E;

            Tyoshoku_Waku01_Button.GetComponent<Image>().sprite = Hint_Button_E;
            Tyoshoku_Waku02_Button.GetComponent<Image>().sprite = Hint_Button_E;
            Tyoshoku_Waku03_Button.GetComponent<Image>().sprite = Hint_Button_E;
            Tyoshoku_Waku04_Button.GetComponent<Image>().sprite = Hint_Button_E;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            // Korean
            TitleImg.GetComponent<Image>().sprite = TitleImg_K;
            TabName_I.GetComponent<Image>().sprite = TabName_I_K;
            TabName_C.GetComponent<Image>().sprite = TabName_C_K;
            TabName_H.GetComponent<Image>().sprite = TabName_H_K;

            Tyoshoku_Waku01_Button.GetComponent<Image>().sprite = Hint_Button_K;
            Tyoshoku_Waku02_Button.GetComponent<Image>().sprite = Hint_Button_K;
            Tyoshoku_Waku03_Button.GetComponent<Image>().sprite = Hint_Button_K;
            Tyoshoku_Waku04_Button.GetComponent<Image>().sprite = Hint_Button_K;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            // ChineseTraditional / ChineseSimplified
            TitleImg.GetComponent<Image>().sprite = TitleImg_S;
            TabName_I.GetComponent<Image>().sprite = TabName_I_S;
            TabName_C.GetComponent<Image>().sprite = TabName_C_S;
            TabName_H.GetComponent<Image>().sprite = TabName_H_S;

            Tyoshoku_Waku01_Button.GetComponent<Image>().sprite = Hint_Button_S;
            Tyoshoku_Waku02_Button.GetComponent<Image>().sprite = Hint_Button_S;
            Tyoshoku_Waku03_Button.GetComponent<Image>().sprite = Hint_Button_S;
            Tyoshoku_Waku04_Button.GetComponent<Image>().sprite = Hint_Button_S;
        }
        else if (Application.systemLanguage == SystemLanguage.Thai)
        {
            // Thai
            TitleImg.GetComponent<Image>().sprite = TitleImg_T;
            TabName_I.GetComponent<Image>().sprite = TabName_I_T;
            TabName_C.GetComponent<Image>().sprite = TabName_C_T;
            TabName_H.GetComponent<Image>().sprite = TabName_H_T;

            Tyoshoku_Waku01_Button.GetComponent<Image>().sprite = Hint_Button_T;
            Tyoshoku_Waku02_Button.GetComponent<Image>().sprite = Hint_Button_T;
            Tyoshoku_Waku03_Button.GetComponent<Image>().sprite = Hint_Button_T;
            Tyoshoku_Waku04_Button.GetComponent<Image>().sprite = Hint_Button_T;
        }
        else
        {
            // Japanese
            TitleImg.GetComponent<Image>().sprite = TitleImg_J;
            TabName_I.GetComponent<Image>().sprite = TabName_I_J;
            TabName_C.GetComponent<Image>().sprite = TabName_C_J;
            TabName_H.GetComponent<Image>().sprite = TabName_H_J;
        }

        // The screen opens on the item tab, with the hint overlay and the enlarged view hidden.
        current_tab = 1;

        CanvasUI.SetActive(true);
        CanvasHint.SetActive(false);

        Tab_Item.SetActive(true);
        Tab_Tyoshoku.SetActive(false);
        Tab_Henshin.SetActive(false);
        KakudaiImg.SetActive(false);

        // BGM 1 starts only if an object tagged Sound exists in the loaded scenes.
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlayBGM(1);
        }

        // The mode must be set before the three builders below, because each one reads PlayerPrefs
        // keys or file names for the current mode.
        if (MainController.isModeGohan)
        {
            isModeGohan = true;
        }
        else
        {
            isModeGohan = false;
        }

        // SetHenshin pages by current_custom_page, so the page is reset to 0 before the first
        // build.
        SetItems();
        SetTyoshoku();
        current_custom_page = 0;
        SetHenshin();

        // Auto-opens one newly unlocked result: a result flag of 1 whose _NEW key is still 0. The
        // _NEW key is written first so that each result opens this way only once. The else-if
        // chain checks win, draw, lose, special in that order and opens at most one per Start.
        if (isModeGohan)
        {
            // Example: WIN_G = 1, WIN_G_NEW = 0 and DRAW_G = 1. Only the win view opens now;
            // DRAW_G_NEW stays 0, so the draw view opens the next time this screen starts.
            if (PlayerPrefs.GetInt("WIN_G_NEW", 0) == 0 && PlayerPrefs.GetInt("WIN_G", 0) == 1)
            {
                PlayerPrefs.SetInt("WIN_G_NEW", 1);
                // SelectTyoshoku sets current_tab to 2, which Result_ImgBig needs in order to take
                // the result branch. It also plays a sound and rebuilds the custom page through
                // Kakudai_Close. Its isRewardPlaying guard cannot stop it here, because the flag
                // starts false.
                SelectTyoshoku();
                Result_ImgBig(1);
            }
            else if (PlayerPrefs.GetInt("DRAW_G_NEW", 0) == 0 && PlayerPrefs.GetInt("DRAW_G", 0) == 1)
            {
                PlayerPrefs.SetInt("DRAW_G_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(2);
            }
            else if (PlayerPrefs.GetInt("LOSE_G_NEW", 0) == 0 && PlayerPrefs.GetInt("LOSE_G", 0) == 1)
            {
                PlayerPrefs.SetInt("LOSE_G_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(3);
            }
            else if (PlayerPrefs.GetInt("SPECIAL_G_NEW", 0) == 0 && PlayerPrefs.GetInt("SPECIAL_G", 0) == 1)
            {
                PlayerPrefs.SetInt("SPECIAL_G_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(4);
            }
        }
        else
        {
            // Same sequence for the P-prefixed keys.
            if(PlayerPrefs.GetInt("WIN_P_NEW", 0) == 0 && PlayerPrefs.GetInt("WIN_P", 0) == 1)
            {
                PlayerPrefs.SetInt("WIN_P_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(1);
            }
            else if (PlayerPrefs.GetInt("DRAW_P_NEW", 0) == 0 && PlayerPrefs.GetInt("DRAW_P", 0) == 1)
            {
                PlayerPrefs.SetInt("DRAW_P_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(2);
            }
            else if (PlayerPrefs.GetInt("LOSE_P_NEW", 0) == 0 && PlayerPrefs.GetInt("LOSE_P", 0) == 1)
            {
                PlayerPrefs.SetInt("LOSE_P_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(3);
            }
            else if (PlayerPrefs.GetInt("SPECIAL_P_NEW", 0) == 0 && PlayerPrefs.GetInt("SPECIAL_P", 0) == 1)
            {
                PlayerPrefs.SetInt("SPECIAL_P_NEW", 1);
                SelectTyoshoku();
                Result_ImgBig(4);
            }
        }

    }

    /// <summary>
    /// Not guarded by isRewardPlaying; it only plays a sound and swaps the hint overlay back to the
    /// main canvas.
    /// </summary>
    public void HintClose()
    {
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        CanvasUI.SetActive(true);
        CanvasHint.SetActive(false);
    }
    

    /// <summary>
    /// Rebuilds the custom-image page from the saved count, CUSTOM_G or CUSTOM_P, and
    /// current_custom_page, loading at most four PNG files from disk on every call.
    /// </summary>
    public void SetHenshin()
    {
        int custom_max = 0;
        if (isModeGohan)
        {
            custom_max = PlayerPrefs.GetInt("CUSTOM_G", 0);
        }
        else
        {
            custom_max =  PlayerPrefs.GetInt("CUSTOM_P", 0);
        }

        // Both arrows are shown or hidden together. Whether a move is possible is checked later,
        // in HenshinLeft and HenshinRight.
        if(custom_max > 4)
        {
            Henshin_Left.SetActive(true);
            Henshin_Right.SetActive(true);
        }
        else
        {
            Henshin_Left.SetActive(false);
            Henshin_Right.SetActive(false);
        }

        // Images from this page onward, clamped to 4 slots below. Example with 10 images: page 0
        // gives 10 and shows 4; page 1 gives 6 and shows 4; page 2 gives 2 and shows 2.
        int current_page_custom_max = custom_max - (4* current_custom_page);

        if(current_page_custom_max > 4)
        {
            CurrentHenshinPageShow(custom_max, 4);
        }
        else
        {
            CurrentHenshinPageShow(custom_max, current_page_custom_max);
        }
    }

    /// <summary>
    /// Loads customize_g_N.png or customize_p_N.png from persistentDataPath, so the paging math
    /// expects files numbered 1 to the saved count. File.ReadAllBytes throws if a file is absent,
    /// and this method does not catch the exception.
    /// </summary>
    Sprite GetCustomImg(int custom_number)
    {
        byte[] pngBytes = null;

        if (isModeGohan)
        {
            pngBytes = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "customize_g_" + custom_number + ".png"));
        }
        else
        {
            pngBytes = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "customize_p_" + custom_number + ".png"));
        }
        
        // 800 by 800 is only the initial size; LoadImage resizes the texture to the decoded PNG.
        // That is why the sprite rect reads tex.width and tex.height after loading.
        Texture2D tex = new Texture2D(800, 800);
        tex.LoadImage(pngBytes);

        // The sprite covers the whole texture, with its pivot at the centre.
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        // Recorded so that the next CurrentHenshinPageShow can destroy both the sprite and its
        // texture.
        customSprites.Add(sprite);
        return sprite;
    }

    /// <summary>
    /// all is the saved image count and Imgcount the number of filled slots, 0 to 4 as passed by
    /// SetHenshin. Slots are filled from custom_start downward.
    /// </summary>
    void CurrentHenshinPageShow(int all, int Imgcount)
    {
        // The previous page's sprites and textures are destroyed first, so only one page of loaded
        // images is held at a time. Any Image still pointing at them loses its picture, which is
        // why Kakudai_Close hides the enlarged view before it calls SetHenshin.
        foreach (Sprite old in customSprites)
        {
            Destroy(old.texture);
            Destroy(old);
        }
        customSprites.Clear();

        // Highest image number on this page, newest first. With 10 images, page 1 starts at 6, so
        // the slots show 6, 5, 4 and 3.
        int custom_start = all - current_custom_page * 4;

        switch (Imgcount)
        {
            // No images: every slot, button and frame is hidden.
            case 0:
                Henshin_Img01.SetActive(false);
                Henshin_Img02.SetActive(false);
                Henshin_Img03.SetActive(false);
                Henshin_Img04.SetActive(false);

                Henshin_Button01.SetActive(false);
                Henshin_Button02.SetActive(false);
                Henshin_Button03.SetActive(false);
                Henshin_Button04.SetActive(false);

                Henshin_Waku01.GetComponent<Image>().sprite = henshin_no;
                Henshin_Waku02.GetComponent<Image>().sprite = henshin_no;
                Henshin_Waku03.GetComponent<Image>().sprite = henshin_no;
                Henshin_Waku04.GetComponent<Image>().sprite = henshin_no;

                Henshin_Waku01.SetActive(false);
                Henshin_Waku02.SetActive(false);
                Henshin_Waku03.SetActive(false);
                Henshin_Waku04.SetActive(false);
                break;
            // One image: slot 1 is filled; the other three get henshin_no and are hidden.
            case 1:
                Henshin_Img01.GetComponent<Image>().sprite = GetCustomImg(custom_start);
                Henshin_Img01.SetActive(true);
                Henshin_Img02.SetActive(false);
                Henshin_Img03.SetActive(false);
                Henshin_Img04.SetActive(false);

                Henshin_Button01.SetActive(true);
                Henshin_Button02.SetActive(false);
                Henshin_Button03.SetActive(false);
                Henshin_Button04.SetActive(false);

                Henshin_Waku01.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku02.GetComponent<Image>().sprite = henshin_no;
                Henshin_Waku03.GetComponent<Image>().sprite = henshin_no;
                Henshin_Waku04.GetComponent<Image>().sprite = henshin_no;

                Henshin_Waku01.SetActive(true);
                Henshin_Waku02.SetActive(false);
                Henshin_Waku03.SetActive(false);
                Henshin_Waku04.SetActive(false);
                break;
            // Two images: slots 1 and 2 show custom_start and custom_start - 1.
            case 2:
                Henshin_Img01.GetComponent<Image>().sprite = GetCustomImg(custom_start);
                Henshin_Img02.GetComponent<Image>().sprite = GetCustomImg(custom_start - 1);
                Henshin_Img01.SetActive(true);
                Henshin_Img02.SetActive(true);
                Henshin_Img03.SetActive(false);
                Henshin_Img04.SetActive(false);

                Henshin_Button01.SetActive(true);
                Henshin_Button02.SetActive(true);
                Henshin_Button03.SetActive(false);
                Henshin_Button04.SetActive(false);

                Henshin_Waku01.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku02.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku03.GetComponent<Image>().sprite = henshin_no;
                Henshin_Waku04.GetComponent<Image>().sprite = henshin_no;

                Henshin_Waku01.SetActive(true);
                Henshin_Waku02.SetActive(true);
                Henshin_Waku03.SetActive(false);
                Henshin_Waku04.SetActive(false);
                break;
            // Three images: slots 1 to 3 count down from custom_start.
            case 3:
                Henshin_Img01.GetComponent<Image>().sprite = GetCustomImg(custom_start);
                Henshin_Img02.GetComponent<Image>().sprite = GetCustomImg(custom_start - 1);
                Henshin_Img03.GetComponent<Image>().sprite = GetCustomImg(custom_start - 2);
                Henshin_Img01.SetActive(true);
                Henshin_Img02.SetActive(true);
                Henshin_Img03.SetActive(true);
                Henshin_Img04.SetActive(false);

                Henshin_Button01.SetActive(true);
                Henshin_Button02.SetActive(true);
                Henshin_Button03.SetActive(true);
                Henshin_Button04.SetActive(false);

                Henshin_Waku01.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku02.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku03.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku04.GetComponent<Image>().sprite = henshin_no;

                Henshin_Waku01.SetActive(true);
                Henshin_Waku02.SetActive(true);
                Henshin_Waku03.SetActive(true);
                Henshin_Waku04.SetActive(false);
                break;
            // Four or more: the page is full and all four slots show images custom_start down to
            // custom_start - 3.
            default:
                Henshin_Img01.GetComponent<Image>().sprite = GetCustomImg(custom_start);
                Henshin_Img02.GetComponent<Image>().sprite = GetCustomImg(custom_start - 1);
                Henshin_Img03.GetComponent<Image>().sprite = GetCustomImg(custom_start - 2);
                Henshin_Img04.GetComponent<Image>().sprite = GetCustomImg(custom_start - 3);
                Henshin_Img01.SetActive(true);
                Henshin_Img02.SetActive(true);
                Henshin_Img03.SetActive(true);
                Henshin_Img04.SetActive(true);

                Henshin_Button01.SetActive(true);
                Henshin_Button02.SetActive(true);
                Henshin_Button03.SetActive(true);
                Henshin_Button04.SetActive(true);

                Henshin_Waku01.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku02.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku03.GetComponent<Image>().sprite = henshin_back;
                Henshin_Waku04.GetComponent<Image>().sprite = henshin_back;

                Henshin_Waku01.SetActive(true);
                Henshin_Waku02.SetActive(true);
                Henshin_Waku03.SetActive(true);
                Henshin_Waku04.SetActive(true);
                break;
        }

        // Applied after every rebuild, so non-square PNGs keep their proportions in the slots.
        Henshin_Img01.GetComponent<Image>().preserveAspect = true;
        Henshin_Img02.GetComponent<Image>().preserveAspect = true;
        Henshin_Img03.GetComponent<Image>().preserveAspect = true;
        Henshin_Img04.GetComponent<Image>().preserveAspect = true;
    }

    /// <summary>
    /// Starts a rewarded ad for hint type 1 to 4; the hint itself is shown only from the ad
    /// callback.
    /// </summary>
    public void HintSelect(int type)
    {
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        hint_type = type;

        // Set before the ad call so that repeated presses return early; only HandleShowResult
        // clears it.
        isRewardPlaying = true;
        // ShowADVideo reports a CallBackStatus to this callback, which hands it to
        // HandleShowResult.
        ADManage.Instance.ShowADVideo(status =>
        {
            HandleShowResult(status);
        });

        // If GetVideoFlag reports no video, a toast message is also shown; the ShowADVideo call
        // above has already been made either way.
        if (!ADManage.Instance.GetVideoFlag())
        {
            ADManage.Instance.ShowToast("暂无广告");
        }
    }

    /// <summary>
    /// Runs when the ad reports back: it reveals the hint on success and releases the
    /// isRewardPlaying lock on success or failure.
    /// </summary>
    void HandleShowResult(CallBackStatus result)
    {
        switch (result)
        {
            // SUCCEED chooses the hint picture and text for the device language, using the same
            // branch order as Start.
            case CallBackStatus.SUCCEED:
                Debug.Log("動画を最後まで見た");

                if (Application.systemLanguage == SystemLanguage.English)
                {
                    // English
                    HintImg.GetComponent<Image>().sprite = HintImg_E;

                    // hint_type 1 selects the win text, 2 draw, 3 lose and 4 Callenge; any other
                    // value leaves HintText unchanged.
                    if (hint_type == 1)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Win_E;
                    }
                    else if (hint_type == 2)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Draw_E;
                    }
                    else if (hint_type == 3)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Lose_E;
                    }
                    else if (hint_type == 4)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Callenge_E;
                    }
                }
                else if (Application.systemLanguage == SystemLanguage.Korean)
                {
                    // Korean
                    HintImg.GetComponent<Image>().sprite = HintImg_K;

                    if (hint_type == 1)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Win_K;
                    }
                    else if (hint_type == 2)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Draw_K;
                    }
                    else if (hint_type == 3)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Lose_K;
                    }
                    else if (hint_type == 4)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Callenge_K;
                    }
                }
                else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    // ChineseTraditional / ChineseSimplified
                    HintImg.GetComponent<Image>().sprite = HintImg_S;

                    if (hint_type == 1)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Win_S;
                    }
                    else if (hint_type == 2)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Draw_S;
                    }
                    else if (hint_type == 3)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Lose_S;
                    }
                    else if (hint_type == 4)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Callenge_S;
                    }
                }
                else if (Application.systemLanguage == SystemLanguage.Thai)
                {
                    // Thai
                    HintImg.GetComponent<Image>().sprite = HintImg_T;

                    if (hint_type == 1)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Win_T;
                    }
                    else if (hint_type == 2)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Draw_T;
                    }
                    else if (hint_type == 3)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Lose_T;
                    }
                    else if (hint_type == 4)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Callenge_T;
                    }
                }
                else
                {
                    // Japanese
                    if (hint_type == 1)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Win;
                    }
                    else if (hint_type == 2)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Draw;
                    }
                    else if (hint_type == 3)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Lose;
                    }
                    else if (hint_type == 4)
                    {
                        HintText.GetComponent<Image>().sprite = HintText_Callenge;
                    }
                }

                // The canvases are swapped before the lock is released; HintClose later swaps them
                // back.
                CanvasUI.SetActive(false);
                CanvasHint.SetActive(true);
                isRewardPlaying = false;

                break;
            // FAILURE only releases the lock so that the buttons work again; no hint is shown.
            case CallBackStatus.FAILURE:
                Debug.Log("途中で終了した");
                isRewardPlaying = false;
                break;
        }
    }
    

    /// <summary>
    /// Refreshes the four result frames from the WIN, DRAW, LOSE and SPECIAL flags with the mode's
    /// suffix. Only a stored value of exactly 1 counts as unlocked.
    /// </summary>
    void SetTyoshoku()
    {
        // Hidden up front; the SPECIAL branch below sets this frame's result again in either case.
        Tyoshoku_Waku04_Result.SetActive(false);

        if (isModeGohan)
        {
            // Unlocked: the mode's result background and the result picture are shown, and the
            // question mark and hint button are hidden.
            if (PlayerPrefs.GetInt("WIN_G", 0) == 1)
            {
                Tyoshoku_Waku01.GetComponent<Image>().sprite = result_back_g;
                Tyoshoku_Waku01_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku01_Result.GetComponent<Image>().sprite = result_g_win;
                Tyoshoku_Waku01_Hatena.SetActive(false);
                Tyoshoku_Waku01_Button.SetActive(false);
                Tyoshoku_Waku01_Result.SetActive(true);
            }
            else
            {
                // Locked: the plain frame is shown with the question mark and hint button.
                Tyoshoku_Waku01.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku01_Hatena.SetActive(true);
                Tyoshoku_Waku01_Button.SetActive(true);
                Tyoshoku_Waku01_Result.SetActive(false);
            }

            if (PlayerPrefs.GetInt("DRAW_G", 0) == 1)
            {
                Tyoshoku_Waku02.GetComponent<Image>().sprite = result_back_g;
                Tyoshoku_Waku02_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku02_Result.GetComponent<Image>().sprite = result_g_draw;
                Tyoshoku_Waku02_Hatena.SetActive(false);
                Tyoshoku_Waku02_Button.SetActive(false);
                Tyoshoku_Waku02_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku02.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku02_Hatena.SetActive(true);
                Tyoshoku_Waku02_Button.SetActive(true);
                Tyoshoku_Waku02_Result.SetActive(false);
            }

            if (PlayerPrefs.GetInt("LOSE_G", 0) == 1)
            {
                Tyoshoku_Waku03.GetComponent<Image>().sprite = result_back_g;
                Tyoshoku_Waku03_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku03_Result.GetComponent<Image>().sprite = result_g_lose;
                Tyoshoku_Waku03_Hatena.SetActive(false);
                Tyoshoku_Waku03_Button.SetActive(false);
                Tyoshoku_Waku03_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku03.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku03_Hatena.SetActive(true);
                Tyoshoku_Waku03_Button.SetActive(true);
                Tyoshoku_Waku03_Result.SetActive(false);
            }

            // The special result uses result_back_special instead of the mode background.
            if (PlayerPrefs.GetInt("SPECIAL_G", 0) == 1)
            {
                Tyoshoku_Waku04.GetComponent<Image>().sprite = result_back_special;
                Tyoshoku_Waku04_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku04_Result.GetComponent<Image>().sprite = result_g_special;
                Tyoshoku_Waku04_Hatena.SetActive(false);
                Tyoshoku_Waku04_Button.SetActive(false);
                Tyoshoku_Waku04_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku04.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku04_Hatena.SetActive(true);
                Tyoshoku_Waku04_Button.SetActive(true);
                Tyoshoku_Waku04_Result.SetActive(false);
            }
        }
        else
        {
            // Same four checks with the P keys and the p sprites.
            if (PlayerPrefs.GetInt("WIN_P", 0) == 1)
            {
                Tyoshoku_Waku01.GetComponent<Image>().sprite = result_back_p;
                Tyoshoku_Waku01_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku01_Result.GetComponent<Image>().sprite = result_p_win;
                Tyoshoku_Waku01_Hatena.SetActive(false);
                Tyoshoku_Waku01_Button.SetActive(false);
                Tyoshoku_Waku01_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku01.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku01_Hatena.SetActive(true);
                Tyoshoku_Waku01_Button.SetActive(true);
                Tyoshoku_Waku01_Result.SetActive(false);
            }

            if (PlayerPrefs.GetInt("DRAW_P", 0) == 1)
            {
                Tyoshoku_Waku02.GetComponent<Image>().sprite = result_back_p;
                Tyoshoku_Waku02_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku02_Result.GetComponent<Image>().sprite = result_p_draw;
                Tyoshoku_Waku02_Hatena.SetActive(false);
                Tyoshoku_Waku02_Button.SetActive(false);
                Tyoshoku_Waku02_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku02.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku02_Hatena.SetActive(true);
                Tyoshoku_Waku02_Button.SetActive(true);
                Tyoshoku_Waku02_Result.SetActive(false);
            }

            if (PlayerPrefs.GetInt("LOSE_P", 0) == 1)
            {
                Tyoshoku_Waku03.GetComponent<Image>().sprite = result_back_p;
                Tyoshoku_Waku03_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku03_Result.GetComponent<Image>().sprite = result_p_lose;
                Tyoshoku_Waku03_Hatena.SetActive(false);
                Tyoshoku_Waku03_Button.SetActive(false);
                Tyoshoku_Waku03_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku03.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku03_Hatena.SetActive(true);
                Tyoshoku_Waku03_Button.SetActive(true);
                Tyoshoku_Waku03_Result.SetActive(false);
            }

            if (PlayerPrefs.GetInt("SPECIAL_P", 0) == 1)
            {
                Tyoshoku_Waku04.GetComponent<Image>().sprite = result_back_special;
                Tyoshoku_Waku04_Result.GetComponent<Image>().preserveAspect = true;
                Tyoshoku_Waku04_Result.GetComponent<Image>().sprite = result_p_special;
                Tyoshoku_Waku04_Hatena.SetActive(false);
                Tyoshoku_Waku04_Button.SetActive(false);
                Tyoshoku_Waku04_Result.SetActive(true);
            }
            else
            {
                Tyoshoku_Waku04.GetComponent<Image>().sprite = flame_back;
                Tyoshoku_Waku04_Hatena.SetActive(true);
                Tyoshoku_Waku04_Button.SetActive(true);
                Tyoshoku_Waku04_Result.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Marks collected items for the current mode and switches the background, item container and
    /// change-button icon to match.
    /// </summary>
    void SetItems()
    {
        if (isModeGohan)
        {
            // Keys follow G0{stage}_Item_{item}; a stored value above 0 makes that item fully
            // opaque white. For example stage 3, item 2 reads G03_Item_2 and colours index 9.
            for (int i = 1; i <= 5; i++)
            {
                for (int j = 1; j <= 4; j++)
                {
                    if (PlayerPrefs.GetInt("G0" + i + "_" + "Item_" + j, 0) > 0)
                    {
                        // Only ever sets the colour to opaque white; items without a positive key
                        // keep whatever colour the scene gave them.
                        gohan_stageItem[(i - 1) * 4 + (j - 1)].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
            }

            BackGround.GetComponent<Image>().sprite = Back_gohan;
            // The change button shows the other mode's icon.
            ChangeButton.GetComponent<Image>().sprite = icon_pan;
            PanItems.SetActive(false);
            GohanItems.SetActive(true);
        }
        else
        {
            for (int i = 1; i <= 5; i++)
            {
                for (int j = 1; j <= 4; j++)
                {
                    if (PlayerPrefs.GetInt("P0" + i + "_" + "Item_" + j, 0) > 0)
                    {
                        pan_stageItem[(i - 1) * 4 + (j - 1)].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    }
                }
            }

            // Mirror of the branch above: the pan container is shown and the change button shows
            // the gohan icon.
            PanItems.SetActive(true);
            GohanItems.SetActive(false);
            BackGround.GetComponent<Image>().sprite = Back_pan;
            ChangeButton.GetComponent<Image>().sprite = icon_gohan;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The three tab handlers share one pattern: guard, sound, close the enlarged view, set
    /// current_tab, then activate one panel.
    /// </summary>
    public void SelectItem()
    {
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        // Kakudai_Close(false) skips its own sound, since one was just played. It also restores
        // the result frames and rebuilds the custom page, which reloads that page's PNGs.
        Kakudai_Close(false);

        current_tab = 1;

        Debug.Log("SelectItem");
        Tab_Item.SetActive(true);
        Tab_Tyoshoku.SetActive(false);
        Tab_Henshin.SetActive(false);
    }

    public void SelectTyoshoku()
    {
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        Kakudai_Close(false);

        // current_tab 2 routes Result_ImgBig to the result branch.
        current_tab = 2;

        Debug.Log("SelectTyoshoku");
        Tab_Item.SetActive(false);
        Tab_Tyoshoku.SetActive(true);
        Tab_Henshin.SetActive(false);
    }

    public void SelectHenshin()
    {
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        Kakudai_Close(false);

        KakudaiImg.SetActive(false);

        // current_tab 3 routes Result_ImgBig to the custom-image branch.
        current_tab = 3;

        Debug.Log("SelectHenshin");
        Tab_Item.SetActive(false);
        Tab_Tyoshoku.SetActive(false);
        Tab_Henshin.SetActive(true);
    }

    //1-4:勝利、引き分け、敗北、極
    public void Result_ImgBig(int type)
    {
        // Guarded like the tab buttons. The sound still plays when current_tab is 1, where nothing
        // else happens.
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        // Result tab: the four small frames are hidden, and the enlarged view shows the chosen
        // result on the mode's background.
        if (current_tab == 2)
        {
            Tyoshoku_Waku01.SetActive(false);
            Tyoshoku_Waku02.SetActive(false);
            Tyoshoku_Waku03.SetActive(false);
            Tyoshoku_Waku04.SetActive(false);

            // A type outside 1 to 4 goes to default, so the frames stay hidden with no enlarged
            // view until Kakudai_Close runs.
            switch (type)
            {
                case 1:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_g;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_g_win;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_p;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_p_win;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                case 2:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_g;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_g_draw;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_p;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_p_draw;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                case 3:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_g;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_g_lose;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_p;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_p_lose;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                case 4:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_special;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_g_special;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = result_back_special;
                        KakudaiImgContents.GetComponent<Image>().sprite = result_p_special;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        else if (current_tab == 3)
        {
            // Custom tab: frames and arrows are hidden, and the slot's current sprite is reused by
            // the enlarged view. It stays valid until the next page rebuild destroys it.
            Henshin_Waku01.SetActive(false);
            Henshin_Waku02.SetActive(false);
            Henshin_Waku03.SetActive(false);
            Henshin_Waku04.SetActive(false);

            Henshin_Left.SetActive(false);
            Henshin_Right.SetActive(false);

            switch (type)
            {
                case 1:
                    // Both mode branches do the same thing, since the slot sprites were already
                    // loaded from the mode's files.
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img01.GetComponent<Image>().sprite;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img01.GetComponent<Image>().sprite;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                case 2:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img02.GetComponent<Image>().sprite;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img02.GetComponent<Image>().sprite;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                case 3:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img03.GetComponent<Image>().sprite;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img03.GetComponent<Image>().sprite;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                case 4:
                    if (isModeGohan)
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img04.GetComponent<Image>().sprite;
                    }
                    else
                    {
                        KakudaiImg.GetComponent<Image>().sprite = henshin_back;
                        KakudaiImgContents.GetComponent<Image>().sprite = Henshin_Img04.GetComponent<Image>().sprite;
                    }
                    KakudaiImg.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// isbutton is true for the close button, which plays its own sound. Internal callers pass
    /// false because they have already played one.
    /// </summary>
    public void Kakudai_Close(bool isbutton)
    {
        if (isbutton)
        {
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }
        }


        // Hidden before SetHenshin so that the enlarged view never shows a sprite that the rebuild
        // is about to destroy.
        KakudaiImg.SetActive(false);

        // Restores the frames that Result_ImgBig hid; the locked or unlocked state inside each
        // frame is left as SetTyoshoku set it.
        Tyoshoku_Waku01.SetActive(true);
        Tyoshoku_Waku02.SetActive(true);
        Tyoshoku_Waku03.SetActive(true);
        Tyoshoku_Waku04.SetActive(true);

        // The rebuild reactivates the custom slots and arrows that Result_ImgBig hid, reloading
        // the page's PNGs from disk.
        SetHenshin();
    }

    /// <summary>
    /// Moves one page back; unlike the tab buttons, it plays no sound.
    /// </summary>
    public void HenshinLeft()
    {
        // Page 0 has no previous page.
        if (isRewardPlaying || current_custom_page - 1 < 0)
			return;

        int custom_max = 0;
        if (isModeGohan)
        {
            custom_max = PlayerPrefs.GetInt("CUSTOM_G", 0);
        }
        else
        {
            custom_max =  PlayerPrefs.GetInt("CUSTOM_P", 0);
        }

        // Counts images from the previous page onward, which is positive whenever any images
        // exist. Example: 6 images on page 1 give 6 - 0 = 6, so the page becomes 0.
        int current_page_custom_max = custom_max - (4* (current_custom_page -1));
        if(current_page_custom_max > 0)
        {
            current_custom_page -= 1;
            SetHenshin();
        }
    }

    /// <summary>
    /// Moves one page forward when later images exist; like HenshinLeft, it plays no sound.
    /// </summary>
    public void HenshinRight()
    {
        if (isRewardPlaying)
			return;

        int custom_max = 0;
        if (isModeGohan)
        {
            custom_max = PlayerPrefs.GetInt("CUSTOM_G", 0);
        }
        else
        {
            custom_max =  PlayerPrefs.GetInt("CUSTOM_P", 0);
        }

        // A next page exists only if images remain beyond it. With 8 images on page 0, 8 - 4 = 4,
        // so page 1 shows images 4 to 1; on page 1, 8 - 8 = 0 stops the move. Exactly 4 images
        // never page.
        int current_page_custom_max = custom_max - (4* (current_custom_page +1));
        if(current_page_custom_max > 0)
        {
            current_custom_page += 1;
            SetHenshin();
        }
    }

    /// <summary>
    /// Loads the scene chosen by MainController.collection_back_type: 0 stage select, 1 result, 2
    /// mode select. Any other value only plays the sound.
    /// </summary>
    public void PushBackSelectButton()
    {
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        if (MainController.collection_back_type == 0)
        {
            SceneManager.LoadScene("SelectStageScene");
        }
        else if (MainController.collection_back_type == 1)
        {
            SceneManager.LoadScene("ResultScene");
        }
        else if (MainController.collection_back_type == 2)
        {
            SceneManager.LoadScene("ModeSelectScene");
        }
    }

    /// <summary>
    /// Switches to the other mode and rebuilds all three tabs for it.
    /// </summary>
    public void ChangeType()
    {
        if (isRewardPlaying)
			return;

        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        // Closing first hides any enlarged picture from the old mode and restores the result
        // frames.
        Kakudai_Close(false);

        if (isModeGohan)
        {
            isModeGohan = false;
        }
        else
        {
            isModeGohan = true;
        }

        // Same build order as Start; the page resets to 0 because each mode keeps its own image
        // count.
        SetItems();
        SetTyoshoku();
        current_custom_page = 0;
        SetHenshin();
    }
}
