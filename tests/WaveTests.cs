/*
 * Builds the play scene by hand and runs the wave manager, the wave tally, spawn sequencers and
 * enemy pools on host time. SceneTest wires a Player2 and a WaveManagerIPad with their many
 * references, keeping components that scripts only read or write on an inactive Parts holder.
 * Waves layers wave mode on top of World: named spawn points, the new-wave notice, the
 * wave-complete splat, and a spider pool whose single sequencer fills every difficulty tier.
 * WaveTests advances time with Host.Run and checks levels, points, hp, and which sequencers are
 * paused or resumed. World must run before Part or a bare R(), because both add to parts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The play scene's parts, wired as the game's scene holds them.
public abstract class SceneTest : HostTest
{
    /// <summary>
    /// Created by World; Part and R() with no argument add to it, so calling them before World
    /// dereferences null.
    /// </summary>
    protected GameObject parts;
    protected Player2 player;

    // Parts that scripts only read or write, on an inactive holder.
    protected T Part<T>() where T : Component => parts.AddComponent<T>();
    protected MeshRenderer R(GameObject g = null)
    {
        // Each renderer gets its own new material with a null shader, so no two renderers share
        // one.
        MeshRenderer r = (g ?? parts).AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material((Shader)null);
        return r;
    }

    // The wave manager (running or idle), the player, the objectives messenger, splat pools.
    protected WaveManagerIPad World(bool run)
    {
        parts = new GameObject("Parts");
        // The holder is inactive, so Unity does not update the components parked on it.
        parts.SetActive(false);
        WaveManagerIPad wm = Make<WaveManagerIPad>("WaveManagement");
        // With run false, the manager stays disabled and starts no waves itself; tests then call
        // DecideNextWave, NewWave or the tally directly.
        wm.enabled = run; wm.livingEnemiesGUI = Part<GUIText>();
        // The XPSaver sits on the player object so that p.xpSaver can read it back below.
        GameObject go = new GameObject("Player", typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Animation), typeof(XPSaver));
        go.tag = "Player"; go.rigidbody.useGravity = false;
        // Clips are registered under these names, so playing any of them by name finds a clip.
        foreach (string c in new[] { "ShootGun", "ShootPistol", "GunHold", "ShootShotgun", "Reload" }) go.animation.AddClip(new AnimationClip(), c);
        Player2 p = player = go.AddComponent<Player2>();
        p.meshAnimation = go.animation; p.xpSaver = go.GetComponent<XPSaver>(); p.mesh = new Material((Shader)null); p.level = Part<GUIText>();
        // The player starts at 3 hp with five heart image slots; a perfect wave is expected to
        // raise hp to 4.
        p.perks = Part<Perks>(); p.hearts = R(); p.heartImages = new Texture[5]; p.hp = 3;
        p.weaponSwitcher = Part<WeaponSwitcher>(); p.weaponSwitcher.weaponsArray = new[] { new GameObject("Gun") };
        // The chained assignment makes one GUITexture serve all four fields.
        p.survivalManager = wm; p.timeWarpGUI = p.grenadeFlash = p.xpBar = p.block = Part<GUITexture>();
        p.warpAu = Part<AudioSource>(); p.pointsGUI = Part<TextMesh>(); p.moveJoystick = p.aimJoystick = Part<Joystick>();
        p.cameraFollowPoint = parts.transform; p.hurtFlash = R(); p.xpIncrease = Part<GUIText>();
        p.vignetting = Part<SexyImageEffectsController>(); p.streakBar = Part<SpecialButtonOuya>();
        // The streak bar's completion text is the same GUIText as the level display.
        p.streakBar.glow = Part<GUITexture>(); p.streakBar.completionGUI = p.level;
        p.painSounds = new AudioClip[1]; p.heartParticle = Part<ParticleSystem>(); p.blood = Part<ParticleEmitter>();
        Make<ObjectivesMessenger>("ObjectivesMessenger").curObjectives = new[] { new Objective(), new Objective(), new Objective(), new Objective() };
        Splats("GreenSplatPool", false); Splats("RedSplatPool", false);
        return wm;
    }

    /// <summary>
    /// With statics true, splats do not animate (animate = !statics) and the pool is marked
    /// staticSplats; World asks for two animated pools.
    /// </summary>
    protected SplatPool Splats(string name, bool statics)
    {
        GameObject s = new GameObject("Splat", typeof(AudioSource));
        EnemySplat es = s.AddComponent<EnemySplat>();
        es.myRenderer = R(s); es.animate = !statics;
        // The splat object is registered as a prefab for the pool; pool.cache is 2.
        Host.Prefab(s);
        SplatPool pool = Make<SplatPool>(name);
        pool.cache = 2; pool.splat = es; pool.restPoint = pool.cleanUpParent = pool.transform; pool.staticSplats = statics;
        return pool;
    }

    protected static GameObject Child(Component parent, string name, params Type[] types)
    {
        GameObject c = new GameObject(name, types);
        // The child takes its parent's layer and sits at the parent's origin.
        c.layer = parent.gameObject.layer; c.transform.parent = parent.transform; c.transform.localPosition = Vector3.zero;
        return c;
    }

    protected static Enemy Body(string name)
    {
        GameObject go = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Animation));
        // A weightless body with drag 5 and a 2 by 1 by 2 box collider.
        go.rigidbody.useGravity = false; go.rigidbody.drag = 5; go.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        Enemy e = go.AddComponent<Enemy>();
        // With hp 10, one ApplyDamage(10f) kills; 10 points each gives the 2×10 in the
        // perfect-wave total of 270.
        e.targets = new MultiPlayer[2]; e.hp = 10; e.points = 10;
        return e;
    }

    // An enemy with the given AI and the parts its prefab holds.
    protected Enemy Walker(string kind)
    {
        Enemy e = Body(kind);
        GameObject g = e.gameObject;
        // kind is both the object's name and the type looked up in Enemy's assembly. Fields are
        // set through dynamic, so they are bound by name at run time, and a missing field throws
        // RuntimeBinderException.
        dynamic ai = g.AddComponent(typeof(Enemy).Assembly.GetType(kind));
        ai.poolScriptLocal = e; ai.speed = 4000f;
        foreach (string c in new[] { "Walk", "OpenMouth" }) g.animation.AddClip(new AnimationClip(), c);
        // Every kind starting with "AISpi", plus SpiderBomb, gets a splat particle emitter on a
        // child.
        if (kind.StartsWith("AISpi") || kind == "SpiderBomb") ai.splatParticle = Child(e, "Splat", typeof(ParticleEmitter)).particleEmitter;
        if (kind == "AISpikes" || kind == "SpiderBomb" || kind == "AILaserGuy") { ai.walkAnimation = g.animation; ai.redness = R(g); ai.maxSpeed = 4000f; }
        // AISpikes reuses the splat emitter as blood and walks at 1000 instead of the 4000 set
        // above.
        if (kind == "AISpikes") { ai.blood = ai.splatParticle; ai.mesh = R(g); ai.speed = 1000f; }
        if (kind == "Pilgrim")
        {
            e.pilgrim = true; ai.hurtFlash = R(g); ai.mesh = R(g); ai.myCollider = g.GetComponent<BoxCollider>();
            // Teleporting takes 0.5 seconds, and charging starts within 3 units.
            ai.poofParticles = Host.Prefab(new GameObject("Poof")); ai.teleportTime = 0.5f; ai.chargeDistance = 3f;
        }
        if (kind == "AILaserGuy")
        {
            // Layer 8 with mask 1, which covers only layer 0. The pool name "LaserPool" matches
            // the pool that the special-wave test builds for it.
            g.layer = 8; ai.myPoolName = "LaserPool"; ai.laserMask = (LayerMask)1; ai.rotationSpeed = 90f;
            ai.mesh = R(g); ai.laserLine = g.AddComponent<LineRenderer>(); ai.laserLineDistortion = g.AddComponent<LineRenderer>();
            ai.laserLine.sharedMaterial = new Material((Shader)null); ai.laserLineStartPoint = Child(e, "Mouth").transform;
            ai.laserGround = Child(e, "Ground", typeof(MeshRenderer)).transform; ai.laserHit = Child(e, "Hit", typeof(MeshRenderer)).transform;
        }
        return e;
    }

    protected BoxRunner Runner(float speed)
    {
        GameObject r = new GameObject("BoxRunner", typeof(Rigidbody), typeof(BoxCollider), typeof(Animation));
        r.rigidbody.useGravity = false; r.rigidbody.drag = 5;
        BoxRunner br = r.AddComponent<BoxRunner>();
        br.myAnimation = r.animation; br.hurtBox = R(r); br.speed = speed; br.hp = 30;
        // Four pickup prefabs, one per entry of boxRunnerWeapons.
        br.weapons = Enumerable.Range(0, 4).Select(i => Host.Prefab(new GameObject("Pickup" + i)).transform).ToArray();
        Host.Prefab(r);
        return br;
    }

    protected static EnemyPool Pool(string name, Component prefab, int cache)
    {
        // The enemy's object becomes the pool's prefab; cache sets the pool size, and the pool's
        // own transform serves as both rest point and cleanup parent.
        Host.Prefab(prefab.gameObject);
        EnemyPool pool = Make<EnemyPool>(name);
        pool.cache = cache; pool.enemy = prefab.transform; pool.restPoint = pool.cleanUpParent = pool.transform;
        return pool;
    }

    protected static Spawn Sequencer(EnemyPool pool, float interval = 0.5f)
    {
        Spawn s = Make<Spawn>("Spawn");
        // Empty alternate spawns and omitted maps; callers set ammo, paused and radius themselves.
        s.enemies = pool; s.spawnInterval = interval; s.alternateSpawns = new GameObject[0]; s.mapsOmitted = new int[0];
        return s;
    }

    /// <summary>
    /// Builds entries waves, each with a single EnemyWaveData of the given amount from s. For
    /// example, Tier(s, 5, 3) gives three waves of five.
    /// </summary>
    protected static AllWaveData[] Tier(Spawn s, int amount, int entries = 1) => Enumerable.Range(0, entries).Select(i => new AllWaveData
    { enemies = new[] { new EnemyWaveData { amount = amount, spawnSpeed = 0.5f, enemy = s } } }).ToArray();

    // What a pool and its enemies look up.
    protected static void Bare() { Make<WaveManagerIPad>("WaveManagement").enabled = false; new GameObject("Player"); }
    /// <summary>
    /// Enemies whose object is active, in pool array order.
    /// </summary>
    protected static Enemy[] Alive(EnemyPool pool) => pool.enemyArray.Where(e => e.gameObject.active).ToArray();

    // Wave mode: named points, banner, wave-end splat, one pool whose sequencer is in every tier.
    protected WaveManagerIPad Waves(bool run, int amount, out EnemyPool pool, out Spawn seq)
    {
        WaveManagerIPad wm = World(run);
        wm.gameplayType = GameplayType.wave;
        for (int i = 1; i <= 4; i++)
        {
            // Box runner spawn and end points at x 30 and −30 for z 1 to 4; laser points exist
            // only for i 1 to 3.
            new GameObject("BoxRunnerSpawn" + i).transform.position = new Vector3(30, 0, i);
            new GameObject("BoxRunnerEnd" + i).transform.position = new Vector3(-30, 0, i);
            if (i < 4) new GameObject("LaserGuySpawn" + i).transform.position = new Vector3(i, 0, 8);
            if (i < 4) new GameObject("LaserGuyWalkTo" + i).transform.position = new Vector3(i, 0, 6);
        }
        wm.newWaveNote = Make<Notice>("WaveNote", typeof(NewWave), typeof(GUIText), typeof(AudioSource));
        wm.newWaveNote.duration = 3.5f;
        wm.noticeQueue = Make<NoticeQueue>("Notices");
        wm.noticeQueue.queueBuiltin = new NoticeData[0];
        WaveCompleteSplat splat = wm.waveComplete = Make<WaveCompleteSplat>("WaveCompleteSplat", typeof(GUITexture), typeof(AudioSource));
        splat.frames = new Texture[4]; splat.waveCompText = Part<GUIText>(); splat.perfectBonusText = Part<GUIText>();
        splat.player = player; splat.waveScript = wm;
        // A spider pool of four, and its sequencer at the default 0.5-second interval.
        seq = Sequencer(pool = Pool("SpiderPool", Body("Spider"), 4));
        wm.allEnemyPools = new[] { pool };
        wm.waves = wm.mediumWaves = wm.hardWaves = wm.impossibleWaves = Tier(seq, amount);
        // Easy has three waves, and the other tiers one each. The start levels make level 4 easy,
        // 5 medium, 9 hard and 13 impossible, as the tier theory checks.
        wm.easyWaves = Tier(seq, amount, 3);
        wm.mediumWavesStart = 5; wm.hardWavesStart = 9; wm.impossibleWavesStart = 13;
        // −1 for every map; the special-wave test puts weapon 2 in map 1's slot.
        wm.boxRunnerWeapons = new[] { -1, -1, -1, -1 };
        return wm;
    }
}

public class WaveTests : SceneTest
{
    [Fact]
    public void J24_WaveOneFollowsSetupAPerfectClearPaysHealsThenWaveTwo()
    {
        WaveManagerIPad wm = Waves(true, 2, out EnemyPool pool, out Spawn seq);
        // Wave 1 starts between 4.1 and 5.5 seconds in; level is still 0 at the first check.
        Host.Run(4.1f);
        Assert.Equal(0, wm.level);
        Host.Run(1.4f);
        Assert.True(wm.level == 1 && wm.waveInProgress);
        Assert.Equal("Wave 1", wm.newWaveNote.guiText.text);
        Assert.Equal("2", wm.livingEnemiesGUI.text);
        foreach (Enemy e in Alive(pool)) e.ApplyDamage(10f);
        Host.Run(0.5f);
        // Two kills at 10 points plus the 250 bonus give 270, and the perfect wave raises hp from
        // 3 to 4.
        Assert.Equal((false, 1, 4, 2 * 10 + 250), (wm.waveInProgress, wm.consecutivePerfectWaves, player.hp, player.points));
        Assert.Equal("PERFECT WAVE BONUS: 250\n+1 HP!", wm.waveComplete.perfectBonusText.text);
        Host.Run(2f);
        // About two seconds later, wave 2 is running and the shared sequencer is resumed.
        Assert.True(wm.level == 2 && wm.waveInProgress && !seq.paused);
    }

    [Theory]
    [InlineData(4, 0)]
    [InlineData(5, 1)]
    [InlineData(9, 2)]
    [InlineData(13, 3)]
    public void J24_TheLevelPicksTheTierWhoseSequencerResumes(int level, int tier)
    {
        WaveManagerIPad wm = Waves(false, 1, out _, out _);
        // Four paused sequencers with no pool, one per tier; only the chosen tier's should resume.
        Spawn[] seqs = Enumerable.Range(0, 4).Select(i => Sequencer(null)).ToArray();
        foreach (Spawn s in seqs) s.paused = true;
        // Amounts 5 to 8 let ammo identify the tier. For example, level 9 picks hard (tier 2), so
        // its sequencer should get ammo 7.
        wm.easyWaves = Tier(seqs[0], 5, 3); wm.mediumWaves = Tier(seqs[1], 6); wm.hardWaves = Tier(seqs[2], 7); wm.impossibleWaves = Tier(seqs[3], 8);
        wm.level = level;
        wm.DecideNextWave();
        for (int i = 0; i < 4; i++) Assert.Equal(i != tier, seqs[i].paused);
        Assert.Equal(5 + tier, seqs[tier].ammo);
    }

    [Theory]
    [InlineData(2, 1)]
    [InlineData(3, 0)]
    [InlineData(3, 1)]
    [InlineData(3, 3)]
    public void J24_EveryFourthWaveIsSpecialAndTheMapPicksItsKind(int level, int map)
    {
        // The map is stored before the scene is built.
        PlayerPrefs.SetInt("Map", map);
        WaveManagerIPad wm = Waves(true, 1, out _, out Spawn seq);
        wm.gameplayType = GameplayType.survival;
        wm.boxRunner = Runner(0); wm.boxRunnerWeapons = new[] { -1, 2, -1, -1 }; wm.alertArrow = Part<BoxrunnerAlert>();
        Spawn pilgrims = Sequencer(Pool("PilgrimPool", Body("Pilgrim"), 1), 20f), laser = Sequencer(Pool("LaserPool", Walker("AILaserGuy"), 1));
        pilgrims.paused = laser.paused = true;
        // specialWaves[0] has everything off; [1] turns on four pilgrims and one laser guy.
        wm.specialWaves = new[] { new SpecialWaveData { pilgrims = new PilgrimWaveData(), laserGuys = new LaserWaveData() }, new SpecialWaveData
        { pilgrims = new PilgrimWaveData { on = true, amount = 4, enemy = pilgrims }, laserGuys = new LaserWaveData { on = true, amount = 1, enemy = laser } } };
        Host.Run(4.1f);
        wm.level = level;
        wm.StartCoroutine(wm.NewWave());
        Host.Run(3f);
        // The expected outcomes follow from the level and map. (3, 1) is special with both extras
        // and the regular sequencer running. (3, 3) is special with the regular sequencer paused
        // and no extras. (2, 1) is not special and the regular sequencer runs.
        bool special = level == 3, both = special && map == 1;
        Assert.Equal((special, special, !special || map < 2), (wm.justHadSpecialWave, GameObject.Find("BoxRunner(Clone)") != null, !seq.paused));
        // Only the case with both extras expects the player's hp to drop below 3.
        Assert.Equal((both, both, both), (!pilgrims.paused && pilgrims.ammo == 4, laser.enemies.enemyArray[0].gameObject.active, player.hp < 3));
    }

    [Fact]
    public void J24_AWaveEndsAfter30sItsLeftoverEnemyLeavesAt40sUnpaid()
    {
        WaveManagerIPad wm = Waves(true, 1, out EnemyPool pool, out _);
        // The wave starts between 4.1 and 5.5 seconds and is over by 34.3, ending without a
        // perfect clear since its one spider was never killed.
        Host.Run(33.8f);
        Assert.True(wm.waveInProgress);
        Host.Run(0.5f);
        Assert.True(!wm.waveInProgress && wm.consecutivePerfectWaves == 0);
        Enemy left = Assert.Single(Alive(pool));
        Host.Run(2.2f);
        Assert.Equal(2, wm.level);
        // By 45 seconds the leftover enemy has left and is marked dead, and the 250 includes none
        // of its 10 points.
        Host.Run(8.5f);
        Assert.True(!left.gameObject.active && left.dead && player.points == 250);
    }

    [Theory]
    [InlineData(0.4f, 0, 1)]
    [InlineData(0.8f, 2, 3)]
    [InlineData(0.95f, 3, 4)]
    public void J24_TheTallyPaysPointsMedalAndStreak(float accuracy, int medal, int streak)
    {
        WaveManagerIPad wm = Waves(false, 1, out _, out _);
        GameObject elements = new GameObject("Tally");
        WaveComplete tally = Make<WaveComplete>("WaveCompleteTally", typeof(GUITexture));
        tally.GUIElements = elements; tally.pointsGUI = elements.AddComponent<GUIText>(); tally.accuracyGUI = Part<GUIText>();
        tally.streakMedalGUI = elements.AddComponent<GUITexture>(); tally.weaponXPBar = Part<GUITexture>();
        // Thresholds of 50, 75 and 90 percent pick among four medals: 40% gets medal 0, 80% gets
        // medal 2 and 95% gets medal 3. The streak progress expected is the medal index plus one.
        tally.medals = new[] { new Texture(), new Texture(), new Texture(), new Texture() }; tally.streakAccuracyLevels = new[] { 50, 75, 90 };
        tally.waveScript = wm; tally.splatAnimation = wm.waveComplete; tally.player = player; tally.pointsSmoothTime = 0.5f; tally.streakScript = player.streakBar;
        Host.Step();
        tally.StartCoroutine(tally.StartSequence(200, accuracy));
        Host.Run(5.1f);
        Assert.True(tally.streakMedalGUI.texture == tally.medals[medal] && tally.accuracyGUI.text == Mathf.Floor(accuracy * 100) + "%");
        Host.Run(4f);
        // Points are 200 plus 200 × accuracy, truncated; for example, 0.8 gives 360.
        Assert.Equal(((int)(200 + 200 * accuracy), streak), (player.points, player.streakBar.progress));
        Assert.True(!elements.active && wm.level == 1);
    }

    [Fact]
    public void J25_APausedSpawnWaitsThenSendsItsAmmoFromThePoolAtItsRadius()
    {
        Bare();
        EnemyPool pool = Pool("SpiderPool", Body("Spider"), 4), other = Pool("OtherPool", Body("Blob"), 1);
        Spawn spawn = Sequencer(pool, 1.5f);
        // Paused with ammo 2 and radius 5, so nothing spawns in the first 3.2 seconds even though
        // both intervals pass.
        spawn.ammo = 2; spawn.radius = 5; spawn.paused = true;
        SpawnTest test = Make<SpawnTest>("SpawnTest");
        test.enemies = other; test.spawnInterval = 3f; test.paused = true;
        Host.Run(3.2f);
        Assert.Empty(Alive(pool).Concat(Alive(other)));
        Assert.Equal(new Vector3(1, 2, 3), spawn.ForceSpawn(3, new Vector3(1, 2, 3)).position);
        spawn.ContinueSequence(); test.ContinueSequence();
        Host.Run(3f);
        // Three alive: the forced spawn plus the two ammo spawns, which drain ammo to 0; SpawnTest
        // sends one from the other pool.
        Assert.Equal((3, 0, 1), (pool.enemiesAlive, spawn.ammo, Alive(other).Length));
        // The first two alive enemies lie 5 units from the origin in the x-z plane, checked to
        // three decimal places.
        foreach (Enemy e in Alive(pool).Take(2)) Assert.Equal(5f, new Vector2(e.transform.position.x, e.transform.position.z).magnitude, 3);
    }

    [Fact]
    public void J25_ThePoolWrapsRoundAndWaitsOnABusySlot()
    {
        Bare();
        EnemyPool pool = Pool("SpiderPool", Body("Blob"), 2);
        Host.Step();
        // With two slots, the first two spawns return 1 and the third returns 0 because both slots
        // are busy.
        Assert.Equal(new[] { 1, 1, 0 }, new[] { pool.Spawn(Vector3.zero), pool.Spawn(Vector3.zero), pool.Spawn(Vector3.zero) });
        pool.enemyArray[1].gameObject.SetActiveRecursively(false);
        // Freeing slot 1 is not enough: the next slot in turn is 0, which is still busy.
        Assert.Equal(0, pool.Spawn(Vector3.zero));
        pool.enemyArray[0].gameObject.SetActiveRecursively(false);
        // With slot 0 free, the spawn succeeds and places that enemy at the given position.
        Assert.Equal(1, pool.Spawn(Vector3.right));
        Assert.Equal(Vector3.right, pool.enemyArray[0].transform.position);
        Host.Step();
        // enemiesAlive reflects the single active enemy only after a frame.
        Assert.Equal(1, pool.enemiesAlive);
    }

    [Fact]
    public void J25_AClumpTakesTheCacheShareWhileMoreAreFree()
    {
        Bare();
        EnemyPool pool = Pool("SpiderPool", Body("Blob"), 5);
        Spawn s = Sequencer(pool, 9f);
        s.spawnType = SpawnType.Clump; s.ammo = 10;
        Host.Step();
        s.SpawnEnemy(); s.SpawnEnemy(); s.SpawnEnemy();
        // Three clump spawns from a pool of five with ammo 10 leave four alive and ammo at 6.
        Assert.Equal((4, 6), (Alive(pool).Length, s.ammo));
    }
}
