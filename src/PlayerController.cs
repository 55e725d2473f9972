/*
 * Moves, aims and fires for the player mech each frame, using the PlayerInput, CharacterController
 * and camera found in Start, which must run before Update. PlayerInput message handlers such as
 * OnBoost and OnFireRight only set flags, and Update reads those flags in a fixed order: movement,
 * boost, aim, then both weapons. Armour is shared state: DoDamage and RepairDamage change it,
 * GetAlive reads it, and Update starts the death coroutine once it reaches zero or below. Flags
 * gathered during play are checked by EndSortie, which also stops all further input handling.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Users;
using UnityEngine.UI;
using FMODUnity;

// controls the player movement and actions
public class PlayerController : MonoBehaviour
{
    // input from controls
    public Vector2 moveVal;
    /// <summary>
    /// World-space velocity rebuilt every frame by the active move method. MoveOld stores the
    /// stick's forward part in y, while Move stores it in z.
    /// </summary>
    public Vector3 userInput;
    /// <summary>
    /// Smoothed move direction kept between frames; Move eases it toward the stick input.
    /// </summary>
    Vector3 direction;

    /// <summary>
    /// Both movement methods read this action's Vector2 directly each frame.
    /// </summary>
    public InputActionReference move;

    // private references
    Camera mainCamera;
    PlayerInput playerInput;
    CharacterController controller;
    /// <summary>
    /// Looked up in Start. When present, its Mech takes priority over manualPlayerStats.
    /// </summary>
    private PersistentPlayerData persistentPlayerData;

    // movement types
    public enum MovementType
    {
        /// <summary>
        /// Update runs MoveOld for Initial and Move for Revised.
        /// </summary>
        Initial,
        Revised
    }

    // parameters
    [Space(5)]
    [HeaderAttribute("Objects")]
    [SerializeField]
    private PlayerStats manualPlayerStats;
    [Space(5)]
    [SerializeField]
    private GameObject playerModelParent;
    [SerializeField]
    private GameObject playerMechModel;
    [SerializeField]
    private GameObject aimingObject;
    [SerializeField]
    private GameObject aimingReticleUI;
    [Space(5)]
    [HeaderAttribute("Weapons")]
    [SerializeField]
    public PlayerWeapon primaryWeapon;
    [SerializeField]
    public PlayerWeapon secondaryWeapon;
    [Space(5)]
    public MovementType movementType = MovementType.Revised; // default to new movement
    [SerializeField]
    private PlayerValues values;
    [Space(5)]
    [SerializeField]
    private PlayerUiMisc uiAndMisc;
    [Space(5)]
    [SerializeField]
    private PlayerSFX sfx;

    // control schemes
    const string gamepadScheme = "Controller";
    /// <summary>
    /// These must equal the control scheme names in the PlayerInput asset, because Update compares
    /// currentControlScheme against them.
    /// </summary>
    const string mouseScheme = "Keyboard & Mouse";
    /// <summary>
    /// Starts as the mouse scheme, so the first mouse frame does not warp the cursor.
    /// </summary>
    string previousScheme = mouseScheme;

    // acceleration
    public float acceleration = 8f;
    /// <summary>
    /// Virtual cursor speed in pixels per second at full stick. At 500 and 60 fps, a full push
    /// moves it about 8.3 pixels per frame.
    /// </summary>
    public float aimSensitivityGamepad = 500f;
    // cursor padding
    float cursorPadding = 16f;
    /// <summary>
    /// Only MoveOld reads this; Move always applies its own downward push.
    /// </summary>
    bool hasGravity = true;

    // check whether player is dead
    bool isDead = false;
    // check if boost is ready
    bool canBoost = true;
    // iframes when boosting
    bool isInvincible = false;
    // if weapons should fire
    bool canShootRight = true;
    /// <summary>
    /// Latches that let a non-automatic weapon fire once per press. They are cleared on the shot
    /// and restored on release.
    /// </summary>
    bool canShootLeft = true;
    // boost movement
    bool boostBool = false;
    /// <summary>
    /// Stays at 1 except while BoostMove runs, when it holds boostSpeedMultiplier.
    /// </summary>
    float speedMultiplier = 1.0f;
    // check if sortie is over, stops movement
    bool sortieComplete = false;

    // achievements
    bool hasNotTakenDamage = true;
    /// <summary>
    /// Read by EndSortie; nothing in this class clears it.
    /// </summary>
    internal bool hasNotPickedUpAmmo = true;
    /// <summary>
    /// Cleared by the first boost and checked in EndSortie.
    /// </summary>
    bool hasNotDashed = true;

    [HideInInspector]
    // weapon stats
    public PlayerStats playerStats;
    /// <summary>
    /// Set true on press and false on release by OnFireRight; ShootRight reads it every frame.
    /// </summary>
    [HideInInspector]
    public bool shootRightBool = false;
    [HideInInspector]
    public bool shootLeftBool = false;
    /// <summary>
    /// Held true while the activate button is down and set false on release.
    /// </summary>
    [HideInInspector]
    public bool activate = false;

    /// <summary>
    /// Horizontal speed from the last move, exposed through Speed.
    /// </summary>
    private float currentSpeed;

    private void Start()
    {
        mainCamera = Camera.main;
        // If this is null and manualPlayerStats is also unset, LoadPlayer is skipped and values
        // keeps its inspector settings.
        persistentPlayerData = FindObjectOfType<PersistentPlayerData>();
        // find player stats, prioritising persistent data
        if (persistentPlayerData != null)
        {
            playerStats = persistentPlayerData.Mech;
        } else if (manualPlayerStats != null)
        {
            playerStats = manualPlayerStats;
        }

        // only if player stats has been found
        if (playerStats != null)
        {
            LoadPlayer(playerStats);
        }
        
        playerInput = GetComponent<PlayerInput>();

        // switch default action map between menu and player
        playerInput.SwitchCurrentActionMap("Player");

        controller = GetComponent<CharacterController>();
        currentMouse = Mouse.current;

        // A software mouse that the gamepad stick drives. It is added as an input device once, or
        // re-added if it was removed.
        if (virtualMouse == null)
        {
            virtualMouse = (Mouse)InputSystem.AddDevice("VirtualMouse");
        }
        else if (!virtualMouse.added)
        {
            InputSystem.AddDevice(virtualMouse);
        }

        // Pairing gives this player's input user the virtual mouse as one of its devices.
        InputUser.PerformPairingWithDevice(virtualMouse, playerInput.user);

        // The hardware cursor is confined and hidden; aimingReticleUI shows the aim point instead.
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = false;
        if (uiAndMisc.GSM == null)
        {
            uiAndMisc.GSM = FindObjectOfType<GlobalStatsManager>();
        }
        // Matched by PauseTimer in EndSortie.
        uiAndMisc.GSM.ResumeTimer();
    }

    /// <summary>
    /// Replaces the placeholder mech with the stats' model and copies the stats into values.
    /// DestroyImmediate is used in the editor; Destroy is deferred until the end of the frame.
    /// </summary>
    private void LoadPlayer(PlayerStats stats)
    {
        if (Application.isEditor)
        {
            DestroyImmediate(playerMechModel);
        }
        else
        {
            Destroy(playerMechModel);
        }
        GameObject newMech = Instantiate(stats.mechModel, playerModelParent.transform);
        newMech.transform.localPosition = Vector3.zero;
        newMech.transform.localRotation = Quaternion.identity;
        // The new instance and every child get layer 8 and the Player tag, because an instantiated
        // prefab keeps its own layer and tag.
        newMech.layer = 8;
        newMech.tag = "Player";
        SetLayerAllChildren(newMech.transform, 8, "Player");

        playerMechModel = newMech;

        values.armourPointsMax = stats.maximumArmourPoints;
        // Starts the player at full armour.
        values.armourPointsCurrent = values.armourPointsMax;
        values.baseSpeed = stats.baseSpeed;
        values.timeToReachMaxSpeed = stats.timeToReachMaxSpeed;
        values.boostSpeedMultiplier = stats.boostSpeedMultiplier;
        values.boostInvincibleTime = stats.boostInvincibleTime;
        values.boostCooldown = stats.boostCooldownTime;
    }
    private void SetLayerAllChildren(Transform root, int layer, string tag)
    {
        // includeInactive also retags disabled parts. The result includes root itself.
        var children = root.GetComponentsInChildren<Transform>(includeInactive: true);
        foreach (var child in children)
        {
            child.gameObject.layer = layer;
            child.gameObject.tag = tag;
        }
    }

    private void Update()
    {
        // check if player is alive
        if (!GetAlive() && !isDead)
        {
            StartCoroutine(Dead());
            return;
        }
        else if (!GetAlive() && isDead)
        {
            return;
        }

        // stop input - for end of sortie
        if (sortieComplete)
        {
            return;
        }

        // check movement type
        switch (movementType)
        {
            // two options for movement
            case MovementType.Initial:
                MoveOld();
                break;
            case MovementType.Revised:
                Move();
                break;
        }

        // boost based on input
        Boost();

        // aiming
        if (playerInput.currentControlScheme == mouseScheme)
        {
            // When switching to the mouse, the real cursor is warped to the virtual mouse's
            // position, and switching to the gamepad copies it the other way, so the aim point
            // does not jump.
            if (previousScheme != mouseScheme)
            {
                currentMouse.WarpCursorPosition(virtualMouse.position.ReadValue());
                previousScheme = mouseScheme;
            }
            Aim();
        }
        else if (playerInput.currentControlScheme == gamepadScheme)
        {
            if (previousScheme != gamepadScheme)
            {
                InputState.Change(virtualMouse.position, currentMouse.position.ReadValue());
                previousScheme = gamepadScheme;
            }
            AimThumbstick();
        }

        // shooting right weapon
        ShootRight();

        // shooting left weapon
        ShootLeft();
    }

    /// <summary>
    /// Raw input with no smoothing, in world axes. Example: baseSpeed 10 and stick (1,0) give
    /// userInput (10,0,0), which at a 0.016 s frame moves 0.16 units along x. A fall of -4 per
    /// second applies only when airborne.
    /// </summary>
    private void MoveOld()
    {
        // set gravity to nil if on the ground
        float fall = 0;
        if (hasGravity && !controller.isGrounded)
            fall = -4f;

        // basic movement system
        userInput = speedMultiplier * values.baseSpeed * move.action.ReadValue<Vector2>();
        currentSpeed = userInput.magnitude;

        controller.Move(Time.deltaTime * new Vector3(userInput.x, fall, userInput.y));

    }

    // new idea for movement for less snapping to corners
    private void Move()
    {
        // Applied every frame, grounded or not, to keep the controller pressed down.
        float fall = -100f;

        // move towards input velocity
        // set input direction vector
        Vector3 input = new Vector3(move.action.ReadValue<Vector2>().x, 0, move.action.ReadValue<Vector2>().y);
        // move current direction towards input direction
        direction = Vector3.MoveTowards(direction, input, acceleration * Time.deltaTime);
        // TransformVector applies this object's rotation and scale, so input is relative to the
        // player's orientation.
        userInput = speedMultiplier * values.baseSpeed * transform.TransformVector(direction);
        // Leaves out the fall component, so Speed reflects ground speed only.
        currentSpeed = new Vector2(userInput.x, userInput.z).magnitude;

        controller.Move(Time.deltaTime * new Vector3(userInput.x, fall, userInput.z));
    }

    public float Speed
    {
        get { return currentSpeed; }
    }

    private void OnMove(InputValue value)
    {
        // Stores the stick value; the move methods read the action directly instead.
        moveVal = value.Get<Vector2>();
    }

    /// <summary>
    /// Runs every frame while the button is held, so a held button boosts again as soon as the
    /// cooldown ends. BoostMove and BoostIFrames both wait boostInvincibleTime, so speed and
    /// invincibility end together.
    /// </summary>
    private void Boost()
    {
        // start boost based on bools
        if (boostBool && canBoost)
        {
            // play sound event
            RuntimeManager.PlayOneShotAttached(sfx.Boost, gameObject);

            // start coroutine for boost, iframe and cooldown
            StartCoroutine(BoostMove());
            StartCoroutine(BoostIFrames());
            // The bar is given the full cooldown length to count down.
            uiAndMisc.boostBar.SetBoost(values.boostCooldown);
            StartCoroutine(BoostCooldown());

            // Stops the next frame from starting a second boost before BoostCooldown restores it.
            canBoost = false;

            hasNotDashed = false;
        }
    }

    /// <summary>
    /// A press is ignored while paused; a release is always taken.
    /// </summary>
    private void OnBoost(InputValue value)
    {
        // if pause menu not open, or button let go
        if (!uiAndMisc.MBF.IsPaused || !value.isPressed)
        {
            // if button pressed
            if (value.isPressed)
            {
                boostBool = true;
            }
            else
            {
                boostBool = false;
            }
        }
    }

    // increases movement speed for set duration
    IEnumerator BoostMove()
    {
        speedMultiplier = values.boostSpeedMultiplier;
        yield return new WaitForSeconds(values.boostInvincibleTime);
        speedMultiplier = 1.0f;
    }

    // iframes during boost
    IEnumerator BoostIFrames()
    {
        isInvincible = true;
        yield return new WaitForSeconds(values.boostInvincibleTime);
        isInvincible = false;
    }

    // cooldown until the player can boost again
    IEnumerator BoostCooldown()
    {
        // Counted from the start of the boost, not its end.
        yield return new WaitForSeconds(values.boostCooldown);
        canBoost = true;
        RuntimeManager.PlayOneShotAttached(sfx.BoostReset, gameObject);
    }

    /// <summary>
    /// Aims from the mouse position, read through the legacy Input.mousePosition. Does nothing
    /// while paused.
    /// </summary>
    private void Aim()
    {
        if (!uiAndMisc.MBF.IsPaused)
        {
            // get current position of mouse and convert to ray to world space
            // ray cast to the ground layer
            // ground layer must include the mouse plane
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            // If the ray misses groundMask, aimingObject stays where it was and the model still
            // turns toward it.
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, uiAndMisc.GroundMask))
            {
                // move aiming target
                aimingObject.transform.position = hit.point + new Vector3(0, playerModelParent.transform.position.y, 0);
                // move aim reticle
                aimingReticleUI.transform.position = Input.mousePosition;
            }

            // rotate player to aiming vector direction
            Vector3 targetDirection = aimingObject.transform.position - playerModelParent.transform.position;
            targetDirection.y = playerModelParent.transform.position.y;
            playerModelParent.transform.forward = targetDirection;
            // Only the yaw is kept, so the model turns flat about the vertical axis whatever y the
            // direction had.
            playerModelParent.transform.rotation = Quaternion.Euler(0, playerModelParent.transform.rotation.eulerAngles.y, 0);
        }
    }

    // update aim based on input from gamepad - new type of controls
    Mouse virtualMouse;
    /// <summary>
    /// The physical mouse captured in Start.
    /// </summary>
    Mouse currentMouse;
    private void AimThumbstick()
    {
        // Aiming is skipped entirely when there is no virtual mouse or no gamepad.
        if (virtualMouse == null || Gamepad.current == null)
        {
            return;
        }

        if (!uiAndMisc.MBF.IsPaused)
        {
            Vector2 deltaValue = Gamepad.current.rightStick.ReadValue();
            deltaValue *= aimSensitivityGamepad * Time.deltaTime;

            Vector2 currentPosition = virtualMouse.position.ReadValue();
            Vector2 newPosition = currentPosition + deltaValue;

            // Keeps the cursor cursorPadding pixels inside the screen. On a 1920 px wide screen, x
            // stays between 16 and 1904.
            newPosition.x = Mathf.Clamp(newPosition.x, cursorPadding, Screen.width - cursorPadding);
            newPosition.y = Mathf.Clamp(newPosition.y, cursorPadding, Screen.height - cursorPadding);

            // Writes both controls into the virtual mouse's state so that they report the new
            // cursor.
            InputState.Change(virtualMouse.position, newPosition);
            InputState.Change(virtualMouse.delta, deltaValue);

            // get current position of mouse and convert to ray to world space
            // ray cast to the ground layer
            // ground layer must include the mouse plane
            Ray ray = mainCamera.ScreenPointToRay(newPosition);
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, uiAndMisc.GroundMask))
            {
                // move aiming target
                aimingObject.transform.position = hit.point + new Vector3(0, playerModelParent.transform.position.y, 0);
                // move aim reticle
                aimingReticleUI.transform.position = newPosition;
            }

            // rotate player to aiming vector direction
            Vector3 targetDirection = aimingObject.transform.position - playerModelParent.transform.position;
            targetDirection.y = playerModelParent.transform.position.y;
            playerModelParent.transform.forward = targetDirection;
            playerModelParent.transform.rotation = Quaternion.Euler(0, playerModelParent.transform.rotation.eulerAngles.y, 0);
        }
    }

    /// <summary>
    /// An Automatic weapon calls Shoot every frame the flag is set. Any other type fires once: the
    /// latch drops after the shot and returns only when the flag clears.
    /// </summary>
    private void ShootRight()
    {
        if (shootRightBool && canShootRight)
        {
            primaryWeapon.Shoot();

            if (primaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
            {
                canShootRight = false;
            }
        }
        else if (!shootRightBool)
        {
            if (primaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
            {
                canShootRight = true;
            }
        }
    }

    /// <summary>
    /// Same rule as ShootRight, applied to secondaryWeapon.
    /// </summary>
    private void ShootLeft()
    {
        if (shootLeftBool && canShootLeft)
        {
            secondaryWeapon.Shoot();

            if (secondaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
            {
                canShootLeft = false;
            }
        }
        else if (!shootLeftBool)
        {
            if (secondaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
            {
                canShootLeft = true;
            }
        }
    }

    /// <summary>
    /// Presses during pause are ignored, but a release always clears the flag, so the button is not
    /// stuck on after resuming.
    /// </summary>
    private void OnFireRight(InputValue value)
    {
        // if pause menu not open, or button let go
        if (!uiAndMisc.MBF.IsPaused || !value.isPressed)
        {
            // if button pressed
            if(value.isPressed)
            {
                shootRightBool = true;
            }
            else
            {
                shootRightBool = false;
            }
        }
    }
    private void OnFireLeft(InputValue value)
    {
        // if pause menu not open, or button let go
        if (!uiAndMisc.MBF.IsPaused || !value.isPressed)
        {
            // if button pressed
            if (value.isPressed)
            {
                shootLeftBool = true;
            }
            else
            {
                shootLeftBool = false;
            }
        }
    }

    /// <summary>
    /// Same pause rule as the fire handlers.
    /// </summary>
    private void OnActivate(InputValue value)
    {
        // if pause menu not open, or button let go
        if (!uiAndMisc.MBF.IsPaused || !value.isPressed)
        {
            // if button pressed
            if (value.isPressed)
            {
                activate = true;
            }
            else
            {
                activate = false;
            }
        }
    }

    // armour checks
    public float GetCurrentAP()
    {
        return values.armourPointsCurrent;
    }

    public float GetMaxAP()
    {
        return values.armourPointsMax;
    }

    /// <summary>
    /// Armour is not clamped and can go negative, for example 250 − 300 = −50; GetAlive treats any
    /// value of zero or below as dead.
    /// </summary>
    public void DoDamage(float damage)
    {
        // if player is dead, stop function
        if (isDead)
        {
            // After death, armour is pinned to zero so the bar stays empty.
            values.armourPointsCurrent = 0;
            return;
        }
        hasNotTakenDamage = false;
        values.armourPointsCurrent -= damage;
        uiAndMisc.DamageText.text = "-" + damage;
        StartCoroutine(DamageNumber());
        // Passes the damage so the bar can show the lost chunk as a fraction of max.
        UpdateAPBar(damage);
    }

    public void RepairDamage(float damage)
    {
        // if player is dead, stop function
        if (isDead)
        {
            values.armourPointsCurrent = 0;
            return;
        }
        // Caps armour at max. Example: max 500, current 450 and repair 100 give 500.
        if (values.armourPointsCurrent + damage >= values.armourPointsMax)
        {
            values.armourPointsCurrent = values.armourPointsMax;
        }
        else
        {
            values.armourPointsCurrent = values.armourPointsCurrent + damage;
        }
        UpdateAPBar();
    }

    void UpdateAPBar()
    {
        uiAndMisc.apBar.SetAP(values.armourPointsCurrent / values.armourPointsMax);
    }

    void UpdateAPBar(float damage)
    {
        // The second value is damage over max, for example 50 / 500 = 0.1.
        uiAndMisc.apBar.SetAP(values.armourPointsCurrent / values.armourPointsMax, damage / values.armourPointsMax);
    }

    public bool GetAlive()
    {
        if (values.armourPointsCurrent <= 0)
        {
            return false;
        }
        else 
        {
            return true;
        }
    }

    /// <summary>
    /// Only enemy bullets cause damage. While invincible, a hit plays the shield sound instead.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<BulletController>())
        {
            if (other.gameObject.GetComponent<BulletController>().EnemyBullet)
            {
                if (isInvincible)
                {
                    RuntimeManager.PlayOneShotAttached(sfx.PlayerShieldHit, gameObject);
                    return;
                }
                DoDamage(other.gameObject.GetComponent<BulletController>().ProjectileDamage);
            }
        }
    }

    IEnumerator DamageNumber()
    {
        uiAndMisc.DamageText.enabled = true;
        yield return new WaitForSeconds(1f);
        uiAndMisc.DamageText.enabled = false;
    }

    /// <summary>
    /// The death counts are saved straight away, the death screen appears after TimeToDeathScreen
    /// seconds, and the cursor is freed for that menu.
    /// </summary>
    IEnumerator Dead() 
    {
        isDead = true;
        uiAndMisc.GSM.PlayerDeaths++;
        uiAndMisc.GSM.PlayerDeathsCurrentSortie++;
        uiAndMisc.GSM.SaveData();
        UpdateAPBar();
        yield return new WaitForSeconds(uiAndMisc.TimeToDeathScreen);
        uiAndMisc.DeathScreen.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void EndSortie()
    {
        // check achievements on sortie success
        if (values.armourPointsCurrent <= 100)
        {
            uiAndMisc.GSM.UnlockAchievement(AchievementManager.AchievementsEnum.CuttingItClose);
        }
        if (hasNotTakenDamage)
        {
            uiAndMisc.GSM.UnlockAchievement(AchievementManager.AchievementsEnum.FlawlessCowboy);
        }
        if (hasNotPickedUpAmmo)
        {
            uiAndMisc.GSM.UnlockAchievement(AchievementManager.AchievementsEnum.NotPostScarcityYet);
        }
        if (hasNotDashed)
        {
            uiAndMisc.GSM.UnlockAchievement(AchievementManager.AchievementsEnum.VTwoSnail);
        }
        // Update returns early from now on, so movement, aim and firing stop.
        sortieComplete = true;
        uiAndMisc.GSM.PauseTimer();
    }

    private void OnApplicationQuit()
    {
        // Removes the virtual mouse device added in Start.
        InputSystem.RemoveDevice(virtualMouse);
    }

    /// <summary>
    /// Pause toggles even while paused, unlike the other handlers, which ignore presses during pause.
    /// </summary>
    private void OnPause(InputValue value)
    {
        // if pause is pressed
        if (value.isPressed)
        {
            // if pause menu not open, open
            if (!uiAndMisc.MBF.IsPaused)
            {
                uiAndMisc.MBF.OnPause();
            }
            // if pause menu open, close
            else
            {
                uiAndMisc.MBF.Resume();
            }
        }
    }
}

/// <summary>
/// Inspector-serialized FMOD event references grouped under headings. The properties wrap the
/// private fields; the controller plays Boost, BoostReset and PlayerShieldHit.
/// </summary>
[System.Serializable]
class PlayerSFX
{
    [HeaderAttribute("Movement")]
    [SerializeField] private EventReference movement;
    [SerializeField] private EventReference boost;
    [SerializeField] private EventReference turning;

    [HeaderAttribute("Combat")]
    [SerializeField] private EventReference playerHit;
    [SerializeField] private EventReference playerDeath;
    [SerializeField] private EventReference playerShieldHit;

    [HeaderAttribute("UI")]
    [SerializeField] private EventReference healthCritical;
    [SerializeField] private EventReference boostReset;

    public EventReference Movement
    {
        get { return movement; }
        set { movement = value; }
    }
    public EventReference Boost
    {
        get { return boost; }
        set { boost = value; }
    }
    public EventReference Turning
    {
        get { return turning; }
        set { turning = value; }
    }
    public EventReference PlayerHit
    {
        get { return playerHit; }
        set { playerHit = value; }
    }
    public EventReference PlayerDeath
    {
        get { return playerDeath; }
        set { playerDeath = value; }
    }
    public EventReference PlayerShieldHit
    {
        get { return playerShieldHit; }
        set { playerShieldHit = value; }
    }
    public EventReference HealthCritical
    {
        get { return healthCritical; }
        set { healthCritical = value; }
    }
    public EventReference BoostReset
    {
        get { return boostReset; }
        set { boostReset = value; }
    }
}
