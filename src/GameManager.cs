/*
 * Holds the skill and knife managers. SkillManager puts a skill id into the first equipped slot
 * and saves. KnifeManager spawns the equipped weapon's prefab from the pool for the title screen
 * and later returns it.
 */
using TelsaVio;
using UnityEngine;

public class GameManager
{
    public SkillManager skillManager = new SkillManager();
    public KnifeManager knifeManager = new KnifeManager();
}

public class SkillManager
{
    public void ChangeFirstSkill(int id)
    {
        SaveManager saveManager = TSingleton<Global>.Singleton.m_SaveManager;
        // An empty list gets the id appended; otherwise slot 0 is replaced and any later slots are
        // kept.
        if (saveManager.playerData.skillEquiped.Count == 0)
        {
            saveManager.playerData.skillEquiped.Add(id);
        }
        else
        {
            saveManager.playerData.skillEquiped[0] = id;
        }
        saveManager.SaveData();
    }
}

/// <summary>
/// The equipped knife on the title screen, taken from the pool and put back.
/// </summary>
public class KnifeManager
{
    GameObject startScreenKnife;

    public void CreateStartScreenKnife()
    {
        int weapon = TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped();
        startScreenKnife = TSingleton<PrefabPoolManager>.Singleton.SpawnObject(TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[weapon].prefab, PREFAB_TYPE.KNIFE);
    }

    public void ClearStartScreenKnife()
    {
        if (startScreenKnife != null)
        {
            TSingleton<PrefabPoolManager>.Singleton.DespawnObject(startScreenKnife, PREFAB_TYPE.KNIFE);
            // Cleared so that a second call does nothing.
            startScreenKnife = null;
        }
    }
}
