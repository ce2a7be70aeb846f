/*
 * Keeps the player's progress in PlayerData and writes all of it as JSON after each change. A new
 * player gets one entry per weapon index and per skill id from the config. Skill levels are capped
 * by the config's maxLevel through the Global singleton, so those methods must not run inside
 * Global's constructor.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using TelsaVio;
using UnityEngine;

/// <summary>
/// A knife's state is 0 locked, 1 new, 2 owned; a skill's 0 not owned, 1 new.
/// </summary>
public class PlayerData
{
    public int coin;
    /// <summary>
    /// FakeInt's private mask and masked value are written to JSON, so a save that is read back
    /// keeps the same masked value.
    /// </summary>
    public FakeInt highscore = new FakeInt();
    public Dictionary<int, int> knifeState = new Dictionary<int, int>();
    public Dictionary<int, int> skillState = new Dictionary<int, int>();
    public Dictionary<int, int> skillLevel = new Dictionary<int, int>();
    public int nextSpinTime;
    public int weaponEquiped;
    public int schedule;
    public List<int> skillEquiped = new List<int>();
}

/// <summary>
/// Keeps the player's data in save.json under Application.persistentDataPath.
/// </summary>
public class SaveManager
{
    public PlayerData playerData;

    string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    /// <summary>
    /// Reads the save, or makes a new player who owns and equips weapon 0.
    /// </summary>
    public SaveManager(ConfigManager config)
    {
        // An existing save is used as it is; the entries below are filled only for a new player.
        if (File.Exists(SavePath))
        {
            playerData = JsonConvert.DeserializeObject<PlayerData>(File.ReadAllText(SavePath));
            return;
        }
        playerData = new PlayerData();
        for (int i = 0; i < config.weaponConfigs.Count; i++)
        {
            // With three weapons this gives {0: 2, 1: 0, 2: 0}: weapon 0 is owned and the others
            // are locked. weaponEquiped stays 0.
            playerData.knifeState[i] = i == 0 ? 2 : 0;
        }
        foreach (int id in config.skillConfigs.Keys)
        {
            playerData.skillState[id] = 0;
            playerData.skillLevel[id] = 0;
        }
    }

    public void SaveData()
    {
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(playerData));
    }

    public int GetCoin()
    {
        return playerData.coin;
    }

    public void ChangeCoin(int amount, string reason)
    {
        playerData.coin += amount;
        SaveData();
        // Both events carry the new total, not the change.
        EventManager.TriggerEvent(EVENT_TYPE.OnCoinChanged, playerData.coin);
        EventManager.TriggerEvent(EVENT_TYPE.OnCoinChangeTextAnimation, playerData.coin);
    }

    public void SkillLevelUp(int id, int count)
    {
        // The level is capped at the maximum: level 2 plus 3 with maxLevel 4 gives 4. An unknown
        // id throws KeyNotFoundException.
        playerData.skillLevel[id] = Mathf.Min(playerData.skillLevel[id] + count, MaxLevel(id));
        SaveData();
    }

    public int GetSkillLevel(int id)
    {
        return playerData.skillLevel[id];
    }

    public bool IsSkillLevelMax(int id)
    {
        return GetSkillLevel(id) >= MaxLevel(id);
    }

    int MaxLevel(int id)
    {
        return TSingleton<Global>.Singleton.m_ConfigManager.skillConfigs[id].maxLevel;
    }

    public int GetWeaponEquiped()
    {
        return playerData.weaponEquiped;
    }

    public void SetWeaponEquiped(int index)
    {
        playerData.weaponEquiped = index;
        SaveData();
    }

    public int GetSchedule()
    {
        return playerData.schedule;
    }
}
