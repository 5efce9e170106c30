/*
 * Records a pending purchase, asks the game SDK to charge for it, and, when the SDK's result
 * message arrives, credits the stored item count to the player and shows a hint. BuyItem must run
 * before BuyCallback, because the callback reads only the fields BuyItem set, and just one order
 * is held at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class BuyGoodsManager : FrameWork.Singleton<BuyGoodsManager>
{
    int curRMB;
    int curOrderItemId = 0;
    int curOrderItemCnt = 0;
    string itemName = "";
    /// <summary>
    /// Overwrites any earlier pending order, so a later callback credits whatever was stored last.
    /// </summary>
    public void BuyItem(int rmb,int itemId,int itemCnt,string itemName)
    {
        curRMB = rmb;
        curOrderItemId = itemId;//记住当前正在订购的物品
        curOrderItemCnt = itemCnt;//记住当前正在订购的物品的数量
        this.itemName = itemName;
        // The amount passed on is rmb times 100; for example, 6 becomes 600.
        GameSDK.Instance.BuyGoods(rmb * 100,itemId,itemName);
    }
    public void BuyCallback(string msg)
    {
        // Any other message, or an item id outside 0 to 5, leaves every counter unchanged.
        if (msg == "success")
        {
            if (curOrderItemId == 0)//钻石
            {
                PersonInfoManager.Instance.ChangeGoldDiamondValue(curOrderItemCnt);
                PlazaManager.Instance.showHintDelegate("恭喜获得"+itemName +"X"+ curOrderItemCnt);
            }
            else if (curOrderItemId == 1)//橡皮擦
            {
                PersonInfoManager.Instance.ChangeEraserValue(curOrderItemCnt);
                PlazaManager.Instance.showHintDelegate("恭喜获得:"+ itemName+"X"+ curOrderItemCnt);
            }
            else if (curOrderItemId == 2)//炸弹
            {
                PersonInfoManager.Instance.ChangeBombValue(curOrderItemCnt);
                PlazaManager.Instance.showHintDelegate("恭喜获得:" + itemName + "X" + curOrderItemCnt);
            }
            else if (curOrderItemId == 3)//暂停
            {
                PersonInfoManager.Instance.ChangeTimerValue(curOrderItemCnt);
                PlazaManager.Instance.showHintDelegate("恭喜获得:" + itemName + "X" + curOrderItemCnt);
            }
            else if (curOrderItemId == 4)//组合道具
            {
                // One combined purchase adds the same count to each of three counters; for
                // example, count 2 gives 2 of each.
                PersonInfoManager.Instance.ChangeTimerValue(curOrderItemCnt);
                PersonInfoManager.Instance.ChangeBombValue(curOrderItemCnt);
                PersonInfoManager.Instance.ChangeEraserValue(curOrderItemCnt);
                PlazaManager.Instance.showHintDelegate("恭喜获得:橡皮檫X" + curOrderItemCnt+",炸弹X"+ curOrderItemCnt +",暂停道具X"+ curOrderItemCnt);
            }
            else if (curOrderItemId == 5)//乐卷
            {
                PersonInfoManager.Instance.ChangeTicketValue(curOrderItemCnt);
                PlazaManager.Instance.showHintDelegate("恭喜获得:" + itemName + "X" + curOrderItemCnt);
            }
        }       
    }
}
