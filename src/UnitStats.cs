using UnityEngine;


/// <summary>
/// One stat sheet for both enemies and turrets. The fields under each header apply to one kind
/// only.
/// </summary>
public class UnitStats : MonoBehaviour {

    public bool developer = false;
    public bool isTurret = false;

	//Common
	public int uID;
    public string uName;

    public float unitHP;

    public float attackSpeed;   // Скорость стрельбы
    public float damage;       // Нанесение урона
    public float fireDistance; // Дистанция обстрела
    public GameObject unitObj; // Юнит
    public Sprite buttonSprite; // Изображение кнопки установки
    public Sprite turretImg; // Если юнит - сооружение, то картинка вышки
	public bool canShootBack; // Can this turret take a shot if they is an enemy in the fire distance
	public bool oneLineShootingOnly; // Can this turret take a shot if there is an energy near

    public string type; // Тип юнита


    /*
     * Enemy units 
     */

    [Header("Enemies")]
    [Tooltip("Скорость юнита")]
    public float uSpeed;
    [Tooltip("Урон наносимый базе игрока")]
    public int playerDmg;
    [Tooltip("Летающий или нет")]
    public bool flying;
    [Tooltip("Урон: по всем/генератору/нет урона")]
    public Enemy.Transparency Transperency;
    [Tooltip("Остановка на дистанции ...")]
    public float stopDistance;
    [Tooltip("Опыт игроку за убийство юнита")]
    public int experience;




    /* 
     * Turret Units
     */


    [Header("Turrets")]
    public int price; // Стоимость постройки 
    public bool shootingProjectile;
    public GameObject Projectile;
    public int openLVL; // Уровень, открывающийся после достижения позиции

	/// <summary>
	/// Degrees per second passed to RotateTowards.
	/// </summary>
	public float rotatingSpeed = 75;

    void Awake ()
    {

	}
	
	void Update () {
	}

    public float DPS()
    {
        // The /30 matches the turret cooldown of 30/attackSpeed, e.g. speed 15 and damage 20 give
        // 10.
        return (attackSpeed * damage) / 30;
    }

    public float Str()
    {
        // Strength is DPS × HP, e.g. 10 × 200 = 2000.
        return DPS() * unitHP;
    }
}
