/*
 * Holds static flags and values that scenes share; as statics they last the whole process,
 * whatever instance exists. Start makes the first instance persist across scene loads and sets
 * isInit, so later instances skip that step.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainController : MonoBehaviour
{
    public static bool isModeGohan = false; //true:ご飯の大好きな人は

    public static bool isChallengeMode = false;  //難易度ボタン


    public static bool PanClearStory = false;  //パンクリアストーリーがみれた
    public static bool GohanClearStory = false; //ご飯クリアストーリー見れた


    public static bool isInit = false;  //初期化したかフラグ（以降のシーン過移でもずっと使えるものはここで）

    /// <summary>
    /// The corn stage reads isContinue and isChallengeMode. These skip its rule screen, carry over
    /// resultScore as the starting score and raise the corn count from 20 to 30.
    /// </summary>
    public static bool isContinue;
    public static bool isLaunch;

    public static List<int> getcards = new List<int>(); //getした「カード（：パン・ご泥・コーン・オイル」番号を保存してみえる化 
    public static int collection_back_type;  //どのステージからバックしたかを覚えておく場所,0:クリアシーンから 1:パン焼きゲームから 2:ご飯たかく獲得ゲームから

    public static int selectStage = 0; //最終的に冒険ショ選んだステージ的な

    /// <summary>
    /// The corn stage writes its final score here when its timer runs out.
    /// </summary>
    public static int resultScore = 0; //ショの最終結果（タイトルに戻るとき0になる）


    public static int ending_type;
    
    // Start is called before the first frame update
    void Start()
    {
        if (!isInit) //isInitが未初期化なら
        {
            DontDestroyOnLoad(this);
            isInit = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
