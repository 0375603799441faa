using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests : Play
{
    private static Vector3 Path(float x)
    {
        return new Vector3(x, 0, 0);
    }

    /// <summary>
    /// Level 1 with the given turrets researched and energy to spare.
    /// </summary>
    private static void Battle(params int[] researched)
    {
        Scenes.Start();
        foreach (int id in researched)
            PlayerController.Instance.turretIsResearched[id] = true;
        StartBattle(0);
        GameController.Instance.ReceivedEnergyInfo(1000, true);
    }

    private static void RunUntilBridge()
    {
        while (SceneManager.GetActiveScene().name == "StartGame" && Time.time < 200)
            StandIn.Step();
        StandIn.Step();
    }

    [Fact]
    public void EnemiesWalkHurtTheBaseOnceShootAndReturnToThePool()
    {
        Battle();
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, Path(6));
        Vector3 start = enemy.Position();
        StandIn.Run(1);
        Assert.True(enemy.Position().x < start.x - 1);

        Turret gun = DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        StandIn.Run(4);
        Assert.True(gun.unitHP < 100);

        gun.unitObj.GetComponent<TurretController>().Die();
        DBUnits.Instance.turrets.Clear();
        // Four soldiers pass the base: 40 HP lost, once each, so the battle is won with 2 stars.
        RunUntilBridge();
        Assert.Equal("Bridge", SceneManager.GetActiveScene().name);
        Assert.Equal(2, player.levelEndStars[0]);
    }

    [Fact]
    public void KilledEnemyReturnsToItsPool()
    {
        Battle();
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, Path(6));
        enemy.GotDamage(40, "machinegun");
        Assert.DoesNotContain(enemy, DBUnits.Instance.enemies);
        Assert.Equal(100, player.experience);
        StandIn.Run(1.1f);
        Assert.False(enemy.unitObj.activeSelf);
        Assert.Same(enemy.unitObj, DBUnits.Instance.SpawnEnemy(1, Path(6)).unitObj);
    }

    [Fact]
    public void MachineGunKillsAnEnemy()
    {
        Battle();
        DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, Path(5));
        StandIn.Run(12);
        Assert.True(enemy.unitHP <= 0);
        Assert.DoesNotContain(enemy, DBUnits.Instance.enemies);
    }

    [Fact]
    public void RocketAndAntiAirDealAreaDamage()
    {
        Battle(30, 40);
        DBUnits.Instance.PlaceTurret(30, new Vector3(0, 0, 2));
        DBUnits.Instance.PlaceTurret(40, new Vector3(0, 0, -2));
        Enemy first = DBUnits.Instance.SpawnEnemy(1, Path(4));
        Enemy second = DBUnits.Instance.SpawnEnemy(1, Path(4.5f));
        StandIn.Run(8);
        // Each explosion hits both: they have lost the same.
        Assert.True(first.unitHP < 40);
        Assert.Equal(first.unitHP, second.unitHP);
    }

    [Fact]
    public void SlowerSlowsWithoutHarmAndBashStuns()
    {
        Battle(50);
        DBUnits.Instance.PlaceTurret(50, new Vector3(2, 0, 1));
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, Path(4));
        StandIn.Run(5);
        Assert.True(enemy.slowed);
        Assert.Equal(40, enemy.unitHP);
        Assert.Equal(0.7f, enemy.unitObj.transform.Find("Image").GetComponent<SpriteRenderer>().color.r, 3);

        Enemy other = DBUnits.Instance.SpawnEnemy(1, Path(10));
        other.GotDamage(5, "bash");
        Assert.True(other.bashed);
        Assert.False(other.unitObj.transform.Find("Image").GetComponent<Animator>().GetBool("moving"));
        Assert.Equal(35, other.unitHP);
        Vector3 stunned = other.Position();
        StandIn.Run(1.5f);
        Assert.Equal(stunned, other.Position());
        StandIn.Run(1);
        Assert.False(other.bashed);
        Assert.True(other.Position().x < stunned.x);

        // A unit killed while stunned stays where it fell when the stun runs out.
        Enemy killed = DBUnits.Instance.SpawnEnemy(1, Path(10));
        killed.GotDamage(5, "bash");
        StandIn.Run(1.5f);
        DBUnits.Instance.DestroyUnit(killed, true);
        Vector3 fallen = killed.Position();
        StandIn.Run(0.9f);
        Assert.Equal(fallen, killed.Position());
    }

    [Fact]
    public void ElectroBoltHitsAndDespawns()
    {
        Battle(60);
        DBUnits.Instance.PlaceTurret(60, new Vector3(2, 0, 1));
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, Path(4));
        GameObject bolt = null;
        for (int i = 0; i < 500 && bolt == null; i++)
        {
            StandIn.Step();
            bolt = GameObject.Find("bolt(Clone)(Clone)");
        }
        Assert.Equal(25, enemy.unitHP);
        StandIn.Run(0.4f);
        Assert.False(bolt.activeSelf);
    }

    [Fact]
    public void TappedGeneratorBallGivesEnergy()
    {
        Battle(20);
        Turret generator = DBUnits.Instance.PlaceTurret(20, new Vector3(-8, 0, 4));
        int energy = GameController.Instance.Energy;
        StandIn.Run(4);
        Assert.Equal(1, GameObject.Find("eBall(Clone)(Clone)").GetComponent<SpriteRenderer>().color.a);
        generator.unitObj.GetComponent<TurretController>().TurretTapped();
        StandIn.Run(0.5f);
        Assert.Equal(energy + 25, GameController.Instance.Energy);
        Assert.Null(GameObject.Find("eBall(Clone)(Clone)"));
    }

    [Fact]
    public void PsychoTurretBuffsItsNeighbours()
    {
        Battle(70);
        DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        DBUnits.Instance.PlaceTurret(70, new Vector3(2, 0, 3));
        Enemy enemy = DBUnits.Instance.SpawnEnemy(1, Path(4));
        while (enemy.unitHP == 40 && Time.time < 60)
            StandIn.Step();
        Assert.Equal(28, enemy.unitHP);
    }

    [Fact]
    public void XMarkDigsOutATappedTurret()
    {
        Battle();
        Turret gun = DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        Scenes.Click("Canvas/XMark");
        gun.unitObj.GetComponent<TurretController>().TurretTapped();
        Assert.Empty(DBUnits.Instance.turrets);
        Assert.Equal(1, player.diggedTurrets);
        Assert.False(GameController.Instance.xMarkActive);
        StandIn.Run(3.1f);
        Assert.True(gun.unitObj == null);
    }

    [Fact]
    public void WonBattleOpensTheNextLevelAndLostOneDoesNot()
    {
        Battle();
        DBUnits.Instance.PlaceTurret(10, new Vector3(2, 0, 1));
        RunUntilBridge();
        Assert.Equal(3, player.levelEndStars[0]);
        Assert.Equal(GameState.Bridge, PlayerController.Instance.State);
        Click("Canvas/Tabs/Tab1");
        Assert.True(LevelButton(1).interactable);

        StartBattle(1);
        for (int i = 0; i < 10; i++)
            DBUnits.Instance.SpawnEnemy(1, Path(12));
        RunUntilBridge();
        Assert.Equal("Bridge", SceneManager.GetActiveScene().name);
        Assert.Equal(0, player.levelEndStars[1]);
    }

    [Fact]
    public void UnitStatsGiveDpsAndStrength()
    {
        Scenes.Register();
        UnitStats gun = Scenes.Units[3].GetComponent<UnitStats>();
        Assert.Equal(5, gun.DPS());
        Assert.Equal(500, gun.Str());
    }
}
