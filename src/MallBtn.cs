/*
 * Draws one shop entry and handles its purchase. RefreshInfo stores the item, shows its count and
 * price as digit sprites, sets the currency icon, marks slot 1 or 3 with a label and chooses the
 * goods picture from the goods type and slot. OnBuyBtnCallback reads that stored item. A diamond
 * price is paid from the player's diamonds and granted here by item index, showing a hint. A zero
 * diamond price passes the RMB price and item details to BuyGoodsManager. RefreshInfo must run
 * before the buy button is used.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class MallBtn : MonoBehaviour
{
    /// <summary>
    /// Digit sprites for the item count; number2Sprs are used for the price.
    /// </summary>
    [SerializeField]
    private Sprite[] number1Sprs;

    [SerializeField]
    private Sprite[] number2Sprs;

    [SerializeField]
    private Sprite[] diamondGoodsSprs;

    [SerializeField]
    private Sprite[] bombGoodsSprs;

    [SerializeField]
    private Sprite[] timerGoodsSprs;

    [SerializeField]
    private Sprite[] eraserGoodsSprs;

    [SerializeField]
    private Sprite[] giftGoodsSprs;

    [SerializeField]
    private Sprite[] ticketSprs;

    /// <summary>
    /// Digit image slots that ShowNumberWithSprs fills for the count and for the price.
    /// </summary>
    [SerializeField]
    private GameObject[] itemCntImages;

    [SerializeField]
    private GameObject[] pricetCntImages;

    [SerializeField]
    private GameObject hotLabel;

    [SerializeField]
    private GameObject chaoZhiLabel;

    [SerializeField]
    private Image itemImage;

    [SerializeField]
    private Sprite rmbLabelSpr;
    [SerializeField]
    private Sprite diamondLabelSpr;

    [SerializeField]
    private Image currencyImage;

    /// <summary>
    /// Filled by RefreshInfo and read by OnBuyBtnCallback.
    /// </summary>
    MallItemInfo itemInfo;

    private void Awake()
    {

    }
    public void RefreshInfo(MallItemInfo info, int idx, int goodType)
    {
        itemInfo = info;


        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(itemInfo.itemCnt), itemCntImages, number1Sprs, true);

        // A diamond price wins over an RMB price; if both are zero, the price digits and currency
        // icon are left as they were.
        if (itemInfo.itemPriceDiamond > 0)
        {
            Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(itemInfo.itemPriceDiamond), pricetCntImages, number2Sprs, true);

            currencyImage.sprite = diamondLabelSpr;
        }else if(itemInfo.itemPriceRMB > 0)
        {
            Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(itemInfo.itemPriceRMB), pricetCntImages, number2Sprs, true);
            currencyImage.sprite = rmbLabelSpr;
        }

        // Slot 1 shows the hot label and slot 3 shows the other label; all other slots show
        // neither.
        hotLabel.SetActive(idx == 1);

        chaoZhiLabel.SetActive(idx == 3);

        // Goods type 0 or any unlisted type uses the diamond pictures. idx indexes whichever array
        // is chosen, so each array needs an entry for every slot.
        Sprite spr = diamondGoodsSprs[idx];
        if(goodType == 1)
        {
            spr = eraserGoodsSprs[idx];
        }else if(goodType == 2)
        {
            spr = bombGoodsSprs[idx];
        }else if(goodType == 3)
        {
            spr = timerGoodsSprs[idx];
        }else if(goodType == 4)
        {
            spr = giftGoodsSprs[idx];
        }else if(goodType == 5)
        {
            spr = ticketSprs[idx];
        }

        itemImage.sprite = spr;
        // Sizes the image to the sprite's own rect so pictures of different sizes are not
        // stretched.
        itemImage.rectTransform.sizeDelta = spr.rect.size;
    }



    public void OnBuyBtnCallback()
    {
        if (itemInfo.itemPriceDiamond > 0)
        {
            // The balance is checked before the negative change is applied, so a purchase never
            // spends more diamonds than the player has.
            if (Singleton<PersonInfoManager>.Instance.gameInfo.diamond >= itemInfo.itemPriceDiamond)
            {
                Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(-itemInfo.itemPriceDiamond);

                // Item index picks what is granted: 1 erasers, 2 bombs, 3 timers, 4 the same count
                // of all three, 5 tickets. Each branch returns after its hint.
                if (itemInfo.itemIdx == 1)
                {
                    Singleton<PersonInfoManager>.Instance.ChangeEraserValue(itemInfo.itemCnt);
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("恭喜获得:" + itemInfo.itemName + itemInfo.itemCnt, 0, -1);
                    return;
                }
                else if (itemInfo.itemIdx == 2)
                {
                    Singleton<PersonInfoManager>.Instance.ChangeBombValue(itemInfo.itemCnt);
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("恭喜获得:" + itemInfo.itemName + itemInfo.itemCnt, 0, -1);
                    return;
                }
                else if (itemInfo.itemIdx == 3)
                {
                    Singleton<PersonInfoManager>.Instance.ChangeTimerValue(itemInfo.itemCnt);
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("恭喜获得:" + itemInfo.itemName + itemInfo.itemCnt, 0, -1);
                    return;
                }else if (itemInfo.itemIdx == 4)
                {
                    Singleton<PersonInfoManager>.Instance.ChangeTimerValue(itemInfo.itemCnt);
                    Singleton<PersonInfoManager>.Instance.ChangeBombValue(itemInfo.itemCnt);
                    Singleton<PersonInfoManager>.Instance.ChangeEraserValue(itemInfo.itemCnt);
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("恭喜获得:橡皮檫X" + itemInfo.itemCnt+ ",炸弹X"+ itemInfo.itemCnt + ",暂停道具X" + itemInfo.itemCnt, 0, -1);
                    return;
                }else if (itemInfo.itemIdx == 5)
                {
                    Singleton<PersonInfoManager>.Instance.ChangeTicketValue(itemInfo.itemCnt);
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("恭喜获得:" + itemInfo.itemName + itemInfo.itemCnt, 0, -1);
                    return;
                }
            }
            else
            {
                // The two hint variants pass different trailing arguments to showHintDelegate
                // depending on canBuyDiamond.
                if (Singleton<PlazaManager>.Instance.canBuyDiamond)
                {
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("钻石不足,请跳转商城购买", 1, 0);
                    return;
                }
                else
                {
                    Singleton<PlazaManager>.Instance.showHintDelegate.Invoke("钻石不足", 0, -1);
                    return;

                }
            }
            
        }
        else if (itemInfo.itemPriceDiamond == 0)
        {
            // Payment and granting for RMB items happen inside BuyGoodsManager, not here.
            Singleton<BuyGoodsManager>.Instance.BuyItem(itemInfo.itemPriceRMB, itemInfo.itemIdx, itemInfo.itemCnt, itemInfo.itemName);
  
        }

    }
}
