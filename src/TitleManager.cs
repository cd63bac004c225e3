/*
 * Drives the title screen. On Start it swaps the title and button sprites to match the system
 * language and restores the saved sound setting. It also loads the two story-clear flags from
 * PlayerPrefs into static MainController fields and dims the challenge button when neither flag is
 * set. The button handlers play a select sound through the object tagged Sound, then either flip
 * and save the sound setting, open a page, or set MainController mode flags before loading another
 * scene. Because those flags are static, they outlast the scene load that destroys this object.
 * Escape and QuitGame end the app, using the SDK exit when it is supported.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    //チャレンジモードボタン
    public Button ChallengeModeButtton;
    //サウンドボタン
    public Button SoundButton;
    //サウンドボタン（ON）
    public Sprite Sound_ON;
    //サウンドボタン（OFF）
    public Sprite Sound_OFF;
    //サウンド管理用
    private GameObject SoundManager;
    //他のアプリボタン
    public Button OtherAppsButton;
    //オープニングボタン
    public Button OpeningButton;
    //ごはんモードボタン
    public Button ModeGohanButton;
    //パンモードボタン
    public Button ModePanButton;
    //タイトルテキストオブジェクト
    public GameObject TitleText;
    //インフォボタンオブジェクト
    public GameObject InfoText;
    //タイトルテキスト各言語（英語）
    public Sprite Title_E;
    //タイトルテキスト各言語（韓国語）
    public Sprite Title_K;
    //タイトルテキスト各言語（中国語簡体字）
    public Sprite Title_S;
    //タイトルテキスト各言語（中国語繁体字）
    public Sprite Title_T;
    //インフォボタン各言語（英語）
    public Sprite Info_E;
    //インフォボタン各言語（韓国語）
    public Sprite Info_K;
    //インフォボタン各言語（中国語簡体字）
    public Sprite Info_S;
    //インフォボタン各言語（中国語繁体字）
    public Sprite Info_T;
     //他のアプリボタン各言語（英語）
    public Sprite Other_E;
    //他のアプリボタン各言語（韓国語）
    public Sprite Other_K;
    //他のアプリボタン各言語（中国語簡体字）
    public Sprite Other_S;
    //他のアプリボタン各言語（中国語繁体字）
    public Sprite Other_T;
    //オープニングボタン各言語（英語）
    public Sprite Opening_E;
    //オープニングボタン各言語（韓国語）
    public Sprite Opening_K;
    //オープニングボタン各言語（中国語簡体字）
    public Sprite Opening_S;
    //オープニングボタン各言語（中国語繁体字）
    public Sprite Opening_T;
    //ごはんモードボタン各言語（英語）
    public Sprite Gohan_E;
    //ごはんモードボタン各言語（韓国語）
    public Sprite Gohan_K;
    //ごはんモードボタン各言語（中国語簡体字）
    public Sprite Gohan_S;
    //ごはんモードボタン各言語（中国語繁体字）
    public Sprite Gohan_T;
    //パンモードボタン各言語（英語）
    public Sprite Pan_E;
    //パンモードボタン各言語（韓国語）
    public Sprite Pan_K;
    //パンモードボタン各言語（中国語簡体字）
    public Sprite Pan_S;
    //パンモードボタン各言語（中国語繁体字）
    public Sprite Pan_T;
    //チャレンジモードボタン（英語）
    public Sprite Challenge_E;
    //チャレンジモードボタン（韓国語）
    public Sprite Challenge_K;
    //チャレンジモードボタン（中国語簡体字）
    public Sprite Challenge_S;
    //チャレンジモードボタン（中国語繁体字）
    public Sprite Challenge_T;
    //サウンドのフラグ
    public bool isSoundOn = true;

    //テキスト各言語設定
    void SetLocalize()
    {
        // Only English, Korean and the Chinese variants get replacement sprites; every other
        // language, Japanese included, falls to the last branch and keeps the sprites the scene
        // already holds.
        if (Application.systemLanguage == SystemLanguage.English){
            TitleText.GetComponent<Image>().sprite = Title_E;
            InfoText.GetComponent<Image>().sprite = Info_E;
            OtherAppsButton.GetComponent<Image>().sprite = Other_E;
            OpeningButton.GetComponent<Image>().sprite = Opening_E;
            ModeGohanButton.GetComponent<Image>().sprite = Gohan_E;
            ModePanButton.GetComponent<Image>().sprite = Pan_E;
            ChallengeModeButtton.GetComponent<Image>().sprite = Challenge_E;
        }else if(Application.systemLanguage == SystemLanguage.Korean){
            TitleText.GetComponent<Image>().sprite = Title_K;
            InfoText.GetComponent<Image>().sprite = Info_K;
            OtherAppsButton.GetComponent<Image>().sprite = Other_K;
            OpeningButton.GetComponent<Image>().sprite = Opening_K;
            ModeGohanButton.GetComponent<Image>().sprite = Gohan_K;
            ModePanButton.GetComponent<Image>().sprite = Pan_K;
            ChallengeModeButtton.GetComponent<Image>().sprite = Challenge_K;
        }else if(Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese){
            TitleText.GetComponent<Image>().sprite = Title_S;
            InfoText.GetComponent<Image>().sprite = Info_S;
            OtherAppsButton.GetComponent<Image>().sprite = Other_S;
            OpeningButton.GetComponent<Image>().sprite = Opening_S;
            ModeGohanButton.GetComponent<Image>().sprite = Gohan_S;
            ModePanButton.GetComponent<Image>().sprite = Pan_S;
            ChallengeModeButtton.GetComponent<Image>().sprite = Challenge_S;
        }else if(Application.systemLanguage == SystemLanguage.ChineseTraditional){
            TitleText.GetComponent<Image>().sprite = Title_T;
            InfoText.GetComponent<Image>().sprite = Info_T;
            OtherAppsButton.GetComponent<Image>().sprite = Other_T;
            OpeningButton.GetComponent<Image>().sprite = Opening_T;
            ModeGohanButton.GetComponent<Image>().sprite = Gohan_T;
            ModePanButton.GetComponent<Image>().sprite = Pan_T;
            ChallengeModeButtton.GetComponent<Image>().sprite = Challenge_T;
        }else{
            Debug.Log("日本語:" + Application.systemLanguage);
        }
    }

    /// <summary>
    /// Order matters here: the clear flags must be loaded into MainController before the final
    /// check reads them to decide whether to dim the challenge button.
    /// </summary>
    void Start()
    {
        // Connect is called every time this scene starts, not only when the app launches.
        BaseTenjin instance = Tenjin.getInstance("YOUR_TENJIN_API_KEY");  // Enter your API Key here
        instance.Connect();                  // Attempt a connection to Tenjin

        Debug.Log("TitleManager Start");

        //各言語設定
        SetLocalize();
        
        //サウンドマネージャーを取得
        SoundManager = GameObject.FindGameObjectWithTag("Sound");

        //サウンド設定
        if (PlayerPrefs.GetInt("SoundState", 0) == 0){
            // SoundState stores 0 for on and 1 for off, and a missing key reads as 0. So a fresh
            // install starts with sound on, and BGM track 1 plays if an object tagged Sound was
            // found.
            isSoundOn = true;
            SoundButton.GetComponent<Image>().sprite = Sound_ON;
            if (SoundManager != null){
                SoundManager.GetComponent<SoundManager>().PlayBGM(1);
            }
        }else{
            // Any nonzero stored value counts as off.
            isSoundOn = false;
            SoundButton.GetComponent<Image>().sprite = Sound_OFF;
            if (SoundManager != null){
                SoundManager.GetComponent<SoundManager>().StopBGM();
            }
        }

        //オープニング初期設定（起動時）
        if (PlayerPrefs.GetInt("LaunchApp", 0) == 0){
            // LaunchApp goes from 0 to 1 on the first Start and stays 1 after that.
            PlayerPrefs.SetInt("LaunchApp", 1);
        }

        //ごはんストーリークリアフラグを読み込む
        if (PlayerPrefs.GetInt("ClearStory_G", 0) == 1){
            // Only a stored 1 counts as cleared; any other value, including a missing key, gives
            // false.
            MainController.GohanClearStory = true;
        }else{
            MainController.GohanClearStory = false;
        }

        //パンストーリークリアフラグを読み込む
        if (PlayerPrefs.GetInt("ClearStory_P", 0) == 1){
            MainController.PanClearStory = true;
        }else{
            MainController.PanClearStory = false;
        }
        
        //起動時にストーリークリアフラグがFalseならチャレンジモード選択無効
        if (MainController.PanClearStory == false && MainController.GohanClearStory == false){
            // The grey tint only marks the button as locked, and the button still receives clicks.
            // SelectMode_Challenge does the real gating by rechecking the same flags.
            ChallengeModeButtton.GetComponent<Image>().color = new Color32(100,100,100,255);
        }
    }

    void Update()
    {
        // Unity reports the Android back key as Escape. GetKeyUp fires once on release, and the
        // scene-name check limits quitting to when TitleScene is active.
        if (Input.GetKeyUp(KeyCode.Escape)){
            if (SceneManager.GetActiveScene().name == "TitleScene"){
            QuitGame();
            }
        }
    }
    
    //オープニング画面へ遷移
    public void Select_Opening()
    {
         // Loads the opening scene directly, without the select sound the other handlers play.
         SceneManager.LoadScene("OpeningScene");
    }

    //終了
    public void QuitGame()
    {
        //Android用の終了
        if (ASCSDKInterface.Instance.IsSupportExit())
        {
            // When the SDK reports that it supports exit, it handles leaving the app; otherwise
            // Unity's own quit is used.
            ASCSDKInterface.Instance.SDKExit();
        }
        else
        {
            Application.Quit();
        }
    }

    //他アプリボタン
    public void Select_OtherApps()
    {
        //オプションSE（選択音）
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        //アプリ一覧
        Application.OpenURL("https://apps.example");
    }

    //設定ボタン（サウンド切替）
    public void Select_Setting()
    {
        //オプションSE（選択音）
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        Debug.Log("設定");

        //サウンド設定
        if(isSoundOn == true){
            isSoundOn = false;
            SoundButton.GetComponent<Image>().sprite = Sound_OFF;
            // SoundState is written on every toggle, so the next Start restores the same state.
            PlayerPrefs.SetInt("SoundState", 1);
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().StopBGM();
            }
        }else{
            isSoundOn = true;
            PlayerPrefs.SetInt("SoundState", 0);
            SoundButton.GetComponent<Image>().sprite = Sound_ON;
            // Restarts BGM track 1, the same track Start plays when sound is on.
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlayBGM(1);
            }
        }
    }    

    //ごはんモード選択
    public void SelectMode_Gohan()
    {
        //オプションSE（選択音）
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        Debug.Log("ごはんモード");
        //ゲームモード設定
        MainController.isModeGohan = true;
        // Clearing isChallengeMode keeps an earlier challenge choice from carrying into a story
        // run.
        MainController.isChallengeMode = false;
        //選択画面へ遷移
        SceneManager.LoadScene("SelectStageScene");
    }

    //パンモード選択
    public void SelectMode_Pan()
    {
        //オプションSE（選択音）
        if (SoundManager != null)
        {
            SoundManager.GetComponent<SoundManager>().PlaySE(1);
        }

        Debug.Log("パンモード");
        //ゲームモード設定
        MainController.isModeGohan = false;
        // Same as the Gohan handler except that isModeGohan is false, which is what tells the Pan
        // mode apart.
        MainController.isChallengeMode = false;
        //選択画面へ遷移
        SceneManager.LoadScene("SelectStageScene");
    }

    //チャレンジモード選択
    public void SelectMode_Challenge()
    {
        //ストーリーモード未クリアの時は選択不可
        if (MainController.PanClearStory || MainController.GohanClearStory){
            //オプションSE（選択音）
            if (SoundManager != null)
            {
                SoundManager.GetComponent<SoundManager>().PlaySE(1);
            }

            // This branch runs only when at least one story is cleared; otherwise the click is
            // ignored without even the select sound.
            Debug.Log("チャレンジモード");
            //ゲームモード設定
            MainController.isChallengeMode = true;
            // Challenge runs always set isModeGohan to false and go to ModeSelectScene rather than
            // SelectStageScene.
            MainController.isModeGohan = false;
            //モード選択画面へ遷移
            SceneManager.LoadScene("ModeSelectScene");
        }
    }
}
