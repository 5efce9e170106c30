/*
 * Shows a help panel that closes only when its shader overlay is clicked.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HelpBox : BaseUI
{
    [SerializeField]
    Image bg;
    [SerializeField]
    Image shader;
    protected override void Start()
    {
        base.Start();
        // Both images share ButtonClick, which matches on the object name; a click on the
        // background has no case and leaves the panel open.
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        switch (gameObject.name)
        {
            case "Shader":
                Close();
                break;
            default:
                break;
        }
    }
}
