/*
 * Moves the eraser animation object to the mouse pointer each frame while it is active, and shows
 * or hides the launch animation object on request.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class AnimationController : SingletonMonoBehaviour<AnimationController>
{
    public GameObject eraserAni;
    public GameObject launchAni;
    public RectTransform UGUICanvase;
    public Camera mainCamera;

    private Vector3 mousePosition = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        if (eraserAni.activeSelf)
        {
            // Projects the pointer onto the canvas plane through mainCamera; only x and y are
            // copied after, so the eraser keeps its own z.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(UGUICanvase, new Vector2(Input.mousePosition.x, Input.mousePosition.y),
                mainCamera, out mousePosition);

            eraserAni.transform.position = new Vector3(mousePosition.x, mousePosition.y,
                eraserAni.transform.position.z);
        }
    }


    public void StartLaunchAni()
    {
        launchAni.SetActive(true);
    }

    public void LanunchAniEnd()
    {
        launchAni.SetActive(false);
    }
}
