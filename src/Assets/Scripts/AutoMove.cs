/*
 * Moves the object's local position back and forth between the two points given to InitData at 100
 * units per second, keeping its z. It heads for the first point first and turns around each time
 * it reaches an end. Clearing isMove pauses it where it is.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour
{
    public bool isMove = true;

    private Vector2 movePos1;
    private Vector2 movePos2;
    private bool isToPos1 = true;
    private float speed = 100;

    //在两点之间来回移动，两点相同则不动
    public void InitData(Vector2 pos1, Vector2 pos2)
    {
        movePos1 = pos1;
        movePos2 = pos2;
        isToPos1 = true;
    }

    void Update()
    {
        if (!isMove || (movePos1 - movePos2).magnitude < 0.001f)
        {
            return;
        }
        Vector2 target = isToPos1 ? movePos1 : movePos2;
        Vector2 curPos = transform.localPosition;
        Vector2 diff = target - curPos;
        float step = speed * Time.deltaTime;
        // When the rest of the way is no longer than this frame's step, the object snaps to the
        // target and turns, so it never overshoots. For example, with deltaTime 0.02 the step is
        // 2, so at 1.5 units from the target it lands on it and flips isToPos1.
        if (diff.magnitude <= step)
        {
            transform.localPosition = new Vector3(target.x, target.y, transform.localPosition.z);
            isToPos1 = !isToPos1;
        }
        else
        {
            curPos = curPos + diff / diff.magnitude * step;
            transform.localPosition = new Vector3(curPos.x, curPos.y, transform.localPosition.z);
        }
    }
}
