/*
 * Defines four categories numbered one to four, so the default value zero matches none of them.
 */
using UnityEngine;

public enum WEAPON_CATALOG
{
    NORMAL = 1,
    RARE = 2,
    STAGE = 3,
    SPIN = 4
}
