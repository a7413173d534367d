using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The play scene's parts, wired as the game's scene holds them.</summary>
public abstract class SceneTest : HostTest
{
    protected GameObject parts;
    protected Player2 player;

    /// <summary>An inactive holder for the parts that scripts only read or write.</summary>
    protected T Part<T>() where T : Component { return parts.AddComponent<T>(); }
    protected MeshRenderer R(GameObject g = null)
    {
        MeshRenderer r = (g ?? parts).AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material((Shader)null);
        return r;
    }

    /// <summary>The wave manager (running or idle), the player and the objectives messenger.</summary>
    protected WaveManagerIPad World(bool run)
    {
        parts = new GameObject("Parts");
        parts.SetActive(false);
        WaveManagerIPad wm = Make<WaveManagerIPad>("WaveManagement");
        wm.enabled = run;
        wm.livingEnemiesGUI = Part<GUIText>();
        GameObject go = new GameObject("Player", typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Animation), typeof(XPSaver));
        go.tag = "Player";
        go.rigidbody.useGravity = false;
        foreach (string c in new[] { "ShootGun", "ShootPistol", "GunHold", "ShootShotgun", "Reload" }) go.animation.AddClip(new AnimationClip(), c);
        Player2 p = player = go.AddComponent<Player2>();
        p.meshAnimation = go.animation; p.xpSaver = go.GetComponent<XPSaver>(); p.mesh = new Material((Shader)null); p.level = Part<GUIText>();
        p.perks = Part<Perks>(); p.hearts = R(); p.heartImages = new Texture[5]; p.hp = 3;
        p.weaponSwitcher = Part<WeaponSwitcher>(); p.weaponSwitcher.weaponsArray = new[] { new GameObject("Gun") };
        p.survivalManager = wm; p.timeWarpGUI = p.grenadeFlash = p.xpBar = p.block = Part<GUITexture>();
        p.warpAu = Part<AudioSource>(); p.pointsGUI = Part<TextMesh>(); p.moveJoystick = p.aimJoystick = Part<Joystick>();
        p.cameraFollowPoint = parts.transform; p.hurtFlash = R(); p.xpIncrease = Part<GUIText>();
        p.vignetting = Part<SexyImageEffectsController>(); p.streakBar = Part<SpecialButtonOuya>();
        p.streakBar.glow = Part<GUITexture>(); p.streakBar.completionGUI = p.level;
        p.painSounds = new AudioClip[1]; p.heartParticle = Part<ParticleSystem>(); p.blood = Part<ParticleEmitter>();
        Make<ObjectivesMessenger>("ObjectivesMessenger").curObjectives = new[] { new Objective(), new Objective(), new Objective(), new Objective() };
        Splats("GreenSplatPool", false); Splats("RedSplatPool", false); Splats("RedStaticSplatPool", true);
        return wm;
    }

    protected SplatPool Splats(string name, bool statics)
    {
        GameObject s = new GameObject("Splat", typeof(AudioSource));
        EnemySplat es = s.AddComponent<EnemySplat>();
        es.myRenderer = R(s); es.animate = !statics;
        Host.Prefab(s);
        SplatPool pool = Make<SplatPool>(name);
        pool.cache = 2; pool.splat = es; pool.restPoint = pool.cleanUpParent = pool.transform; pool.staticSplats = statics;
        return pool;
    }

    protected static GameObject Child(Component parent, string name, params Type[] types)
    {
        GameObject c = new GameObject(name, types);
        c.layer = parent.gameObject.layer;
        c.transform.parent = parent.transform;
        c.transform.localPosition = Vector3.zero;
        return c;
    }

    /// <summary>An enemy with the given AI and the parts its prefab holds.</summary>
    protected Enemy Walker(string kind)
    {
        Enemy e = Body(kind);
        GameObject g = e.gameObject;
        dynamic ai = g.AddComponent(typeof(Enemy).Assembly.GetType(kind));
        ai.poolScriptLocal = e; ai.speed = 4000f;
        foreach (string c in new[] { "Walk", "OpenMouth" }) g.animation.AddClip(new AnimationClip(), c);
        if (kind.StartsWith("AISpi") || kind == "SpiderBomb") ai.splatParticle = Child(e, "Splat", typeof(ParticleEmitter)).particleEmitter;
        if (kind == "AISpikes" || kind == "SpiderBomb" || kind == "AILaserGuy") { ai.walkAnimation = g.animation; ai.redness = R(g); ai.maxSpeed = 4000f; }
        if (kind == "AISpikes") { ai.blood = ai.splatParticle; ai.mesh = R(g); ai.speed = 1000f; }
        if (kind == "Pilgrim")
        {
            e.pilgrim = true; ai.hurtFlash = R(g); ai.mesh = R(g); ai.myCollider = g.GetComponent<BoxCollider>();
            ai.poofParticles = Host.Prefab(new GameObject("Poof")); ai.teleportTime = 0.5f; ai.chargeDistance = 3f;
        }
        if (kind == "AILaserGuy")
        {
            g.layer = 8; ai.myPoolName = "LaserPool";
            ai.mesh = R(g); ai.laserLine = g.AddComponent<LineRenderer>(); ai.laserLineDistortion = g.AddComponent<LineRenderer>();
            ai.laserLine.sharedMaterial = new Material((Shader)null); ai.laserLineStartPoint = Child(e, "Mouth").transform;
            ai.laserGround = Child(e, "Ground", typeof(MeshRenderer)).transform; ai.laserHit = Child(e, "Hit", typeof(MeshRenderer)).transform;
            ai.laserMask = (LayerMask)1; ai.rotationSpeed = 90f;
        }
        return e;
    }

    /// <summary>A box runner prefab that drops one of four pickups.</summary>
    protected BoxRunner Runner(float speed)
    {
        GameObject r = new GameObject("BoxRunner", typeof(Rigidbody), typeof(BoxCollider), typeof(Animation));
        r.rigidbody.useGravity = false; r.rigidbody.drag = 5;
        BoxRunner br = r.AddComponent<BoxRunner>();
        br.myAnimation = r.animation; br.hurtBox = R(r); br.speed = speed; br.hp = 30;
        br.weapons = Enumerable.Range(0, 4).Select(i => Host.Prefab(new GameObject("Pickup" + i)).transform).ToArray();
        Host.Prefab(r);
        return br;
    }

    /// <summary>An enemy to be a pool's prefab; callers add its AI.</summary>
    protected static Enemy Body(string name)
    {
        GameObject go = new GameObject(name, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(Animation));
        go.rigidbody.useGravity = false;
        go.rigidbody.drag = 5;
        Enemy e = go.AddComponent<Enemy>();
        e.targets = new MultiPlayer[2]; e.hp = 10; e.points = 10;
        return e;
    }

    protected static EnemyPool Pool(string name, Component prefab, int cache)
    {
        Host.Prefab(prefab.gameObject);
        EnemyPool pool = Make<EnemyPool>(name);
        pool.cache = cache; pool.enemy = prefab.transform; pool.restPoint = pool.cleanUpParent = pool.transform;
        return pool;
    }

    protected static Spawn Sequencer(EnemyPool pool, float interval = 0.5f)
    {
        Spawn s = Make<Spawn>("Spawn");
        s.enemies = pool; s.spawnInterval = interval; s.alternateSpawns = new GameObject[0]; s.mapsOmitted = new int[0];
        return s;
    }

    protected static AllWaveData[] Tier(Spawn s, int amount, int entries = 1)
    {
        return Enumerable.Range(0, entries).Select(i => new AllWaveData
        { enemies = new[] { new EnemyWaveData { amount = amount, spawnSpeed = 0.5f, enemy = s } } }).ToArray();
    }

    protected static Enemy[] Alive(EnemyPool pool) { return pool.enemyArray.Where(e => e.gameObject.active).ToArray(); }
    protected static float Flat(Vector3 v) { return new Vector2(v.x, v.z).magnitude; }

    /// <summary>A wave-mode scene: named points, banner, wave-end splat, one pool and its sequencer in every tier.</summary>
    protected WaveManagerIPad Waves(bool run, int amount, out EnemyPool pool, out Spawn seq)
    {
        WaveManagerIPad wm = World(run);
        wm.gameplayType = GameplayType.wave;
        for (int i = 1; i <= 4; i++)
        {
            new GameObject("BoxRunnerSpawn" + i).transform.position = new Vector3(30, 0, i);
            new GameObject("BoxRunnerEnd" + i).transform.position = new Vector3(-30, 0, i);
            if (i < 4) new GameObject("LaserGuySpawn" + i).transform.position = new Vector3(i, 0, 8);
            if (i < 4) new GameObject("LaserGuyWalkTo" + i).transform.position = new Vector3(i, 0, 6);
        }
        Notice note = Make<Notice>("WaveNote", typeof(NewWave), typeof(GUIText), typeof(AudioSource));
        note.duration = 3.5f;
        note.audio.clip = new AudioClip { length = 5 };
        wm.newWaveNote = note;
        wm.noticeQueue = Make<NoticeQueue>("Notices");
        wm.noticeQueue.queueBuiltin = new NoticeData[0];
        WaveCompleteSplat splat = wm.waveComplete = Make<WaveCompleteSplat>("WaveCompleteSplat", typeof(GUITexture), typeof(AudioSource));
        splat.frames = new Texture[4]; splat.waveCompText = Part<GUIText>(); splat.perfectBonusText = Part<GUIText>();
        splat.player = player; splat.waveScript = wm;
        pool = Pool("SpiderPool", Body("Spider"), 4);
        seq = Sequencer(pool);
        wm.allEnemyPools = new[] { pool };
        wm.waves = Tier(seq, amount);
        wm.easyWaves = Tier(seq, amount, 3);
        wm.mediumWaves = wm.hardWaves = wm.impossibleWaves = wm.waves;
        wm.mediumWavesStart = 5; wm.hardWavesStart = 9; wm.impossibleWavesStart = 13;
        wm.boxRunnerWeapons = new[] { -1, -1, -1, -1 };
        return wm;
    }
}

/// <summary>J24 waves and J25 spawning.</summary>
public class WaveTests : SceneTest
{
    [Fact]
    public void J24_WaveOneStartsAfterSetupAndAPerfectClearPaysHealsAndStartsWaveTwo()
    {
        WaveManagerIPad wm = Waves(true, 2, out EnemyPool pool, out Spawn seq);
        Host.Run(4.1f);
        Assert.Equal(0, wm.level);
        Host.Run(1.4f);
        Assert.Equal(1, wm.level);
        Assert.True(wm.waveInProgress);
        Assert.Equal("Wave 1", wm.newWaveNote.guiText.text);
        Assert.True(wm.newWaveNote.audio.isPlaying);
        Enemy[] alive = Alive(pool);
        Assert.Equal(2, alive.Length);
        Assert.Equal("2", wm.livingEnemiesGUI.text);
        foreach (Enemy e in alive) e.ApplyDamage(10f);
        Host.Run(0.5f);
        Assert.False(wm.waveInProgress);
        Assert.Equal(1, wm.consecutivePerfectWaves);
        Assert.Equal(4, player.hp);
        Assert.Equal(2 * 10 + 250, player.points);
        Assert.Equal("PERFECT WAVE BONUS: 250\n+1 HP!", wm.waveComplete.perfectBonusText.text);
        Host.Run(2f);
        Assert.Equal(2, wm.level);
        Assert.True(wm.waveInProgress);
        Assert.False(seq.paused);
    }

    [Theory]
    [InlineData(4, 0)]
    [InlineData(5, 1)]
    [InlineData(9, 2)]
    [InlineData(13, 3)]
    public void J24_TheLevelPicksTheTierWhoseSequencerResumes(int level, int tier)
    {
        WaveManagerIPad wm = World(false);
        Spawn[] seqs = Enumerable.Range(0, 4).Select(i => Sequencer(null)).ToArray();
        foreach (Spawn s in seqs) s.paused = true;
        wm.easyWaves = Tier(seqs[0], 5, 3); wm.mediumWaves = Tier(seqs[1], 6); wm.hardWaves = Tier(seqs[2], 7); wm.impossibleWaves = Tier(seqs[3], 8);
        wm.mediumWavesStart = 5; wm.hardWavesStart = 9; wm.impossibleWavesStart = 13;
        wm.level = level;
        wm.DecideNextWave();
        for (int i = 0; i < 4; i++) Assert.Equal(i != tier, seqs[i].paused);
        Assert.Equal(5 + tier, seqs[tier].ammo);
    }

    [Fact]
    public void J24_AWaveEndsAfter30SecondsEvenWithEnemiesLeft()
    {
        WaveManagerIPad wm = Waves(true, 1, out EnemyPool pool, out _);
        Host.Run(33.8f);
        Assert.True(wm.waveInProgress);
        Host.Run(0.5f);
        Assert.False(wm.waveInProgress);
        Assert.Single(Alive(pool));
        Assert.Equal(0, wm.consecutivePerfectWaves);
        Host.Run(2.2f);
        Assert.Equal(2, wm.level);
    }

    [Theory]
    [InlineData(0.4f, 0, 1)]
    [InlineData(0.8f, 2, 3)]
    [InlineData(0.95f, 3, 4)]
    public void J24_WaveCompleteTallyPaysPointsMedalAndStreak(float accuracy, int medal, int streak)
    {
        WaveManagerIPad wm = Waves(false, 1, out _, out _);
        GameObject elements = new GameObject("Tally");
        WaveComplete tally = Make<WaveComplete>("WaveCompleteTally", typeof(GUITexture));
        tally.GUIElements = elements; tally.pointsGUI = elements.AddComponent<GUIText>(); tally.accuracyGUI = Part<GUIText>();
        tally.streakMedalGUI = elements.AddComponent<GUITexture>(); tally.weaponXPBar = Part<GUITexture>();
        tally.medals = Enumerable.Range(0, 4).Select(i => new Texture()).ToArray();
        tally.streakAccuracyLevels = new[] { 50, 75, 90 };
        tally.waveScript = wm; tally.splatAnimation = wm.waveComplete; tally.player = player;
        tally.streakScript = player.streakBar; tally.pointsSmoothTime = 0.5f;
        player.streakBar.gameObject.AddComponent<AudioSource>();
        Host.Step();
        tally.StartCoroutine(tally.StartSequence(200, accuracy));
        Host.Run(5.1f);
        Assert.Same(tally.medals[medal], tally.streakMedalGUI.texture);
        Assert.Equal(Mathf.Floor(accuracy * 100) + "%", tally.accuracyGUI.text);
        Host.Run(4f);
        Assert.Equal((int)(200 + 200 * accuracy), player.points);
        Assert.Equal(streak, player.streakBar.progress);
        Assert.False(elements.active);
        Assert.Equal(1, wm.level);
    }

    [Fact]
    public void J25_SpawnSendsItsAmmoOfEnemiesFromThePoolAtItsRadius()
    {
        Make<WaveManagerIPad>("WaveManagement").enabled = false;
        new GameObject("Player");
        EnemyPool pool = Pool("SpiderPool", Body("Spider"), 3);
        Spawn spawn = Sequencer(pool, 1.5f);
        spawn.ammo = 2; spawn.radius = 5;
        Host.Run(5f);
        Enemy[] alive = Alive(pool);
        Assert.Equal(2, alive.Length);
        Assert.Equal(2, pool.enemiesAlive);
        Assert.Equal(0, spawn.ammo);
        foreach (Enemy e in alive) Assert.Equal(5f, Flat(e.transform.position), 3);
    }
}
