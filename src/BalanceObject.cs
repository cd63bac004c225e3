using UnityEngine;

public class BalanceObject : MonoBehaviour
{
	public enum STATUS { STOP, MOVE, OUT }
	public STATUS status;
}
