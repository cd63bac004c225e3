using UnityEngine;

public class Corn : MonoBehaviour
{
	public bool isInit;
	public bool isGet;
	public bool isTouch;
	public bool isRidding;
}
