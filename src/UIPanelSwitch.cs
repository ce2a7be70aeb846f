using DG.Tweening;
using UnityEngine;

public enum UIAnEnum
{
    normal,
    flick
}

public static class UITool
{
    public const string GameMenuPanel = "GameMenuPanel";
    public const string SettingMenuPanel = "SettingMenuPanel";
    public const string SignInMenuPanel = "SignInMenuPanel";
    public const string SelectSkillPanel = "SelectSkillPanel";
}

/// <summary>
/// Shows and hides the panels under it, found by name.
/// </summary>
public class UIPanelSwitch : MonoBehaviour
{
    public static UIPanelSwitch instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Hides fromName and shows toName; with flick, toName pops in from nothing.
    /// </summary>
    public void PanelSwitch(string fromName, string toName, UIAnEnum an = UIAnEnum.normal)
    {
        transform.Find(fromName).gameObject.SetActive(false);
        OpenMenu(toName);
        if (an == UIAnEnum.flick)
        {
            Transform panel = transform.Find(toName);
            panel.localScale = Vector3.zero;
            panel.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }
    }

    /// <summary>
    /// Shows the panel over the current one.
    /// </summary>
    public void OpenMenu(string name)
    {
        transform.Find(name).gameObject.SetActive(true);
    }
}
