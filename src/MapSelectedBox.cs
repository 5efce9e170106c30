/*
 * Shows a map's star progress and its reward box. InitData checks whether the box index is already
 * in the player's opened list. For 0 to 15 stars it shows the star panel, and at exactly 15 it
 * shows either a looping closed-box animation or the opened box. OnOpenBox plays the opening
 * frames once, and the last tick stops the animation and records the opening through OpenMapBox.
 * RefreshStar lights a star slot for every third star plus the slot for the current count.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class MapSelectedBox : MonoBehaviour
{
    public GameObject starBg;

    public GameObject canOpen;

    public GameObject openedBox;

    public GameObject[] starArray;

    public Sprite[] boxSprs;

    public Sprite[] openedBoxSprs;

    private int boxIdx;

    /// <summary>
    /// Frame cursors for the looping closed-box animation and the one-shot opening animation.
    /// </summary>
    private int curItemBoxIdx = 0;
    private int curOpenedBoxIdx = 0;


    public void InitData(int star, int idx)
    {

        boxIdx = idx;

        bool isOpened = false;

        // A linear scan over the opened boxes; duplicate entries change nothing.
        foreach (int box in Singleton<PersonInfoManager>.Instance.boxArray)
        {
            if(idx == box)
            {
                isOpened = true;
            }
        }


        if(star >= 0 && star <= 15)
        {
           
            starBg.SetActive(true);
            canOpen.SetActive(!isOpened && star == 15);
            openedBox.SetActive(isOpened && star == 15);

            if(!isOpened && star == 15)
            {
                // Cancelling first keeps repeated InitData calls from stacking several 0.04 s
                // loops.
                CancelInvoke("ChangeItemBoxPic");
                InvokeRepeating("ChangeItemBoxPic", 0, 0.04f);
            }
            else
            {
                CancelInvoke("ChangeItemBoxPic");
            }


            RefreshStar(star);
        }
        else if(star == -1)
        {
            starBg.SetActive(false);
            canOpen.SetActive(false);
            openedBox.SetActive(false);
        }
        else if(star == -2)
        {
            starBg.SetActive(false);
            canOpen.SetActive(false);
            openedBox.SetActive(false);
        }
    }


    void ChangeItemBoxPic()
    {
        Debug.Log("===========ChangeItemBoxPic===============");
        curItemBoxIdx++;
        // Wraps to frame 0, so the closed box cycles through boxSprs indefinitely.
        if(curItemBoxIdx >= boxSprs.Length)
        {
            curItemBoxIdx = 0;
        }

        canOpen.GetComponent<Image>().sprite = boxSprs[curItemBoxIdx];
    }

    public void OnOpenBox()
    {
        openedBox.SetActive(true);
        canOpen.SetActive(false);

        InvokeRepeating("ChangeOpenedBoxPic", 0.00f, 0.10f);

    }

    void ChangeOpenedBoxPic()
    {
        curOpenedBoxIdx++;
        // The index goes up before use, so frames 1 onward are shown. With 4 frames, ticks show 1,
        // 2 and 3, and the fourth tick stops the loop and calls OpenMapBox exactly once.
        if (curOpenedBoxIdx >= openedBoxSprs.Length)
        {
            CancelInvoke("ChangeOpenedBoxPic");
            curOpenedBoxIdx = openedBoxSprs.Length - 1;

            Singleton<PersonInfoManager>.Instance.OpenMapBox(boxIdx);

            return;
        }

        openedBox.GetComponent<Image>().sprite = openedBoxSprs[curOpenedBoxIdx];
    }

    public void OnUnlockBtn()
    {
        Singleton<PersonInfoManager>.Instance.UnlockStar();
    }

    public void RefreshStar(int cnt)
    {
        for(int i = 0; i < starArray.Length; i++)
        {
            starArray[i].SetActive(false);
        }

        // Every third slot (2, 5, 8, ...) is lit for each full group of three, plus slot cnt - 1.
        // For example, 7 stars light slots 2, 5 and 6, and 15 stars light 2, 5, 8, 11 and 14.
        // starArray needs at least cnt entries.
        int bigStarCnt = cnt / 3;
        if(bigStarCnt >= 1)
        {
            for(int i = 1; i<= bigStarCnt; i++)
            {
                starArray[i*3 - 1].SetActive(true);

            }
        }

        if(cnt > 0)
        {
            starArray[cnt - 1].SetActive(true);
        }
      
    }
}
