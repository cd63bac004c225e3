/*
 * Each frame sorts a stacked piece as moving, stopped or fallen by its height and speed; once it
 * is OUT it stays OUT for good.
 */
using UnityEngine;

// 積まれるオブジェクト。動いているか、止まっているか、落ちてしまったかを GameManager_G01 に教える
public class BalanceObject : MonoBehaviour
{
	public enum STATUS
	{
		STOP,   // 止まっている
		MOVE,   // 動いている
		OUT,    // 台から落ちた
	}

	public STATUS status;

	private const float STOP_SPEED = 0.05f; // これより遅ければ止まっているとみなす
	private const float OUT_LINE = -5f;     // 画面の下（台より下）まで落ちたら OUT

	private Rigidbody2D rbody;

	void Start()
	{
		rbody = GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		// 一度落ちたらそのまま
		if (status == STATUS.OUT)
		{
			return;
		}

		// Height is checked before speed, so a piece already below -5 counts as OUT even while it
		// is still moving.
		if (transform.position.y < OUT_LINE)
		{
			status = STATUS.OUT;
		}
		else if (rbody.velocity.magnitude > STOP_SPEED)
		{
			status = STATUS.MOVE;
		}
		else
		{
			status = STATUS.STOP;
		}
	}
}
