/*
 * Keeps the battle's living enemies and turrets in two public lists that other code reads
 * directly, as BaseUnit.ReturnEnemyUnit does. SpawnEnemy and PlaceTurret both look up a prefab by
 * UnitStats.uID, copy its stats into a new unit with FillUnit, list it and pass it to its
 * controller. PlaceTurret first checks research and energy. Units leave the lists through
 * DestroyUnit, which BaseUnit.GotDamage calls once HP reaches 0. Instance is set in Awake, so it
 * is null until the battle object has woken.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The units of a battle: spawns enemies, places turrets, and keeps the lists of the living ones.
/// </summary>
public class DBUnits : MonoBehaviour
{
    public static DBUnits Instance;

    [SerializeField]
    private GameObject[] unitPrefabs;             //each with UnitStats
    [SerializeField]
    private Canvas canvas;                        //holds "HealthBars"
    [SerializeField]
    private float areaDamageRadius = 1.5f;

    public List<Enemy> enemies = new List<Enemy>();
    public List<Turret> turrets = new List<Turret>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A linear search over unitPrefabs; an unknown ID gives null, and both callers then throw on
    /// GetComponent.
    /// </summary>
    private GameObject Prefab(int id)
    {
        foreach (GameObject prefab in unitPrefabs)
        {
            if (prefab.GetComponent<UnitStats>().uID == id)
                return prefab;
        }
        return null;
    }

    private static void FillUnit(BaseUnit unit, UnitStats stats, GameObject obj)
    {
        unit.name = stats.uName;
        unit.ID = stats.uID;
        unit.unitHP = stats.unitHP;
        unit.damage = stats.damage;
        unit.attackSpeed = stats.attackSpeed;
        unit.fireDistance = stats.fireDistance;
        unit.type = stats.type;
        unit.unitObj = obj;
    }

    public Enemy SpawnEnemy(int id, Vector3 position)
    {
        GameObject prefab = Prefab(id);
        UnitStats stats = prefab.GetComponent<UnitStats>();
        GameObject obj = FastPoolManager.GetPool(prefab).FastInstantiate(position, Quaternion.identity);
        Enemy enemy = new Enemy();
        FillUnit(enemy, stats, obj);
        enemy.speed = stats.uSpeed;
        enemy.damageToPlayer = stats.playerDmg;
        enemy.experience = stats.experience;
        enemy.enemyTransperency = stats.Transperency;
        enemy.prefab = prefab;
        enemies.Add(enemy);
        // InitUnit runs before the strength scaling below. Dividing by 1000f keeps the division in
        // floating point, so a currentSTR of 1250 turns a Soldier's 40 HP into 50, not 40. A
        // currentSTR of 1000 or less leaves HP unchanged.
        obj.GetComponent<EnemyController>().InitUnit(enemy, canvas, this, Camera.main);
        // The same strength rule as InitUnit's health, so the unit dies when its bar is empty.
        if (Level.currentSTR > 1000)
            enemy.unitHP = enemy.unitHP * (Level.currentSTR / 1000f);
        return enemy;
    }

    /// <summary>
    /// Only a researched turret the energy pays for is placed.
    /// </summary>
    public Turret PlaceTurret(int id, Vector3 position)
    {
        GameObject prefab = Prefab(id);
        UnitStats stats = prefab.GetComponent<UnitStats>();
        // turretIsResearched is indexed by the turret ID itself, such as 20 for the generator; a
        // failed check returns null before any energy or list changes.
        if (!PlayerController.Instance.turretIsResearched[id] || GameController.Instance.Energy < stats.price)
            return null;
        GameController.Instance.ReceivedEnergyInfo(stats.price, false);
        GameObject obj = Instantiate(prefab, position, Quaternion.identity);
        Turret turret = new Turret();
        FillUnit(turret, stats, obj);
        turret.shootingOnlyOneLine = stats.oneLineShootingOnly;
        turret.rotatingSpeed = stats.rotatingSpeed;
        turrets.Add(turret);
        obj.GetComponent<TurretController>().InitTurret(turret, canvas, this, Camera.main);

        Player player = PlayerController.Instance.localPlayer;
        // id / 10 is the turret kind, so 20 counts a generator; an ID outside 10 to 79 places the
        // turret but counts nothing.
        switch (id / 10)
        {
            case 1: player.machineguns++; break;
            case 2: player.generator++; break;
            case 3: player.rockets++; break;
            case 4: player.AA++; break;
            case 5: player.slowers++; break;
            case 6: player.electro++; break;
            case 7: player.psycho++; break;
        }
        DailyTask.Instance.TaskActionDone(TaskAction.BuildTuret);
        ApplyPsychoBuffs();
        return turret;
    }

    /// <summary>
    /// Every other turret within a psycho turret's fire distance gets its buff.
    /// </summary>
    private void ApplyPsychoBuffs()
    {
        foreach (Turret psycho in turrets)
        {
            if (psycho.type != "psycho")
                continue;
            foreach (Turret turret in turrets)
            {
                // The range is inclusive and taken between positions; with the Psycho prefab's
                // fireDistance of 3, a turret exactly 3 away is buffed.
                if (turret != psycho && (turret.Position() - psycho.Position()).magnitude <= psycho.fireDistance)
                    turret.unitObj.GetComponent<TurretController>().getPsychoBuff(psycho.damage, psycho.attackSpeed);
            }
        }
    }

    /// <summary>
    /// A unit no longer listed is ignored, so a unit dies once.
    /// </summary>
    public void DestroyUnit(BaseUnit unit, bool killed)
    {
        Enemy enemy = unit as Enemy;
        if (enemy != null)
        {
            if (!enemies.Remove(enemy))
                return;
            enemy.unitObj.GetComponent<EnemyController>().Die();
            // Only a kill counts toward the Destroy task and gives experience; other removals just
            // run Die.
            if (killed)
            {
                DailyTask.Instance.TaskActionDone(TaskAction.Destroy, enemy.ID);
                PlayerController.Instance.AddExperience(enemy.experience);
            }
            return;
        }
        Turret turret = (Turret)unit;
        if (!turrets.Remove(turret))
            return;
        turret.unitObj.GetComponent<TurretController>().Die();
    }

    public void ApplyAreaDamage(Vector3 position, float damage, string type)
    {
        // ToArray takes a copy because GotDamage can call DestroyUnit, which removes from enemies;
        // changing the list inside a foreach over it would throw InvalidOperationException.
        foreach (Enemy enemy in enemies.ToArray())
        {
            if ((enemy.Position() - position).magnitude <= areaDamageRadius)
                enemy.GotDamage(damage, type);
        }
    }
}
