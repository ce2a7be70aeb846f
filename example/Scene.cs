/*
 * Builds the title scene in code, steps its frames, turns typed commands into the calls that taps
 * and game events would make, and prints what is shown. Build makes every object under an inactive
 * Canvas and wires the behaviours' references before activating it, so Awake and OnEnable see
 * complete fields. One Frame then runs Start and the first Update. Frame steps behaviours before
 * tweens, Wait repeats Frame, Do parses one command, and Print walks the active hierarchy. The
 * static fields keep the objects that later commands reach.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Spine.Unity;
using TelsaVio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the title scene: builds it in code, runs its frames, takes the player's
/// commands and prints the screen.
/// </summary>
public static class Scene
{
    public const float Step = 1 / 60f;
    public static GameObject canvas, button;
    public static UIMainMenuButtonEvent title;
    public static UILottery lottery;

    static GameObject Add(GameObject parent, string name, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent.transform);
        obj.SetActive(active);
        return obj;
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component, new()
    {
        // The component is added only after the object is parented and its state is set. A
        // behaviour under the inactive Canvas therefore gets no Awake or OnEnable until the Canvas
        // is activated. Added earlier, it would run them at once, while the object was still an
        // active root.
        return Add(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// A name that the type does not declare as an instance field makes GetField return null, and
    /// SetValue then throws NullReferenceException.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Builds the scene inactive, as Unity loads it, then starts it with one frame. A scene built
    /// before is put out first.
    /// </summary>
    public static void Build()
    {
        // Putting out the old canvas disables its behaviours. Its objects stay in GameObject.all,
        // but Frame and Print skip them because they are inactive.
        canvas?.SetActive(false);
        canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<UIPanelSwitch>();
        // The first use of the Global singleton builds it here, reading the config and the save or
        // making a new player. The weapon and skill counts below come from them.
        ConfigManager config = TSingleton<Global>.Singleton.m_ConfigManager;

        title = Add<UIMainMenuButtonEvent>(canvas, "MainMenuPanel");
        GameObject t = title.gameObject;
        title.enlogo = Add(t, "enlogo", false);
        title.chlogo = Add(t, "chlogo", false);
        title.hklogo = Add(t, "hklogo", false);
        title.logoAnimation = Add<SkeletonGraphic>(t, "Logo");
        title.tapToStartText = Add<Text>(t, "TapToStart");
        title.tapToStartText.text = "Tap to start";
        // Rises from 0 to 1 over the first half second and falls back to 0 by one second; at 0.25
        // it gives 0.5.
        title.breatingAc = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        SetField(title, "highText", Add<Text>(t, "HighScore"));
        SetField(title, "skillNewTip", Add(t, "SkillNewTip"));
        SetField(title, "knifeNewTip", Add(t, "KnifeNewTip"));
        SetField(title, "giftNewTip", Add(t, "GiftNewTip"));
        button = Add(t, "SettingButton");
        button.tag = "ButtonTag";

        UIGoldPanel gold = Add<UIGoldPanel>(canvas, "GoldPanel");
        gold.coinText = Add<ChangingNumber>(gold.gameObject, "CoinText").gameObject.AddComponent<Text>();
        gold.coinObj = Add(gold.gameObject, "CoinIcon");
        gold.coinObj.transform.position = new Vector3(-2.5f, 4.5f);

        // UIPanelSwitch finds panels among the Canvas's direct children by exact name, so these
        // names must be the UITool constants. The panels start hidden.
        Add(canvas, UITool.GameMenuPanel, false);
        Add(canvas, UITool.SettingMenuPanel, false);
        Add(canvas, UITool.SignInMenuPanel, false);
        GameObject s = Add(canvas, UITool.SelectSkillPanel, false);
        UISkillKnifePanelEvent skillKnife = s.AddComponent<UISkillKnifePanelEvent>();
        UIScrollView scroll = s.AddComponent<UIScrollView>();
        UISelectWeaponButtonEvent selectWeapon = s.AddComponent<UISelectWeaponButtonEvent>();
        // There is one cell per weapon config, so lock i and frame i belong to weapon index i.
        // With three weapons and weapon 1 equipped, only Knife1/Frame starts active.
        int weapons = config.weaponConfigs.Count;
        skillKnife.knifeLocks = new GameObject[weapons];
        scroll.weaponFrames = new GameObject[weapons];
        for (int i = 0; i < weapons; i++)
        {
            GameObject cell = Add(s, "Knife" + i);
            skillKnife.knifeLocks[i] = Add(cell, "Lock");
            scroll.weaponFrames[i] = Add(cell, "Frame", i == TSingleton<Global>.Singleton.m_SaveManager.GetWeaponEquiped());
        }
        // There is one skill cell per config key, in the order of skillConfigs.Keys. LoadAll walks
        // the same Keys to set these locks, so cell k matches the k-th key.
        skillKnife.skillLocks = config.skillConfigs.Keys.Select(id => Add(Add(s, "Skill" + id), "Lock")).ToArray();
        skillKnife.equipedSkillImage = Add<Image>(s, "EquipedSkill");
        skillKnife.equipedSkillLevel = Add<Text>(s, "EquipedSkillLevel");
        selectWeapon.weaponImage = Add<Image>(s, "WeaponPicture");

        GameObject l = Add(canvas, "LotteryPanel", false);
        lottery = l.AddComponent<UILottery>();
        lottery.Box = Add(l, "Box");
        lottery.BoxAnimation = lottery.Box.AddComponent<Animator>();
        lottery.boxWeaponRear = Add<SkeletonGraphic>(lottery.Box, "BoxWeaponRear");
        lottery.weaponImage = Add<Image>(lottery.Box, "WeaponImage");
        lottery.weaponImage.gameObject.AddComponent<Canvas>();
        lottery.boxWeaponFront = Add<SkeletonGraphic>(lottery.Box, "BoxWeaponFront");
        lottery.skillMyself = Add(l, "SkillMyself");
        lottery.SkillAnimation = lottery.skillMyself.AddComponent<Animator>();
        lottery.boxSkillRear = Add<SkeletonGraphic>(lottery.skillMyself, "BoxSkillRear");
        lottery.skillImage = Add<Image>(lottery.skillMyself, "SkillImage");
        lottery.skillImage.gameObject.AddComponent<Canvas>();
        lottery.skillArrow = Add<Image>(lottery.skillMyself, "SkillArrow");
        lottery.skillLevelUp = Add<Image>(lottery.skillMyself, "SkillLevelUp");
        lottery.skillLevelTip = Add(lottery.skillLevelUp.gameObject, "SkillLevelTip");
        lottery.skillLevel = Add<Text>(lottery.skillLevelTip, "SkillLevel");
        lottery.skillCoin = Add<Image>(lottery.skillMyself, "SkillCoin");
        lottery.skillCoinCount = Add<Text>(lottery.skillCoin.gameObject, "SkillCoinCount");
        lottery.boxSkillFront = Add<SkeletonGraphic>(lottery.skillMyself, "BoxSkillFront");
        lottery.effect = Add(l, "Effect");
        lottery.weaponLight = Add(l, "WeaponLight");
        lottery.okBtns = Add(l, "OkBtns");
        lottery.chok = Add(lottery.okBtns, "chok", false);
        lottery.skillBtns = Add(l, "SkillBtns");
        lottery.chuse = Add(lottery.skillBtns, "chuse", false);
        lottery.skillBtnText = Add(lottery.skillBtns, "skillBtnText", false);
        lottery.skilladBtnText = Add(lottery.skillBtns, "skilladBtnText", false);
        lottery.weaponBtns = Add(l, "WeaponBtns");
        lottery.chwquse = Add(lottery.weaponBtns, "chwquse", false);
        lottery.enwquse = Add(lottery.weaponBtns, "enwquse", false);
        lottery.skillPanel = s;
        lottery.uiSkillKnifePanelEvent = skillKnife;
        lottery.uiScrollView = scroll;
        lottery.uiSelectWeaponButtonEvent = selectWeapon;

        // EventManager is added last. Activation enables components in the order they were added,
        // so the Awake that sets EventManager.instance runs after the other active behaviours have
        // woken.
        EventManager events = Add<EventManager>(canvas, "EventManager");
        events.jiObj = Add<Animator>(canvas, "Ji");
        events.defObj = Add(t, "Def");
        events.skillObj = s;

        canvas.SetActive(true);
        Frame();
    }

    /// <summary>
    /// One frame: the engine's, then DOTween's.
    /// </summary>
    public static void Frame()
    {
        // Behaviours update before tweens step, so a tween made during an Update already advances
        // by one Step in the same frame.
        MonoBehaviour.Frame(Step);
        DOTween.ManualUpdate(Step, Step);
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: 0.5 s is 30 frames. Less than half a frame, zero or a negative
        // time runs none.
        for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
        {
            Frame();
        }
    }

    static float Number(string text)
    {
        // The invariant culture keeps '.' as the decimal point whatever the locale. Text that does
        // not parse throws FormatException, which Program's loop prints.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs one typed command, as the player's taps and the game's events would come; false when
    /// the command is unknown.
    /// </summary>
    public static bool Do(string line)
    {
        // Repeated spaces are dropped. An empty line gives no words, so FirstOrDefault is null and
        // falls to default. A missing argument throws IndexOutOfRangeException, which the caller
        // prints.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a.FirstOrDefault())
        {
            // "tap button" targets the tagged SettingButton. "tap" alone, or with any other word,
            // targets the title panel itself.
            case "tap": title.OnPointerClick(new PointerEventData { pointerEnter = a.Length > 1 && a[1] == "button" ? button : title.gameObject }); break;
            case "settings": title.SettingButtonClickEvent(); break;
            case "signin": title.SignInButtonClickEvent(); break;
            case "skills": title.SkillButtonClickEvent(); break;
            case "switch": UIPanelSwitch.instance.PanelSwitch(a[1], a[2]); break;
            // The weapon is named by its WEAPON_CATALOG name; an unknown name makes Enum.Parse
            // throw ArgumentException. The optional count is truncated, so 2.7 gives 2, and
            // without it null is passed.
            case "weapon": lottery.ShowWeapon((int)Enum.Parse<WEAPON_CATALOG>(a[1]), a.Length > 2 ? (int)Number(a[2]) : null); break;
            case "skill": lottery.ShowSkill(); break;
            case "newskill": lottery.ShowNewSkill((int)Number(a[1])); break;
            case "equip": lottery.OnClickEquip(); break;
            case "thanks": lottery.OnClickThanks(); break;
            case "use": lottery.OnClickUseBtn(); break;
            case "coins": EventManager.TriggerEvent(EVENT_TYPE.OnCoinChangeFlyAnimation, new[] { Number(a[1]), Number(a[2]), Number(a[3]) }); break;
            case "hit": EventManager.TriggerEvent(EVENT_TYPE.OnHitCoin, new Vector3(Number(a[1]), Number(a[2]))); break;
            case "wait": Wait(Number(a[1])); break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// One line per object active in the hierarchy, indented by depth, with what it shows.
    /// </summary>
    public static void Print()
    {
        // Roots are parentless objects in creation order. Earlier canvases and later parentless
        // objects, such as pooled spawns, are visited too; inactive ones print nothing.
        foreach (GameObject root in GameObject.all.Where(obj => obj.transform.parent == null))
            Print(root.transform, "");
    }

    static void Print(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
            return;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        // A detail is added only when it differs from the default: alpha below 1 with two
        // decimals, sprite whenever there is an Image (empty for none), order for a Canvas, a
        // pending trigger, a nonzero position and a scale other than one. For example, TapToStart
        // "Tap to start" alpha=0.50.
        string line = indent + t.name
            + (text == null ? "" : " \"" + text.text + "\"" + (text.color.a < 1 ? " alpha=" + text.color.a.ToString("0.00", CultureInfo.InvariantCulture) : ""))
            + (image == null ? "" : " sprite=" + image.sprite?.name)
            + (t.GetComponent<Canvas>() == null ? "" : " order=" + t.GetComponent<Canvas>().sortingOrder)
            + (t.GetComponent<Animator>()?.trigger == null ? "" : " trigger=" + t.GetComponent<Animator>().trigger)
            + (t.position.Equals(Vector3.zero) ? "" : " pos=" + t.position)
            + (t.localScale.Equals(Vector3.one) ? "" : " scale=" + t.localScale);
        Console.WriteLine(line);
        // Children print in the order they were parented, two spaces deeper per level.
        foreach (Transform child in t)
            Print(child, indent + "  ");
    }
}
