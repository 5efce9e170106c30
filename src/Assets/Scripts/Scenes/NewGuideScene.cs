/*
 * Walks a new player through a tutorial indexed by curStepIdx, where RefreshSteps shows only the
 * current step node and the controls that step needs. Step 1 advances from Update once the
 * operation pan is aimed between 42 and 48 degrees. Step 2 needs a launch with the strength bar
 * between 0.4 and 0.6 and advances through BallGoal. Clicks on step nodes advance the plain steps.
 * Step 8 grants one bomb, eraser and timer to a player still marked new, and step 9 calls
 * ChangeNewPlayerStatus and returns to scene 1.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NewGuideScene : SingletonMonoBehaviour<NewGuideScene>
{
    public GameObject[] stepNodes;
    public GameObject operationPan;
    public GameObject strengthBar;
    public GameObject launchBtn;
    public GameObject oprFinger;
    public GameObject launchFinger;
    public GameObject oprArrow;
    public GameObject strengthBarArrow;
    public GameObject ballPrefab;
    public GameObject strengthPointer;
    public GameObject lanKuang;

    /// <summary>
    /// The same launch point as the challenge scene, here in this object's local space.
    /// </summary>
    private Vector2 sendBallPos = new Vector2(-442f, -75f);

    private int curStepIdx;

    void Awake()
    {
        launchFinger.SetActive(false);
        oprFinger.SetActive(false);
        launchBtn.SetActive(false);
        operationPan.SetActive(false);
        strengthBar.SetActive(false);
        oprArrow.SetActive(false);
        strengthBarArrow.SetActive(false);
        lanKuang.SetActive(false);
    }

    void Update()
    {
        // Polled every frame. Advancing to step 2 makes the check fire only once, and locking the
        // pan freezes the accepted angle.
        if (curStepIdx == 1)
        {
            float angle = operationPan.GetComponent<OperatorFollow>().GetAngle();
            if (angle <= 48 && angle >= 42)
            {
                NextStep();
                oprArrow.SetActive(false);
                operationPan.GetComponent<OperatorFollow>().isCanOpr = false;
            }
        }
    }

    void Start()
    {
        // Shifts the hoop marker horizontally by the screen width beyond a 1280:1125 layout,
        // scaled by height over 750. At 1920x1080: 1080/1125*1280 = 1228.8, then
        // (1920-1228.8)/1.44 = 480, so x = -442 + 480 = 38.
        lanKuang.transform.localPosition = new Vector3(sendBallPos.x + (Screen.width - (Screen.height / 1125f * 1280)) / (Screen.height / 750f), lanKuang.transform.localPosition.y, 0);
        foreach (var node in stepNodes)
        {
            if (node != null)
            {
                // Every non-null step node reports clicks to ButtonClick, which decides by the
                // current step whether to react.
                EventListen.GetEventListen(node).onClick += ButtonClick;
            }
        }
        RefreshSteps();
    }

    public void BallGoal()
    {
        lanKuang.SetActive(false);
        strengthBar.SetActive(false);
        launchBtn.SetActive(false);
        operationPan.SetActive(false);
        NextStep();
    }

    private void RefreshSteps()
    {
        for (int i = 0; i < stepNodes.Length; i++)
        {
            if (stepNodes[i] != null)
            {
                stepNodes[i].SetActive(i == curStepIdx);
            }
        }
        launchFinger.SetActive(curStepIdx == 2);
        oprFinger.SetActive(curStepIdx == 1);
        if (curStepIdx == 1)
        {
            operationPan.SetActive(true);
        }
        else if (curStepIdx == 2)
        {
            strengthBar.SetActive(true);
            launchBtn.SetActive(true);
        }
    }


    public void OnLaunchBtn()
    {
        // Presses outside the 0.4-0.6 window do nothing, so the player can try again.
        if (strengthBar.GetComponent<StrengthBar>().GetCurPercent() >= 0.4 && strengthBar.GetComponent<StrengthBar>().GetCurPercent() <= 0.6)
        {
            float angle = 45.0f;
            Vector2 dir = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
            // The shot uses a fixed 45 degrees and power 0.1 whatever the bar shows, and 0.1 is
            // within SendBall's clamp.
            SendBall(dir, 0.1f);
            // Disabling the Button component blocks a second shot.
            launchBtn.GetComponent<Button>().enabled = false;
            strengthBarArrow.SetActive(false);
        }
    }

    public void OnLaunchBtnUp()
    {
        strengthBarArrow.SetActive(false);
        launchBtn.GetComponent<Button>().enabled = false;
    }

    public void OnLaunchBtnDown()
    {
        // The aiming arrow and hoop marker appear only on step 2.
        if (curStepIdx == 2)
        {
            strengthBarArrow.SetActive(true);
        }
        launchFinger.SetActive(false);
        if (curStepIdx == 2)
        {
            lanKuang.SetActive(true);
        }
        else
        {
            lanKuang.SetActive(false);
        }
    }

    public GameObject CreateOneBall()
    {
        GameObject ballIns = GameObject.Instantiate(ballPrefab);
        ballIns.transform.SetParent(this.transform, false);
        ballIns.transform.localPosition = new Vector3(sendBallPos.x, sendBallPos.y, 0);
        return ballIns;
    }

    private void SendBall(Vector3 dir, float percent)
    {
        if (percent < 0.05)
        {
            percent = 0.05f;
        }
        else if (percent > 1f)
        {
            percent = 1f;
        }
        CreateOneBall().GetComponent<GuidBall>().InitData(dir, percent);
    }

    public void OnOprBtnDown()
    {
        oprFinger.SetActive(false);
        if (curStepIdx == 1)
        {
            // The aiming arrow appears only on step 1.
            oprArrow.SetActive(true);
        }
    }

    public void OnOprBtnUp()
    {

    }

    public void NextStep()
    {
        curStepIdx++;
        RefreshSteps();
    }

    private void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        // Steps not listed here ignore clicks on step nodes; steps 1 and 2 advance through Update
        // and BallGoal.
        if (curStepIdx == 0 || curStepIdx == 3 || curStepIdx == 4 || curStepIdx == 5
            || curStepIdx == 6)
        {
            NextStep();
        }
        else if (curStepIdx == 8)
        {
            // The items are granted only while IsNewPlayer returns true.
            if (Singleton<PersonInfoManager>.Instance.IsNewPlayer())
            {
                Singleton<PersonInfoManager>.Instance.ChangeBombValue(1);
                Singleton<PersonInfoManager>.Instance.ChangeEraserValue(1);
                Singleton<PersonInfoManager>.Instance.ChangeTimerValue(1);
            }
            NextStep();
        }
        else if (curStepIdx == 9)
        {
            Singleton<PersonInfoManager>.Instance.ChangeNewPlayerStatus();
            // Scene 1 is loaded after the status change.
            SceneManager.LoadScene(1);
            Singleton<MusicMgr>.Instance.PlayPlazaMusic();
        }
    }
}
