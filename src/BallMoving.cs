/*
 * Throws the ball on a parabola timed to land on the Player-tagged object's position, and destroys
 * the ball once it drops below y -6.
 */
using UnityEngine;

/*
 * 投げられた玉（卵・リンゴ）。setFallTypeでプレイヤーのいる所へ放物線で投げる。
 * 1:通常 2:チャレンジ（速い）。画面の下に落ちたら消える。
 */
public class BallMoving : MonoBehaviour
{
	private const float THROW_TIME = 2f;            //プレイヤーに届くまでの時間
	private const float THROW_TIME_CHALLENGE = 1.5f;

	//投げる
	public void setFallType(int type)
	{
		Rigidbody2D rbody = GetComponent<Rigidbody2D>();
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// Type 2 arrives in 1.5 s; every other type takes 2 s.
		float time = (type == 2) ? THROW_TIME_CHALLENGE : THROW_TIME;
		Vector2 distance = player.transform.position - transform.position;
		float gravity = Physics2D.gravity.y * rbody.gravityScale;
		// Solves dy = vy·t + g·t²/2 for vy. For example, gravity -9.81 at scale 0.5 gives g =
		// -4.905; thrown 3 down over 2 s, vy = -1.5 + 4.905 = 3.405.
		rbody.velocity = new Vector2(distance.x / time, distance.y / time - gravity * time / 2f);
	}

	void Update()
	{
		//画面外に出たら消す
		if (transform.position.y < -6f)
		{
			Delete();
		}
	}

	public void Delete()
	{
		Destroy(gameObject);
	}
}
