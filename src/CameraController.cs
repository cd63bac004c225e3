/*
 * Sets a static flag shared by every instance while a collider touches the zone; any exit clears
 * it, and the next Stay of a remaining collider sets it again.
 */
using UnityEngine;

// 画面上部の判定エリア。積まれたオブジェクトが触れている間はカメラを上げる（GameManager_G01）
public class CameraController : MonoBehaviour
{
	public static bool isCollision; // オブジェクトが触れているか

	void OnTriggerEnter2D(Collider2D col)
	{
		isCollision = true;
	}

	void OnTriggerStay2D(Collider2D col)
	{
		isCollision = true;
	}

	void OnTriggerExit2D(Collider2D col)
	{
		isCollision = false;
	}
}
