/*
 * Routes the punch's trigger contacts by tag: Nori, Come and Bomb each report the touched object's
 * position to the matching GameManager_G02 method, then that object's mover component is told to
 * Delete itself. Other tags are ignored.
 */
using UnityEngine;

public class PunchManager : MonoBehaviour {
	
	public GameObject gameManager;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	//当たったら
	void OnTriggerEnter2D(Collider2D col){

        if (col.gameObject.tag == "Nori"){
			gameManager.GetComponent<GameManager_G02>().GetNori(col.gameObject.GetComponent<Transform>().position);
			col.gameObject.GetComponent<NoriMoving>().Delete();
		}else if (col.gameObject.tag == "Come"){
			gameManager.GetComponent<GameManager_G02>().GetCome(col.gameObject.GetComponent<Transform>().position);
			col.gameObject.GetComponent<ComeMoving>().Delete();
		}else if (col.gameObject.tag == "Bomb"){
			gameManager.GetComponent<GameManager_G02>().HitBomb(col.gameObject.GetComponent<Transform>().position);
			col.gameObject.GetComponent<BombMoving>().Delete();
		}
	}
}
