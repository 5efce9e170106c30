/*
 * A settings panel that switches music and sound effects on or off through the MusicMgr singleton.
 * Every clickable object feeds one handler, which picks an action from the clicked object's name.
 * Each setting has an On and an Off button, and only the one matching MusicMgr's current state is
 * shown. Start wires up the clicks, then sets the first button visibility.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class SettingBox : BaseUI
{
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Image shader;
    public GameObject musicBtnOn;
    public GameObject musicBtnOff;
    public GameObject effectBtnOn;
    public GameObject effectBtnOff;
    public GameObject exitBtn;

    /// <summary>
    /// The panel's state must match MusicMgr before the first click, so button visibility is
    /// refreshed after all handlers are attached.
    /// </summary>
    void Start()
    {
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn).onClick += ButtonClick;

        EventListen.GetEventListen(musicBtnOn).onClick += ButtonClick;
        EventListen.GetEventListen(musicBtnOff).onClick += ButtonClick;
        EventListen.GetEventListen(effectBtnOn).onClick += ButtonClick;
        EventListen.GetEventListen(effectBtnOff).onClick += ButtonClick;
        RefreshBtnsVisible();
    }
    void ButtonClick(GameObject gameObject, UnityEngine.EventSystems.BaseEventData baseEventData)
    {
        Debug.Log(gameObject.name + "=====gameObject.name=====");
        // This dispatch matches the scene object names exactly, so renaming a button in the scene
        // quietly drops its action. Names with no case, such as the bg object's, do nothing.
        switch (gameObject.name)
        {
            case "Shader":
            case "ExitBtn":
                Close();
                break;
            case "MusicBtnOn":
                OnMusicBtnOn();
                break;
            case "MusicBtnOff":
                OnMusicBtnOff();
                break;
            case "EffectBtnOn":
                OnEffectBtnOn();
                break;
            case "EffectBtnOff":
                OnEffectBtnOff();
                break;
        }
    }

    /// <summary>
    /// The On button is visible while music plays, so clicking it passes false. The buttons are
    /// then refreshed from isMusicOn, so they show whatever state MusicMgr ends up in.
    /// </summary>
    void OnMusicBtnOn()
    {
        Singleton<MusicMgr>.Instance.ChangeMusicStatus(false);
        RefreshMusicBtns();
    }
    void OnMusicBtnOff()
    {
        Singleton<MusicMgr>.Instance.ChangeMusicStatus(true);
        RefreshMusicBtns();
    }
     void OnEffectBtnOn()
    {

        Singleton<MusicMgr>.Instance.ChangeEffectStatus(false);
        RefreshEffectBtns();
    }
    void OnEffectBtnOff()
    {
        Singleton<MusicMgr>.Instance.ChangeEffectStatus(true);
        RefreshEffectBtns();
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// For example, if isMusicOn is true, only musicBtnOn is active. The pair is always set
    /// together, so exactly one of them is visible.
    /// </summary>
    void RefreshMusicBtns(){
        musicBtnOn.SetActive( Singleton<MusicMgr>.Instance.isMusicOn);
        musicBtnOff.SetActive(!Singleton<MusicMgr>.Instance.isMusicOn );
    }

    void RefreshEffectBtns(){
        effectBtnOn.SetActive( Singleton<MusicMgr>.Instance.isEffectOn);
        effectBtnOff.SetActive(!Singleton<MusicMgr>.Instance.isEffectOn );
    }

    void RefreshBtnsVisible(){
        RefreshMusicBtns();
       RefreshEffectBtns();
    }
}
