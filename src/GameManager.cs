using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Base of every stage's GameManager_xx: the stage's mode and the way out to the result screen.
 * The stage stores its score in MainController.resultScore before it calls GameOver.
 */
public class GameManager : MonoBehaviour
{
    // READY: before Init starts play (Update already runs then)
    public enum GAME_MODE
    {
        READY,
        PLAY,
        GAMEOVER,
    }

    public GAME_MODE gameMode = GAME_MODE.READY;

    // ゲームオーバー：コンティニューは終わり、結果画面へ
    public void GameOver()
    {
        MainController.isContinue = false;
        SceneManager.LoadScene("ResultScene");
    }
}
