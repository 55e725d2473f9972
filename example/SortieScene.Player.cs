/*
 * Builds the player side of the sortie scene and fills the statics player, hud, menuButtons and
 * objectiveManager that BuildObjectives relies on afterwards. The order inside matters:
 * menuButtons exists before any button bound to its methods and before the ObjectiveManager that
 * takes it. The weapons and controller are made last because they take the HUD bars, reticle,
 * death screen and aim object built earlier. The local helpers HudText, HudSlider and Weapon
 * capture hud, modelParent and aim from this method.
 */
using Make = Build;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static partial class SortieScene
{
    /// <summary>
    /// The camera, the ground, the player's mech with its two weapons, the bullet pool, the
    /// objective manager, the HUD, the pause menu and death screen, and the tools.
    /// </summary>
    static void BuildPlayerAndHud()
    {
        Make.Obj("EventSystem").AddComponent<EventSystem>();
        // Null when no GlobalStatsManager is in the scene; the same reference then goes to the
        // restart action, the ObjectiveManager and the controller.
        GlobalStatsManager stats = Object.FindObjectOfType<GlobalStatsManager>();

        GameObject ground = Make.Obj("Ground", null, new Vector3(0, -0.5f, 0));
        ground.layer = 11;
        // Centred at y -0.5 and 1 thick, so its top lies at y 0 and it reaches 200 either way in x
        // and z.
        ground.Add<BoxCollider>(("size", new Vector3(400, 1, 400)));
        Make.Mesh(ground, "Ground");

        player = Make.Obj("Player");
        player.tag = "Player";
        player.layer = 8;
        // An enemy's sightline passes 2 units above the player's feet, so the mech stands 3 tall.
        player.Add<CharacterController>(("center", new Vector3(0, 1.5f, 0)), ("height", 3f));
        player.Add<PlayerInput>(("actions", Assets.Actions), ("defaultActionMap", "Player"));
        GameObject modelParent = Make.Obj("PlayerModelParent", player.transform, new Vector3(0, 1, 0));
        GameObject mechModel = Make.Obj("PlayerMechModel", modelParent.transform);
        Make.Mesh(mechModel);
        // Five ahead and 1 up of the player; both weapons take it as their target.
        GameObject aim = Make.Obj("AimObject", player.transform, new Vector3(0, 1, 5));
        Make.Mesh(aim, "Aim");

        GameObject camera = Make.Obj("Main Camera", null, new Vector3(0, 20, -10));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(60, 0, 0);
        camera.AddComponent<Camera>();
        // The camera starts at the same (0, 20, -10) it is told to keep from its target, which
        // matches the view of a player standing at the origin.
        camera.Add<CameraController>(("target", player.transform), ("targetOffset", new Vector3(0, 20, -10)), ("movementSpeed", 5f));

        GameObject bullet = Make.Prefab("Bullet");
        bullet.tag = "Bullet";
        bullet.AddComponent<BulletController>();
        bullet.Add<SphereCollider>(("isTrigger", true), ("radius", 0.25f));
        Make.Mesh(bullet, "Bullet");
        Make.Obj("PoolManager").Add<PoolManager>(("bulletPrefab", bullet), ("bulletParent", Make.Obj("Bullets").transform));

        hud = Make.UI("HUD", null).transform;
        // HudText sets a local (x, y) under hud; HudSlider starts at 1, the full end of a Slider's
        // default 0 to 1 range.
        TextMeshProUGUI HudText(string name, float x, float y)
        {
            TextMeshProUGUI text = Make.Text(name, hud);
            text.transform.localPosition = new Vector3(x, y, 0);
            return text;
        }
        Slider HudSlider(string name, Transform parent)
        {
            var slider = Make.UI(name, parent).AddComponent<Slider>();
            slider.value = 1;
            return slider;
        }
        hud.gameObject.Add<UiElements>(("leftWeaponUI", HudText("LeftWeaponText", 100, 60).gameObject),
            ("rightWeaponUI", HudText("RightWeaponText", 1820, 60).gameObject), ("apUI", HudText("APText", 960, 60).gameObject),
            ("currentObjectiveUI", HudText("ObjectiveText", 160, 1020).gameObject), ("timerUI", HudText("TimerText", 960, 1020).gameObject),
            ("speedUI", HudText("SpeedText", 960, 100).gameObject));
        GameObject apBar = Make.UI("ApBar", hud);
        ApBar ap = apBar.Add<ApBar>(("apValueSlider", HudSlider("ApValueSlider", apBar.transform)), ("apDamageSlider", HudSlider("ApDamageSlider", apBar.transform)));
        GameObject boostBar = Make.UI("BoostBar", hud);
        BoostBar boost = boostBar.Add<BoostBar>(("slider", HudSlider("BoostSlider", boostBar.transform)));
        TextMeshProUGUI damageText = HudText("DamageText", 960, 600);
        // Starts disabled; the controller is handed it through uiAndMisc below.
        damageText.enabled = false;
        GameObject reticle = Make.UI("Reticle", hud);
        reticle.AddComponent<Image>().sprite = Sprite.Create("reticle");

        // Must exist before the buttons below: binding menuButtons.Resume and the other methods
        // makes delegates on this instance, and those cannot be made on null.
        menuButtons = Make.Obj("MenuButtonFunctions").AddComponent<MenuButtonFunctions>();
        GameObject pauseMenu = Make.UI("PauseMenu", hud);
        Make.Text("PauseTitle", pauseMenu.transform, "Paused");
        GameObject deathScreen = Make.UI("DeathScreen", hud);
        Make.Text("DeathTitle", deathScreen.transform, "Mech destroyed");
        Make.Button("ResumeButton", pauseMenu.transform, menuButtons.Resume, "Resume");
        // Restart plays the sortie from its start: the timer and this sortie's counts go back to 0.
        UnityAction restart = () => { objectiveManager.ResetTimer(); ClearCurrentSortie(stats); menuButtons.Restart(); };
        Make.Button("RestartButton", pauseMenu.transform, restart, "Restart");
        Make.Button("QuitToMenuButton", pauseMenu.transform, menuButtons.QuitToMenu, "Quit to menu");
        Make.Button("QuitGameButton", pauseMenu.transform, menuButtons.QuitGame, "Quit game");
        Make.Button("DeathRestartButton", deathScreen.transform, restart, "Restart");
        Make.Button("DeathQuitButton", deathScreen.transform, menuButtons.QuitToMenu, "Quit to menu");
        pauseMenu.SetActive(false);
        deathScreen.SetActive(false);
        // Only the pause menu goes to menuButtons; the death screen reaches the controller through
        // uiAndMisc.
        menuButtons.Set("pauseMenu", pauseMenu);

        objectiveManager = Make.Obj("ObjectiveManager").Add<ObjectiveManager>(("mbf", menuButtons), ("statsManager", stats));

        // Makes a mount under the model parent at x, a model under it, and a PlayerWeapon aiming
        // at aim; the primary sits at x 1 with Weapons[0], the secondary at x -1 with Weapons[2].
        PlayerWeapon Weapon(string name, PlayerWeapon.WeaponType type, WeaponStats weaponStats, float x)
        {
            GameObject mount = Make.Obj(name, modelParent.transform, new Vector3(x, 0, 0));
            GameObject model = Make.Obj(name + "Model", mount.transform);
            Make.Mesh(model);
            return mount.Add<PlayerWeapon>(("type", type), ("manualWeaponStats", weaponStats),
                ("wpnObj", new PlayerWeaponObjectRefs { weaponModel = model, target = aim }));
        }
        PlayerController controller = player.Add<PlayerController>(("manualPlayerStats", Assets.Mechs[0]),
            ("move", InputActionReference.Create(Assets.Actions.FindAction("Player/Move"))),
            ("playerModelParent", modelParent), ("playerMechModel", mechModel), ("aimingObject", aim), ("aimingReticleUI", reticle),
            ("primaryWeapon", Weapon("PrimaryWeapon", PlayerWeapon.WeaponType.Primary, Assets.Weapons[0], 1)),
            ("secondaryWeapon", Weapon("SecondaryWeapon", PlayerWeapon.WeaponType.Secondary, Assets.Weapons[2], -1)));
        // The int from GetMask is cast so that a LayerMask, not an int, is passed; each Set
        // returns the object it set on, so the calls chain.
        Make.Get<object>(controller, "uiAndMisc").Set("groundMask", (LayerMask)LayerMask.GetMask("Ground")).Set("deathScreen", deathScreen)
            .Set("apBar", ap).Set("boostBar", boost).Set("damageText", damageText).Set("MBF", menuButtons).Set("GSM", stats);
        Make.Get<object>(controller, "sfx").Set("boost", Make.Sound("Player/boost")).Set("boostReset", Make.Sound("Player/boost_reset"))
            .Set("playerShieldHit", Make.Sound("Player/shield_hit"));

        Make.Obj("InEngineScreenshot").Add<InEngineScreenshot>(("path", "Screenshots/"));
        Make.Obj("ReportMousePosition").AddComponent<ReportMousePosition>();
        Make.Obj("Vector3SumTool").AddComponent<Vector3SumTool>();
    }
}
