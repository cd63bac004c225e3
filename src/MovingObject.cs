/*
 * Marks a copy of an item on the boss screen's board: TransformManager makes it from movePrefab when a
 * tray slot is tapped, finds it again under the pointer by its collider and the tag MoveObj, and reads
 * item_id (the item's index in the tray, 0 to 19) to judge the board and to show the slot again.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    public int item_id; //どのアイテムか
}
