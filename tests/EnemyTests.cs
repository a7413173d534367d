using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J26 enemies, J27 gore, J30 box runner and crates.</summary>
public class EnemyTests : SceneTest
{
    [Fact]
    public void J26_ASpiderChasesAndHurtsThePlayerAndAnotherDiesToDamageForPointsAndXP()
    {
        World(false);
        EnemyPool pool = Pool("SpiderPool", Walker("AISpider"), 2);
        Host.Step();
        pool.Spawn(new Vector3(6, 0, 0));
        Host.Run(4f);
        Assert.Equal(2, player.hp);
        Assert.False(pool.enemyArray[0].gameObject.active);
        Assert.Equal(0, player.points);
        pool.Spawn(new Vector3(0, 0, 6));
        Host.Step();
        pool.enemyArray[1].ApplyDamage(10f);
        Assert.False(pool.enemyArray[1].gameObject.active);
        Assert.Equal(10, player.points);
        Assert.Equal(10, player.xpEarnedThisGame);
    }

    [Theory]
    [InlineData("AISpider")]
    [InlineData("AISpider1")]
    [InlineData("AISpikes")]
    [InlineData("SpiderBomb")]
    [InlineData("Pilgrim")]
    public void J26_EachWalkerChasesTheHologramThenThePlayerAndHurtsOnContact(string kind)
    {
        World(false);
        EnemyPool pool = Pool(kind == "Pilgrim" ? "PilgrimPool" : "SpiderPool", Walker(kind), 1);
        Transform holo = new GameObject("Hologram").transform;
        holo.position = new Vector3(8, 0, 10);
        player.enemyTarget = holo;
        Host.Step();
        pool.Spawn(new Vector3(8, 0, 0));
        Host.Run(3f);
        Assert.True(Vector3.Distance(pool.enemyArray[0].transform.position, holo.position) < 6f);
        Assert.Equal(3, player.hp);
        player.enemyTarget = null;
        Host.Run(6f);
        Assert.True(player.hp < 3);
    }

    [Fact]
    public void J26_RespawnRestoresTheHpAndPastLevel15ItIsFourfold()
    {
        WaveManagerIPad wm = World(false);
        EnemyPool pool = Pool("SpiderPool", Walker("AISpider"), 1);
        Host.Step();
        Enemy spider = pool.enemyArray[0];
        pool.Spawn(new Vector3(30, 0, 0));
        Host.Step();
        spider.ApplyDamage(10f);
        pool.Spawn(new Vector3(30, 0, 0));
        Host.Step();
        spider.ApplyDamage(5f);
        Assert.True(spider.gameObject.active);
        spider.ApplyDamage(5f);
        wm.level = 16;
        pool.Spawn(new Vector3(30, 0, 0));
        Host.Step();
        spider.ApplyDamage(39f);
        Assert.Equal(1f, spider.hp);
    }

    [Fact]
    public void J26_AnEnemyLeftAliveLeavesAfter40SecondsWithoutPoints()
    {
        World(false);
        EnemyPool pool = Pool("SpiderPool", Body("Blob"), 1);
        Host.Step();
        pool.Spawn(new Vector3(20, 0, 0));
        Host.Run(39.9f);
        Assert.True(pool.enemyArray[0].gameObject.active);
        Host.Run(0.2f);
        Assert.False(pool.enemyArray[0].gameObject.active);
        Assert.True(pool.enemyArray[0].dead);
        Assert.Equal(0, player.points);
    }

    [Fact]
    public void J26_ALaserGuyWalksToItsSpotItsBeamHurtsAndItDiesThroughItsHitTrigger()
    {
        World(false);
        Enemy e = Walker("AILaserGuy");
        Child(e, "HitBox", typeof(BoxCollider)).AddComponent<HitTrigger>().parent = e;
        Spawn spawn = Sequencer(Pool("LaserPool", e, 1));
        Host.Step();
        Transform guy = spawn.ForceSpawn(0, new Vector3(0, 0, 9));
        guy.SendMessageUpwards("UpdateWalkToPosition", new Vector3(0, 0, 6));
        Host.Run(5f);
        Assert.True(Vector3.Distance(guy.position, new Vector3(0, 0, 6)) < 1f);
        Assert.True(player.hp < 3);
        guy.GetComponentInChildren<HitTrigger>().ApplyDamage(10f);
        Assert.False(guy.gameObject.active);
        Assert.Equal(10, player.points);
    }

    [Fact]
    public void J26_SpikesShootPlasmaFromTheWeaponPoolThatHurtsThePlayer()
    {
        World(false);
        Enemy e = Walker("AISpikes");
        AISpikes spikes = e.GetComponent<AISpikes>();
        spikes.speed = 0; spikes.canIShootPlasma = true;
        spikes.firePoints = new[] { Child(e, "Mouth").transform };
        spikes.firePoints[0].localPosition = new Vector3(0, 0, 1.5f);
        GameObject shot = new GameObject("Plasma", typeof(Rigidbody), typeof(SphereCollider));
        shot.rigidbody.useGravity = false;
        shot.AddComponent<EnemyWeapon>().destroyTimer = 10;
        Host.Prefab(shot);
        WeaponPool plasma = Make<WeaponPool>("PlasmaPool");
        plasma.cache = 1; plasma.splat = shot.GetComponent<EnemyWeapon>(); plasma.restPoint = plasma.cleanUpParent = plasma.transform;
        EnemyPool pool = Pool("SpiderPool", e, 1);
        Host.Step();
        pool.Spawn(new Vector3(0, 0, -20));
        Host.Run(11.5f);
        Assert.Equal(3, player.hp);
        Host.Run(5f);
        Assert.Equal(2, player.hp);
        Assert.All(plasma.transform.Cast<Transform>(), t => Assert.False(t.gameObject.active));
    }

    [Fact]
    public void J26_APilgrimTeleportsWhenHurtAndDiesAfterItsDeathSequence()
    {
        World(false);
        EnemyPool pool = Pool("PilgrimPool", Walker("Pilgrim"), 1);
        Host.Step();
        Enemy pilgrim = pool.enemyArray[0];
        pilgrim.hp = 20;
        pool.Spawn(new Vector3(0, 0, 15));
        Host.Step();
        pilgrim.ApplyDamage(5f);
        Host.Step();
        Assert.True(pilgrim.GetComponent<Pilgrim>().teleporting);
        pilgrim.ApplyDamage(50f);
        Assert.Equal(15f, pilgrim.hp);
        Host.Run(0.6f);
        Assert.True(Vector3.Distance(pilgrim.transform.position, new Vector3(0, 0.8f, 15)) > 10f);
        pilgrim.ApplyDamage(50f);
        Host.Run(1f);
        Assert.True(pilgrim.gameObject.active);
        Host.Run(0.2f);
        Assert.False(pilgrim.gameObject.active);
        Assert.Equal(10, player.points);
        Assert.NotNull(GameObject.Find("Poof(Clone)"));
    }
}
