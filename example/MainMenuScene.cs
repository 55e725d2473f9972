using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using static Build;
using Slider = UnityEngine.UI.Slider;
using Toggle = UnityEngine.UI.Toggle;

/// <summary>
/// "000 MainMenu": the persistent managers, the menu manager and its six menus, wired as the scene
/// is. The UI calls the singletons through their instance, since a second load's copies destroy
/// themselves.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// This is kept static so Choice can reach it. It is assigned before the first Choice call.
    /// </summary>
    static MenuManager menus;

    public static void Build()
    {
        Obj("SteamManager").AddComponent<SteamManager>();
        Obj("AchievementManager").AddComponent<AchievementManager>();
        GameObject stats = Obj("GlobalStatsManager");
        var saveStats = stats.AddComponent<SaveStats>();
        // SaveStats and GlobalStatsManager refer to each other. GlobalStatsManager is added with
        // saveStats set, then SaveStats is given it back.
        saveStats.Set("statsManager", stats.Add<GlobalStatsManager>(("saveStats", saveStats)));
        // Its component is added only once the volume sliders exist, because it takes them as
        // audioSliders.
        GameObject settingsManager = Obj("SettingsManager");
        Obj("LocalizationManager").AddComponent<LocalizationManager>();
        // The defaults are the first mech, the first weapon as primary and the third as secondary.
        Obj("PersistentPlayerData").Add<PersistentPlayerData>(("mech", Assets.Mechs[0]),
            ("primaryWeapon", Assets.Weapons[0]), ("secondaryWeapon", Assets.Weapons[2]));
        Obj("EventSystem").AddComponent<EventSystem>();
        GameObject camera = Obj("Main Camera", null, new Vector3(0, 1, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var buttons = Obj("MenuButtonFunctions").AddComponent<MenuButtonFunctions>();
        menus = Obj("MenuManager").Add<MenuManager>(("inputActions", Assets.Actions));
        foreach (string sound in new[] { "forward", "back", "playgame", "selectmech", "selectweapon", "warning" })
        {
            // Each sound goes in its own field. For example, "playgame" sets ui_menu_playgame from
            // "UI/menu_playgame".
            menus.Set("ui_menu_" + sound, Sound("UI/menu_" + sound));
        }
        Transform canvas = UI("Canvas", null).transform;
        GameObject main = Menu("MainMenu", canvas, "Mech Sortie");
        GameObject sortie = Menu("SortieMenu", canvas, "Sortie");
        GameObject sortieSelect = Menu("SortieSelectMenu", canvas, "Sortie select");
        GameObject loadout = Menu("LoadoutMenu", canvas, "Loadout");
        GameObject statsMenu = Menu("StatsMenu", canvas, "Stats");
        GameObject settings = Menu("SettingsMenu", canvas, "Settings");
        // Menu hides every menu, so only the main one starts visible.
        main.SetActive(true);

        // Main: each button shows its menu in place of this one.
        var statsView = statsMenu.AddComponent<StatsMenu>();
        menus.Set("mainMenuFirst", Button("SortieButton", main.transform, Open(main, sortie, menus.OpenSortieMenu), "Sortie").gameObject);
        // The totals are refreshed before the menu opens, so they are current.
        Button("StatsButton", main.transform, Open(main, statsMenu, () => { statsView.UpdateStats(); menus.OpenStatsMenu(); }), "Stats");
        Button("SettingsButton", main.transform, Open(main, settings, menus.OpenSettingsMenu), "Settings");
        Button("QuitButton", main.transform, buttons.QuitGame, "Quit");

        // Sortie.
        GameObject sortieEntry = UI("Sortie1", sortieSelect.transform);
        // The scene name must match the one registered in Game.Start.
        var sortieData = sortieEntry.Add<SortieData>(("parTime", 180f), ("sceneName", "001 Sortie"));
        var levels = sortieSelect.Add<SortieLevelSelectData>(("sortieDatas", new List<SortieData> { sortieData }));
        menus.Set("sortieMenuFirst", Button("SortieSelectButton", sortie.transform,
            Open(sortie, sortieSelect, () => { levels.UpdateAllSortieStats(); menus.OpenSortieSelectMenu(); }), "Sortie select").gameObject);
        Button("LoadoutButton", sortie.transform, Open(sortie, loadout, menus.OpenLoadoutSelectMenu), "Loadout");
        // The timer and the current sortie are cleared before the scene is prepped and loaded.
        // PrepScene has to come before LoadScene.
        Choice("LaunchButton", sortie.transform, SpecialSelectionSound.PlayGame, "Launch", () =>
        {
            GlobalStatsManager.instance.ResetTimer();
            SortieScene.ClearCurrentSortie(GlobalStatsManager.instance);
            buttons.PrepScene("001 Sortie");
            buttons.LoadScene();
        });

        // Sortie select: the info screen loads the saved sortie when it first shows.
        var info = sortieEntry.Add<SortieInfoScreen>(("sortieData", sortieData));
        Labels(info, "Info", "sortieNameText", "parTimeText", "bestTimeText", "secretsText", "secretsFoundText");
        // This fixed caption is set after Labels has made the field.
        Get<TextMeshProUGUI>(info, "secretsText").text = "Secrets found";
        // This button only preps the scene. Launch is what loads it.
        menus.Set("sortieSelectMenuFirst", Button("Sortie1Button", sortieEntry.transform, () => buttons.PrepScene("001 Sortie")).gameObject);

        // Loadout: pointing at a choice previews its model; clicking it takes it.
        GameObject mechPreview = Obj("MechPreview", loadout.transform, new Vector3(-3, 0, 0));
        GameObject weaponPreview = Obj("WeaponPreview", loadout.transform, new Vector3(3, 0, 0));
        foreach (PlayerStats mech in Assets.Mechs)
        {
            var button = Choice(mech.mechName + "Button", loadout.transform, SpecialSelectionSound.SelectMech, null,
                () => PersistentPlayerData.instance.Mech = mech);
            var mechInfo = button.gameObject.Add<MenuMechInfo>(("mech", mech), ("parentForModel", mechPreview));
            Labels(mechInfo, mech.mechName, "mechName", "armourPoints", "baseSpeed", "boostSpeedMultiplier",
                "boostInvinciblityTime", "boostCooldownTime");
            Hover(button, mechInfo.HoverEnterBehaviour, mechInfo.HoverExitBehaviour);
            // Buttons are compared by reference, so only the first mech's button is stored.
            if (mech == Assets.Mechs[0]) menus.Set("loadoutSelectMenuFirst", button.gameObject);
        }
        foreach (string mount in new[] { "Primary", "Secondary" })
        {
            foreach (WeaponStats weapon in Assets.Weapons)
            {
                // For example, "PrimaryMissilePod". Two mounts by three weapons gives six buttons.
                string id = mount + weapon.weaponName.Replace(" ", "");
                var button = Choice(id + "Button", loadout.transform, SpecialSelectionSound.SelectWeapon, null, () =>
                {
                    if (mount == "Primary") PersistentPlayerData.instance.PrimaryWeapon = weapon;
                    else PersistentPlayerData.instance.SecondaryWeapon = weapon;
                });
                var weaponInfo = button.gameObject.Add<MenuWeaponInfo>(("weapon", weapon), ("parentForModel", weaponPreview));
                Labels(weaponInfo, id, "weaponName", "projectileType", "attackPower", "firingType", "projectileSpeed",
                    "totalRounds", "firingCooldown", "blastRadius");
                Hover(button, weaponInfo.HoverEnterBehaviour, weaponInfo.HoverExitBehaviour);
            }
        }

        // Stats.
        Labels(statsView, "Total", "enemiesKilledText", "objectsDestroyedText", "playerDeathsText", "secretsFoundText", "sortiesCompleteText");
        menus.Set("statsMenuFirst", Button("StatsRefreshButton", statsMenu.transform, statsView.UpdateStats, "Refresh").gameObject);

        // Settings: the sliders in the order SettingsManager reads the buses.
        var volumes = new (string name, UnityAction<float> set)[]
        {
            ("Master", v => SettingsManager.instance.SetMasterVolume(v)),
            ("Music", v => SettingsManager.instance.SetMusicVolume(v)),
            ("Ambience", v => SettingsManager.instance.SetAmbienceVolume(v)),
            ("Environment", v => SettingsManager.instance.SetEnvironmentVolume(v)),
            ("Interactable", v => SettingsManager.instance.SetInteractableVolume(v)),
            ("NPC", v => SettingsManager.instance.SetNPCVolume(v)),
            ("Player", v => SettingsManager.instance.SetPlayerVolume(v)),
            ("UI", v => SettingsManager.instance.SetUIVolume(v)),
        };
        var sliders = new GameObject[volumes.Length];
        for (int i = 0; i < volumes.Length; i++)
        {
            sliders[i] = UI(volumes[i].name + "VolumeSlider", settings.transform);
            // The listeners reach SettingsManager.instance when they run, so they work even though
            // the component is added later.
            sliders[i].AddComponent<Slider>().onValueChanged.AddListener(volumes[i].set);
            sliders[i].Add<ButtonHoverSFX>(("ui_menu_mouseover", Sound("UI/menu_mouseover")));
        }
        // The array is complete here, with all eight sliders in bus order.
        settingsManager.Add<SettingsManager>(("audioSliders", sliders));
        menus.Set("settingsMenuFirst", sliders[0]);
        Button("SpeakerStereoButton", settings.transform, () => SettingsManager.instance.SetSpeakerOptions(0), "Stereo");
        Button("SpeakerSurroundButton", settings.transform, () => SettingsManager.instance.SetSpeakerOptions(1), "Surround");
        var vsync = UI("VSyncToggle", settings.transform).AddComponent<Toggle>();
        // The initial state is set before the listener is added, so building the toggle never
        // calls SetVSync.
        vsync.isOn = QualitySettings.vSyncCount > 0;
        vsync.onValueChanged.AddListener(on => SettingsManager.instance.SetVSync(on));
        Button("EnglishButton", settings.transform, () => SettingsManager.instance.ChangeLocale(0), "English");
        Button("FrenchButton", settings.transform, () => SettingsManager.instance.ChangeLocale(1), "French");
        Button("WipeStatsButton", settings.transform, () => SteamManager.instance.WipeStats(), "Wipe stats");

        // These menus are registered last, once every button on them exists.
        menus.Set("mainMenu", main).Set("sortieMenu", sortie).Set("sortieSelectMenu", sortieSelect)
            .Set("loadoutSelectMenu", loadout).Set("statsMenu", statsMenu).Set("settingsMenu", settings);
    }

    /// <summary>
    /// A hidden menu with its title.
    /// </summary>
    static GameObject Menu(string name, Transform canvas, string title)
    {
        GameObject menu = UI(name, canvas);
        Text(name + "Title", menu.transform, title);
        // The title is added before hiding, so it shows whenever the menu does.
        menu.SetActive(false);
        return menu;
    }

    /// <summary>
    /// A menu button: shows the menu in place of its parent, then lets MenuManager push and select it.
    /// </summary>
    static UnityAction Open(GameObject parent, GameObject menu, UnityAction open)
    {
        return () =>
        {
            // The new menu is activated before the parent is hidden and before open runs, so
            // MenuManager finds it active.
            menu.SetActive(true);
            parent.SetActive(false);
            open();
        };
    }

    /// <summary>
    /// A button that plays its special selection sound after its choice.
    /// </summary>
    static UnityEngine.UI.Button Choice(string name, Transform parent, SpecialSelectionSound sound, string label, UnityAction choose)
    {
        // The click handler keeps this manager, not whatever the static field holds later.
        MenuManager manager = menus;
        // This is assigned only after the button exists, because the component sits on the
        // button's own object. The handler reads it at click time.
        SpecialSelectionSoundEnum special = null;
        var button = Button(name, parent, () =>
        {
            choose();
            manager.SelectWithSpecialSound(special);
        }, label);
        special = button.gameObject.Add<SpecialSelectionSoundEnum>(("state", sound));
        return button;
    }

    static void Hover(Component button, UnityAction enter, UnityAction exit)
    {
        var hover = button.GetComponent<ButtonHoverBehaviour>();
        Get<UnityEvent>(hover, "OnHoverEnter").AddListener(enter);
        Get<UnityEvent>(hover, "OnHoverExit").AddListener(exit);
    }
}
