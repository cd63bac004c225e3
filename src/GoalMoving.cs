/*
 * Moves this object in a straight line, at constant speed over five seconds, to local position (0,
 * 1.68, 0) whenever Move is called.
 */
using UnityEngine;
using DG.Tweening;

public class GoalMoving : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Move()
    {
        Vector3[] path = new[]
        {
            new Vector3(0f, 1.68f, 0f)
        };
        transform.DOLocalPath(path, 5f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
