/*
 * Drives the main menu. It shows a logo matching the system language and pulses the tap-to-start
 * text. It refreshes the best score and the skill, knife and gift badges, and starts the game when
 * the background is tapped. Each time the menu is enabled, it requests an ad at position 14 and
 * picks a random 5–30 s threshold. Update requests one position-12 ad when that threshold passes.
 * Badges refresh on enable and on OnRefreshMainBtnNew, which is listened to only while the menu is
 * enabled.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TelsaVio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

public class UIMainMenuButtonEvent : MonoBehaviour, IPointerClickHandler
{
    public GameObject enlogo;
    public GameObject chlogo;
    public GameObject hklogo;
    /// <summary>
    /// Seconds spent on the menu. A value of -1 means the timed ad has already been requested;
    /// OnEnable resets it to 0.
    /// </summary>
    float stay_Time = 0;
    float adTime;

    public SkeletonGraphic logoAnimation;
    public Text tapToStartText;
    public AnimationCurve breatingAc;

    [SerializeField]
    private Text highText;
    [SerializeField]
    private GameObject skillNewTip;
    [SerializeField]
    private GameObject knifeNewTip;
    [SerializeField]
    private GameObject giftNewTip;

    void Awake()
    {

        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            hklogo.SetActive(true);
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            chlogo.SetActive(true);
        }
        else
        {
            enlogo.SetActive(true);

        }
    }

    void Start()
    {
        PlayLogoAnimation();
        // Fades the text's alpha to 0 over 1.8 s along breatingAc and repeats endlessly (-1
        // loops).
        tapToStartText.DOColor(new Color(tapToStartText.color.r, tapToStartText.color.g, tapToStartText.color.b, 0), 1.8f)
            .SetEase(breatingAc)
            .SetLoops(-1);
    }

    void PlayLogoAnimation()
    {
        if (logoAnimation.AnimationState == null)
        {
            Debug.Log("为空");
        }
    }


    public void initAdTime()
    {
        adTime = UnityEngine.Random.Range(5f, 30f);
    }

    public void OnEnable()
    {
        initAdTime();
        stay_Time = 0;
        Debug.LogError("zhujiemian" + adTime);
        TSingleton<Global>.Singleton.m_GameManager.knifeManager.CreateStartScreenKnife();
        UpdateBestScore();
        CheckButtonNew(null);
        EventManager.StartListening(EVENT_TYPE.OnRefreshMainBtnNew, CheckButtonNew);
        // The level passed with the ad request is the saved schedule plus one.
        SwiftSDK.newShowAd(14, TSingleton<Global>.Singleton.m_SaveManager.GetSchedule() + 1);
        SwiftSDK.commonLog("ad", "position=14");
    }

    public void Update()
    {
        // With adTime 12.3, the timer crosses it after about 12.3 s. The timer is then set to -1,
        // which stops both counting and the check, so the ad fires once per showing.
        if (stay_Time >= 0)
        {
            stay_Time += Time.deltaTime;
        }
        if (stay_Time > adTime)
        {
            stay_Time = -1;
            SwiftSDK.newShowAd(12, TSingleton<Global>.Singleton.m_SaveManager.GetSchedule() + 1);
            SwiftSDK.commonLog("ad", "position=12");
            Debug.LogError("zhujiemian" + 12);
        }
    }
    void OnDisable()
    {
        TSingleton<Global>.Singleton.m_GameManager.knifeManager.ClearStartScreenKnife();
        EventManager.StopListening(EVENT_TYPE.OnRefreshMainBtnNew, CheckButtonNew);
    }

    public void OnPointerClick(PointerEventData eventData)
    {        
        // Taps landing on objects tagged ButtonTag are left to those buttons; a null eventData
        // starts the game directly.
        if (eventData != null && eventData.pointerEnter.CompareTag("ButtonTag"))
            return;
        // Switches from this panel to the game panel before announcing OnGameStart.
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.GameMenuPanel);
        EventManager.TriggerEvent(EVENT_TYPE.OnGameStart);
    }

    public void SettingButtonClickEvent()
    {
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.SettingMenuPanel, UIAnEnum.flick);
        Debug.Log("***SETTINGBUTTON***");
    }

    public void SignInButtonClickEvent()
    {
        UIPanelSwitch.instance.PanelSwitch(transform.name, UITool.SignInMenuPanel, UIAnEnum.flick);
    }


    public void SkillButtonClickEvent()
    {
        UIPanelSwitch.instance.OpenMenu(UITool.SelectSkillPanel);
    }

    private void UpdateBestScore()
    {
        highText.text = TSingleton<Global>.Singleton.m_LangManager.GetTranslation("main_2") + " " + TSingleton<Global>.Singleton.m_SaveManager.playerData.highscore.GetString();
    }

    private void CheckButtonNew(object pram)
    {

        bool skillNew = false;

        //Check Skill New tip
        foreach (KeyValuePair<int, int> skill in TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState)
        {
            if (skill.Value == 1)
            {
                skillNew = true;
                break;
            }
        }
        skillNewTip.SetActive(skillNew);

        //Check Knife New tip
        bool knifeNew = false;
        // Knife state 1 is set by ShowWeapon when a weapon is unlocked but not yet equipped.
        foreach (KeyValuePair<int, int> knife in TSingleton<Global>.Singleton.m_SaveManager.playerData.knifeState)
        {

            if (knife.Value == 1)
            {
                knifeNew = true;
                break;
            }
        }
        knifeNewTip.SetActive(knifeNew);

        //Check Gift New tip
        bool giftNew = TSingleton<Global>.Singleton.m_SaveManager.playerData.nextSpinTime <= (int)TimeUtil.GetTimeStamp();
        giftNewTip.SetActive(giftNew);
    }
}
