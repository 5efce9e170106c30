/*
 * Runs a pop-up that offers an item in return for watching an ad. The get button asks ADManager to
 * play an ad, and the box closes itself when ADManager raises disappearGetItemBox, which it
 * subscribes to on each enable. Dismissing it through the shader or exit button instead
 * unsubscribes, loads scene index 2 and closes.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GetItemBox : BaseUI
{
    [SerializeField] Image bg;
    [SerializeField] Image shader;
    [SerializeField] Button getItemBtn;
    [SerializeField] Button exitBtn;

    protected override void Start()
    {
        base.Start();
        // Every click goes to ButtonClick, which dispatches on the clicked object's name; the
        // background has no case there, so clicking it does nothing.
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(getItemBtn.gameObject).onClick += ButtonClick;
    }
    void DisappearGetItemBox()
    {
        // Unsubscribing before Close keeps this handler from running again on a later raise of the
        // event.
        Singleton<ADManager>.Instance.disappearGetItemBox -= DisappearGetItemBox;
        Close();
    }

    protected override void OnEnable()
    {
        Singleton<ADManager>.Instance.disappearGetItemBox += DisappearGetItemBox;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        Debug.Log(gameObject.name + "========gameObject.name=====");
        switch (gameObject.name)
        {
            case "Shader":
                Clear();
                break;
            case "ExitBtn":
                Clear();
                break;
            case "GetBtn":
                OnGetBtn();
                break;
            default:
                break;
        }
    }

    void Clear()
    {
        Debug.Log("===============GetItemBox=Clear======");
        Singleton<ADManager>.Instance.disappearGetItemBox -= DisappearGetItemBox;
        SceneManager.LoadScene(2);
        Close();
    }

    void OnGetBtn()
    {
        Debug.Log("=========OnGetBtn=========");
        Singleton<ADManager>.Instance.Play4AD();
    }



}
