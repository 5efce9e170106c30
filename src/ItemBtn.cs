/*
 * Drives one item button's selected look from GameManager events. Clicking asks GameManager to
 * switch to this item or to none, and the changeUsedItem event turns the button gray when
 * GameManager's using item type matches its own. Handlers are hooked in Awake and unhooked when
 * the exit-room event fires.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemBtn : MonoBehaviour
{

    /// <summary>
    /// Type 1 is the only type that the eraser-finish event clears, and 0 is what the button sends
    /// to deselect.
    /// </summary>
    public int itemType = 1;

    bool isSelected = false;
 

    private void Awake()
    {
        Singleton<GameManager>.Instance.eraserItemFinish += EraserItemFinish;


        Singleton<GameManager>.Instance.changeUsedItem += ChangeUsedItem;
        Singleton<GameManager>.Instance.enterGameStart += GameStart;
        Singleton<GameManager>.Instance.enterExitRoom += ExitRoom;

        Singleton<GameManager>.Instance.setAllItemNormalDelegate += SetItemNormal;
    }

    private void ExitRoom()
    {
        Singleton<GameManager>.Instance.eraserItemFinish -= EraserItemFinish;
        Singleton<GameManager>.Instance.changeUsedItem -= ChangeUsedItem;
        Singleton<GameManager>.Instance.enterGameStart -= GameStart;
        // This handler removes itself too, so after leaving the room the button reacts to no
        // GameManager events.
        Singleton<GameManager>.Instance.enterExitRoom -= ExitRoom;
        Singleton<GameManager>.Instance.setAllItemNormalDelegate -= SetItemNormal;
    }

    private void SetItemNormal()
    {
        isSelected = false;
        GetComponent<Image>().color = new Color(255, 255, 255, 255);
    }


    public void GameStart()
    {
        isSelected = false;
        SetItemNormal();
    }

    public void EraserItemFinish()
    {
        if(itemType == 1)
        {
            isSelected = false;
            ChangeBtnStatus();
        }
    }

    public void ChangeUsedItem()
    {
        isSelected = Singleton<GameManager>.Instance.usingItemType == itemType;
        ChangeBtnStatus();
    }

    public void OnBtnCallback()
    {
        // A second click on the selected button sends 0 instead of its own type.
        if (!isSelected)
        {
            Singleton<GameManager>.Instance.ChangeItem(itemType);
        }
        else
        {
            Singleton<GameManager>.Instance.ChangeItem(0);
          
        }
    }

    void ChangeBtnStatus()
    {
        if (isSelected)
        {
            GetComponent<Image>().color = Color.gray;
        }
        else
        {
            GetComponent<Image>().color = new Color(255, 255, 255, 255);
        }
    }
}
