using UnityEngine;
using Xunit;

/// <summary>J39: two MultiPlayers with SMGs, enemies chasing the closest, credit to the shooter.</summary>
public class MultiplayerTests : HostTest
{
    readonly XPSaver saver;
    readonly Perks perks;
    readonly OuyaController pad;
    readonly WaveManagerIPad waves;
    readonly Rigidbody bullet;
    readonly MultiplayerCamera cam;

    public MultiplayerTests()
    {
        saver = Make<XPSaver>("XPSaver");
        perks = Make<Perks>("Perks");
        perks.enabled = false;
        pad = Make<OuyaController>("Ouya");
        waves = Make<WaveManagerIPad>("WaveManagement");
        waves.enabled = false;
        cam = Make<MultiplayerCamera>("Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.cameraHeight = 20;
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        Bullet b = Make<Bullet>("Bullet", typeof(Rigidbody), typeof(SphereCollider), typeof(ParticleEmitter));
        b.damage = 10;
        b.destroyTimer = 2;
        b.bits = b.GetComponent<ParticleEmitter>();
        ((SphereCollider)b.collider).radius = 0.1f;
        b.collider.isTrigger = true;
        bullet = b.rigidbody;
        bullet.useGravity = false;
        Host.Prefab(b.gameObject);
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static Renderer Shown(GameObject go)
    {
        Renderer r = go.AddComponent<Renderer>();
        r.material = new Material((Shader)null);
        return r;
    }

    MultiPlayer Player(int n, float x)
    {
        MultiPlayer p = Make<MultiPlayer>("Player" + n, typeof(Rigidbody), typeof(SphereCollider), typeof(Animation),
            typeof(ParticleEmitter), typeof(ParticleSystem));
        p.transform.position = new Vector3(x, 0, 0);
        p.rigidbody.useGravity = false;
        p.multiplayerNumber = n;
        p.hp = 3;
        p.xpSaver = saver;
        p.perks = perks;
        p.ouyaInput = pad;
        p.moveSpeed = 2000;
        p.meshAnimation = p.animation;
        foreach (string clip in new[] { "ShootGun", "ShootPistol", "ShootShotgun", "Die", "Walk", "SideStepR" }) p.animation.AddClip(new AnimationClip(), clip);
        p.mesh = new Material((Shader)null);
        p.blood = p.particleEmitter;
        p.heartParticle = p.particleSystem;
        GameObject hud = new GameObject("HUD" + n);
        p.hearts = Shown(hud);
        p.hurtFlash = Shown(hud);
        p.enemyIndicatorRenderer = Shown(hud);
        p.heartImages = new[] { new Texture(), new Texture(), new Texture(), new Texture() };
        p.pointsGUI = Add<TextMesh>(hud);
        p.creditsGUI = Add<GUIText>(hud);
        p.colorMultiplier = Add<GUIText>(hud);
        p.level = Add<GUIText>(hud);
        p.xpIncrease = Add<GUIText>(hud);
        p.xpBar = Add<GUITexture>(hud);
        p.block = Add<GUITexture>(hud);
        p.flash = Make<GUITexture>("Flash" + n);
        p.noticeQueue = Make<NoticeQueue>("Notices" + n);
        p.noticeQueue.enabled = false;
        p.comboMain = Make<ComboWithTimer>("Combo" + n);
        p.comboMain.enabled = false;

        WeaponSwitcher sw = Make<WeaponSwitcher>("Weapons" + n, typeof(AudioSource));
        sw.transform.parent = p.transform;
        sw.ouyaInput = pad;
        sw.minigun = Make<Minigun>("Minigun" + n);
        sw.minigun.gameObject.SetActive(false);
        MachineGun smg = Make<MachineGun>("SMG" + n, typeof(AudioSource), typeof(TextMesh));
        smg.transform.parent = sw.transform;
        smg.transform.position = p.transform.position + Vector3.forward * 1.2f;
        smg.gameObject.SetActive(false);
        sw.weaponsArray = new[] { smg.gameObject };
        p.weaponSwitcher = sw;
        smg.multiplayer = true;
        smg.perks = perks;
        smg.bullet = bullet;
        smg.cache = 5;
        smg.clipSize = 30;
        smg.reloadTime = 1;
        smg.restPoint = smg.cleanUpParent = new GameObject("Pool" + n).transform;
        smg.waveScript = waves;
        smg.meshAnimation = p.animation;
        smg.playerAudio = smg.audio;
        smg.muzzleFlash = Shown(smg.gameObject);
        smg.ammoText = smg.GetComponent<TextMesh>();
        smg.xpBar = Make<WeaponXPBar>("SMGBar" + n);
        smg.xpBar.enabled = false;
        smg.levelAttributes = new AttributesSMG[7];
        for (int i = 0; i < 7; i++) smg.levelAttributes[i] = new AttributesSMG { xpRequired = 1000 * (i + 1), bulletSpeed = 20, fireRate = 0.1f };
        return p;
    }

    static Enemy Foe(float x, float z, int xp = 1)
    {
        Enemy e = Make<Enemy>("Spider", typeof(BoxCollider), typeof(MeshRenderer));
        e.gameObject.layer = 10;
        e.transform.position = new Vector3(x, 0, z);
        e.multiplayer = true;
        e.targets = new MultiPlayer[2];
        e.hp = 10;
        e.points = 10;
        e.xp = xp;
        e.meshRenderer = e.GetComponent<MeshRenderer>();
        return e;
    }

    MultiPlayer[] Pair()
    {
        MultiPlayer[] players = { Player(0, -4), Player(1, 4) };
        cam.players = new[] { players[0].transform, players[1].transform };
        return players;
    }

    [Fact]
    public void J39_TwoPlayersShootAndTheKillCreditsTheShooterWithALevel()
    {
        MultiPlayer[] p = Pair();
        Enemy foe = Foe(4, 6, 1000);
        Host.Run(4f);
        Assert.Equal(new Vector3(0, 20, -3.75f), cam.transform.position);
        Assert.Same(p[1], foe.closestPlayer);
        Input.SetKey(KeyCode.G, true);
        Host.Run(0.5f);
        Input.SetKey(KeyCode.G, false);
        Host.Step();
        Assert.False(foe.gameObject.activeSelf);
        Assert.Equal(10, p[1].points);
        Assert.Equal(0, p[0].points);
        Assert.Equal(2, p[1].currentLevel);
        Assert.Equal(100, p[1].credits);
        Assert.Equal("LEVEL 2", p[1].level.text);
        Assert.Single(p[1].noticeQueue.queueBuiltin);
        Assert.Equal(0, p[0].credits);
        Input.SetAxis("MovementX", 1);
        Host.Run(0.5f);
        Assert.True(p[0].transform.position.x > -4 && p[1].transform.position.x > 4);
    }

    [Fact]
    public void J39_AHeartBonusShowsTheHeartItGives()
    {
        MultiPlayer p = Pair()[0];
        Host.Step();
        p.Hurt();
        p.GetBonus(2);
        Assert.Equal(3, p.hp);
        Assert.Same(p.heartImages[2], p.hearts.material.mainTexture);
    }

    static AISpider Spider(float x, float z)
    {
        if (!GameObject.Find("SpiderPool"))
        {
            Make<SplatPool>("GreenSplatPool").enabled = false;
            Make<EnemyPool>("SpiderPool").enabled = false;
        }
        Enemy e = Foe(x, z);
        AISpider ai = e.gameObject.AddComponent<AISpider>();
        e.gameObject.AddComponent<Rigidbody>().useGravity = false;
        ai.poolScriptLocal = e;
        ai.speed = 150;
        return ai;
    }

    static float Aim(AISpider spider, MultiPlayer player)
    {
        return Vector3.Angle(spider.transform.forward, player.transform.position - spider.transform.position);
    }

    [Fact]
    public void J39_EnemiesChaseTheClosestLivingPlayer()
    {
        MultiPlayer[] p = Pair();
        AISpider spider = Spider(-4, -14);
        Enemy foe = spider.poolScriptLocal;
        Host.Run(2f);
        Assert.Same(p[0], foe.closestPlayer);
        Assert.True(spider.transform.position.z > -13f);
        Assert.InRange(Aim(spider, p[0]), 0f, 20f);
        p[0].SendMessage("Hurt");
        p[0].SendMessage("Hurt");
        Assert.Equal(2, p[0].hp);
        Host.Run(3.1f);
        p[0].shieldTime = 0;
        p[0].SendMessage("Hurt");
        p[0].SendMessage("Hurt");
        Host.Run(0.05f);
        Assert.True(Host.QuitRequested);
        Assert.False(p[0].GetComponent<MultiPlayer>());
        Host.Run(1f);
        Assert.Same(p[1], foe.closestPlayer);
        Assert.InRange(Aim(spider, p[1]), 0f, 20f);
    }

    [Theory]
    [InlineData(0.5f, 10 + 10 * 2 * 2)]
    [InlineData(1.5f, 10 + 10)]
    public void J39_KillsCreditTheShooterNotTheClosestWithTheMatchMultiplier(float gap, int points)
    {
        MultiPlayer[] p = Pair();
        p[1].comboMain.multiplier = 2;
        Enemy first = Foe(-4, 3), second = Foe(-4, 5);
        Host.Run(2f);
        Assert.Same(p[0], second.closestPlayer);
        first.SendMessage("ApplyDamage", new[] { 10, 1 });
        Host.Run(gap);
        second.SendMessage("ApplyDamage", new[] { 10, 1 });
        Assert.Equal(points, p[1].points);
        Assert.Equal(0, p[0].points);
        Assert.True(second.dead);
    }

    [Fact]
    public void J39_GrenadeKillsTheVisibleEnemiesWithoutPoints()
    {
        MultiPlayer[] p = Pair();
        Enemy seen = Foe(0, 2), hidden = Foe(60, 0);
        Host.Run(1f);
        p[0].SendMessage("Grenade");
        Assert.False(seen.gameObject.activeSelf);
        Assert.True(hidden.gameObject.activeSelf);
        Assert.Equal(0, p[0].points + p[1].points);
        Assert.True(p[0].flash.gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.False(p[0].flash.gameObject.activeSelf);
    }
}
