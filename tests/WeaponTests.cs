/*
 * Tests for the player's weapons, run headless through Host's stepped clock. Arm builds a player
 * holding one weapon, with its pooled shot prefab, perks, XP bar and reload circle, and fills
 * fields by reflection. Hold sends Shoot once per frame the way a held trigger does, and each test
 * checks shot counts, ammo, levels or enemy hp after set stretches of time. Arm stores the game
 * manager in wave and the player in player, and Hold and the assertions read these fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J15..J22: the player's weapons fire pooled shots on the Shoot message; shots hit enemies.</summary>
public class WeaponTests : HostTest
{
    /// <summary>
    /// Perk indices written to SelectedPerk by PerksFor and passed as the perk argument of Arm and
    /// Lob.
    /// </summary>
    const int Generosity = 0, Boots = 1, Rage = 2, Tank = 3, Suppression = 4;
    GameObject player;
    WaveManagerIPad wave;
    ReloadCircle circle;

    static void Set(object o, string name, object v)
    {
        // Looks up a public field by name and quietly skips names the type lacks, so one shared
        // list of settings can be applied to every weapon and shot class.
        var f = o.GetType().GetField(name);
        // Primitive fields go through Convert.ChangeType, so an int such as 20 can fill a float
        // field; other values are assigned as they are.
        if (f != null) f.SetValue(o, f.FieldType.IsPrimitive ? Convert.ChangeType(v, f.FieldType) : v);
    }

    /// <summary>Ten levels; level i needs 10(i+1) XP; every level fires each 0.21 s, three rounds a clip.</summary>
    static Array Levels(Type weapon, float inaccuracy)
    {
        // Each weapon declares its own level attribute class, so the element type is read from its
        // levelAttributes array rather than named.
        Type t = weapon.GetField("levelAttributes").FieldType.GetElementType();
        Array levels = Array.CreateInstance(t, 10);
        for (int i = 0; i < 10; i++)
        {
            object level = Activator.CreateInstance(t);
            foreach (var (name, v) in new (string, object)[] { ("xpRequired", 10 * (i + 1)), ("bulletSpeed", 20), ("fireRate", 0.21f),
                ("clipSize", 3), ("pellets", 4), ("reloadTime", 0.5f), ("overheatTime", 1), ("inaccuracy", inaccuracy) })
                Set(level, name, v);
            levels.SetValue(level, i);
        }
        return levels;
    }

    /// <summary>
    /// Builds a pooled shot prefab of the given script type with the components the shot scripts
    /// use.
    /// </summary>
    static Rigidbody Shot(Type script)
    {
        GameObject go = new GameObject("Shot", typeof(Rigidbody), typeof(SphereCollider), script, typeof(ParticleEmitter));
        Component s = go.GetComponent(script);
        // Only grenades fall; bullets and lasers fly straight at their launch velocity.
        go.rigidbody.useGravity = script == typeof(Grenade);
        // Bullets and lasers are triggers, so they pass into enemies, while the grenade is solid
        // and can land on a floor.
        go.collider.isTrigger = script != typeof(Grenade);
        ((SphereCollider)go.collider).radius = 0.2f;
        foreach (var (name, v) in new (string, object)[] { ("damage", 10), ("destroyTimer", 1f), ("bits", go.particleEmitter), ("lifeTime", 4f),
            ("explosion", Host.Prefab(new GameObject("Boom")).transform), ("explosionNoDistortion", Host.Prefab(new GameObject("Puff")).transform) })
            Set(s, name, v);
        // Layer 9 is set to ignore itself in Arm, so shots leaving the same muzzle do not collide
        // with each other.
        go.layer = 9;
        go.active = script != typeof(Grenade); // the launcher leaves its pool as the prefab is: hidden
        return Host.Prefab(go).rigidbody;
    }

    static Type ShotOf(Type weapon)
    {
        return weapon == typeof(LaserRifle) ? typeof(Laser) : weapon == typeof(GrenadeLauncher) ? typeof(Grenade) : typeof(Bullet);
    }

    static Perks PerksFor(int perk)
    {
        // The selected perk is stored before the Perks object is created.
        PlayerPrefs.SetInt("SelectedPerk", perk);
        Perks perks = Make<Perks>("Perks", typeof(GUITexture));
        // Both GUI slots share the one texture, and the image arrays are left empty.
        perks.perksGUI = perks.streaksGUI = perks.guiTexture;
        perks.perksImages = perks.streaksImages = new Texture[5];
        return perks;
    }

    /// <summary>A player holding one weapon, wired as the game scene holds it, after the 0.25 s that the
    /// first shot waits for; shots fly on layer 9, which ignores itself.</summary>
    MonoBehaviour Arm(Type type, int perk = Tank, float inaccuracy = 0)
    {
        Physics.IgnoreLayerCollision(9, 9);
        wave = Make<WaveManagerIPad>("Game");
        // The manager's own Update is switched off; the tests only read its counters and
        // CalculateAccuracy.
        wave.enabled = false;
        WeaponXPBar bar = Make<WeaponXPBar>("WeaponXP", typeof(GUITexture), typeof(GUIText), typeof(AudioSource));
        bar.levelNumberGUI = bar.guiText;
        GameObject flash = new GameObject("Flash", typeof(MeshRenderer));
        flash.renderer.sharedMaterial = new Material((Shader)null);
        player = new GameObject("Player", typeof(AudioSource), typeof(Animation));
        circle = Make<ReloadCircle>("ReloadCircle", typeof(MeshRenderer));
        circle.rend = circle.renderer;
        circle.mat = circle.rend.material = new Material((Shader)null);
        GameObject go = new GameObject(type.Name, typeof(AudioSource));
        go.transform.parent = player.transform;
        Component weapon = go.AddComponent(type);
        Rigidbody projectile = Shot(ShotOf(type));
        // One list covers the fields of every weapon type, and Set drops those a type lacks. The
        // same prefab is offered as both bullet and grenade.
        foreach (var (name, v) in new (string, object)[] { ("weapon", go.transform), ("bullet", projectile), ("grenade", projectile),
            ("cache", 12), ("restPoint", new GameObject("Rest").transform), ("cleanUpParent", new GameObject("Shots").transform),
            ("waveScript", wave), ("perks", PerksFor(perk)), ("playerAudio", player.audio), ("fireAudioClip", new AudioClip()),
            ("reloadAudioClip", new AudioClip()), ("meshAnimation", player.animation), ("muzzleFlash", flash.renderer), ("xpBar", bar), ("reloadCircle", circle),
            ("ammoText", new GameObject("Ammo").AddComponent<TextMesh>()), ("levelAttributes", Levels(type, inaccuracy)), ("clipSize", 3),
            ("reloadTime", 0.5f), ("bulletSpeed", 20), ("muzzles", new[] { go.transform, go.transform }),
            ("inaccuracyIncrease", 10), ("inaccuracyDecrease", 10) })
            Set(weapon, name, v);
        Host.Run(0.25f);
        return (MonoBehaviour)weapon;
    }

    T Arm<T>(int perk = Tank) where T : MonoBehaviour { return (T)Arm(typeof(T), perk); }

    /// <summary>Holds the trigger: the Shoot message after each frame, as Player2 broadcasts it.</summary>
    void Hold(float seconds)
    {
        // Assumes 60 steps per second: Hold(1f) is 60 frames and 60 Shoot messages, and Hold(1f /
        // 60) fires exactly once.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
        {
            Host.Step();
            // Shoot is broadcast after the step, so the frame's Update has already run before the
            // weapon is asked to fire.
            player.BroadcastMessage("Shoot", SendMessageOptions.DontRequireReceiver);
        }
    }

    static Enemy Target(Vector3 at, int layer = 10, float hp = 100)
    {
        Enemy e = Make<Enemy>("Enemy", typeof(BoxCollider));
        e.transform.position = at;
        e.gameObject.layer = layer;
        e.hp = hp;
        e.targets = new MultiPlayer[0];
        return e;
    }

    /// <summary>
    /// Lists the live shots of a type; pooled shots that have been put away are not counted.
    /// </summary>
    static Component[] Flying(Type t) { return UnityEngine.Object.FindObjectsOfType(t).Cast<Component>().ToArray(); }

    [Fact]
    public void J15_PistolFiresPooledBulletsAtItsRate()
    {
        Arm<Pistol>();
        // With fireRate 0.21, one held second gives shots at 0, 0.21, 0.42, 0.63 and 0.84 s, which
        // is five; the next would fall at 1.05 s.
        Hold(1f);
        Assert.Equal(5, wave.shotsFired);
        Assert.Equal(5, player.audio.oneShots);
        Component[] bullets = Flying(typeof(Bullet));
        Assert.Equal(5, bullets.Length);
        // Muzzles sit at the origin and bulletSpeed 20 launches along +z, so every bullet is ahead
        // of the player moving at exactly 20.
        Assert.All(bullets, b => Assert.True(b.transform.position.z > 0 && b.rigidbody.velocity == new Vector3(0, 0, 20)));
        // 1.1 s is past the destroyTimer of 1 s, so every bullet has gone back to the pool.
        Host.Run(1.1f);
        Assert.Empty(Flying(typeof(Bullet)));
    }

    [Fact]
    public void J16_SmgEmptiesItsClipReloadsAndLevelsUp()
    {
        MachineGun smg = Arm<MachineGun>();
        // The three-round clip empties well inside 0.9 s, so the gun must be reloading.
        Hold(0.9f);
        Assert.Equal(3, wave.shotsFired);
        Assert.True(smg.reloading);
        Assert.Equal("Reloading...", smg.ammoText.text);
        Assert.True(circle.reloading && circle.rend.enabled);
        Host.Run(0.2f);
        Assert.Equal(3, smg.ammoLeft);
        Assert.False(circle.reloading || circle.rend.enabled);
        Hold(0.1f);
        player.BroadcastMessage("SendReload");
        Host.Run(0.6f);
        Assert.Equal(3, smg.ammoLeft);
        // 15 XP passes the first threshold of 10, and the level rises at once; the test then waits
        // for the second level and checks the 5 XP carried on the bar.
        player.BroadcastMessage("AddGunXP", 15f);
        Assert.Equal(1, smg.currentLevel);
        Host.Run(0.5f);
        Assert.Equal(2, smg.currentLevel);
        Assert.Equal(5, smg.xpBar.curXP);
    }

    [Fact]
    public void J17_ShotgunFiresPelletsPerShellAndReloadsShellByShell()
    {
        Shotgun gun = Arm<Shotgun>();
        // Six frames fire one shell, and each shell releases its four pellets: four shots fired
        // and counted, one shell spent.
        Hold(0.1f);
        Assert.Equal(4, wave.shotsFired);
        Assert.Equal(4, Flying(typeof(Bullet)).Length);
        Assert.Equal(2, gun.ammoLeft);
        player.BroadcastMessage("SendReload");
        // A single SendReload with 0.55 s, just over one 0.5 s reloadTime, puts back one shell.
        Host.Run(0.55f);
        Assert.Equal(3, gun.ammoLeft);
        Hold(1f);
        Assert.Equal(0, gun.ammoLeft);
        // After the clip runs dry, shells come back one at a time, so 0.9 s gives two and
        // reloading is still on.
        Host.Run(0.9f);
        Assert.Equal(2, gun.ammoLeft);
        Assert.True(gun.reloading);
        player.BroadcastMessage("AddGunXP", 95);
        Host.Run(2f);
        Assert.Equal(4, gun.currentLevel);
        Assert.Equal(3, gun.ammoLeft);
        Hold(1f);
        Assert.Equal(0, gun.ammoLeft);
    }

    [Fact]
    public void J18_MinigunSpinsUpOverheatsAndIsCooledByTheSwitcher()
    {
        Minigun gun = Arm<Minigun>();
        WeaponSwitcher switcher = player.AddComponent<WeaponSwitcher>();
        switcher.minigun = gun;
        switcher.ouyaInput = player.AddComponent<OuyaController>();
        // The first 0.6 s is spin-up and fires nothing; firing and heat build only after that.
        Hold(0.6f);
        Assert.Equal(0, wave.shotsFired);
        Hold(0.9f);
        Assert.True(gun.overheated);
        float shots = wave.shotsFired;
        Assert.True(shots > 0);
        // Once overheated the gun fires no more, even with the trigger held.
        Hold(0.3f);
        Assert.Equal(shots, wave.shotsFired);
        // With the trigger released and the switcher attached, 1.1 s clears heat, overheat and
        // spin-up, and the text reads 0%.
        Host.Run(1.1f);
        Assert.False(gun.overheated);
        Assert.Equal(0, gun.curHeat);
        Assert.Equal(0, gun.spinUpTime);
        Assert.Equal("0%", gun.ammoText.text);
    }

    [Fact]
    public void J19_LaserPassesThroughEveryEnemyInItsPath()
    {
        Arm<LaserRifle>();
        Enemy near = Target(new Vector3(0, 0, 3)), far = Target(new Vector3(0, 0, 6));
        // A single Shoot: one laser shot, damage 10 to each enemy along z, and two hits against
        // one shot fired.
        Hold(1f / 60);
        Host.Run(0.5f);
        Assert.Equal(90, near.hp);
        Assert.Equal(90, far.hp);
        Assert.Equal(1, wave.shotsFired);
        Assert.Equal(2, wave.shotsHit);
    }

    Enemy Lob(int perk, float distance, float hp = 200)
    {
        GrenadeLauncher gl = Arm<GrenadeLauncher>(perk);
        ((AttributesGL)gl.levelAttributes.GetValue(0)).bulletSpeed = 0;
        // The explosion needs a main camera carrying these effect components.
        Camera cam = Make<Camera>("Camera", typeof(SexyImageEffectsController), typeof(Vignetting), typeof(AudioLowPassFilter));
        cam.tag = "MainCamera";
        cam.GetComponent<SexyImageEffectsController>().vignetting = cam.GetComponent<Vignetting>();
        cam.GetComponent<SexyImageEffectsController>().lowPassFilter = cam.GetComponent<AudioLowPassFilter>();
        Make<BoxCollider>("Floor").size = new Vector3(100, 1, 100);
        GameObject.Find("Floor").transform.position = new Vector3(0, -0.5f, 0);
        // A unit box centred at distance + 0.5 puts its near face exactly distance from the
        // origin, on the floor at y 0.
        Enemy e = Target(new Vector3(distance + 0.5f, 0.5f, 0), 10, hp);
        Hold(1f / 60);
        // One shot spends one of the three rounds.
        Assert.Equal(2, gl.ammoLeft);
        return e;
    }

    [Fact]
    public void J20_GrenadeExplodesAfterItsLifeTimeWithLinearFalloff()
    {
        Enemy e = Lob(Tank, 2f);
        // The grenade's lifeTime is 4 s, so 3.9 s leaves the enemy untouched and 4.1 s is after
        // the blast.
        Host.Run(3.9f);
        Assert.Equal(200, e.hp);
        Host.Run(0.2f);
        // With Tank, 60 of the 200 hp goes at 2 units. This matches 100 * (1 - d / 5); 4.5 units
        // gives 10 and 6 gives 0 in the falloff theory below.
        Assert.Equal(140, e.hp, 3);
        // The Puff prefab is the explosionNoDistortion that Shot assigned.
        Assert.NotNull(GameObject.Find("Puff(Clone)"));
        Assert.Empty(Flying(typeof(Grenade)));
    }

    [Fact]
    public void J20_AGrenadeStillExplodesOnceTheLauncherIsPutAway()
    {
        Enemy e = Lob(Tank, 2f);
        // The launcher is turned off while its grenade is in flight, and the blast must still
        // land.
        GameObject.Find("GrenadeLauncher").active = false;
        Host.Run(4.1f);
        Assert.Equal(140, e.hp, 3);
    }

    [Fact]
    public void J21_FlamethrowerBurnsWhileGIsHeld()
    {
        player = new GameObject("Player");
        WeaponSwitcher switcher = player.AddComponent<WeaponSwitcher>();
        switcher.ouyaInput = player.AddComponent<OuyaController>();
        // The switcher needs a minigun reference; it is left inactive so only the flamethrower
        // responds.
        switcher.minigun = new GameObject("Minigun").AddComponent<Minigun>();
        switcher.minigun.gameObject.active = false;
        Flamethrower flamer = new GameObject("Flamethrower", typeof(AudioSource)).AddComponent<Flamethrower>();
        flamer.transform.parent = player.transform;
        flamer.perks = PerksFor(Suppression);
        // inaccuracy 5 with a decrease of 5 reaches 0 within the half second that G is held.
        flamer.inaccuracy = 5;
        flamer.inaccuracyDecrease = 5;
        flamer.flames = new GameObject("Flames").AddComponent<ParticleEmitter>();
        flamer.playerAudio = flamer.audio;
        flamer.playerAudio.clip = new AudioClip { length = 5 };
        Input.SetKey("g", true);
        Host.Run(0.5f);
        Assert.Equal(0, flamer.inaccuracy);
        Assert.True(flamer.flames.emit);
        Assert.True(flamer.flames.particleCount > 0);
        Assert.True(flamer.playerAudio.isPlaying && flamer.playerAudio.time > 0.4f);
        Input.SetKey("g", false);
        // One frame after releasing G, both the flames and the sound stop.
        Host.Step();
        Assert.False(flamer.flames.emit || flamer.playerAudio.isPlaying);
    }

    [Fact]
    public void J22_BulletsDamageEnemiesAndCountHitsForAccuracy()
    {
        Arm<Pistol>();
        Enemy e = Target(new Vector3(0, 0, 3));
        Hold(1f / 60);
        // At speed 20 the bullet covers the 3 units to the enemy in 0.15 s, well inside 0.3 s, and
        // is returned to the pool on hit.
        Host.Run(0.3f);
        Assert.Equal(90, e.hp);
        Assert.Empty(Flying(typeof(Bullet)));
        Assert.Equal(1f, wave.CalculateAccuracy());
        e.transform.position = new Vector3(5, 0, 3);
        // The enemy is moved off the line, so the second bullet misses: one hit of two shots gives
        // 0.5.
        Hold(1f / 60);
        Assert.Equal(0.5f, wave.CalculateAccuracy());
    }

    [Theory]
    [InlineData(10, true)]
    [InlineData(17, true)]
    [InlineData(8, false)]
    public void J22_OnlyEnemyLayersCountAsHits(int layer, bool counts)
    {
        Arm<MachineGun>();
        Enemy e = Target(new Vector3(0, 0, 3), layer);
        Hold(1f / 60);
        Host.Run(0.3f);
        Assert.Equal(90, e.hp);
        // A hit on layer 8 still does damage, but only layers 10 and 17 add to shotsHit.
        Assert.Equal(counts ? 1 : 0, wave.shotsHit);
    }

    [Fact]
    public void J22_ProgressFloorsAccuracyToAPercent()
    {
        Progress progress = Make<Progress>("Progress");
        progress.black = Make<Animation>("Black");
        progress.finishPalette = new GameObject("Palette");
        progress.mainCamera = Make<Camera>("Camera");
        progress.shotsFired = 9;
        progress.shotsHit = 7;
        Host.Step();
        progress.StartCoroutine(progress.GameEnded());
        Host.Run(5.6f);
        Assert.True(progress.gameEnded);
        // 7 of 9 is 77.8 percent, stored floored as 77; the 5.6 s run lets the GameEnded coroutine
        // finish.
        Assert.Equal(77, progress.acurracy);
    }

    static object Get(object o, string name) { return o.GetType().GetField(name).GetValue(o); }

    [Theory]
    [InlineData(typeof(Pistol), Suppression, true)]
    [InlineData(typeof(Pistol), Tank, false)]
    [InlineData(typeof(MachineGun), Suppression, true)]
    [InlineData(typeof(LaserRifle), Boots, false)]
    public void SuppressionTakesTheSpreadAway(Type type, int perk, bool straight)
    {
        Arm(type, perk, 10);
        Hold(1f / 60);
        // With inaccuracy 10, a shot with no sideways velocity means the spread was removed;
        // Single also checks that exactly one shot fired.
        Assert.Equal(straight, Flying(ShotOf(type)).Single().rigidbody.velocity.x == 0);
    }

    [Theory]
    [InlineData(typeof(MachineGun), 23, 23)]
    [InlineData(typeof(LaserRifle), 23, 23)]
    [InlineData(typeof(GrenadeLauncher), 6, 6)]
    [InlineData(typeof(Shotgun), 7, 7)]
    public void GenerosityWidensTheClipAndTheReload(Type type, int first, int refilled)
    {
        MonoBehaviour w = Arm(type, Generosity);
        Hold(1f / 60);
        // One shot has been fired, so one round fewer than the widened clip is left.
        Assert.Equal(first - 1, Get(w, "ammoLeft"));
        player.BroadcastMessage("SendReload");
        Host.Run(1.1f);
        Assert.Equal(refilled, Get(w, "ammoLeft"));
    }

    [Theory]
    [InlineData(typeof(MachineGun), 7)]
    [InlineData(typeof(LaserRifle), 7)]
    [InlineData(typeof(Shotgun), 4)]
    [InlineData(typeof(Minigun), 3)]
    [InlineData(typeof(GrenadeLauncher), 10)]
    public void XpRaisesTheLevelUpToTheThresholdsEachWeaponChecks(Type type, int top)
    {
        MonoBehaviour w = Arm(type);
        // 95 XP is the same for every type; the level each one reaches depends on the thresholds
        // it checks.
        player.BroadcastMessage("AddGunXP", 95);
        Host.Run(2f);
        Assert.Equal(top, Get(w, "currentLevel"));
    }

    [Theory]
    [InlineData(Rage, 2f, 92f)]
    [InlineData(Tank, 4.5f, 190f)]
    [InlineData(Tank, 6f, 200f)]
    public void GrenadeDamageFallsOffLinearlyToItsRadius(int perk, float distance, float hpLeft)
    {
        Enemy e = Lob(perk, distance);
        Host.Run(4.2f);
        // Checked to three decimal places, since the falloff is computed in floats.
        Assert.Equal(hpLeft, e.hp, 3);
    }
}
