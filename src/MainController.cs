/*
 * Holds static flags and values that scenes share; as statics they last the whole process,
 * whatever instance exists. Start makes the first instance persist across scene loads and sets
 * isInit, so later instances skip that step.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainController : MonoBehaviour
{
    public static bool isModeGohan = false; //true:ã”é£¯ã®å¤§å¥½ããªäººã¯

    public static bool isChallengeMode = false;  //é›£æ˜“åº¦ãƒœã‚¿ãƒ³


    public static bool PanClearStory = false;  //ãƒ‘ãƒ³ã‚¯ãƒªã‚¢ã‚¹ãƒˆãƒ¼ãƒªãƒ¼ãŒã¿ã‚ŒãŸ
    public static bool GohanClearStory = false; //ã”é£¯ã‚¯ãƒªã‚¢ã‚¹ãƒˆãƒ¼ãƒªãƒ¼è¦‹ã‚ŒãŸ


    public static bool isInit = false;  //åˆæœŸåŒ–ã—ãŸã‹ãƒ•ãƒ©ã‚°ï¼ˆä»¥é™ã®ã‚·ãƒ¼ãƒ³éŽç§»ã§ã‚‚ãšã£ã¨ä½¿ãˆã‚‹ã‚‚ã®ã¯ã“ã“ã§ï¼‰

    /// <summary>
    /// The corn stage reads isContinue and isChallengeMode. These skip its rule screen, carry over
    /// resultScore as the starting score and raise the corn count from 20 to 30.
    /// </summary>
    public static bool isContinue;
    public static bool isLaunch;

    public static List<int> getcards = new List<int>(); //getã—ãŸã€Œã‚«ãƒ¼ãƒ‰ï¼ˆï¼šãƒ‘ãƒ³ãƒ»ã”æ³¥ãƒ»ã‚³ãƒ¼ãƒ³ãƒ»ã‚ªã‚¤ãƒ«ã€ç•ªå·ã‚’ä¿å­˜ã—ã¦ã¿ãˆã‚‹åŒ– 
    public static int collection_back_type;  //ã©ã®ã‚¹ãƒ†ãƒ¼ã‚¸ã‹ã‚‰ãƒãƒƒã‚¯ã—ãŸã‹ã‚’è¦šãˆã¦ãŠãå ´æ‰€,0:ã‚¯ãƒªã‚¢ã‚·ãƒ¼ãƒ³ã‹ã‚‰ 1:ãƒ‘ãƒ³ç„¼ãã‚²ãƒ¼ãƒ ã‹ã‚‰ 2:ã”é£¯ãŸã‹ãç²å¾—ã‚²ãƒ¼ãƒ ã‹ã‚‰

    public static int selectStage = 0; //æœ€çµ‚çš„ã«å†’é™ºã‚·ãƒ§é¸ã‚“ã ã‚¹ãƒ†ãƒ¼ã‚¸çš„ãª

    /// <summary>
    /// The corn stage writes its final score here when its timer runs out.
    /// </summary>
    public static int resultScore = 0; //ã‚·ãƒ§ã®æœ€çµ‚çµæžœï¼ˆã‚¿ã‚¤ãƒˆãƒ«ã«æˆ»ã‚‹ã¨ã0ã«ãªã‚‹ï¼‰


    public static int ending_type;
    
    // Start is called before the first frame update
    void Start()
    {
        if (!isInit) //isInitãŒæœªåˆæœŸåŒ–ãªã‚‰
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
