using UnityEngine;

public class CameraController : MonoBehaviour
{
	public static bool isCollision;
}
