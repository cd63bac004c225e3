/*
 * Stage buttons store the chosen stage and mode in MainController's static fields, then load a
 * scene named from them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestGameSelectManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void PanStageSelectButton(int stageNo){
		Debug.Log ("ステージ" + stageNo);
		MainController.selectStage = stageNo;
		MainController.isModeGohan = false;
		// For example, stageNo 3 loads PanStage03, and stageNo 12 would load PanStage012.
		SceneManager.LoadScene("PanStage0" + stageNo);
	}

	public void GohanStageSelectButton(int stageNo){
		Debug.Log ("ステージ" + stageNo);
		MainController.selectStage = stageNo;
		MainController.isModeGohan = true;
		SceneManager.LoadScene("GohanStage0" + stageNo);
	}
}
