using UnityEngine;

public class ComeMoving : MonoBehaviour
{
	public void Delete() { Destroy(gameObject); }
}
