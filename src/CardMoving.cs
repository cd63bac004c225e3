using UnityEngine;

public class CardMoving : MonoBehaviour
{
	public int cardtype;
	public bool isOpen;
	public bool isFinish;
	public void Tap() { }
	public void Reset() { }
}
