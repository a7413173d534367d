/*
 * Runs a grenade launcher with a fixed pool of grenade bodies, a clip with a timed reload, and an
 * XP level that picks fire rate, launch speed and spread from levelAttributes. Start fills the
 * pool and applies perk bonuses. Shoot reuses pool entries in turn, throttled by the level's
 * fireRate. LateUpdate does the per-frame bookkeeping: it fades the muzzle flash, updates the ammo
 * text, reloads automatically on empty, moves the displayed fakeXP toward xp, and recomputes the
 * level and spread. Reload schedules AddBullets with Invoke, and OnDisable cancels it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AttributesGL
{
    public float xpRequired;
    public float bulletSpeed;
    public float fireRate;
    public float inaccuracy;
}

[Serializable]
public class GrenadeLauncher : MonoBehaviour
{
    public AudioSource playerAudio;
    public AudioClip fireAudioClip;
    public AudioClip reloadAudioClip;
    /// <summary>
    /// Indexed by currentLevel - 1. LateUpdate reads entries 0 through 9 directly, so the array
    /// needs at least ten entries.
    /// </summary>
    public AttributesGL[] levelAttributes;
    public int currentLevel = 1;
    public float xp;
    /// <summary>
    /// Displayed XP. LateUpdate moves it toward xp by 1 per frame, and the level is computed from
    /// it rather than from xp.
    /// </summary>
    public float fakeXP;
    public WeaponShopDetails weaponShopDetails;
    public WeaponXPBar xpBar;
    public int clipSize;
    public int ammoLeft;
    public float reloadTime;
    public TextMesh ammoText;
    public bool reloading;
    private float lastShot;
    public Rigidbody grenade;
    /// <summary>
    /// Pool size. Shoot wraps activeIndex with % cache, so it must be above zero.
    /// </summary>
    public int cache;
    private int index;
    private Grenade[] grenadeArray;
    private int activeIndex;
    private Rigidbody newGrenade;
    private Rigidbody thisGrenade;
    private int m_LastFrameShot = -1;
    public Transform cleanUpParent;
    public Transform restPoint;
    public Renderer muzzleFlash;
    public WaveManagerIPad waveScript;
    public Perks perks;
    public Transform weapon;
    public bool multiplayer;
    public Animation meshAnimation;
    public ReloadCircle reloadCircle;
    public float finalInaccuracy;
    public float inaccuracyDecrease;

    public virtual void Start()
    {
        if (perks.perks == AllPerks.Generosity)
        {
            // Generosity adds three rounds to every clip, e.g. clipSize 6 gives 9. SendReload and
            // AddBullets use the same rule.
            ammoLeft = clipSize + 3;
        }
        else
        {
            ammoLeft = clipSize;
        }

        weapon = transform;
        grenadeArray = new Grenade[cache];

        for (int grenadeIndex = 0; grenadeIndex < cache; grenadeIndex++)
        {
            newGrenade = Instantiate(grenade, restPoint.position, grenade.transform.rotation) as Rigidbody;
            grenadeArray[grenadeIndex] = (Grenade)newGrenade.GetComponent(typeof(Grenade));

            if (perks.perks == AllPerks.Rage)
            {
                // Rage scales each pooled grenade's damage once, at creation, e.g. 50 becomes 90.
                grenadeArray[grenadeIndex].explosionDamage = grenadeArray[grenadeIndex].explosionDamage * 1.8f;
                
            }

            newGrenade.transform.parent = cleanUpParent;
        }
    }

    public virtual void LateUpdate()
    {
        // Alpha falls by 15 per second. Shoot sets it to 1.5, so about 0.1 s later it drops below
        // zero and the renderer is hidden.
        if (!(muzzleFlash.material.color.a >= 0))
        {
            muzzleFlash.enabled = false;
        }
        else
        {
            float newColorAlpha = muzzleFlash.material.color.a - 15 * Time.deltaTime;
            Color flashColor = muzzleFlash.material.color;
            flashColor.a = newColorAlpha;
            muzzleFlash.material.color = flashColor;
        }

        xpBar.curWeaponName = "Grenade Launcher";
        
        if (!reloading)
        {
            // Adding an empty string through the Boo runtime turns the count into text.
            ammoText.text = RuntimeServices.op_Addition(ammoLeft, string.Empty);
        }
        else
        {
            ammoText.text = "Reloading...";
        }

        // The !reloading check stops a new Invoke from being queued on every frame while the clip
        // is empty.
        if (ammoLeft <= 0 && !reloading)
        {
            Reload();
        }

        // The bar shows progress within the current level. With thresholds 100, 250, 450, at level
        // 3 with fakeXP 300, curXP is 50 and curMaxXP is 200.
        if (currentLevel > 1)
        {
            xpBar.curXP = fakeXP - levelAttributes[currentLevel - 2].xpRequired;
            xpBar.curMaxXP = levelAttributes[currentLevel - 1].xpRequired - levelAttributes[currentLevel - 2].xpRequired;
        }
        else
        {
            xpBar.curXP = fakeXP;
            xpBar.curMaxXP = levelAttributes[currentLevel - 1].xpRequired;
        }

        xpBar.level = currentLevel;

        if (!(fakeXP >= xp))
        {
            fakeXP += 1;
        }

        // Snaps fakeXP to xp once it reaches it. If xp is below fakeXP, it drops straight down.
        if (!(fakeXP < xp))
        {
            fakeXP = xp;
        }
        
        // Tested in ascending order, and each threshold strictly exceeded sets a higher level, so
        // the last one passed wins. With thresholds 100, 250, 450 and fakeXP 260, the level is 3.
        // Passing entry 8 or entry 9 both give level 10.
        if (!(fakeXP <= levelAttributes[0].xpRequired))
        {
            currentLevel = 2;
        }

        if (!(fakeXP <= levelAttributes[1].xpRequired))
        {
            currentLevel = 3;
        }

        if (!(fakeXP <= levelAttributes[2].xpRequired))
        {
            currentLevel = 4;
        }

        if (!(fakeXP <= levelAttributes[3].xpRequired))
        {
            currentLevel = 5;
        }

        if (!(fakeXP <= levelAttributes[4].xpRequired))
        {
            currentLevel = 6;
        }

        if (!(fakeXP <= levelAttributes[5].xpRequired))
        {
            currentLevel = 7;
        }

        if (!(fakeXP <= levelAttributes[6].xpRequired))
        {
            currentLevel = 8;
        }

        if (!(fakeXP <= levelAttributes[7].xpRequired))
        {
            currentLevel = 9;
        }

        if (!(fakeXP <= levelAttributes[8].xpRequired))
        {
            currentLevel = 10;
        }

        if (!(fakeXP <= levelAttributes[9].xpRequired))
        {
            currentLevel = 10;
        }

        // Caps the level at the number of table entries.
        if (currentLevel > levelAttributes.Length)
        {
            currentLevel = levelAttributes.Length;
        }

        // Holds the displayed XP at the top threshold, so the bar stops full at the last level.
        if (!(fakeXP <= levelAttributes[levelAttributes.Length - 1].xpRequired))
        {
            fakeXP = levelAttributes[levelAttributes.Length - 1].xpRequired;
        }

        // Suppression lowers the level's spread, floored at zero, e.g. 4 - 6 gives 0.
        if (perks.perks == AllPerks.Suppression)
        {
            finalInaccuracy = levelAttributes[currentLevel - 1].inaccuracy - inaccuracyDecrease;

            if (!(finalInaccuracy >= 0))
            {
                finalInaccuracy = 0;
            }
        }
        else
        {
            finalInaccuracy = levelAttributes[currentLevel - 1].inaccuracy;
        }
    }

    /// <summary>
    /// Reached through WeaponSwitcher's BroadcastMessage. It reloads only when the clip is below
    /// its perk-adjusted size and no reload is pending.
    /// </summary>
    public virtual void SendReload()
    {
        if (perks.perks == AllPerks.Generosity)
        {
            if (ammoLeft < clipSize + 3 && !reloading)
            {
                Reload();
            }
        }
        else
        {
            if (ammoLeft < clipSize && !reloading)
            {
                Reload();
            }
        }
    }

    public virtual void Shoot()
    {
        // Fires only when more than fireRate seconds have passed since lastShot, a round is left
        // and no reload is pending. With fireRate 0.8 and lastShot 10.0, the next shot is allowed
        // after 10.8.
        if (!(Time.time <= levelAttributes[currentLevel - 1].fireRate + lastShot) && ammoLeft > 0 && !reloading)
        {
            meshAnimation.Stop("ShootGun");
            meshAnimation.CrossFade("ShootGun");

            playerAudio.PlayOneShot(fireAudioClip);
            // The weapon transform is turned by the random spread only to aim this grenade, then
            // set back at the end.
            Quaternion fixedRotation = weapon.rotation;
            weapon.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * finalInaccuracy) * weapon.rotation;
            grenadeArray[activeIndex].gameObject.active = true;
            grenadeArray[activeIndex].transform.position = weapon.position;
            grenadeArray[activeIndex].transform.rotation = weapon.rotation;
            // The launch velocity is the spread-adjusted forward direction times the current
            // level's bulletSpeed.
            grenadeArray[activeIndex].rigidbody.velocity = weapon.TransformDirection(Vector3.forward) * levelAttributes[currentLevel - 1].bulletSpeed;
            // The fuse runs on the grenade, so it still explodes once the launcher is put away.
            grenadeArray[activeIndex].StartCoroutine(grenadeArray[activeIndex].Fire());
            weapon.rotation = fixedRotation;

            // Advances through the pool and wraps at cache.
            activeIndex = (activeIndex + 1) % cache;
            if (activeIndex >= cache)
            {
                activeIndex = 0;
            }

            lastShot = Time.time;
            m_LastFrameShot = Time.frameCount + 1;
            Color flashColor = muzzleFlash.material.color;
            flashColor.a = 1.5f;
            muzzleFlash.material.color = flashColor;
            muzzleFlash.enabled = true;
            
            ammoLeft--;
        }
    }

    /// <summary>
    /// Raises xp, but the level checks here read fakeXP, so a level change from this gain appears
    /// once LateUpdate's counter catches up.
    /// </summary>
    public virtual void AddGunXP(int amount)
    {
        xp += amount;

        if (!(fakeXP <= levelAttributes[0].xpRequired))
        {
            currentLevel = 2;
        }

        if (!(fakeXP <= levelAttributes[1].xpRequired))
        {
            currentLevel = 3;
        }

        if (!(fakeXP <= levelAttributes[2].xpRequired))
        {
            currentLevel = 4;
        }

        if (!(fakeXP <= levelAttributes[3].xpRequired))
        {
            currentLevel = 5;
        }

        if (!(fakeXP <= levelAttributes[4].xpRequired))
        {
            currentLevel = 6;
        }

        if (!(fakeXP <= levelAttributes[5].xpRequired))
        {
            currentLevel = 7;
        }
    }

    /// <summary>
    /// AddBullets runs reloadTime seconds later. Until then, Shoot refuses to fire and the ammo
    /// text reads Reloading....
    /// </summary>
    public virtual void Reload()
    {
        reloading = true;
        Invoke("AddBullets", reloadTime);
        reloadCircle.Reload(reloadTime / 8);

        meshAnimation.CrossFade("Reload");
        playerAudio.PlayOneShot(reloadAudioClip);
    }

    /// <summary>
    /// Dropping the pending AddBullets leaves ammoLeft unchanged. If it is zero, LateUpdate starts
    /// a fresh reload once the weapon is enabled again.
    /// </summary>
    public virtual void OnDisable()
    {
        CancelInvoke("AddBullets");
        reloading = false;
    }

    public virtual void AddBullets()
    {
        if (perks.perks == AllPerks.Generosity)
        {
            ammoLeft = clipSize + 3;
        }
        else
        {
            ammoLeft = clipSize;
        }

        reloading = false;
    }
}
