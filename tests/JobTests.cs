/*
 * These tests drive the game's scene through the Scene helper: text commands go to Scene.Do and
 * game time moves on through Scene.Wait. They then check which GameObjects are active, what the
 * live player data holds, what a freshly loaded save holds, and what was written to the console.
 * The constructor resets the shared state before each test by removing the save file, replacing
 * the SaveManager and rebuilding the scene. Every test goes through one process-wide Global
 * singleton and some redirect Console.Out, so the tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TelsaVio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new player in the example's scene, built anew, and drives it as the example does.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Every member used here hangs off this single shared instance, so anything a test changes on
    /// it stays until the next constructor replaces it.
    /// </summary>
    static Global Game => TSingleton<Global>.Singleton;
    /// <summary>
    /// This is the in-memory player data, which can differ from what Saved reads back from disk.
    /// </summary>
    static PlayerData Data => Game.m_SaveManager.playerData;

    public JobTests()
    {
        Scene.Wait(3);
        // The save file is deleted before the new SaveManager is made, so that manager cannot load
        // progress left by an earlier test.
        File.Delete(Path.Combine(Application.persistentDataPath, "save.json"));
        Game.m_SaveManager = new SaveManager(Game.m_ConfigManager);
        Scene.Build();
    }

    /// <summary>
    /// Last returns the most recently created object with the name, so a rebuilt scene's copy wins
    /// over an older one; it throws if no object has that name.
    /// </summary>
    static GameObject Find(string name) => GameObject.all.Last(obj => obj.name == name);
    static bool Shown(string name) => Find(name).activeInHierarchy;
    /// <summary>
    /// Only objects active in the hierarchy are counted, so pooled objects that have been switched
    /// off drop out of the count.
    /// </summary>
    static int Active(string name) => GameObject.all.Count(obj => obj.name == name && obj.activeInHierarchy);
    /// <summary>
    /// A new SaveManager reads the file again, so this shows only what was actually written, not
    /// unsaved edits to Data.
    /// </summary>
    static PlayerData Saved() => new SaveManager(Game.m_ConfigManager).playerData;

    /// <summary>
    /// Everything written to the console while the action runs is collected and returned as one
    /// string.
    /// </summary>
    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void TitleShowsBestScoreHintsAndKnife()
    {
        Assert.False(Shown("KnifeNewTip"));
        Assert.False(Shown("SkillNewTip"));
        Assert.True(Shown("GiftNewTip"));
        Assert.Equal(1, Active("knife_0"));
        Data.highscore.SetValue(42);
        Data.knifeState[3] = 1;
        Data.skillState[2] = 1;
        // Setting the next spin a minute into the future is what hides GiftNewTip below.
        Data.nextSpinTime = (int)TimeUtil.GetTimeStamp() + 60;
        // Turning the title off and on again makes the checks below run on the title as shown
        // after the data changes.
        Scene.title.gameObject.SetActive(false);
        Scene.title.gameObject.SetActive(true);
        Assert.Equal(Game.m_LangManager.GetTranslation("main_2") + " 42", Find("HighScore").GetComponent<Text>().text);
        Assert.True(Shown("KnifeNewTip"));
        Assert.True(Shown("SkillNewTip"));
        Assert.False(Shown("GiftNewTip"));
    }

    [Fact]
    public void TimedAdAsksPosition12OnceAfterItsTime()
    {
        // The trailing space stops longer numbers such as position=120 from matching; no request
        // is expected in the first 4.9 seconds.
        Assert.DoesNotContain("position=12 ", Output(() => Scene.Wait(4.9f)));
        // Split gives one more piece than there are matches, so after Skip(1) exactly one piece
        // means exactly one request in the next 60 seconds.
        Assert.Single(Output(() => Scene.Wait(60)).Split("newShowAd position=12 ").Skip(1));
    }

    [Fact]
    public void TapStartsTheGameButNotOnAButton()
    {
        int started = 0;
        Action<object> onStart = param => started++;
        EventManager.StartListening(EVENT_TYPE.OnGameStart, onStart);
        Scene.Do("tap button");
        Assert.Equal(0, started);
        Assert.True(Shown("MainMenuPanel"));
        Scene.Do("tap");
        // The listener is removed so that game starts in later tests do not increase this local
        // counter.
        EventManager.StopListening(EVENT_TYPE.OnGameStart, onStart);
        Assert.Equal(1, started);
        Assert.False(Shown("MainMenuPanel"));
        Assert.True(Shown(UITool.GameMenuPanel));
        Assert.Equal(0, Active("knife_0"));
    }

    [Fact]
    public void SettingsSignInAndSkillButtonsOpenTheirPanels()
    {
        Scene.Do("settings");
        Assert.True(Shown(UITool.SettingMenuPanel));
        Assert.False(Shown("MainMenuPanel"));
        Scene.Do("switch SettingMenuPanel MainMenuPanel");
        Scene.Do("signin");
        Assert.True(Shown(UITool.SignInMenuPanel));
        Scene.Do("switch SignInMenuPanel MainMenuPanel");
        Scene.Do("skills");
        Assert.True(Shown(UITool.SelectSkillPanel));
        Assert.True(Shown("MainMenuPanel"));
    }

    [Fact]
    public void CoinTextCountsToTheNewTotal()
    {
        Game.m_SaveManager.ChangeCoin(250, string.Empty);
        Scene.Frame();
        // One frame after the change the text is not yet 250, but after a second it is, so the
        // number counts up to the total over time.
        Assert.NotEqual("250", Find("CoinText").GetComponent<Text>().text);
        Scene.Wait(1);
        Assert.Equal("250", Find("CoinText").GetComponent<Text>().text);
    }

    [Fact]
    public void CoinBurstSendsAtMost20CoinsAndPoolsThem()
    {
        // 35 coins are asked for, but only 20 become active.
        Scene.Do("coins 35 0 0");
        Assert.Equal(20, Active("coin"));
        Scene.Wait(1.45f);
        Assert.Equal(0, Active("coin"));
    }

    [Fact]
    public void HitCoinAndEffectArePooledAt085Seconds()
    {
        Scene.Do("hit 1 1");
        // At 0.8 seconds the coin and effect are still active, and by 0.9 seconds both are gone.
        Scene.Wait(0.8f);
        Assert.Equal(1, Active("coin"));
        Assert.Equal(1, Active("skillball_boom"));
        Scene.Wait(0.1f);
        Assert.Equal(0, Active("coin"));
        Assert.Equal(0, Active("skillball_boom"));
    }

    [Fact]
    public void WeaponRevealUnlocksALockedWeaponOfTheType()
    {
        Scene.Do("weapon RARE");
        Assert.Equal(1, Data.knifeState[2]);
        // WeaponBtns appear somewhere between 1.9 and 2.1 seconds after the reveal.
        Scene.Wait(1.9f);
        Assert.False(Shown("WeaponBtns"));
        Scene.Wait(0.2f);
        Assert.True(Shown("WeaponBtns"));
        Scene.Do("weapon NORMAL 3");
        Assert.Equal(1, Data.knifeState[3]);
        Assert.Equal(0, Data.knifeState[1]);
    }

    [Fact]
    public void EquipSavesTheWeaponAndClosesThePopup()
    {
        Scene.Do("weapon STAGE");
        Scene.Do("equip");
        Assert.Equal(3, Saved().weaponEquiped);
        Assert.Equal(2, Data.knifeState[3]);
        Assert.False(Scene.lottery.uiScrollView.weaponFrames[0].activeSelf);
        Assert.True(Scene.lottery.uiScrollView.weaponFrames[3].activeSelf);
        Assert.Equal("knife_3_l", Scene.lottery.uiSelectWeaponButtonEvent.weaponImage.sprite.name);
        Assert.False(Shown("LotteryPanel"));
    }

    [Fact]
    public void SkillSpinAddsLevelsThenCoins()
    {
        Scene.Do("skill");
        // Single fails unless exactly one skill was won by the first spin.
        int won = Data.skillState.Single(skill => skill.Value == 1).Key;
        Assert.Equal(1, Saved().skillState[won]);
        Assert.Equal(1, Saved().skillLevel[won]);
        // Once every skill is owned at level 1, the next spin has to raise one of them to level 2.
        foreach (int id in Data.skillState.Keys.ToList())
        {
            Data.skillState[id] = 1;
            Data.skillLevel[id] = 1;
        }
        Scene.Do("skill");
        int up = Data.skillLevel.Single(skill => skill.Value == 2).Key;
        Assert.Equal("LV.2", Scene.lottery.skillLevel.text);
        Assert.Equal(2, Saved().skillLevel[up]);
        Scene.Wait(2);
        Assert.Equal(0, Saved().coin);
        foreach (int id in Data.skillState.Keys.ToList())
        {
            Data.skillLevel[id] = 2;
        }
        // At level 2 for every skill, a spin still pays no coins and SkillCoin stays hidden.
        Scene.Do("skill");
        Scene.Wait(2);
        Assert.Equal(0, Saved().coin);
        Assert.False(Shown("SkillCoin"));
        foreach (int id in Data.skillState.Keys.ToList())
        {
            Data.skillLevel[id] = 3;
        }
        // With every skill at level 3, the spin pays 100 coins and leaves all levels at 3.
        Scene.Do("skill");
        Scene.Wait(2);
        Assert.Equal(100, Saved().coin);
        Assert.All(Saved().skillLevel.Values, level => Assert.Equal(3, level));
        Assert.True(Shown("SkillCoin"));
    }

    [Fact]
    public void UseEquipsTheWonSkillFirst()
    {
        Scene.Do("newskill 2");
        Scene.Do("use");
        Scene.Do("newskill 3");
        Scene.Do("use");
        Assert.Equal(3, Saved().skillEquiped[0]);
        Assert.False(Shown("LotteryPanel"));
    }

    [Fact]
    public void ClosingThePopupShowsJiUnlessTheSkillPanelIsOpen()
    {
        // When Def is hidden, Ji is shown with no animator trigger; when Def is shown, Ji gets the
        // "def" trigger.
        Find("Def").SetActive(false);
        Scene.Do("weapon RARE");
        Assert.False(Shown("Ji"));
        Scene.Do("thanks");
        Assert.True(Shown("Ji"));
        Assert.Null(Find("Ji").GetComponent<Animator>().trigger);
        Find("Def").SetActive(true);
        Scene.Do("weapon RARE");
        Scene.Do("thanks");
        Assert.Equal("def", Find("Ji").GetComponent<Animator>().trigger);
        Scene.Do("skills");
        Scene.Do("weapon RARE");
        Scene.Do("thanks");
        Assert.False(Shown("Ji"));
    }

    [Fact]
    public void SkillRollNeverPicksAWeightOfZero()
    {
        // GetSkill is private, so it is reached through reflection, and each Invoke result is
        // unboxed to int.
        MethodInfo getSkill = typeof(UILottery).GetMethod("GetSkill", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.DoesNotContain(1, Enumerable.Range(0, 2000).Select(roll => (int)getSkill.Invoke(Scene.lottery, null)));
    }

    [Fact]
    public void SavedDataIsReadBack()
    {
        Data.highscore.SetValue(9);
        Data.skillEquiped.Add(2);
        Game.m_SaveManager.SetWeaponEquiped(4);
        // The live data and the data read back must serialize to identical JSON.
        Assert.Equal(JsonConvert.SerializeObject(Data), JsonConvert.SerializeObject(Saved()));
        Assert.Equal(9, Saved().highscore.GetValue());
    }

    [Fact]
    public void LanguageWithoutATableFallsBackToEnglish()
    {
        SystemLanguage language = Application.systemLanguage;
        // French has no table and falls back to English, while Simplified Chinese has its own; the
        // original language is restored at the end.
        Application.systemLanguage = SystemLanguage.French;
        Assert.Equal("BEST", new LangManager().GetTranslation("main_2"));
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Assert.Equal("最高分", new LangManager().GetTranslation("main_2"));
        Application.systemLanguage = language;
    }
}
