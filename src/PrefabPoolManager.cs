/*
 * Pools objects by PREFAB_TYPE, whose value indexes pools. Spawning reuses the first pooled object
 * with the name, or else makes an empty active GameObject with that name. Despawning deactivates
 * the object and pools it.
 */
using System.Collections.Generic;
using UnityEngine;

public enum PREFAB_TYPE
{
    EFFECT,
    KNIFE
}

/// <summary>
/// Keeps despawned objects by type and hands them out again by name.
/// </summary>
public class PrefabPoolManager
{
    List<GameObject>[] pools = { new List<GameObject>(), new List<GameObject>() };

    public GameObject SpawnObject(string name, PREFAB_TYPE type)
    {
        GameObject obj = pools[(int)type].Find(pooled => pooled.name == name);
        if (obj == null)
        {
            return new GameObject(name);
        }
        pools[(int)type].Remove(obj);
        obj.SetActive(true);
        return obj;
    }

    public void DespawnObject(GameObject obj, PREFAB_TYPE type)
    {
        obj.SetActive(false);
        pools[(int)type].Add(obj);
    }
}
