using UnityEngine;

[System.Serializable]
public class Enemy : BaseUnit
{
    /// <summary>
    /// Whom the enemy stops for: all turrets, generators only, or none.
    /// </summary>
    public enum Transparency
    {
        stopAll,
        stopGenerator,
        stopNothing
    }

    public float speed;
    public int damageToPlayer;
    public int experience;
    public Transparency enemyTransperency;
    public bool slowed;
    public bool bashed;
    public GameObject prefab;                     //the pool it returns to

    /// <summary>
    /// "slow" slows and costs no HP; "bash" stuns, then hurts.
    /// </summary>
    public override void GotDamage(float dmg, string type, float attackSpeed = 0)
    {
        EnemyController controller = unitObj.GetComponent<EnemyController>();
        if (type == "slow")
        {
            controller.AttackedBySlower(dmg, attackSpeed);
            return;
        }
        if (type == "bash")
            controller.Bashed();
        base.GotDamage(dmg, type, attackSpeed);
    }
}
