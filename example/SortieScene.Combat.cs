using Make = Build;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using Movement = EnemyBehaviourRefactor.MovementType;
using Attack = EnemyBehaviourRefactor.AttackBehaviour;
using Shot = EnemyWeapon.EnemyProjectileType;
using Firing = PlayerWeapon.FiringType;

public static partial class SortieScene
{
    /// <summary>
    /// The combat area (x 20..60, z -10..10): pickups, destructibles, enemies, a wall and a secret.
    /// </summary>
    static void BuildCombat()
    {
        // Pickups built without a position are prefabs, used as the templates for drops.
        Make.Obj("ItemDropPrefabManager").Add<ItemDropPrefabManager>(
            ("apRepairKit", Pickup("ApRepairKit", Item.ItemType.ApRepairKit, 0.2f, null)),
            ("primaryAmmoPack", Pickup("PrimaryAmmoPack", Item.ItemType.PrimaryAmmoPack, 0.5f, null)),
            ("secondaryAmmoPack", Pickup("SecondaryAmmoPack", Item.ItemType.SecondaryAmmoPack, 0.5f, null)),
            ("pickupParent", Make.Obj("Pickups")));
        // This placed kit gives 0.5, more than the 0.2 of a dropped kit.
        Pickup("RepairKit", Item.ItemType.ApRepairKit, 0.5f, new Vector3(22, 1, 0));

        ObjectHealth crate = Destructible("Crate", new Vector3(26, 0, -4), 40, true);
        // The crate returns 5 after death. This relies on respawns being true.
        crate.Set("respawnTime", 5f);
        Drops(crate.gameObject, true, true, true);
        // The debris particle is a child of the crate and plays on each death.
        Make.Get<UnityEvent>(crate, "onDeath").AddListener(Make.Obj("Crate Debris", crate.transform).AddComponent<ParticleSystem>().Play);
        Destructible("Rock", new Vector3(26, 0, 4), 60, false).Set("persistOnDeath", true).Set("invincibilityTime", 0.5f);
        ObjectHealth barrel = Destructible("FuelBarrel", new Vector3(30, 0, 2), 20, false).Set("destroyOnDeath", true);
        // The mask includes Destructible, so the blast also damages nearby crates and rocks.
        Detonate(barrel.gameObject, 100, 6, "Default", "Player", "Destructible");
        // Both supply crates count toward the objective.
        objectiveObjects.Add(Destructible("SupplyCrate A", new Vector3(22, 0, -8), 40, false));
        objectiveObjects.Add(Destructible("SupplyCrate B", new Vector3(26, 0, -8), 40, false));

        // The sentry could chase but stands guard: distance -1 keeps it in place.
        EnemyBehaviourRefactor sentry = Enemy("Sentry", new Vector3(22, 0, 8), 40, 3, 3, 3, Movement.Chase, Attack.None)
            .Set("distanceFromPlayer", -1f);
        Drops(sentry.gameObject, true, false, false);
        objectiveEnemies.Add(sentry);

        // The chaser closes to 3 units; the bomber drives onto the player.
        EnemyBehaviourRefactor chaser = Enemy("Chaser", new Vector3(36, 0, -6), 60, 3, 7, 5, Movement.Chase, Attack.Random)
            .Set("distanceFromPlayer", 3f);
        Weapon(chaser, "Chaser Gun", 0.3f, Shot.Bullet, Firing.Semiautomatic, 10, 1);
        Weapon(chaser, "Chaser Rifle", -0.3f, Shot.Bullet, Firing.Burst, 5, 1);
        Drops(chaser.gameObject, true, true, true);

        EnemyBehaviourRefactor bomber = Enemy("Bomber", new Vector3(38, 0, 7), 40, 5, 7, 3, Movement.Chase, Attack.Simultaneous);
        // The agent is added right after usingNavMesh is set.
        bomber.Set("usingNavMesh", true).Set("distanceFromPlayer", 0f);
        bomber.gameObject.AddComponent<NavMeshAgent>();
        // Once its charge is lit it runs half as fast again; its blast is meant for mechs, not crates.
        Weapon(bomber, "Bomber Charge", 0, Shot.Selfexplosion, Firing.Semiautomatic, 0, 1).Set("movementSpeedMultiplierWhenFiring", 1.5f);
        // The falloff runs from 1 down to 0.2. At the far end of the curve, 150 damage keeps a
        // factor of 0.2, which is 30.
        Detonate(bomber.gameObject, 150, 5, "Default", "Player");

        // Speed 0 and no movement keep it fixed, and the distance -1 keeps it in place.
        EnemyBehaviourRefactor turret = Enemy("Turret", new Vector3(54, 0, 0), 200, 0, 12, 12, Movement.None, Attack.Sequential);
        turret.Set("distanceFromPlayer", -1f);
        Weapon(turret, "Turret Cannon", 0.3f, Shot.Bullet, Firing.Semiautomatic, 25, 1.5f);
        Weapon(turret, "Turret Burst", -0.3f, Shot.Bullet, Firing.Burst, 8, 1);
        // Each spawn picks a random colour.
        turret.GetComponent<EnemyMaterialSet>().Set("randomMaterialOnSpawn", true);
        GameObject popup = Make.UI("TurretPopup", hud);
        popup.AddComponent<Image>().sprite = Sprite.Create("enemy_health");
        popup.Add<Billboard>(("cam", Camera.main.transform));
        turret.gameObject.Add<OverlayUI>(("uiPopup", popup), ("parentLocation", turret.transform));

        GameObject wall = Make.Obj("Wall", null, new Vector3(50, 0, 5));
        wall.Add<BoxCollider>(("center", new Vector3(0, 2, 0)), ("size", new Vector3(1, 4, 6)));
        Make.Mesh(wall, "Wall");

        GameObject secret = Make.Obj("Secret", null, new Vector3(44, 1, -9));
        secret.tag = "Secret";
        // It is a trigger, so the mech passes into it instead of colliding.
        secret.Add<BoxCollider>(("isTrigger", true));
        Make.Mesh(secret, "Secret");
        GameObject found = Make.Text("SecretFoundText", hud, "Secret found!").gameObject;
        // The text stays hidden until OnSecretFound fires.
        found.SetActive(false);
        Make.Get<UnityEvent>(secret.AddComponent<SecretItem>(), "OnSecretFound").AddListener(() => found.SetActive(true));
    }

    /// <summary>
    /// A pickup: a prefab when position is null, else one placed in the scene.
    /// </summary>
    static GameObject Pickup(string name, Item.ItemType type, float value, Vector3? position)
    {
        GameObject go = position == null ? Make.Prefab(name) : Make.Obj(name, null, position.Value);
        go.tag = "Pickup";
        go.Add<BoxCollider>(("isTrigger", true));
        go.Add<Item>(("type", type), ("value", value));
        go.AddComponent<ItemJuicify>();
        // There are two renderers: the body, and a light 0.5 above it.
        var models = new List<MeshRenderer> { Make.Mesh(go), Make.Mesh(Make.Obj(name + " Light", go.transform, Vector3.up * 0.5f)) };
        var materials = new List<Material> { new Material("Pickup Red"), new Material("Pickup Blue"), new Material("Pickup Gold") };
        go.Add<ItemMaterialRandomization>(("materials", materials), ("models", models));
        return go;
    }

    static void Drops(GameObject go, bool repairKit, bool primary, bool secondary)
    {
        Make.Get<object>(go.AddComponent<ItemDrops>(), "itemDrops").Set("apRepairKit", repairKit)
            .Set("primaryAmmoPack", primary).Set("secondaryAmmoPack", secondary);
    }

    static void Detonate(GameObject go, float damage, float range, params string[] layers)
    {
        go.Add<DetonateOnDeath>(("detonationDamage", damage), ("detonationRange", range), ("layerMask", (LayerMask)LayerMask.GetMask(layers)),
            ("detonationDamageFalloff", AnimationCurve.Linear(0, 1, 1, 0.2f)),
            ("detonationParticle", Make.Obj(go.name + " Blast", go.transform).AddComponent<ParticleSystem>()));
    }

    /// <summary>
    /// A destructible on layer Destructible; it is disabled 3 s after death unless set otherwise.
    /// </summary>
    static ObjectHealth Destructible(string name, Vector3 position, float health, bool respawns)
    {
        GameObject go = Make.Obj(name, null, position);
        // Layer 10 is named "Destructible" in Game.Start. The barrel's blast mask depends on that.
        go.layer = 10;
        go.Add<BoxCollider>(("center", Vector3.up), ("size", new Vector3(2, 2, 2)));
        GameObject model = Make.Obj(name + " Model", go.transform);
        Make.Mesh(model, name);
        // Only respawning objects get a NavMeshObstacle. Others pass null.
        return go.Add<ObjectHealth>(("health", health), ("respawns", respawns), ("hasNavMeshObstacle", respawns),
            ("navMeshObstacle", respawns ? go.AddComponent<NavMeshObstacle>() : null), ("objectModel", model),
            ("onHitSound", Make.Sound("Objects/hit")), ("onDeathSound", Make.Sound("Objects/destroyed")),
            ("onRespawnSound", Make.Sound("Objects/respawn")));
    }

    /// <summary>
    /// An enemy facing the spawn: a core, a head that aims, a wreck shown on death, five colours.
    /// </summary>
    static EnemyBehaviourRefactor Enemy(string name, Vector3 position, float armour, float speed, float awareness,
        float targeting, Movement movement, Attack attack)
    {
        GameObject go = Make.Obj(name, null, position);
        go.tag = "Enemy";
        // A yaw of -90 turns the forward axis from +z to -x, toward the spawn side.
        go.transform.rotation = Quaternion.Euler(0, -90, 0);
        go.Add<BoxCollider>(("center", Vector3.up), ("size", new Vector3(2, 2, 2)));
        GameObject core = Make.Obj(name + " Core", go.transform);
        GameObject head = Make.Obj(name + " Head", go.transform, Vector3.up);
        GameObject wreck = Make.Obj(name + " Wreck", go.transform);
        Make.Mesh(wreck, "Wreck");
        wreck.SetActive(false);
        var enemy = go.Add<EnemyBehaviourRefactor>(("awarenessRange", awareness), ("targetingRange", targeting),
            ("movementType", movement), ("attackBehaviour", attack), ("coreModels", new List<GameObject> { core }),
            ("headModels", new List<GameObject> { head }), ("deathModels", new List<GameObject> { wreck }));
        // Current and maximum armour start equal, so every enemy spawns at full armour.
        Make.Get<object>(enemy, "values").Set("enemyName", name).Set("armourPointsCurrent", armour).Set("armourPointsMax", armour)
            .Set("baseSpeed", speed).Set("aimSpeed", 360f);
        List<Material> Colours(string part)
        {
            return new List<Material> { new Material("Green " + part), new Material("Beige " + part), new Material("Black " + part),
                new Material("White " + part), new Material("Grey " + part) };
        }
        go.Add<EnemyMaterialSet>(("models", new List<MeshRenderer> { Make.Mesh(core), Make.Mesh(head) }),
            ("baseMaterial", Colours("Base")), ("headMaterial", Colours("Head")));
        return enemy;
    }

    /// <summary>
    /// A weapon on the enemy's head, its barrel 2 units out in front, outside the enemy's collider.
    /// </summary>
    static EnemyWeapon Weapon(EnemyBehaviourRefactor enemy, string name, float x, Shot shot, Firing firing, float damage, float cooldown)
    {
        // The weapon goes on the first head model, so Enemy must have set headModels beforehand.
        GameObject go = Make.Obj(name, Make.Get<List<GameObject>>(enemy, "headModels")[0].transform, new Vector3(x, 0, 0));
        // The collider reaches 1 unit from the centre, so a barrel at z 2 lies beyond it.
        GameObject barrel = Make.Obj(name + " Barrel", go.transform, new Vector3(0, 0, 2));
        GameObject target = Make.Obj(name + " Target", go.transform);
        EnemyWeapon weapon = go.Add<EnemyWeapon>(("weaponName", name), ("enemy", enemy), ("projectileType", shot), ("firingType", firing),
            ("projectileDamage", damage), ("projectileSpeed", 20f), ("cooldownTriggerPull", cooldown), ("cooldownShot", 0.1f));
        Make.Get<object>(weapon, "wpnObj").Set("gunBarrel", barrel).Set("targetPosition", target);
        // Weapons are added to the enemy's list in call order, for example the Gun before the
        // Rifle.
        Make.Get<List<EnemyWeapon>>(enemy, "weapons").Add(weapon);
        return weapon;
    }
}
