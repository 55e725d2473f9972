using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The project's assets, made once: the input actions, the two mechs and the three weapons, with
/// their model prefabs kept across scene loads.
/// </summary>
public static class Assets
{
    /// <summary>
    /// The holder is also the built flag. Unity's null check reports true once it has been
    /// destroyed, so the next access builds everything again.
    /// </summary>
    static GameObject holder;
    static InputActionAsset actions;
    static PlayerStats[] mechs;
    static WeaponStats[] weapons;

    /// <summary>
    /// Every accessor calls Make first, so whichever is read first builds all three sets.
    /// </summary>
    public static InputActionAsset Actions { get { Make(); return actions; } }
    public static PlayerStats[] Mechs { get { Make(); return mechs; } }
    public static WeaponStats[] Weapons { get { Make(); return weapons; } }

    /// <summary>
    /// Made again after the engine was reset, which destroyed the holder.
    /// </summary>
    static void Make()
    {
        if (holder != null) return;
        holder = new GameObject("Assets");
        // The holder stays inactive, so the model templates parented under it are never active in
        // any scene.
        holder.SetActive(false);
        // Without this, the next scene load would destroy the models that the mechs and weapons
        // refer to.
        Object.DontDestroyOnLoad(holder);

        actions = ScriptableObject.CreateInstance<InputActionAsset>();
        InputActionMap player = actions.AddActionMap("Player");
        player.AddAction("Move", InputActionType.Value, "<Gamepad>/leftStick");
        player.AddAction("Boost", InputActionType.Button, "<Keyboard>/space");
        player.AddAction("FireRight", InputActionType.Button, "<Mouse>/leftButton");
        player.AddAction("FireLeft", InputActionType.Button, "<Mouse>/rightButton");
        player.AddAction("Activate", InputActionType.Button, "<Keyboard>/e");
        player.AddAction("Pause", InputActionType.Button, "<Keyboard>/escape");
        // Escape is bound twice, as Player/Pause and as UI/Cancel. Which one fires depends on
        // which map is enabled.
        actions.AddActionMap("UI").AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
        actions.AddControlScheme("Keyboard & Mouse");
        actions.AddControlScheme("Controller");

        // The arguments are armour, speed, boost multiplier, invincible time and cooldown. The
        // main menu uses index 0 as the default mech.
        mechs = new[]
        {
            Mech("Striker", 1000, 10, 5, 0.3f, 3),
            Mech("Bulwark", 1500, 7, 4, 0.4f, 4),
        };
        // The main menu uses index 0 as the default primary weapon and index 2 as the default
        // secondary. Burst Gun fires 3 shots 0.05 apart per pull.
        weapons = new[]
        {
            Weapon("Burst Gun", PlayerWeapon.Projectile.Bullet, 20, 50, 0, PlayerWeapon.FiringType.Burst, 120, 0.5f, 0.05f, 3, 0),
            Weapon("Machine Gun", PlayerWeapon.Projectile.Bullet, 10, 60, 0, PlayerWeapon.FiringType.Automatic, 300, 0.1f, 0, 1, 0),
            Weapon("Missile Pod", PlayerWeapon.Projectile.Missile, 100, 30, 60, PlayerWeapon.FiringType.Semiautomatic, 12, 1, 0, 1, 5),
        };
    }

    static GameObject Model(string name)
    {
        // The model hangs under the holder, so this only works from inside Make, after the holder
        // exists.
        GameObject model = Build.Obj(name, holder.transform);
        Build.Mesh(model, name);
        return model;
    }

    static PlayerStats Mech(string name, float armour, float speed, float boost, float invincible, float cooldown)
    {
        var mech = ScriptableObject.CreateInstance<PlayerStats>();
        mech.name = mech.mechName = name;
        mech.mechModel = Model(name + " Model");
        mech.maximumArmourPoints = armour;
        mech.baseSpeed = speed;
        mech.timeToReachMaxSpeed = 0.2f;
        mech.boostSpeedMultiplier = boost;
        mech.boostInvincibleTime = invincible;
        mech.boostCooldownTime = cooldown;
        return mech;
    }

    static WeaponStats Weapon(string name, PlayerWeapon.Projectile projectile, float damage, float speed, float secondSpeed,
        PlayerWeapon.FiringType firing, int ammo, float cooldown, float cooldownShot, int burst, float splashRange)
    {
        var weapon = ScriptableObject.CreateInstance<WeaponStats>();
        weapon.name = weapon.weaponName = name;
        weapon.weaponModel = Model(name + " Model");
        weapon.projectileType = projectile;
        weapon.projectileDamage = damage;
        weapon.projectileSpeed = speed;
        weapon.projectileSecondSpeed = secondSpeed;
        weapon.firingType = firing;
        weapon.maximumAmmunition = ammo;
        weapon.cooldownTriggerPull = cooldown;
        weapon.cooldownShot = cooldownShot;
        weapon.bulletsPerBurst = burst;
        // Splash is on exactly when the range is positive, so a range of 0 turns it off.
        weapon.splashDamage = splashRange > 0;
        weapon.splashRange = splashRange;
        // The curve falls linearly from 1 to 0. Halfway along it gives 0.5.
        weapon.splashFalloff = AnimationCurve.Linear(0, 1, 1, 0);
        // For example, "Missile Pod" gives "Weapons/MissilePod/shoot".
        string sound = "Weapons/" + name.Replace(" ", "") + "/";
        weapon.shoot = Build.Sound(sound + "shoot");
        weapon.triggerPullCooldown = Build.Sound(sound + "trigger_pull_cooldown");
        weapon.outOfAmmo = Build.Sound(sound + "out_of_ammo");
        weapon.addAmmo = Build.Sound(sound + "add_ammo");
        return weapon;
    }
}
