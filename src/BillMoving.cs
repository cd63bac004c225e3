/*
 * Moves the obstacle to x 4 at its own height when it is created, slides it left 2 units a second,
 * and destroys it past x -5.
 */
using UnityEngine;

// GohanStage04 のビル・ご飯・たまご。画面右から たらこ に向かって走ってきて、左の画面外で消える
public class BillMoving : MonoBehaviour
{
	public bool isHit;  // たらこに当たった
	public bool isOK;   // 飛び越えられた
	public bool isRide; // 上に乗られた（ご飯）

	private const float START_X = 4f;     // 画面右の外から
	private const float END_X = -5f;      // 画面左の外に出たら消す
	private const float MOVE_SPEED = 2f;  // たらこの走る速さ

	void Awake()
	{
		transform.position = new Vector3(START_X, transform.position.y, 0f);
	}

	void Update()
	{
		// At 2 units a second, going from 4 to -5 takes 4.5 seconds.
		transform.Translate(-MOVE_SPEED * Time.deltaTime, 0f, 0f);

		if (transform.position.x < END_X)
		{
			Delete();
		}
	}

	public void Delete()
	{
		Destroy(gameObject);
	}
}
