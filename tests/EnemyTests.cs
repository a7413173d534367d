/*
 * Drives pooled enemies through the scene host and checks what they do: the Pilgrim's teleport and
 * timed death, walkers chasing a hologram before the player, hp restored on respawn and scaled
 * past level 15, bodies left in place, the laser guy's beam, death effects, the Gore preference
 * and the box runner with its crate. The pooled tests register a pool, step a frame, spawn, then
 * advance time with Host.Step or Host.Run and assert on positions, hp, points and active flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    [Fact]
    public void J26_APilgrimTeleportsWhenHitAndDiesAfterItsSequenceForPoints()
    {
        World(false);
        EnemyPool pool = Pool("PilgrimPool", Walker("Pilgrim"), 1);
        Host.Step();
        Enemy pilgrim = pool.enemyArray[0];
        // The assertion hp == 15 after a 5-point hit shows that the spawned Pilgrim starts with
        // the 20 set here.
        pilgrim.hp = 20;
        pool.Spawn(new Vector3(0, 0, 15));
        Host.Step();
        // The first hit starts the teleport.
        pilgrim.ApplyDamage(5f);
        Host.Step();
        // This 50-point hit lands while the Pilgrim is teleporting, and the assertion expects it
        // to be ignored, so hp stays at 15.
        pilgrim.ApplyDamage(50f);
        Assert.True(pilgrim.GetComponent<Pilgrim>().teleporting && pilgrim.hp == 15f);
        // After 0.6 s the Pilgrim must be more than 10 units from (0, 0.8, 15), near its spawn
        // point.
        Host.Run(0.6f);
        Assert.True(Vector3.Distance(pilgrim.transform.position, new Vector3(0, 0.8f, 15)) > 10f);
        // Outside the teleport, 50 damage kills. The death sequence must last between 1 and 1.2 s,
        // and then the Pilgrim is inactive, the player has 10 points and a Poof clone exists.
        pilgrim.ApplyDamage(50f);
        Host.Run(1f);
        Assert.True(pilgrim.gameObject.active);
        Host.Run(0.2f);
        Assert.True(player.points == 10 && !pilgrim.gameObject.active && GameObject.Find("Poof(Clone)"));
    }

    [Theory]
    [InlineData("AISpider")]
    [InlineData("AISpider1")]
    [InlineData("AISpikes")]
    [InlineData("SpiderBomb")]
    [InlineData("Pilgrim")]
    public void J26_EachWalkerChasesTheHologramThenHurtsThePlayer(string kind)
    {
        World(false);
        // Pilgrims come from PilgrimPool and every other kind from SpiderPool.
        EnemyPool pool = Pool(kind == "Pilgrim" ? "PilgrimPool" : "SpiderPool", Walker(kind), 1);
        // While the hologram is player.enemyTarget it is what the enemies chase; clearing the
        // target later sends them to the player.
        Transform holo = player.enemyTarget = new GameObject("Hologram").transform;
        holo.position = new Vector3(8, 0, 10);
        Host.Step();
        // The enemy spawns 10 units from the hologram. After 3 s every kind must be within 6 units
        // of it with the player's hp still 3, and 6 s of chasing the player must then cost hp.
        pool.Spawn(new Vector3(8, 0, 0));
        Host.Run(3f);
        Assert.True(Vector3.Distance(pool.enemyArray[0].transform.position, holo.position) < 6f && player.hp == 3);
        player.enemyTarget = null;
        Host.Run(6f);
        Assert.True(player.hp < 3);
    }

    /// <summary>A spider pool of one, its spider spawned at x 30.</summary>
    static Enemy Spawned(Enemy prefab, out EnemyPool pool)
    {
        // One frame runs before the spawn and one after, so the returned spider has run a frame
        // before the caller damages it.
        pool = Pool("SpiderPool", prefab, 1);
        Host.Step();
        pool.Spawn(new Vector3(30, 0, 0));
        Host.Step();
        return pool.enemyArray[0];
    }

    [Fact]
    public void J26_RespawnRestoresHpThroughHitTriggersAndPastLevel15ItIsFourfold()
    {
        WaveManagerIPad wm = World(false);
        Enemy e = Walker("AISpider");
        // The HitTrigger goes on the prefab before pooling, so the pooled spider carries a child
        // hitbox whose damage reaches its Enemy.
        Child(e, "HitBox", typeof(BoxCollider)).AddComponent<HitTrigger>().parent = e;
        Enemy spider = Spawned(e, out EnemyPool pool);
        // 10 damage kills the fresh spider, which is the first of the two 10-point kills.
        spider.ApplyDamage(10f);
        // Respawning the dead spider must restore its hp: a 5-point hit through the trigger leaves
        // it alive, and the second 5 kills it again.
        pool.Spawn(new Vector3(30, 0, 0));
        Host.Step();
        spider.GetComponentInChildren<HitTrigger>().ApplyDamage(5f);
        Assert.True(spider.gameObject.active);
        spider.GetComponentInChildren<HitTrigger>().ApplyDamage(5f);
        // Past level 15 the respawned hp is fourfold. 39 damage leaves 1, so hp was 40 against the
        // base of 10 that killed it twice, and the two kills give 20 points.
        wm.level = 16;
        pool.Spawn(new Vector3(30, 0, 0));
        Host.Step();
        spider.ApplyDamage(39f);
        Assert.True(spider.hp == 1f && player.points == 20);
    }

    [Fact]
    public void J26_ABodyThatStaysForItsFourSecondsIsPaidOnceAndTakesNoMoreHits()
    {
        World(false);
        Enemy e = Walker("AISpider");
        // The body stays in place after death instead of being deactivated at once.
        e.disappearWhenDead = false;
        Child(e, "HitBox", typeof(BoxCollider)).AddComponent<HitTrigger>().parent = e;
        Enemy spider = Spawned(e, out _);
        // The first 10 kills the spider. Since hp ends at -10 with 10 points, the kill is paid
        // once and only one of the two later hits changes hp.
        spider.ApplyDamage(10f);
        spider.ApplyDamage(10f);
        spider.GetComponentInChildren<HitTrigger>().ApplyDamage(10f);
        // The splat particles emitted by these hits must total 10.
        Assert.Equal(10, spider.GetComponent<AISpider>().splatParticle.particleCount);
        // The body lasts four seconds: it is still active at 3.9 s and gone by 4.1 s.
        Host.Run(3.9f);
        Assert.True(spider.gameObject.active && spider.hp == -10 && player.points == 10);
        Host.Run(0.2f);
        Assert.False(spider.gameObject.active);
    }

    [Fact]
    public void J26_ALaserGuyBeamsWithOneSoundAtItsSpotThenWalksToTheNext()
    {
        World(false);
        EnemyPool pool = Pool("LaserPool", Walker("AILaserGuy"), 1);
        Host.Step();
        pool.Spawn(new Vector3(10, 0, 10));
        AILaserGuy guy = pool.enemyArray[0].GetComponent<AILaserGuy>();
        // A 5-second clip lets the check on audio.time show that a single play has run on for 0.4
        // s rather than restarting.
        guy.audio.clip = new AudioClip { length = 5 };
        // A walk target 0.5 units from the spawn point counts as reached, so within 0.5 s the
        // laser is on and the rigidbody is kinematic.
        guy.UpdateWalkToPosition(new Vector3(10, 0, 10.5f));
        Host.Run(0.5f);
        Assert.True(guy.laserOn && guy.rigidbody.isKinematic && guy.audio.time > 0.4f);
        // A target 10 units away turns the laser off, and after 1 s the guy has covered more than
        // 2 units toward it.
        guy.UpdateWalkToPosition(new Vector3(10, 0, 20));
        Host.Run(1f);
        Assert.True(!guy.laserOn && guy.transform.position.z > 12);
    }

    [Fact]
    public void J27_ADeathLeavesSplatsAPitchedTimedSoundAndPacksTheSpine()
    {
        World(false);
        Enemy e = Walker("AISpikes");
        AISpikes spikes = e.GetComponent<AISpikes>();
        spikes.spine = Child(e, "Spine").AddComponent<Spine>().transform;
        // The death sound gets a 2 s TimedObjectDestructor although its clip lasts 5 s, so the
        // final check sees the destructor end it, not the clip.
        spikes.deathSound = Host.Prefab(new GameObject("DeathSound", typeof(AudioSource), typeof(DeathSound), typeof(TimedObjectDestructor))).transform;
        spikes.deathSound.GetComponent<DeathSound>().sounds = new[] { new AudioClip { length = 5 } };
        spikes.deathSound.GetComponent<TimedObjectDestructor>().timeOut = 2;
        EnemyPool pool = Pool("SpiderPool", e, 1);
        Host.Step();
        pool.Spawn(new Vector3(20, 0, 0));
        Host.Step();
        // This is the position at death, against which the splat's placement is checked.
        Vector3 at = pool.enemyArray[0].transform.position;
        pool.enemyArray[0].ApplyDamage(10f);
        Host.Step();
        // Exactly one splat of GreenSplatPool must be active, placed at the death x and z, at
        // height -0.11, with volume 0.4.
        Transform splat = GameObject.Find("GreenSplatPool").transform.Cast<Transform>().Single(t => t.gameObject.active);
        Assert.True(splat.position == new Vector3(at.x, -0.11f, at.z) && splat.audio.volume == 0.4f);
        AudioSource played = GameObject.Find("DeathSound(Clone)").audio;
        // The clone must be playing at a pitch between 0.6 and 1.5.
        Assert.True(played.isPlaying && played.pitch >= 0.6f && played.pitch <= 1.5f);
        AISpikes dead = pool.enemyArray[0].GetComponent<AISpikes>();
        // On death the spine is reparented under the mesh and deactivated.
        Assert.True(dead.spine.parent == dead.mesh.transform && !dead.spine.gameObject.active);
        // The splat is gone within 0.5 s. The sound clone outlives it until its 2 s timeout, and
        // is checked 2.1 s after death.
        Host.Run(0.5f);
        Assert.False(splat.gameObject.active);
        Host.Run(1.6f);
        Assert.Null(GameObject.Find("DeathSound(Clone)"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void J27_TheGorePrefGatesStaticSplatsAndBloodLines(int gore)
    {
        // Gore 0 shows static splats and blood lines; Gore 1 hides both.
        PlayerPrefs.SetInt("Gore", gore);
        SplatPool statics = Splats("RedStaticSplatPool", true);
        // A 20 x 20 floor whose top sits at y 0 gives the gib somewhere to land.
        Transform floor = new GameObject("Floor", typeof(BoxCollider)).transform;
        floor.localScale = new Vector3(20, 1, 20); floor.position = new Vector3(0, -0.5f, 0);
        GameObject gib = new GameObject("Gib", typeof(Rigidbody), typeof(BoxCollider), typeof(Gib));
        // The gib falls from y 3 and is destroyed after 3 s.
        gib.AddComponent<TimedObjectDestructor>().timeOut = 3; gib.transform.position = new Vector3(2, 3, 0);
        EnemyBloodLine line = Make<EnemyBloodLine>("BloodLine");
        // The blood line grows from x scale 0.1 toward 2 at speed 1.
        line.myRenderer = R(line.gameObject); line.finalScale = new Vector3(2, 1, 4); line.speed = 1; line.transform.localScale = new Vector3(0.1f, 1, 0.1f);
        Host.Run(1.5f);
        Transform[] shown = statics.transform.Cast<Transform>().Where(t => t.gameObject.active).ToArray();
        // With gore shown, exactly one static splat lies below where the gib landed, at (2, -0.11,
        // 0).
        Assert.Equal(gore == 0 ? 1 : 0, shown.Length);
        Assert.All(shown, t => Assert.True(t.position == new Vector3(2, -0.11f, 0)));
        // After 1.5 s at speed 1 a shown line's x scale is 0.1 + 1.5 = 1.6, compared to one
        // decimal. With gore hidden it stays at 0.1 and the line is inactive.
        Assert.Equal(gore == 0 ? 1.6f : 0.1f, line.transform.localScale.x, 1);
        Assert.Equal(gore == 0, line.gameObject.active);
        // At 3.1 s the gib's 3 s timeout has passed and it is destroyed.
        Host.Run(1.6f);
        Assert.False(gib);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void J30_AShotRunnerDropsItsWeaponElseTheEndTakesItAndACrateGivesItsBonus(bool shoot)
    {
        WaveManagerIPad wm = World(false);
        // There is one heart texture per hp from 1 to 4, checked at the end through heartImages[hp
        // - 1].
        player.heartImages = new[] { new Texture(), new Texture(), new Texture(), new Texture() };
        Camera cam = Make<Camera>("Camera");
        // The camera sits 10 units above the origin looking straight down and is tagged
        // MainCamera; the alert's screen position is measured through it.
        cam.tag = "MainCamera"; cam.transform.position = new Vector3(0, 10, 0); cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        // The one non-negative weapon entry is 2, and the drop looked for is Pickup2.
        wm.boxRunner = Runner(3000); wm.player = player; wm.boxRunnerWeapons = new[] { -1, -1, 2, -1 };
        // The runner enters at x 30 and leaves through a trigger end point at x -3, both at z 4.
        wm.spawnPoints = new[] { new GameObject("S").transform }; wm.spawnPoints[0].position = new Vector3(30, 0, 4);
        wm.endPoints = new[] { new GameObject("E", typeof(BoxCollider), typeof(EndTrigger)).transform }; wm.endPoints[0].position = new Vector3(-3, 0, 4);
        wm.endPoints[0].collider.isTrigger = true;
        Crate crate = new GameObject("Crate", typeof(Rigidbody), typeof(BoxCollider)).AddComponent<Crate>();
        crate.collider.isTrigger = true; crate.rigidbody.useGravity = false; crate.rigidbody.drag = 2; crate.transform.position = new Vector3(0, 0, -2);
        // The bonus is 3 when the runner is shot and 2 otherwise. The final check expects hp 3
        // with 200 points when shot, and hp 4 with no points when not.
        crate.player = player; crate.mesh = Child(crate, "Mesh").transform; crate.floatSpeed = 20; crate.SetBonus(shoot ? 3 : 2);
        crate.stars = Host.Prefab(new GameObject("Stars")).transform;
        BonusWindow window = Make<BonusWindow>("BonusWindow");
        window.boxRunner = crate; window.myRenderer = R(window.gameObject); window.textures = new[] { new Texture(), new Texture(), new Texture(), new Texture() };
        BoxrunnerAlert alert = Make<BoxrunnerAlert>("Alert");
        alert.cam = cam; alert.guiReplacement = Part<GUITexture>(); alert.guiReplacementScale = 40;
        Host.Step(2);
        // Within two frames the bonus window shows the texture indexed by the crate's bonus type.
        Assert.Same(window.textures[crate.bonusType], window.myRenderer.material.mainTexture);
        wm.SpawnBoxRunner(alert);
        Host.Run(1f);
        BoxRunner runner = alert.boxRunner.GetComponent<BoxRunner>();
        Vector3 at = runner.transform.position;
        // One second after spawning, the alert faces 90 degrees and sits at the right edge of the
        // screen, inset by its 40 px replacement scale.
        Assert.Equal(90f, alert.transform.localEulerAngles.y, 1);
        Assert.Equal(Screen.width - 40f, cam.WorldToScreenPoint(alert.transform.position).x, 0);
        // 30 damage kills the runner at once; a runner that is not shot gets 4 s to reach the end
        // point.
        if (shoot) runner.ApplyDamage(30f);
        Host.Run(shoot ? 0.1f : 4f);
        GameObject drop = GameObject.Find("Pickup2(Clone)");
        // Either way the runner is destroyed and the alert is parked at x 99999. Only a shot
        // runner drops its weapon, at the spot where it died.
        Assert.True(!runner && alert.transform.position.x == 99999f && shoot == (drop != null));
        if (shoot) Assert.Equal(at, drop.transform.position);
        // In both cases the crate is gone and its stars are spawned.
        Assert.True(!crate && GameObject.Find("Stars(Clone)"));
        Assert.Equal((shoot ? 3 : 4, shoot ? 200 : 0), (player.hp, player.points));
        Assert.Same(player.heartImages[player.hp - 1], player.hearts.material.mainTexture);
    }
}
