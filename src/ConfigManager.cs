using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's settings, read from Resources/Config/config.json.
/// </summary>
public class ConfigManager
{
    public GameConfig gameConfig;
    public List<WeaponConfig> weaponConfigs;
    public Dictionary<int, SkillConfig> skillConfigs;

    public ConfigManager()
    {
        JsonConvert.PopulateObject(Resources.Load<TextAsset>("Config/config").text, this);
    }
}

public class GameConfig
{
    public IntConfig skill_spin_max_coin;
}

public class IntConfig
{
    public int value;
}

/// <summary>
/// type is a WEAPON_CATALOG value.
/// </summary>
public class WeaponConfig
{
    public string prefab;
    public int type;
}

public class SkillConfig
{
    public float luckyWeight;
    public int maxLevel;
}
