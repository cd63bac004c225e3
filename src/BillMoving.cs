using UnityEngine;

public class BillMoving : MonoBehaviour
{
	public bool isHit;
	public bool isOK;
	public bool isRide;
	public void Delete() { Destroy(gameObject); }
}
