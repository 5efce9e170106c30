/*
 * Shows a message box whose confirm and exit actions are supplied by the caller. Confirm runs the
 * int callback with its stored argument, then the exit action, then closes. The shader and exit
 * button run only the exit action before closing.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class HintBox : BaseUI
{
    [SerializeField]
    Image bg;
    [SerializeField]
    Image shader;
    [SerializeField]
    Button sureBtn;
    [SerializeField]
    Text content;
    [SerializeField]
    Button exitBtn;
    /// <summary>
    /// Set by AddCallbackAction together with callbackActionP; each call replaces the previous pair
    /// rather than adding to it.
    /// </summary>
    Action<int> callbackAction;
    Action allCallbackAction;
    int callbackActionP;
    protected override void Start()
    {
        base.Start();
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(sureBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn.gameObject).onClick += ButtonClick;
    }

    public void AddAllExitAction(Action action)
    {
        // Replaces any earlier exit action; it runs on every way of closing the box, including
        // after confirm.
        allCallbackAction = action;
    }

    public void AddCallbackAction(Action<int> action,int p)
    {
        callbackActionP = p;
        callbackAction = action;
    }

    public void InitInfo(string contentStr)
    {
        content.text = contentStr;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
    void OnSureBtn()
    {
        if (callbackAction != null)
            callbackAction(callbackActionP);
        // Clear follows so that the exit action also runs after a confirm.
        Clear();
    }
    void Clear()
    {
        if (allCallbackAction != null)
        {
            allCallbackAction();
        }
        Close();
    }
    void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        switch (gameObject.name)
        {
            case "SureBtn":
                OnSureBtn();
                break;
            case "Shader":
                Clear();
                break;
            case "ExitBtn":
                Clear();
                break;

            default:
                break;
        }
    }
}
