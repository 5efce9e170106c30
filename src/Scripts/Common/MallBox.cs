/*
 * Shows a shop whose tabs filter AchievementManager.mallItemsInfo by itemIdx and fill the
 * goodsItems slots with the matching entries. OnItemBtnCallback switches tabs by swapping tab
 * sprites and refilling the slots. When PlazaManager.canBuyDiamond is false, it redirects tab 0 to
 * tab 1, and Awake hides tab 0 as well.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MallBox : BaseUI
{
    [SerializeField] Image shader;
    [SerializeField] GameObject[] itemsBtn;
    [SerializeField] Text itemInrouduceText;
    [SerializeField] GameObject exitBtn;
    [SerializeField] GameObject[] goodsItems;
    [SerializeField] GameObject getAwardBtn;
    [SerializeField] Sprite[] itemBtnsSprOn;
    [SerializeField] Sprite[] itemBtnsSprOff;
    private int curSelectedBtnIdx = 0;
    List<GameObject> itemBtnList = new List<GameObject>(100);
    private Vector2 basePos = new Vector2(120, -110);
    private Vector2 offsetPos = new Vector2(225, 0);

    void Awake()
    {
        itemsBtn[0].SetActive(Singleton<PlazaManager>.Instance.canBuyDiamond);
    }

    protected override void Start()
    {
        base.Start();
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn).onClick += ButtonClick;
        EventListen.GetEventListen(getAwardBtn).onClick += ButtonClick;
        RefreshItemsContent(curSelectedBtnIdx);
    }

    void RefreshItemsContent(int idx)
    {
        List<MallItemInfo> goodsContent = new List<MallItemInfo>(10);
        for (int i = 0; i < Singleton<AchievementManager>.Instance.mallItemsInfo.Count; i++)
        {
            if (Singleton<AchievementManager>.Instance.mallItemsInfo[i].itemIdx == idx)
                goodsContent.Add(Singleton<AchievementManager>.Instance.mallItemsInfo[i]);
        }
        // Matches fill slots in list order, so goodsItems needs at least as many slots as there
        // are matches for the tab.
        for (int i = 0; i < goodsContent.Count; i++)
        {
            goodsItems[i].GetComponent<MallBtn>().RefreshInfo(goodsContent[i], i, idx);
        }
        // Needs at least one match for the tab; the intro text comes from the first match.
        itemInrouduceText.text = goodsContent[0].itemInfo;
    }

    void RefreshBtnsStatus(int idx)
    {
        // Resets every tab to its off sprite and sizes it to that sprite's rect before marking
        // only the selected tab on. For this to work, itemBtnsSprOn and itemBtnsSprOff must be at
        // least as long as itemsBtn.
        for (int i = 0; i < itemsBtn.Length; i++)
        {
            itemsBtn[i].GetComponent<Image>().sprite = itemBtnsSprOff[i];
            itemsBtn[i].GetComponent<RectTransform>().sizeDelta = itemBtnsSprOff[i].rect.size;
        }
        itemsBtn[idx].GetComponent<Image>().sprite = itemBtnsSprOn[idx];
        itemsBtn[idx].GetComponent<RectTransform>().sizeDelta = itemBtnsSprOn[idx].rect.size;
    }

    public void OnItemBtnCallback(int idx)
    {
        if (!Singleton<PlazaManager>.Instance.canBuyDiamond&&idx==0)
        {
            idx = 1;
        }
        curSelectedBtnIdx = idx;
        RefreshBtnsStatus(idx);
        RefreshItemsContent(idx);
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
            case "ExitBtn":
                Close();
                break;
            // Must equal the name of the getAwardBtn object for its clicks to reach OnGetAwarBtn.
            case "GetAwarBtn":
                OnGetAwarBtn();
                break;
            default:
                break;
        }
    }

    void OnGetAwarBtn()
    {
        Singleton<ADManager>.Instance.Play3AD();
    }
}
