/*
 * Drives the player's mech each frame. The PlayerInput message handlers only record the move
 * vector and button flags, and Update reads them to move the transform, turn the model toward the
 * ground point under the mouse, start boosts and fire both weapons. Armour points are the single
 * health value: DoDamage and RepairDamage change them and send the ratio to the AP bar, and Update
 * starts the death sequence once they reach zero. A boost runs three coroutines that share the
 * speed multiplier, invincibility and cooldown flags. EndSortie sets a flag that makes Update skip
 * all movement, aiming and shooting.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovementInitial : MonoBehaviour
{
    [Header("Objects")]
    [SerializeField] private GameObject playerModel;
    [SerializeField] private GameObject aimingObj;
    [SerializeField] private GameObject aimingReticleUI;
    private PlayerInput playerInput;

    [Header("Player Values")]
    [SerializeField] public float armourPoints = 1000;
    [SerializeField] public float maxAP = 1000;
    [SerializeField] public float baseSpeed = 10f;
    [SerializeField] public float boostSpeedMultiplier = 5f;
    /// <summary>
    /// Sets the length of both the speed burst and the invincibility window. The burst waits in
    /// scaled time and the invincibility in real time.
    /// </summary>
    [SerializeField] public float boostInvincibleTime = 0.3f;
    /// <summary>
    /// Seconds from the start of a boost until another boost is allowed. The value is also handed
    /// to the boost bar when a boost begins.
    /// </summary>
    [SerializeField] public float boostCooldown = 3f;
    [SerializeField] private float timeTillDeathScreen = 3f;
    /// <summary>
    /// Set by OnMove. Update maps x to the transform's local X axis and y to its local Z axis.
    /// </summary>
    public Vector2 moveVal;
    private bool isDead;
    private bool isInvincible;
    private bool canBoost = true;
    /// <summary>
    /// Held state of the boost button. Boost fires whenever this is true and canBoost allows it, so
    /// holding the button boosts again as soon as the cooldown ends.
    /// </summary>
    private bool boostBool;
    /// <summary>
    /// Is 1 normally and boostSpeedMultiplier during a boost. Both the movement in Update and the
    /// Speed readout use it.
    /// </summary>
    private float speedMultiplier = 1f;
    /// <summary>
    /// For example, full stick input (0.6, 0.8) has length 1, which gives 10 at baseSpeed 10, or 50
    /// while a 5x boost is active.
    /// </summary>
    private float currentSpeed;

    /// <summary>
    /// Set by OnFireRight and read every frame by ShootRight.
    /// </summary>
    [HideInInspector] public bool shootRightBool;
    [HideInInspector] public bool shootLeftBool;
    /// <summary>
    /// Latch for non-automatic weapons. It is cleared after the first Shoot call of a press and set
    /// again only when the button is released.
    /// </summary>
    private bool canShootRight = true;
    private bool canShootLeft = true;

    /// <summary>
    /// Held state of the activate button, public so other components can poll it.
    /// </summary>
    [HideInInspector] public bool activate;

    [SerializeField] public PlayerWeapon primaryWeapon;
    [SerializeField] public PlayerWeapon secondaryWeapon;
    

    [SerializeField] private PlayerSoundEvents soundEvents;

    [SerializeField] private LayerMask groundMask;

    [SerializeField] private GameObject deathScreen;
    [SerializeField] private ApBar apBar;
    [SerializeField] private BoostBar boostBar;

    [SerializeField] private TextMeshProUGUI damageText;

    [Space(5)]
    private Camera mainCamera;

    [SerializeField] private MenuButtonFunctions mbf;

    [SerializeField] private GlobalStatsManager statsManager;

    /// <summary>
    /// Set by EndSortie; nothing in this class clears it.
    /// </summary>
    private bool sortieComplete;


    /// <summary>
    /// Switches to the Player action map and locks and hides the cursor for mouse aiming. It also
    /// resumes the stats timer, which EndSortie pauses.
    /// </summary>
    private void Start()
    {
        mainCamera = Camera.main;
        playerInput = GetComponent<PlayerInput>();
        playerInput.SwitchCurrentActionMap("Player");
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        statsManager.ResumeTimer();
    }
    /// <summary>
    /// Takes one of three paths each frame: start the death sequence on the first frame without
    /// armour, do nothing once dead, or run movement, boost, aiming and shooting unless the sortie
    /// is complete.
    /// </summary>
    private void Update()
    {
        // Dead sets isDead before its first yield, so this branch runs for a single frame only.
        if(!GetAlive() && !isDead)
        {
            StartCoroutine(Dead());
        }
        else if(!GetAlive() && isDead)
        {
            return;
        }
        else
        {
            if(sortieComplete)
            {
                return;
            }
            else
            {
                // Translate works in the transform's local space. Multiplying by deltaTime makes
                // baseSpeed a per-second rate.
                transform.Translate(baseSpeed * speedMultiplier * Time.deltaTime * new Vector3(moveVal.x, 0, moveVal.y));
                currentSpeed = Vector3.Magnitude(baseSpeed * speedMultiplier * moveVal);
                // Boost runs after the Translate above, so a newly started boost first changes the
                // speed on the next frame.
                Boost();
                Aim();
                ShootRight();
                ShootLeft();
            }
            
        }


    }
    #region Damage & Damage related functions
    /// <summary>
    /// Subtracts the damage with no floor, so armour can go below zero. It then shows the amount
    /// briefly and sends both the remaining and the lost fraction to the AP bar.
    /// </summary>
    public void DoDamage(float damage)
    {
        
        // Once dead, armour is held at zero and no damage text or bar update happens.
        if(isDead == true)
        {
            armourPoints = 0;
            return;
        }

        armourPoints -= damage;
        damageText.text = "-" + damage.ToString();
        StartCoroutine(DamageNumber());
        // Sends damage / maxAP as well, for example 250 damage against maxAP 1000 gives 0.25.
        UpdateAPBar(damage);
        
    }
    /// <summary>
    /// Adds armour clamped to maxAP. For example, 900 of 1000 plus a 250 repair sums to 1150, which
    /// is clamped to 1000. A dead player stays at zero, so a repair cannot revive them.
    /// </summary>
    public void RepairDamage(float damage)
    {
        
        if(isDead == true)
        {
            armourPoints = 0;
            return;
        }


        if(armourPoints + damage >= maxAP)
        {
            armourPoints = maxAP;
        }
        else
        {
            armourPoints += damage;
        }
        UpdateAPBar();
    }
    /// <summary>
    /// Exactly zero counts as dead.
    /// </summary>
    public bool GetAlive()
    {
        if(armourPoints <= 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Sends the armour fraction, for example 750 of 1000 as 0.75.
    /// </summary>
    private void UpdateAPBar()
    {
        apBar.SetAP(armourPoints / maxAP);
    }
    private void UpdateAPBar(float damage)
    {
        apBar.SetAP(armourPoints / maxAP, damage / maxAP);
    }

    /// <summary>
    /// Counts the death in both the lifetime and the sortie stats and saves them at once. It then
    /// waits timeTillDeathScreen seconds of scaled time before showing the death screen and freeing
    /// the cursor.
    /// </summary>
    IEnumerator Dead()
    {
        isDead = true;
        statsManager.PlayerDeaths++;
        statsManager.PlayerDeathsCurrentSortie++;
        statsManager.SaveData();
        UpdateAPBar();
        yield return new WaitForSeconds(timeTillDeathScreen);
        deathScreen.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    
    #endregion
    #region Boosting
    /// <summary>
    /// Clears canBoost first so later frames skip this block until BoostCooldown sets it again.
    /// </summary>
    private void Boost()
    {
       if(boostBool == true && canBoost == true)
       {
            canBoost = false;
            RuntimeManager.PlayOneShotAttached(soundEvents.boost, gameObject);
            StartCoroutine(BoostMove());
            StartCoroutine(BoostIFrames());
            boostBar.SetBoost(boostCooldown);
            StartCoroutine(BoostCooldown());
       }
    }
    /// <summary>
    /// Resets the multiplier to exactly 1 afterward rather than restoring an earlier value.
    /// </summary>
    IEnumerator BoostMove()
    {
        speedMultiplier = boostSpeedMultiplier;

        
        yield return new WaitForSeconds(boostInvincibleTime);

        speedMultiplier = 1f;
    }
    IEnumerator BoostIFrames()
    {
        isInvincible = true;

        

        // Waits in real time, so the invincibility length does not change with Time.timeScale.
        yield return new WaitForSecondsRealtime(boostInvincibleTime);

        isInvincible = false;
    }

    /// <summary>
    /// Starts together with the burst, so with cooldown 3 and burst 0.3 the player can boost again
    /// 2.7 seconds after the burst ends. The reset sound plays when the boost is ready.
    /// </summary>
    IEnumerator BoostCooldown()
    {
        yield return new WaitForSeconds(boostCooldown);

        canBoost = true;

        RuntimeManager.PlayOneShotAttached(soundEvents.boostReset, gameObject);
    }

    /// <summary>
    /// Shows the damage text for one second of scaled time.
    /// </summary>
    IEnumerator DamageNumber()
    {
        damageText.enabled = true;

        yield return new WaitForSeconds(1f);

        damageText.enabled = false;
    }
    #endregion
    #region Aiming and shooting

    /// <summary>
    /// Returns early while paused, so the model keeps its last facing.
    /// </summary>
    private void Aim()
    {
        if (mbf.IsPaused)
        {
            return;
        }
        else
        {
            Ray cameraRay = mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only rays that hit the ground mask move the target. Otherwise the target stays where
            // it was and the model keeps facing it.
            if(Physics.Raycast(cameraRay, out hit, Mathf.Infinity, groundMask)) 
            {
                aimingObj.transform.position = hit.point + new Vector3(0, 1, 0);
                aimingReticleUI.transform.position = Input.mousePosition;
            }

            Vector3 aimDirection = aimingObj.transform.position - playerModel.transform.position;
            // Dropping the height difference turns the model only around the vertical axis.
            aimDirection.y = 0;
            playerModel.transform.forward = aimDirection;
        }
        
    }




    /// <summary>
    /// Automatic weapons call Shoot on every frame the button is held and rely on the weapon's own
    /// cooldowns. Other firing types get one Shoot call per press, because the latch resets only on
    /// release.
    /// </summary>
    private void ShootRight()
    {
        if(shootRightBool == true && canShootRight == true)
        {
            primaryWeapon.Shoot();
            if(primaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
            {
                canShootRight = false;
            }
            
        }
        else if(shootRightBool == false && primaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
        {
            canShootRight = true;
        }
        return;
    }
    /// <summary>
    /// Works the same as ShootRight, for the secondary weapon and the left button.
    /// </summary>
    private void ShootLeft()
    {
        if(shootLeftBool == true && canShootLeft == true)
        {
            secondaryWeapon.Shoot();
            if(secondaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
            {
                canShootLeft = false;
            }
            
        }
        else if(shootLeftBool == false && secondaryWeapon.FireType != PlayerWeapon.FiringType.Automatic)
        {
            canShootLeft = true;
        }
        return;
    }
    #endregion
    #region Enemy Bullet Damage
    /// <summary>
    /// Only enemy bullets hurt the player. During boost invincibility they play a shield sound
    /// instead of dealing damage.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.TryGetComponent(out BulletController bullet) && bullet.EnemyBullet == true)
        {
            if(isInvincible == true)
            {
                RuntimeManager.PlayOneShotAttached(soundEvents.playerShieldHit, gameObject);
            }
            else
            {
                DoDamage(other.gameObject.GetComponent<BulletController>().ProjectileDamage);
            }
        }
    }

    IEnumerator InvincibleOnHit()
    {
        isInvincible = true;
        
        yield return new WaitForSeconds(0.01f);
        
        isInvincible = false;
    }
    #endregion

    /// <summary>
    /// Not gated by pause, unlike the boost, fire and activate handlers.
    /// </summary>
    private void OnMove(InputValue value)
    {
        moveVal = value.Get<Vector2>();
    }

    /// <summary>
    /// While paused the stored state is left unchanged, so a button held when pause began still
    /// counts as held until a new press or release arrives.
    /// </summary>
    private void OnBoost(InputValue value)
    {
        if(mbf.IsPaused)
        {
            return;
        }
        else
        {
            if (value.isPressed == true)
            {
                boostBool = true;
            }
            else
            {
                boostBool = false;
            }
        }

    }
    /// <summary>
    /// Read-only view of the speed computed in the last Update.
    /// </summary>
    public float Speed => currentSpeed;
    private void OnFireRight(InputValue value)
    {
        if (mbf.IsPaused)
        {
            return;
        }
        else
        {
            if (value.isPressed == true)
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
        if (mbf.IsPaused)
        {
            return;
        }
        else
        {
            if (value.isPressed == true)
            {
                shootLeftBool = true;
            }
            else
            {
                shootLeftBool = false;
            }
        }
    }
    private void OnActivate(InputValue value)
    {
        if (mbf.IsPaused)
        {
            return;
        }
        else
        {
            if (value.isPressed == true)
            {
                activate = true;
            }
            else
            {
                activate = false;
            }
        }
    }

    /// <summary>
    /// Acts on the press only, so one tap toggles pause once.
    /// </summary>
    private void OnPause(InputValue value)
    {
        if (value.isPressed == true)
        {
            if (mbf.IsPaused)
            {
                mbf.Resume();
            }
            else if(mbf.IsPaused == false)
            {
                mbf.OnPause();
            }
            
        }
    }

    /// <summary>
    /// Stops the stats timer. From the next frame Update returns early, although input handlers
    /// still record values.
    /// </summary>
    public void EndSortie()
    {
        sortieComplete = true;

        statsManager.PauseTimer();
    }
}
