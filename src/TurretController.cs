/*
 * Runs one placed turret each physics step as a state machine held in a flags enum: Idle polls for
 * an enemy, Targeting aims at it and checks range, Shooting fires once and clears itself, and
 * Generating waits for the next energy ball. InitTurret must be called after spawning; it copies
 * stats from the Turret, creates the screen-space health bar and loads a pooled projectile
 * template. A shot damages the enemy directly, stretches a bolt to it, launches a curved
 * projectile, or releases an energy ball that the player taps to collect energy. Die stops the
 * machine and removes the object after a delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TurretController : MonoBehaviour
{

    private GameController gCScript;
    public GameController GCScript
    {
        get { if (gCScript == null) gCScript = GameController.Instance; return gCScript; }
    }

    [SerializeField]
    private State currentState;
    /// <summary>
    /// Flags let Idle and Targeting be set together while the turret swings back; AFK is 0, so no
    /// FixedUpdate branch runs for it.
    /// </summary>
    [System.Flags]
    private enum State
    {
        AFK = 0,
        Idle = 1,
        Targeting = 2,
        Shooting = 4,
        Generating = 8
    }

    private Turret thisTurret;
    private Transform thisTransform;

    [SerializeField]
    DBUnits DBUnitsScript;

    [SerializeField]
    private GameObject healthBarPrefab;
    private GameObject healthBar;
    private float healthPanelOffset = 0.5f;

    private Camera mainCamera;
    private Image healthSlider;
    private RectTransform SliderRect;

    [SerializeField]
    float maxHealth;
    [SerializeField]
    float currentHealth;

    [SerializeField]
    private Enemy targetEnemy;

    public float checkInterval=0.3f;
    public float lastCheckTime;

    // Attack info
    [SerializeField]
    private float damage;
    [SerializeField]
    private float attackSpeed;
    [SerializeField]
    private float nextShotTime;

    [SerializeField]
    private float buffDamage;
    [SerializeField]
    private float buffAttackSpeed;

    [SerializeField]
    private bool shootingProjectile;
    private GameObject projectilePref;
    private int projID;
    private GameObject proj;

    // For Rotation
    [SerializeField]
    private GameObject fakeTurret;
    private Quaternion _lookRotation;
    private Vector3 _direction;
    [SerializeField]
    public GameObject TurretImage;
    public Animator anim;
    private Vector3 turretAnimPointerPos;
    [SerializeField]
    private GameObject Pointer;

    private AudioSource audioSource;

    [SerializeField]
    public Sprite buttonSprite;
    public Sprite ButtonSprite
    {
        get { return buttonSprite; }
    }

    private EnergyBall eBall;

    void Awake()
    {
        thisTransform = gameObject.transform;
        currentState = State.Idle;
    }

    void Start()
    {
        // The first shot waits 10 / attackSpeed seconds, a third of the regular 30 / attackSpeed
        // interval.
        nextShotTime = Time.time + 10 / attackSpeed;
    }

    public void InitTurret(Turret turret, Canvas canv, DBUnits uScript, Camera mainCm)
    {
        // The last child tagged animation becomes TurretImage; its Animator receives the facing
        // and shot parameters.
        foreach (Transform tChild in transform)
        {
            if (tChild.tag == "animation")
            {
                TurretImage = tChild.gameObject;
            }
        }
        anim = TurretImage.GetComponent<Animator>();

        audioSource = GetComponent<AudioSource>();

        // Инициализация хелсбара и основных параметров
        thisTurret = turret;
        maxHealth = thisTurret.unitHP;
        currentHealth = maxHealth;

        mainCamera = mainCm;

        DBUnitsScript = uScript;

        // инициализация основных типов                                                                                 
        attackSpeed = thisTurret.attackSpeed;
        damage = thisTurret.damage;

        // The bar sits at the screen position of a point healthPanelOffset ahead in z and is
        // placed first under HealthBars, so later siblings draw over it.
        Vector3 HealthPos = new Vector3(thisTransform.position.x,
            thisTransform.position.y, thisTransform.position.z + healthPanelOffset );
        
        Vector3 healthPosition = mainCamera.WorldToScreenPoint(HealthPos);
        healthBar = Instantiate(healthBarPrefab, healthPosition, Quaternion.identity);
        healthBar.transform.SetParent(canv.transform.Find("HealthBars").transform, false);
        healthBar.transform.SetAsFirstSibling();
        healthBar.transform.position = healthPosition;

        healthSlider = healthBar.transform.Find("slider").GetComponent<Image>();

        // Инициализация спрайта с анимацией
        Vector3 animStandardPosition = new Vector3(1f,0,0);
        anim.SetFloat("posX", animStandardPosition.x);
        anim.SetFloat("posY", animStandardPosition.z);

        PositionChanger.MovePosition(TurretImage, 3);
        // Psycho turrets start AFK, so FixedUpdate runs nothing for them; generators start in
        // Generating.
        if (turret.type == "psycho")
            currentState = State.AFK;
        if (turret.type == "generator")
            currentState = State.Generating;
        // Инициализация снаряда
        switch (turret.type)
        {
            case "electro":
                projectilePref = Instantiate(Resources.Load<GameObject>("turrets/bolt"));
                break;
            case "generator":
                projectilePref = Instantiate(Resources.Load<GameObject>("turrets/eBall"));
                break;
            case "rocket":
                projectilePref = Instantiate(Resources.Load<GameObject>("turrets/rocket_proj"));
                break;
            case "aa":
                projectilePref = Instantiate(Resources.Load<GameObject>("turrets/aa_proj"));
                break;
        }
        if (projectilePref != null)
        {
            projectilePref.SetActive(false);
        }
    }

    void FixedUpdate()
    {

        // Each set flag runs its step in this order; Generating replaces the whole state with
        // Shooting once the timer passes.
        if ((currentState & State.Idle) == State.Idle)
        {
            EnemyCheck();
        }

        if ((currentState & State.Targeting) == State.Targeting)
        {

            Targeting();
        }

        if ((currentState & State.Shooting) == State.Shooting)
        {

            MakeShot();

        }

        if ((currentState & State.Generating) == State.Generating)
        {
            if (nextShotTime < Time.time)
            {
                currentState = State.Shooting;
            }
        }


    }
    private void EnemyCheck()//ИИ 
    {
        // Searches at most once per checkInterval (0.3 s by default); a find sets the state to
        // Targeting alone, dropping Idle.
        if ((Time.time - lastCheckTime) < checkInterval)
            return;
        else
            lastCheckTime = Time.time;
        BaseUnit finded = thisTurret.ReturnEnemyUnit(0);
        if (finded != null)
        {
            targetEnemy = finded as Enemy;
            currentState = State.Targeting;
        }
    }

    private void Targeting()
    {
        // Check the target
        bool killTag;
        // The target is kept while alive, inside fireDistance and not tagged shadow; otherwise it
        // is cleared and the turret swings back to rest. Losing it sets Idle again to resume
        // searching, and Targeting is dropped only after the rest rotation finishes. Shooting is
        // added once the turret is aimed and the shot timer has expired.
        if ((targetEnemy != null) && (targetEnemy.unitHP > 0) && (targetEnemy.Position() - thisTransform.position).magnitude < thisTurret.fireDistance && targetEnemy.unitObj.tag != "shadow")
            killTag = false;
        
        else
        {
            targetEnemy = null;
            killTag = true;
        }

        // check the rotation
        bool finish = Rotate(!killTag);

        if (killTag)
        {
            anim.SetBool("idle", true);
            currentState |= State.Idle;

            if (finish)
                currentState ^= State.Targeting;
        }

        if ((!killTag) && (finish) && (nextShotTime < Time.time))
        {
            currentState |= State.Shooting;
        }
    }

    /// <summary>
    /// Turns fakeTurret toward the enemy, or to transform.right without one, at rotatingSpeed
    /// degrees per second, and passes the pre-turn facing to the animator. Returns true when that
    /// facing is within 0.03 of the wanted direction; one-line turrets never turn and always count
    /// as aimed.
    /// </summary>
    private bool Rotate(bool toEnemy)
    {
        if (thisTurret.shootingOnlyOneLine)
        {
            return true;
        }

        if (toEnemy)
        {
            _direction = (targetEnemy.Position() - thisTransform.position).normalized;
        } else
        {
            _direction = thisTransform.right;
        }

        Vector3 facing = fakeTurret.transform.forward.normalized;
        turretAnimPointerPos = facing;

        _lookRotation = Quaternion.LookRotation(_direction);
        fakeTurret.transform.rotation = Quaternion.RotateTowards(fakeTurret.transform.rotation, _lookRotation, Time.fixedDeltaTime * thisTurret.rotatingSpeed);

        anim.SetFloat("posX", turretAnimPointerPos.x);
        anim.SetFloat("posY", turretAnimPointerPos.z);

        return (facing - _direction).magnitude < 0.03F;
    }

    private void MakeShot()
    {
        // The interval is 30 / total attack speed: speed 10 plus buff 5 gives 2 s.
        nextShotTime = Time.time + 30 / (attackSpeed + buffAttackSpeed);

        SoundControl.Instance.PlayTurretShootSound(thisTurret.ID, audioSource);
       
        anim.SetBool("idle", false);
        anim.SetTrigger("shooting");

        if (!shootingProjectile)
        {
            // Slow and bash turrets also pass their attack speed to GotDamage.
            if (thisTurret.type == "slow" || thisTurret.type == "bash")
            {
                targetEnemy.GotDamage(damage + buffDamage, thisTurret.type, attackSpeed + buffAttackSpeed);

            }
            else
            {
                targetEnemy.GotDamage(damage + buffDamage, thisTurret.type);
            }

        } else
        {
            if (projectilePref != null)
            {
                print("proj");
                proj = FastPoolManager.GetPool(projectilePref).FastInstantiate(transform.position, transform.rotation);
                proj.SetActive(true);
                switch (thisTurret.type)
                {
                    case "electro":
                        // The bolt is raised 0.65, stretched along z to the enemy distance and
                        // aimed at it; damage is applied at once, not on impact.
                        proj.transform.position += new Vector3(0, 0.65f, 0);
                        Vector3 toEnemy = targetEnemy.Position() - proj.transform.position;
                        proj.transform.localScale = new Vector3(1, 1, toEnemy.magnitude);
                        proj.transform.rotation = Quaternion.LookRotation(toEnemy);
                        targetEnemy.GotDamage(damage + buffDamage, thisTurret.type);
                        proj.GetComponent<FPUniversalDespawner>().OnFastInstantiate();
                        proj.GetComponent<FPUniversalDespawner>().TargetPoolID = projectilePref.GetInstanceID();
                        break;
                    case "generator":
                        print("generator");
                        // The ball appears two units above the turret and receives this turret and
                        // the template so it can report back and return to its pool.
                        proj.transform.position += transform.up * 2;
                        eBall = proj.GetComponent<EnergyBall>();
                        eBall.Init(this, projectilePref);
                        // Disable shooting until energy is released
                        nextShotTime = Time.time + 30000;
                        break;
                    default:
                        Vector3 curveCenter = (targetEnemy.Position() + thisTurret.unitObj.transform.position) / 2;
                        // Rockets whose ID ends in 6, 7 or 8 spawn 0.1 above the base with the
                        // curve center 3 units ahead along forward.
                        if ((thisTurret.type == "rocket") && (thisTurret.ID % 10 > 5) && (thisTurret.ID % 10 < 9))
                        {
                            curveCenter = thisTurret.unitObj.transform.position + transform.forward * 3;
                            proj.transform.position += new Vector3(0, 0.1f, 0);
                        }
                        else
                        {
                            // The spawn offset comes from the facing table. curveCenter lies half
                            // the turret-to-target distance along the launch direction.
                            proj.transform.position += ProjectleTruePosition();
                            curveCenter = thisTurret.unitObj.transform.position + (proj.transform.position - thisTransform.position).normalized * 
                                ((thisTransform.position - targetEnemy.Position()).magnitude / 2);
                        }
                        
                        // The projectile gets the target transform, total damage, curve center and
                        // the template it returns to.
                        proj.GetComponent<ProjectileController>().Init(targetEnemy.unitObj.transform, damage + buffDamage, DBUnitsScript,
                                                                        curveCenter, thisTurret.type, projectilePref);
                        break;
                }
            }
        }
        // Clears only Shooting, leaving Targeting set so aiming continues. A generator, whose
        // state was exactly Shooting, drops to AFK until EnergyRealised.
        currentState ^= State.Shooting;
    }

    private Vector3 ProjectleTruePosition()
    {
        Vector3 targetVector3 = fakeTurret.transform.forward.normalized;
        // angle lies in (0, 2π]. round(angle·8/π) mod 16 picks one of 16 offsets 22.5° apart. Facing
        // +x gives angle = π and index 8, and index 16 wraps to 0.
        float angle = Mathf.PI - Mathf.Atan2(targetVector3.z, targetVector3.x);
        Vector3 pVector3;
        // Turret IDs below 30 read RockPos and the rest read PVOPos; both tables need 16 entries.
        if (thisTurret.ID < 30)
        {
            pVector3 = ProjectilePosition.RockPos[(int)((angle * 8) / Mathf.PI + 0.5f) % 16];
        } else
        {
            pVector3 = ProjectilePosition.PVOPos[(int)((angle * 8) / Mathf.PI + 0.5f) % 16];
        }
        return pVector3;

    }

    public void ApplyDamage (float dmg)
    {
        currentHealth -= dmg;

        healthSlider.fillAmount = currentHealth / maxHealth;
    }

    /// <summary>
    /// Buffs are percentages of the base stats and replace earlier ones: 50 and 20 on damage 10 and
    /// speed 5 give +5 damage and +1 speed.
    /// </summary>
    public void getPsychoBuff(float _damage, float _attackSpeed)
    {
        buffDamage = damage * (_damage / 100);
        buffAttackSpeed = attackSpeed * (_attackSpeed / 100);
    }

    public void EnergyRealised()
    {
        // The guard keeps a second call from granting energy twice while already Generating.
        if (currentState == State.Generating)
            return;
        currentState = State.Generating;

        // Ручка для начисления ресурсов
        GCScript.ReceivedEnergyInfo((int)damage, true);

        // После того, как шар был активирован, следующий раз будем возвращать энергию через столько
        nextShotTime = Time.time + 30 / attackSpeed;
        eBall = null;
    }

    public void Die()
    {
        // AFK stops every FixedUpdate step, and the Ignore Raycast layer keeps raycasts from
        // hitting the dying turret; DestoryObject removes it after 3 s, or 1 s without a DBUnits
        // reference.
        currentState = State.AFK;

        PositionChanger.MovePosition(TurretImage, 7);
        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        anim.SetTrigger("die");

        CancelInvoke();

        Destroy(healthBar);
        Debug.Log("Start dying at " + Time.time);
        nextShotTime += 10;
        StartCoroutine(DestoryObject());

    }

    IEnumerator DestoryObject()
    {
        if (DBUnitsScript != null)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        // A ball still waiting to be tapped goes back to its pool, and the turret's own pool and
        // template go with the turret.
        if (eBall != null)
        {
            FastPoolManager.GetPool(projectilePref).FastDestroy(eBall.gameObject);
        }
        if (projectilePref != null)
        {
            FastPoolManager.DestroyPool(projectilePref);
            Destroy(projectilePref);
        }
        Destroy(gameObject);
    }

    public void TurretTapped()
    {
        // While the X mark is active, a tap removes the turret through DBUnits, counts it as dug
        // out and calls ActivateXMark; any waiting energy ball is also tapped.
        if (GCScript.xMarkActive)
        {
            DBUnitsScript.DestroyUnit(thisTurret, false);
            PlayerController.Instance.localPlayer.diggedTurrets++;
            GCScript.ActivateXMark();
        }

        if (eBall != null)
        {
            eBall.Tapped();
        }
    }
}
