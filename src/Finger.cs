/*
 * Nothing here clears isHaving, so after one pick every later cone touch is ignored until isHaving
 * is set back to false from elsewhere.
 */
using UnityEngine;

/*
 * 指（ステージ2）。GameManager_P05がポインタの位置に動かす。
 * 何も持っていない時に触れたコーンをつまみ（isTouch）、GameManager_P05.FingerHitを呼ぶ。
 */
public class Finger : MonoBehaviour
{
	public GameObject gameManager;
	public bool isHaving;   //コーンを持っている

	//当たったら
	void OnTriggerEnter2D(Collider2D col)
	{
		Corn corn = col.gameObject.GetComponent<Corn>();
		if (corn != null && !isHaving)
		{
			isHaving = true;
			corn.isTouch = true;
			gameManager.GetComponent<GameManager_P05>().FingerHit();
		}
	}
}
