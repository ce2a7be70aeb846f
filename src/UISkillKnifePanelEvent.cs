using System.Collections.Generic;
using TelsaVio;
using UnityEngine;
using UnityEngine.UI;

public class UISkillKnifePanelEvent : MonoBehaviour
{
    /// <summary>
    /// The lock mark of each weapon cell, by weapon index, and of each skill cell, in config order.
    /// </summary>
    public GameObject[] knifeLocks;
    public GameObject[] skillLocks;
    public Image equipedSkillImage;
    public Text equipedSkillLevel;

    void OnEnable()
    {
        LoadAll(false);
        ReloadEquipedSKill();
    }

    /// <summary>
    /// Shows which knives and skills are still locked; refreshMain also refreshes the title's hints.
    /// </summary>
    public void LoadAll(bool refreshMain)
    {
        PlayerData playerData = TSingleton<Global>.Singleton.m_SaveManager.playerData;
        for (int i = 0; i < knifeLocks.Length; i++)
        {
            knifeLocks[i].SetActive(playerData.knifeState[i] == 0);
        }
        int cell = 0;
        foreach (int id in TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs.Keys)
        {
            skillLocks[cell++].SetActive(playerData.skillState[id] == 0);
        }
        if (refreshMain)
        {
            EventManager.TriggerEvent(EVENT_TYPE.OnRefreshMainBtnNew);
        }
    }

    /// <summary>
    /// Shows the first equipped skill's picture and level.
    /// </summary>
    public void ReloadEquipedSKill()
    {
        List<int> equiped = TSingleton<Global>.Singleton.m_SaveManager.playerData.skillEquiped;
        if (equiped.Count == 0)
        {
            return;
        }
        equipedSkillImage.sprite = Resources.Load<Sprite>("Skill/little/pic_skill_" + equiped[0]);
        equipedSkillLevel.text = "LV." + TSingleton<Global>.Singleton.m_SaveManager.GetSkillLevel(equiped[0]);
    }
}
