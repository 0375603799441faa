using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The numbers of one unit in battle, or of one row of TurretInfo's table.
/// </summary>
[System.Serializable]
public class BaseUnit
{
    public string name;
    public int ID;
    public float unitHP;
    public float damage;
    public float attackSpeed;
    public float fireDistance;
    public string type;
    public int levelToGet;
    public GameObject unitObj;

    /// <summary>
    /// Sums the numbers and keeps the left one's name and type.
    /// </summary>
    public static BaseUnit operator +(BaseUnit a, BaseUnit b)
    {
        BaseUnit sum = new BaseUnit();
        sum.name = a.name;
        sum.type = a.type;
        sum.unitHP = a.unitHP + b.unitHP;
        sum.damage = a.damage + b.damage;
        sum.attackSpeed = a.attackSpeed + b.attackSpeed;
        sum.fireDistance = a.fireDistance + b.fireDistance;
        return sum;
    }

    public Vector3 Position()
    {
        return unitObj.transform.position;
    }

    /// <summary>
    /// The i-th nearest living opponent: turrets for an enemy, enemies for a turret. Null if there
    /// are not that many.
    /// </summary>
    public BaseUnit ReturnEnemyUnit(int i)
    {
        List<BaseUnit> opponents = new List<BaseUnit>();
        if (this is Enemy)
            opponents.AddRange(DBUnits.Instance.turrets);
        else
            opponents.AddRange(DBUnits.Instance.enemies);
        opponents.RemoveAll(unit => unit.unitHP <= 0);
        opponents.Sort((a, b) => (a.Position() - Position()).magnitude.CompareTo((b.Position() - Position()).magnitude));
        return i < opponents.Count ? opponents[i] : null;
    }

    public virtual void GotDamage(float dmg, string type, float attackSpeed = 0)
    {
        unitHP -= dmg;
        if (this is Enemy)
            unitObj.GetComponent<EnemyController>().ApplyDamage(dmg);
        else
            unitObj.GetComponent<TurretController>().ApplyDamage(dmg);
        if (unitHP <= 0)
            DBUnits.Instance.DestroyUnit(this, true);
    }
}
