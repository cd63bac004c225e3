using UnityEngine;

public class NoriMoving : MonoBehaviour
{
	public void Delete() { Destroy(gameObject); }
}
