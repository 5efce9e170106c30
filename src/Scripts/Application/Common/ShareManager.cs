/*
 * Counts plaza shares and game shares per day in separate records and saves each record after
 * counting it. The first share of a day in either record grants one lottery draw.
 */
using System;
using FrameWork;

public class ShareManager : Singleton<ShareManager>
{
    //今天的分享次数
    public SaveCntInfo gameShareInfo = new SaveCntInfo(0, 2019, 0);
    public SaveCntInfo plazaShareInfo = new SaveCntInfo(0, 2019, 0);

    public delegate void GameShareBack();
    public GameShareBack gameShareBack;

    public void PlazaShareCallBack()
    {
        CountShare(plazaShareInfo);
        SingletonMonoBehaviour<DataManager>.Instance.SavePlazaShareInfo();
    }

    public void GameShareCallBack()
    {
        CountShare(gameShareInfo);
        SingletonMonoBehaviour<DataManager>.Instance.SaveGameShareInfo();
    }

    //新的一天重新计数，每天第一次分享获得一次抽奖
    private void CountShare(SaveCntInfo shareInfo)
    {
        int year = DateTime.Now.Year;
        int day = DateTime.Now.DayOfYear;
        // A record from another year or day of the year restarts at zero, so the count resets at
        // local midnight. For example, a record last used on day 40 and shared again on day 41
        // starts over at 1 and pays again.
        if (shareInfo.signUpYear != year || shareInfo.signDay != day)
        {
            shareInfo.cnt = 0;
            shareInfo.signUpYear = year;
            shareInfo.signDay = day;
        }
        shareInfo.cnt++;
        if (shareInfo.cnt == 1)
        {
            Singleton<PersonInfoManager>.Instance.ChangeChouJiangCnt(1);
            if (Singleton<PlazaManager>.Instance.showHintDelegate != null)
            {
                Singleton<PlazaManager>.Instance.showHintDelegate("分享成功，恭喜获得抽奖次数 X1");
            }
        }
    }
}
