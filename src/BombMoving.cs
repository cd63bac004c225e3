using UnityEngine;

public class BombMoving : MonoBehaviour
{
	public void Delete() { Destroy(gameObject); }
}
