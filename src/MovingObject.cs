using UnityEngine;

public class MovingObject : MonoBehaviour
{
	public int item_id;
}
