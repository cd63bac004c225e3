/*
 * Each physics step makes the corn a falling body only while it is on the field and not held;
 * otherwise it is kinematic and still. Spoon trigger contact sets and clears isRidding.
 */
using UnityEngine;

/*
 * コーン（ステージ2）。場にある間（isInit）は重力で落ちて場やスプーンの上に転がる。
 * 指でつままれている間（isTouch）とすくわれた後は物理を止め、GameManager_P05が動かす。
 * スプーンの上に乗っている間は isRidding を立てる。
 */
public class Corn : MonoBehaviour
{
	public bool isInit;     //場に置かれている
	public bool isGet;      //すくって獲得した
	public bool isTouch;    //指でつままれている
	public bool isRidding;  //スプーンに乗っている

	private Rigidbody2D rbody;

	void Start()
	{
		rbody = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate()
	{
		//場にあって指で持たれていない時だけ落ちる
		bool isFree = isInit && !isTouch;
		rbody.isKinematic = !isFree;
		if (!isFree)
		{
			// Zeroing the velocity stops a held or taken corn from carrying its old motion while
			// kinematic.
			rbody.velocity = Vector2.zero;
		}
	}

	//スプーンの上にいる
	void OnTriggerStay2D(Collider2D col)
	{
		// A held corn isn't marked as riding, but leaving the spoon still clears the flag.
		if (col.gameObject.tag == "Spoon" && !isTouch)
		{
			isRidding = true;
		}
	}

	//スプーンから落ちた
	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.tag == "Spoon")
		{
			isRidding = false;
		}
	}
}
