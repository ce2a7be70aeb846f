/*
 * Each time the component is enabled, sets weaponImage to the equipped weapon's large sprite. The
 * sprite is loaded from Knife/big/ by that weapon config's prefab name plus _l; a missing file
 * gives null.
 */
using TelsaVio;
using UnityEngine;
using UnityEngine.UI;

public class UISelectWeaponButtonEvent : MonoBehaviour
{
    public Image weaponImage;

    void OnEnable()
    {
        ChangeWeapon();
    }

    /// <summary>
    /// Shows the equipped weapon's big picture.
    /// </summary>
    public void ChangeWeapon()
    {
        int weapon = TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped();
        weaponImage.sprite = Resources.Load<Sprite>("Knife/big/" + TSingleton<Global>.Singleton.m_ConfigManager.weaponConfigs[weapon].prefab + "_l");
    }
}
