/*
 * Reveals a lottery prize, either a weapon or a skill, with a timed animation, writes the unlock
 * to save data, then shows the follow-up buttons. ShowWeapon picks a random still-locked weapon of
 * a type, or takes a given id, marks it state 1 and opens the box. ShowSkill draws a skill by
 * weight. An unowned skill goes to ShowNewSkill; an owned one is levelled up, or pays coins if it
 * was already at max. All reveals share one timeline: the item starts rising at 1.1 s, the glow
 * appears at 1.2 s, and the buttons appear at 2–2.5 s. OnEnable hides and zero-scales every piece
 * so each reveal starts fresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using TelsaVio;

public class UILottery : MonoBehaviour
{

    public GameObject chok;
    public GameObject chuse;
    public GameObject skillBtnText;
    public GameObject skilladBtnText;
    public GameObject chwquse;
    public GameObject enwquse;
    /// <summary>
    /// Last revealed skill; OnClickUseBtn hands it to the skill manager.
    /// </summary>
    private int skillId;
    private SkillDataRuntime[] skills;
    public UISkillKnifePanelEvent uiSkillKnifePanelEvent;
    public UISelectWeaponButtonEvent uiSelectWeaponButtonEvent;
    public UIScrollView uiScrollView;
    //武器
    public Image weaponImage;
    public SkeletonGraphic boxWeaponFront;
    public Animator BoxAnimation;
    public GameObject Box;
    public SkeletonGraphic boxWeaponRear;
    public GameObject effect;
    //技能
    public Image skillImage;
    public Image skillArrow;
    public Image skillLevelUp;
    public Text skillLevel;
    public Image skillCoin;

    public Text skillCoinCount;
    public SkeletonGraphic boxSkillFront;
    public SkeletonGraphic boxSkillRear;
    public Animator SkillAnimation;
    public GameObject skillMyself;


    //通用
    public GameObject weaponLight;
    public GameObject skillLevelTip;
    public GameObject weaponBtns;
    public GameObject skillBtns;
    public GameObject okBtns;
    public GameObject skillPanel;
    /// <summary>
    /// World y the weapon rises to and the skill icons line up on after the reveal.
    /// </summary>
    float imageHeight = 2.4f;
    /// <summary>
    /// Created on first use in ShowWeapon. OnClickEquip reads it, so equipping needs a prior
    /// ShowWeapon call.
    /// </summary>
    FakeInt lastUnlockWeapon;

    void Awake()
    {
        // The label shows the coin reward that ShowSkill pays when a drawn skill is already at max
        // level.
        skillCoinCount.text = "+" + TSingleton<Global>.Singleton.m_ConfigManager.gameConfig.skill_spin_max_coin.value;

        // Both Chinese system languages get the Chinese label objects; every other language gets
        // the English ones.
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            chok.SetActive(true);
            chuse.SetActive(true);
            chwquse.SetActive(true);
        }
        else
        {
            skillBtnText.SetActive(true);
            skilladBtnText.SetActive(true);
            enwquse.SetActive(true);

        }
    }

    public void ShowWeapon(int type, int? id = null)
    {
        // A random locked weapon of the type is always drawn first and is then replaced when an
        // explicit id is passed.
        int weaponIndex = GetKnife(type);
        if (id != null)
        {
            weaponIndex = id.Value;
        }
        if (lastUnlockWeapon == null)
        {
            lastUnlockWeapon = new FakeInt();
        }
        lastUnlockWeapon.SetValue(weaponIndex);
        // State 1 marks the weapon as unlocked but not yet seen. The main menu shows its knife
        // badge for any value 1, and OnClickEquip later sets 2.
        TSingleton<Global>.Singleton.m_SaveManager.playerData.knifeState[weaponIndex] = 1;

        weaponImage.sprite = Resources.Load<Sprite>("Knife/big/" + TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[weaponIndex].prefab + "_l");
        gameObject.SetActive(true);
        Box.SetActive(true);
        BoxAnimation.SetTrigger("Open");
        // The weapon starts at the world origin with sorting order 1. Its rise runs from 1.1 s for
        // 0.8 s, and the order is raised to 4 at 2 s, after the move ends.
        weaponImage.transform.position = Vector3.zero;
        weaponImage.GetComponent<Canvas>().sortingOrder = 1;
        DOVirtual.DelayedCall(1.2f, delegate
        {
            effect.SetActive(true);
        });
        weaponImage.transform
                    .DOScale(1, 0.2f)
                    .SetDelay(1.1f);
        weaponImage.transform
            .DOMove(new Vector3(0, imageHeight), 0.8f)
            .SetDelay(1.1f)
            .SetEase(Ease.OutBounce);
        DOVirtual.DelayedCall(2, delegate
        {
            weaponImage.GetComponent<Canvas>().sortingOrder = 4;
            weaponBtns.SetActive(true);
            weaponLight.SetActive(true);
            // Reloads the skill/knife panel so the newly unlocked weapon appears there.
            uiSkillKnifePanelEvent.LoadAll(true);
        });
    }

    public void ShowNewSkill(int skillId)
    {
        // Stored so OnClickUseBtn can equip this skill later.
        this.skillId = skillId;
        // A new skill is saved as owned-and-new (state 1) at level 1 before any animation runs.
        TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState[skillId] = 1;
        TSingleton<Global>.Singleton.m_SaveManager.playerData.skillLevel[skillId] = 1;
        TSingleton<Global>.Singleton.m_SaveManager.SaveData();

        skillImage.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + skillId);
        gameObject.SetActive(true);
        
        skillMyself.SetActive(true);
        skillImage.transform.position = Vector3.zero;
        skillImage.GetComponent<Canvas>().sortingOrder = 1;
        DOVirtual.DelayedCall(1.2f, delegate
        {
            effect.SetActive(true);
        });
         skillImage.transform
                    .DOScale(1, 0.2f)
                    .SetDelay(1.1f);
        skillImage.transform
            .DOMove(new Vector3(0, 2.6f), 0.8f)
            .SetDelay(1.1f)
            .SetEase(Ease.OutBounce);
        DOVirtual.DelayedCall(1.8f, delegate
        {
            weaponLight.SetActive(true);
            skillImage.GetComponent<Canvas>().sortingOrder = 5;
        });
        
        DOVirtual.DelayedCall(2.5f, delegate
        {
            // If the reveal opened over the skill panel, only the OK buttons appear; otherwise the
            // skill buttons appear.
            if (skillPanel.activeSelf)
            {
                okBtns.SetActive(true);
            }
            else
            {
                skillBtns.SetActive(true);
            }
             uiSkillKnifePanelEvent.LoadAll(true);
            
        });
    }

    public void ShowSkill()
    {
        // State 0 means the drawn skill is not owned yet, so it takes the new-skill path; any
        // other state is a level-up.
        skillId = GetSkill();
        Dictionary<string, object> skillUpEvent = new Dictionary<string, object>();
        skillUpEvent.Add("id", skillId);
        if (TSingleton<Global>.Singleton.m_SaveManager.playerData.skillState[skillId] == 0)
        {
            ShowNewSkill(skillId);
            //打点
            
            TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Skill_Get", skillUpEvent);
            return;
        }

        //打点

        TSingleton<Global>.Singleton.m_SocialAndStats.OnCustomEvent("Skill_Up", skillUpEvent);
        skillImage.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + skillId);

        skillLevelUp.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + skillId);
        // Whether the skill was already at max is read before the level-up; the label then shows the new level.
        bool levelMax = TSingleton<Global>.Singleton.m_SaveManager.IsSkillLevelMax(skillId);
        TSingleton<Global>.Singleton.m_SaveManager.SkillLevelUp(skillId, 1);
        skillLevel.text = "LV." + TSingleton<Global>.Singleton.m_SaveManager.GetSkillLevel(skillId);
        gameObject.SetActive(true);
        skillMyself.SetActive(true);
        skillImage.transform.position = Vector3.zero;
        skillImage.GetComponent<Canvas>().sortingOrder = 1;

        DOVirtual.DelayedCall(1.2f, delegate
        {
            effect.SetActive(true);
        });

        skillImage.transform
            .DOScale(1, 0.2f)
            .SetDelay(1.1f);
        skillImage.transform
            .DOMove(new Vector3(0, 2.6f), 0.8f)
            .SetDelay(1.1f)
            .SetEase(Ease.OutBounce);
        // At 1.9 s, right after the 1.1 s + 0.8 s rise ends, the skill icon slides left to x -1.5
        // and shrinks to 0.75, while the level-up or coin icon slides right to x 1.5.
        skillImage.transform
            .DOMove(new Vector3(-1.5f, imageHeight), 0.2f)
            .SetDelay(1.9f)
            .SetEase(Ease.OutQuad);
        skillLevelUp.transform
            .DOMove(new Vector3(1.5f, imageHeight), 0.2f)
            .SetDelay(1.9f)
            .SetEase(Ease.OutQuad);
        skillCoin.transform
            .DOMove(new Vector3(1.5f, imageHeight), 0.2f)
            .SetDelay(1.9f)
            .SetEase(Ease.OutQuad);
        skillImage.transform
            .DOScale(0.75f, 0.2f)
            .SetDelay(1.9f)
            .SetEase(Ease.OutQuad);
        // Tip and level label pulse together from 1 to 1.2 and back, between 2.1 s and 2.4 s.
        skillLevelTip.transform.DOScale(1.2f, 0.15f)
            .SetDelay(2.1f)
            .SetEase(Ease.OutQuad);
        skillLevelTip.transform.DOScale(1f, 0.15f)
            .SetDelay(2.25f)
            .SetEase(Ease.InQuad);
        skillLevel.transform.DOScale(1.2f, 0.15f)
            .SetDelay(2.1f)
            .SetEase(Ease.OutQuad);
        skillLevel.transform.DOScale(1f, 0.15f)
            .SetDelay(2.25f)
            .SetEase(Ease.InQuad);
        // At 1.8 s the arrow, level-up and coin icons are parked at x 0, so the 1.9 s moves carry
        // the chosen one out to the right.
        DOVirtual.DelayedCall(1.8f, delegate
        {
            skillArrow.gameObject.SetActive(true);
            // If the skill was already at max level, coins are shown and credited in place of the level-up icon.
            if (levelMax)
            {
                skillLevelUp.gameObject.SetActive(false);
                skillCoin.gameObject.SetActive(true);
                TSingleton<Global>.Singleton.m_SaveManager.ChangeCoin(TSingleton<Global>.Singleton.m_ConfigManager.gameConfig.skill_spin_max_coin.value, string.Empty);
            }
            else
            {
                skillLevelUp.gameObject.SetActive(true);
                skillCoin.gameObject.SetActive(false);
            }
            skillArrow.transform.position = new Vector3(0, imageHeight);
            skillLevelUp.transform.position = new Vector3(0, imageHeight);
            skillCoin.transform.position = new Vector3(0, imageHeight);
            weaponLight.SetActive(true);
            skillImage.GetComponent<Canvas>().sortingOrder = 5;
        });
        
        DOVirtual.DelayedCall(2.5f, delegate
        {
            if (skillPanel.activeSelf)
            {
                okBtns.SetActive(true);
            }
            else
            {
                skillBtns.SetActive(true);
            }
            uiSkillKnifePanelEvent.LoadAll(true);
            // Also refreshes the equipped skills, since a level may have just changed.
            uiSkillKnifePanelEvent.ReloadEquipedSKill();
        });
    }
    
    void OnEnable()
    {
        // Hides buttons, box, icons, arrow, coin, glow and light so a new reveal starts from
        // nothing.
        okBtns.SetActive(false);
        weaponBtns.SetActive(false);
        skillBtns.SetActive(false);

        BoxAnimation.Update(0);
        Box.SetActive(false);

        SkillAnimation.Update(0);
        skillMyself.SetActive(false);

        // Zero scale lets the DOScale(1) tweens in the show methods grow the images from nothing.
        weaponImage.transform.localScale = Vector3.zero;
        skillImage.transform.localScale = Vector3.zero;


        effect.SetActive(false);
        skillArrow.gameObject.SetActive(false);
        skillLevelUp.gameObject.SetActive(false);
        skillCoin.gameObject.SetActive(false);
        weaponLight.SetActive(false);
        // jiObj on the shared EventManager stays hidden while this panel is open. OnDisable shows
        // it again, fires its "def" trigger if defObj is active, and hides it again if skillObj is
        // active.
        EventManager.instance.jiObj.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        BoxAnimation.Update(0);
        Box.SetActive(false);

        SkillAnimation.Update(0);
        skillMyself.SetActive(false);

        EventManager.instance.jiObj.gameObject.SetActive(true);
        if (EventManager.instance.defObj.activeSelf)
        {
            EventManager.instance.jiObj.SetTrigger("def");
        }
        if (EventManager.instance.skillObj.activeSelf)
        {
            EventManager.instance.jiObj.gameObject.SetActive(false);
        }
    }

    int GetKnife(int type)
    {
        // Gathers weapons with knifeState 0 and the matching type, then picks one uniformly. With
        // states {0:2, 1:0, 2:0} and all the same type, it picks 1 or 2. If none match, it returns
        // 0.
        int weaponIndex = 0;
        List<int> lockKnifes = new List<int>();
        for (int i = 0; i < TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs.Count; i++)
        {
            if (IsKnifeLocked(i))
            {
                if (TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[i].type == type)
                {
                    lockKnifes.Add(i);
                }
            }
        }

        if (lockKnifes.Count > 0)
        {
            weaponIndex = lockKnifes[UnityEngine.Random.Range(0, lockKnifes.Count)];
        }
        return weaponIndex;
    }

    bool IsKnifeLocked(int index)
    {
        // State 0 is locked, 1 is set by ShowWeapon, and 2 is set by OnClickEquip.
        return (TSingleton<Global>.Singleton.m_SaveManager.playerData.knifeState[index] == 0);
    }

    int GetSkill()
    {
        int skillId = 1;
        // Weighted draw. With weights 10, 30 and 60 the total is 100 and the roll is in [0, 100).
        // A roll of 25 passes the running total of 10 and stops at 40, so it picks the second
        // skill. The total and each weight are cast to int, and the result is 1 if no entry is
        // reached.
        float totalWeight = 0;
        foreach (KeyValuePair<int, SkillConfig> skill in TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs)
        {
            totalWeight += skill.Value.luckyWeight;
        }
        int rolled = UnityEngine.Random.Range(0, (int)totalWeight);
        int currentWeight = 0;
        foreach (KeyValuePair<int, SkillConfig> skill in TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs)
        {
            currentWeight += (int)skill.Value.luckyWeight;
            if (rolled < currentWeight)
            {
                skillId = skill.Key;
                break;
            }
        }
        return skillId;
    }

    public void OnClickEquip()
    {
        // The frame selection is given the old equipped index and the new one, so it must run
        // before SetWeaponEquiped.
        uiScrollView.SelectWeaponFrame(TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped(), lastUnlockWeapon.GetValue());
        TSingleton<Global>.Singleton.m_SaveManager.SetWeaponEquiped(lastUnlockWeapon.GetValue());
        // GetWeaponEquiped now returns the new weapon, so state 2 is written for the weapon just
        // equipped.
        TSingleton<Global>.Singleton.m_SaveManager.playerData.knifeState[TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped()] = 2;
        uiSelectWeaponButtonEvent.ChangeWeapon();
        gameObject.SetActive(false);
        TSingleton<Global>.Singleton.adManager.ShowInterstitialAd();

    }

    public void OnClickThanks()
    {
        gameObject.SetActive(false);
    }

    public void OnClickUseBtn()
    {
        // Passes the last revealed skill to ChangeFirstSkill, then closes the panel.
        TSingleton<Global>.Singleton.m_GameManager.skillManager.ChangeFirstSkill(skillId);
        gameObject.SetActive(false);
    }
}
