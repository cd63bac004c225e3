using UnityEngine;

public class BallMoving : MonoBehaviour
{
	public void Delete() { Destroy(gameObject); }
}
