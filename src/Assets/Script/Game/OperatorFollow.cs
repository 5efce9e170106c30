/*
 * Lets a touch turn a UI handle to point at it, and turns the handle's last rotation into a launch
 * direction. Each frame, every touch inside a circle around the handle brightens it and rotates it
 * about z toward that touch. The angle stays stored after release, so GetAngle and GetLaunchDir
 * always return the last aimed direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperatorFollow : MonoBehaviour {
    public RectTransform UGUICanvase;
    public Camera mainCamera;//操作UI元素相机
    private float angle;
    private Vector3 mousePosition = Vector3.zero;//鼠标位置
    /// <summary>
    /// Radius of the touch circle around this transform, in the canvas world units; Update compares
    /// it squared against the squared distance.
    /// </summary>
    private float operationR = 1.7f;//操作柄的半径
    public bool isCanOpr = true;
    void Awake()
    {
        // The handle starts dimmed until a touch lands inside its circle.
        ChangeVisible(false);
    }

    private void ChangeVisible(bool isNormal)
    {
        if (isNormal)
        {
            GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }
        else
        {
            GetComponent<Image>().color = new Color(255, 255, 255, 0.3f);
        }
    }
    void Update()
    {
        // Returning early also skips the dimming below, so the handle keeps whatever look it had.
        if (FrameWork.Singleton<GameManager>.Instance.IsUsingEraserItem() || !isCanOpr)
        {
            return;
        }

        foreach (var touch in Input.touches)
        {
            //将点击的屏幕坐标转换为指定UI元素的局部坐标
            RectTransformUtility.ScreenPointToWorldPointInRectangle(UGUICanvase, new Vector2(touch.position.x, touch.position.y), mainCamera, out mousePosition);
            // Comparing squared values gives the inside-circle test without a square root.
            if (Mathf.Pow(mousePosition.x - transform.position.x, 2) + Mathf.Pow(mousePosition.y - transform.position.y, 2) <= operationR * operationR)
            {
                ChangeVisible(true);

                // Vector3.Angle is unsigned (0 to 180), so the side of the touch sets the sign: a
                // touch straight right gives 90 and becomes -90 (clockwise).
                if (mousePosition.x > transform.position.x)
                {
                    angle = -Vector3.Angle(Vector3.up, mousePosition - transform.position);
                }
                else
                {
                    angle = Vector3.Angle(Vector3.up, mousePosition - transform.position);
                }
                transform.localRotation = Quaternion.Euler(0, 0, angle);
            }
            else if (Input.touchCount == 1)
            {
                // Only a single touch outside the circle dims the handle; with several touches, a
                // finger elsewhere does not undo one on the handle.
                ChangeVisible(false);
            }
        }

        if (Input.touchCount == 0)
        {
            ChangeVisible(false);
        }
    }

    public float GetAngle()
    {
        // Angle is measured from up, so adding 90 measures it from the x axis: angle 0 (pointing
        // up) gives 90, and angle -90 (pointing right) gives 0.
        return angle + 90;
    }

    public Vector2 GetLaunchDir()
    {
        float launchAngle = GetAngle();
        // From the x-axis angle, cos and sin give a unit vector: 90 degrees gives (0, 1).
        return new Vector2(Mathf.Cos(Mathf.Deg2Rad * launchAngle), Mathf.Sin(Mathf.Deg2Rad * launchAngle));
    }
}
