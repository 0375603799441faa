/*
 * Drives one pooled enemy. InitUnit sets its stats, health bar and sprite depth, then starts
 * DefineActionState polling every half second. That poll picks Move and Shoot flags from the
 * distance to the first enemy target, and AssignNewStatus turns the flags into animator bools,
 * moveAllowed and the walk sound. FixedUpdate walks the enemy left and fires on a timer, while
 * Update moves it through the shadowStatus stages and charges the player once it passes x = -10.
 * Slows, bashes and heals are coroutines started by name, so a repeat can stop and restart them;
 * Die fades the sprite out and then returns the object to FastPoolManager.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour
{
    //enemy status
    private Status            unitStatus;

    [Header("Objects")]
    [SerializeField]
    private DBUnits           DBUnitsScript;
    [SerializeField]
    private Enemy             thisUnit;
    private Transform         thisTransform;

    [Space(10)]
    [Header("Common values")]
    [SerializeField]
    public bool               moveAllowed;
    [SerializeField]
    private float             speed;
    [SerializeField]
    private float             currentSpeed;
    private float             slowDuration = 3f;


    private BaseUnit          targetUnit;
    [SerializeField]
    private float             damage;
    [SerializeField]
    private float             delayBetweenShots;
    [SerializeField]
    private float             currentDelayBetweenShots;
    /// <summary>
    /// An absolute Time.time; FixedUpdate fires only once the clock has passed it.
    /// </summary>
    private float             nextShootingTime;

    [Space(10)]
    [Header("Health bar settings")]
    [SerializeField]
    private GameObject        healthBarPrefab;
    private GameObject        healthBar;
    private Camera            mainCamera;
    private UnityEngine.UI.Image              healthSlider;

    private RectTransform     SliderRect;
    private float             bashDuration = 2f;
    [SerializeField]
    private float             maxHealth;
    [SerializeField]
    private float             currentHealth;
    /// <summary>
    /// World-space z offset used to place the health bar slightly ahead of the unit before
    /// projecting it to screen space.
    /// </summary>
    private float             healthPanelOffset = 0.5f;

    [Space(10)]
    [Header("Units properties")]
    [SerializeField]
    private GameObject        unitPrefab;

    [Space(10)]
    [Header("Animation settings")]
    [SerializeField]
    public GameObject         Image;

    private Animator          anim;

    private Vector3 animPointerPos;

    private AudioSource       audioSource;

    /// <summary>
    /// 0 - not in defense zone, fair unit. 1 - in defense zone, fair unit. 2 - in defense zone, shadow.
    /// 
    /// </summary>
    public int shadowStatus;

    /// <summary>
    /// Set only for dying flying units. It keeps FixedUpdate translating left and makes Update sink
    /// the body.
    /// </summary>
    private bool fall;

    private void Awake()
    {
        thisTransform = gameObject.transform;
    }

	private void FixedUpdate ()
    {
        // mainCamera is assigned only in InitUnit, so movement must not begin before InitUnit
        // runs.
        if ( moveAllowed || fall )
        {
            thisTransform.Translate( Vector3.left * currentSpeed * Time.fixedDeltaTime );

            Vector3 healthPanelWorldPosition = new Vector3( thisTransform.position.x, thisTransform.position.y, thisTransform.position.z + healthPanelOffset );

            Vector3 healthPanelScreenPosition = mainCamera.WorldToScreenPoint( healthPanelWorldPosition );

            if ( healthBar != null )
            {
                healthBar.transform.position = healthPanelScreenPosition;
            }

            // Past x = -13 the unit is handed to DBUnits for removal instead of dying here.
            if ( thisTransform.position.x < -13 )
            {
                DBUnitsScript.DestroyUnit( thisUnit, false );
            }
        }
        if ( ( unitStatus & Status.Shoot ) != 0 && nextShootingTime < Time.time )
        {
            MakeAShot();
        }
    }

    private void Update()
    {
        // shadowStatus only moves forward, 0 to 1 to 2. Each stage's tag change and the player
        // damage therefore happen once per spawn.
        if ( shadowStatus == 0 )
        {
            if ( thisTransform.position.x < 0 || ( unitStatus & Status.Shoot ) != 0 )
            {
                tag = "Enemy";
                shadowStatus = 1;
            }
        }

        if ( shadowStatus == 1 )
        {
            if ( thisTransform.position.x < -10 )
            {
                tag = "shadow";
                unitStatus = Status.Die;
                // Leaking past x = -10 costs the player this unit's damageToPlayer exactly once,
                // guarded by the move to stage 2.
                GameController.Instance.ReceiveDamageToPlayer( thisUnit.damageToPlayer );
                shadowStatus = 2;
            }
        }

        if ( fall )
        {
            // Translate works in local space by default. The body sinks at about 0.87 units per
            // second (1.3 / 1.5).
            thisTransform.Translate( Vector3.down * 1.3f/1.5f * Time.deltaTime );
        }
    }

    /// <summary>
    /// Flags enum, so Move and Shoot can be set together. Idle is the empty set.
    /// </summary>
    [System.Flags]
	private enum Status
    {
        Idle = 0,
        Move = 1,
        Shoot = 2,
        Die = 4
    }

    /// <summary>
    /// Runs every 0.5 s through InvokeRepeating. Move stays set unless the target is within
    /// fireDistance and transparency is anything other than stopNothing. For example, a target 3
    /// units away with fireDistance 5 and stopNothing gives Move | Shoot, so the unit keeps walking
    /// while it fires.
    /// </summary>
    private void DefineActionState()
    {
        bool canMove = false;
        bool canShoot = false;

        BaseUnit target = thisUnit.ReturnEnemyUnit( 0 );

        if ( target != null && target.unitObj != null )
        {
            float distance = Vector3.Distance( thisTransform.position, target.unitObj.transform.position );

            if ( distance < thisUnit.fireDistance )
            {
                canShoot = true;
                // targetUnit is only replaced here, never cleared. MakeAShot keeps using the last
                // target that was in range.
                targetUnit = target;
                if ( thisUnit.enemyTransperency != Enemy.Transparency.stopNothing && distance < thisUnit.fireDistance )
                {
                    canMove = true;
                }
            }
        }

        Status newStatus = Status.Idle;

        if ( !canMove )
        {
            newStatus |= Status.Move;
        }
        if ( canShoot )
        {
            newStatus |= Status.Shoot;
        }

        // Assigning only on change stops the animator bools and the walk sound from being reset
        // every half second.
        if ( newStatus != unitStatus )
        {
            AssignNewStatus( newStatus );
        }
    }

    private void AssignNewStatus( Status _status )
    {
        // Resets speed in case the animator was slowed elsewhere, so new states play at normal
        // rate.
        anim.speed = 1;

        bool moveStatus = ( _status & Status.Move ) != 0;
        bool shootStatus = ( _status & Status.Shoot ) != 0;

        anim.SetBool( "moving", moveStatus );
        anim.SetBool( "shooting", shootStatus );

        moveAllowed = moveStatus;

        unitStatus = _status;

        // Flying units skip walk sound handling entirely.
        if ( thisUnit.type == "fly" )
        {
            return;
        }

        if ( moveStatus )
        {
            SoundControl.Instance.PlayEnemyWalkSound( thisUnit.ID, gameObject.GetInstanceID() );
        }
        else
        {
            SoundControl.Instance.StopEnemyWalkSound( thisUnit.ID, gameObject.GetInstanceID() );
        }
    }

    public void InitUnit( Enemy enemy, Canvas canv, DBUnits uScript, Camera mainCm)
	{
        // Starts as "shadow" and becomes "Enemy" in Update once it crosses x = 0 or starts
        // shooting.
        tag = "shadow";
        shadowStatus = 0;
        thisUnit = enemy;
        // Speed is jittered by up to ±10%, e.g. base 2 gives 1.8 to 2.2.
        speed = thisUnit.speed * UnityEngine.Random.Range( 0.9f, 1.1f );
        currentSpeed = speed;

        //initial HP. Additional HP on battle level
        if (Level.currentSTR > 1000)
        {
            // Health scales with level strength above 1000. For example, unitHP 40 with currentSTR
            // 2500 gives 40 × 2.5 = 100.
            maxHealth = thisUnit.unitHP * (Level.currentSTR / 1000f);
        }
        else
        {
            maxHealth = thisUnit.unitHP;
        }

        currentHealth = maxHealth;

        mainCamera    = mainCm;
        DBUnitsScript = uScript;
        damage        = thisUnit.damage;
        // For example, attackSpeed 15 gives a 2 s interval, and the first shot becomes possible 1
        // s after spawn.
        delayBetweenShots = 30f / thisUnit.attackSpeed;
        nextShootingTime = Time.time + delayBetweenShots/2;

        Vector3 healthPanelWorldPosition = new Vector3( thisTransform.position.x, thisTransform.position.y, thisTransform.position.z + healthPanelOffset );
        Vector3 healthPanelScreenPosition = mainCamera.WorldToScreenPoint( healthPanelWorldPosition );

        healthBar = Instantiate( healthBarPrefab, healthPanelScreenPosition, Quaternion.identity );
        // Requires a "HealthBars" child under the canvas and a "slider" child in the bar prefab.
        healthBar.transform.SetParent( canv.transform.Find("HealthBars").transform, false );
        // UI siblings draw in order, so each newer bar is drawn behind the older ones.
        healthBar.transform.SetAsFirstSibling();
        SliderRect = healthBar.GetComponent<RectTransform>();
        // Bar width follows max health: 100 HP gives 200 units wide.
        SliderRect.sizeDelta = new Vector2( maxHealth * 2f, SliderRect.sizeDelta.y );

        healthSlider = healthBar.transform.Find("slider").GetComponent<UnityEngine.UI.Image> ();

        audioSource = GetComponent<AudioSource>();

        int pos;
        // Depth slot passed to PositionChanger.MovePosition. A higher slot places the sprite
        // farther along cameraDirection.
        switch (thisUnit.type)
        {
            case "fly":
                pos = 6;
                break;
            case "tech":
                pos = 5;
                break;
            default:
                pos = 4;
                break;
        }

        // Pooled objects come back faded from BeautifulDeath or tinted from a slow, so the sprite
        // is reset to opaque white.
        Image.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        moveAllowed   = true;
        anim          = Image.GetComponent<Animator>();
        unitStatus    = Status.Move;
        // The first status check runs immediately. InvokeRepeating needs the method name as a
        // string.
        InvokeRepeating("DefineActionState", 0, 0.5f);
        currentSpeed = speed;
        currentDelayBetweenShots = delayBetweenShots;
        PositionChanger.MovePosition(Image, pos);

        SoundControl.Instance.PlayEnemyWalkSound( thisUnit.ID , gameObject.GetInstanceID() );
    }

    private void MakeAShot()
    {
        SoundControl.Instance.PlayEnemyShootSound( thisUnit.ID, audioSource );
        // Uses the slowed interval when a slow is active.
        nextShootingTime = Time.time + currentDelayBetweenShots;

        if (targetUnit != null)
        {
            targetUnit.GotDamage(damage, thisUnit.type, 0f);

        }
    }

    /// <summary>
    /// A negative dmg heals, as Heal does. currentHealth is not clamped, but Image.fillAmount
    /// clamps the bar to 0–1.
    /// </summary>
    public void ApplyDamage( float dmg )
    {
        currentHealth -= dmg;
        healthSlider.fillAmount = currentHealth / maxHealth;
    }

    public void startHeal( float HP )
    {
        // Started by name so stopHeal can stop it with the same string.
        StartCoroutine( "Heal", HP );
    }

    public IEnumerator Heal( float HP )
    {
        while ( true )
        {
            // Adds HP/2 every 0.5 s, i.e. HP per second. For example, HP 10 adds 5 twice a second
            // until stopHeal runs or the object is disabled.
            ApplyDamage( -HP/2 );

            yield return new WaitForSeconds( 0.5f );
        }
    }

    public void stopHeal()
    {
        StopCoroutine( "Heal" );
    }

    public void Die()
    {
        currentHealth = 0;

        SoundControl.Instance.StopEnemyWalkSound( thisUnit.ID, gameObject.GetInstanceID() );
        // The death sound plays only while the unit is right of x = -12.
        if ( transform.position.x > -12 )
        {
            SoundControl.Instance.PlayEnemyDieSound( thisUnit.ID, audioSource );
        }

        PositionChanger.MovePosition(Image, 2);

        // Pushes any pending shot 10 s away.
        nextShootingTime = nextShootingTime + 10f;

        moveAllowed = false;
        anim.speed = 1f;
        anim.SetTrigger( "die" );
        // Stops DefineActionState, and a running stun that would restart it, so the Die status is
        // not overwritten.
        CancelInvoke();
        StopCoroutine("Bash");
        unitStatus = Status.Die;

        if ( healthBar != null )
        {
            Destroy( healthBar );
        }

        // Flying units fade over 1.5 s and the rest over 1 s.
        StartCoroutine(BeautifulDeath(thisUnit.type == "fly" ? 1.5f : 1.0f));
    }

    private IEnumerator BeautifulDeath(float deathtime)
    {
        // Flying units, except ID 17, drop while they fade.
        if (thisUnit.type == "fly" && thisUnit.ID != 17)
        {
            fall = true;
        }

        float timestamp = Time.time;

        while (Time.time - timestamp < deathtime)
        {
            // Alpha falls linearly. With deathtime 1 s, 0.25 s in it is 0.75.
            var alpha = 1f - (Time.time - timestamp) / deathtime;

            Image.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);

            yield return null;
        }

        fall = false;

        // Returns the object to its pool instead of destroying it, which is why InitUnit resets
        // color and state.
        FastPoolManager.GetPool(thisUnit.prefab, true).FastDestroy(gameObject);
    }

    public void AttackedBySlower(float speedSlow, float asSlow)
    { 
        // A repeat hit restarts the timer rather than stacking a second restore.
        if (thisUnit.slowed)
        {
            StopCoroutine("ReturnSpeed");
        }

        // The slow is computed from base speed, so repeat hits do not compound. For example,
        // speedSlow 1.4 gives factor 0.6, a 60% speed and a bluish (0.6, 0.6, 1) tint.
        float speedSlowTotal = 2f - speedSlow;
        currentSpeed = speed * speedSlowTotal;
        // For example, asSlow 25 multiplies the shot interval by 1.5.
        currentDelayBetweenShots = delayBetweenShots * (1f + asSlow/50f);
        thisUnit.slowed = true;
        SpriteRenderer renderer = Image.GetComponent<SpriteRenderer>();
        renderer.color = new Color(speedSlowTotal, speedSlowTotal, 1f, 1f);
        StartCoroutine("ReturnSpeed");
    }

    IEnumerator ReturnSpeed()
    {
        // The bashed flag is read once at start. A bash adds 2 s to the 3 s slow.
        if (thisUnit.bashed)
        {
            yield return new WaitForSeconds(slowDuration + bashDuration);
        }
        else
        {
            yield return new WaitForSeconds(slowDuration);
        }
        thisUnit.slowed = false;
        currentSpeed = speed;
        currentDelayBetweenShots = delayBetweenShots;
        SpriteRenderer renderer = Image.GetComponent<SpriteRenderer>();
        renderer.color = new Color(1f, 1f, 1f, 1f);
    }

    public void Bashed()
    {
        // Restarting Bash makes a repeat bash reset the 2 s duration.
        if (thisUnit.bashed)
        {
            StopCoroutine("Bash");
        }

        thisUnit.bashed = true;
        // CancelInvoke stops every invoke on this component, including DefineActionState, so
        // nothing overrides Idle during the bash.
        CancelInvoke();
        AssignNewStatus(Status.Idle);
        StartCoroutine("Bash");
    }

    IEnumerator Bash()
    {
        yield return new WaitForSeconds(bashDuration);
        thisUnit.bashed = false;
        // Resumes status polling with an immediate check.
        InvokeRepeating("DefineActionState", 0, 0.5f);
    }
}
