using UnityEngine;

public class Finger : MonoBehaviour
{
	public bool isHaving;
}
