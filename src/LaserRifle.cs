/*
 * Runs a clip-fed laser rifle that fires pooled projectiles, reloads on a timer and levels up from
 * XP. Shoot launches the next pooled Laser when the level's fire rate, the ammo count and the
 * reloading flag allow it. Each LateUpdate fades the muzzle flash, updates the ammo text and XP
 * bar, reloads an empty clip and steps a displayed XP toward xp, deriving level and spread from
 * it. Reload and AddBullets meet through a delayed Invoke that OnDisable cancels.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class LaserRifle : MonoBehaviour
{
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	public AttributesSMG[] levelAttributes;
	public int currentLevel = 1;
	public float xp;
	/// <summary>
	/// Displayed XP, raised by one per frame toward xp; levels follow this value.
	/// </summary>
	float fakeXP;
	public WeaponXPBar xpBar;
	public int clipSize;
	public int ammoLeft;
	public float reloadTime;
	public TextMesh ammoText;
	public bool reloading;
	private float lastShot;
	public Rigidbody bullet;
	public int cache;
	int index;
	/// <summary>
	/// Filled in Start; Shoot cycles through it, so after cache shots the first projectile is
	/// reused even if it is still flying.
	/// </summary>
	Laser[] bulletArray;
	int activeIndex;
	Rigidbody newBullet;
	Rigidbody thisBullet;
	public Transform[] muzzles;
	public Transform cleanUpParent;
	public Transform restPoint;
	public Renderer muzzleFlash;
	int m_LastFrameShot = -1;
	public WaveManagerIPad waveScript;
	public Perks perks;
	public Transform weapon;
	public bool multiplayer;
	public Animation meshAnimation;
	public ReloadCircle reloadCircle;
	public float finalInaccuracy;
	public float inaccuracyDecrease;

	public virtual void  Start ()
	{
		// Generosity starts with twenty extra rounds, as AddBullets refills to clipSize + 20.
		if (perks.perks == AllPerks.Generosity)
			ammoLeft = clipSize + 20;
		else 
			ammoLeft = clipSize;
		weapon = transform;
		bulletArray = new Laser[cache];
		for (int i = 0; i < cache; i++) {
			newBullet = (Rigidbody)Instantiate (bullet, restPoint.position, bullet.transform.rotation);
			bulletArray [i] = (Laser)newBullet.GetComponent (typeof(Laser));
			// Rage adds 40 percent damage, truncated to an int: 25 becomes 35, 12 becomes 16.
			if (perks.perks == AllPerks.Rage)
				bulletArray [i].damage = (int)(bulletArray [i].damage * 1.4f);
			newBullet.transform.parent = cleanUpParent;
			bulletArray [i].waveScript = waveScript;
			if (multiplayer)
				bulletArray [i].multiplayerNumber = ((MultiPlayer)transform.root.GetComponent (typeof(MultiPlayer))).multiplayerNumber;
			else
				bulletArray [i].player = ((Player2)transform.root.GetComponent (typeof(Player2)));
			newBullet.gameObject.active = false;
		}
	}

	public virtual void LateUpdate ()
	{
		// Shoot sets alpha to 1.5, and fading at 15 per second the flash lasts about 0.1 s before
		// the renderer is switched off.
		if (muzzleFlash.material.color.a >= 0) {
			float alpha = muzzleFlash.material.color.a - 15 * Time.deltaTime;
			Color color = muzzleFlash.material.color;
			color.a = alpha;
			muzzleFlash.material.color = color;
		} else {
			muzzleFlash.enabled = false;
		}
		xpBar.curWeaponName = "Laser Rifle";
		if (!reloading)
			ammoText.text = RuntimeServices.op_Addition(ammoLeft, string.Empty);
		else
			ammoText.text = "Reloading...";
		if (ammoLeft <= 0 && !reloading)
			Reload ();
		// The bar shows progress within the level: thresholds 100 and 250, level 2 and fakeXP 160
		// give 60 of 150.
		if (currentLevel > 1) {
			xpBar.curXP = fakeXP - levelAttributes [currentLevel - 2].xpRequired;
			xpBar.curMaxXP = levelAttributes [currentLevel - 1].xpRequired - levelAttributes [currentLevel - 2].xpRequired;
		} else {
			xpBar.curXP = fakeXP;
			xpBar.curMaxXP = levelAttributes [currentLevel - 1].xpRequired;
		}
		xpBar.level = currentLevel;
		if (fakeXP < xp)
			fakeXP += 1;
		if (fakeXP >= xp)
			fakeXP = xp;
		// Level n needs fakeXP above entry n-2, and these reads need at least six entries.
		if (fakeXP > levelAttributes [0].xpRequired)
			currentLevel = 2;
		if (fakeXP > levelAttributes [1].xpRequired)
			currentLevel = 3;
		if (fakeXP > levelAttributes [2].xpRequired)
			currentLevel = 4;
		if (fakeXP > levelAttributes [3].xpRequired)
			currentLevel = 5;
		if (fakeXP > levelAttributes [4].xpRequired)
			currentLevel = 6;
		if (fakeXP > levelAttributes [5].xpRequired)
			currentLevel = 7;
		
		// Clamping keeps currentLevel - 1 a valid index, and capping fakeXP stops the bar
		// overflowing at the top level.
		if (currentLevel > levelAttributes.Length)
			currentLevel = levelAttributes.Length;
		if (fakeXP > levelAttributes [levelAttributes.Length - 1].xpRequired)
			fakeXP = levelAttributes [levelAttributes.Length - 1].xpRequired;
		
		if (perks.perks == AllPerks.Suppression) {
			finalInaccuracy = levelAttributes [currentLevel - 1].inaccuracy - inaccuracyDecrease;
			if (finalInaccuracy < 0)
				finalInaccuracy = 0f;
		} else {
			finalInaccuracy = levelAttributes [currentLevel - 1].inaccuracy;
		}
	}

	/// <summary>
	/// Reloads only below a full clip, which is twenty larger under Generosity, and only when no
	/// reload is running.
	/// </summary>
	public virtual void SendReload()
	{
		if (perks.perks == AllPerks.Generosity)
		{
			if (ammoLeft < clipSize + 20 && !reloading)
				Reload ();
		}
		else if(ammoLeft < clipSize && !reloading) Reload();
	}
	
	public virtual void  Shoot ()
	{
		// A shot needs more than fireRate seconds since the last one: fireRate 0.2 and lastShot
		// 5.0 allow the next after 5.2.
		if (!(Time.time <= (levelAttributes [currentLevel - 1].fireRate + lastShot)) && ammoLeft > 0 && !reloading) {
			meshAnimation.Stop ("ShootGun");
			meshAnimation.CrossFade ("ShootGun");
			playerAudio.PlayOneShot (fireAudioClip);
			Quaternion savedRotation = weapon.rotation;
			// Offsets up to finalInaccuracy degrees jitter the aim, and zeroing the quaternion's x
			// and z parts keeps only the turn about the vertical axis, so the spread stays level.
			weapon.rotation = Quaternion.Euler (UnityEngine.Random.insideUnitSphere * finalInaccuracy) * weapon.rotation;
			Quaternion flatRotation = weapon.rotation;
			flatRotation.x = 0f;
			weapon.rotation = flatRotation;
			flatRotation = weapon.rotation;
			flatRotation.z = 0f;
			weapon.rotation = flatRotation;
			bulletArray [activeIndex].gameObject.active = true;
			bulletArray [activeIndex].transform.position = weapon.position;
			bulletArray [activeIndex].transform.rotation = weapon.rotation;
			bulletArray [activeIndex].rigidbody.velocity = weapon.TransformDirection (Vector3.forward) * levelAttributes [currentLevel - 1].bulletSpeed;
			bulletArray [activeIndex].Fire ();
			// Restoring the rotation keeps the spread from accumulating on the weapon.
			weapon.rotation = savedRotation;
			// The modulo and the cache check together wrap the index; with a cache of 30 it
			// goes 29 to 0.
			activeIndex = (activeIndex + 1) % cache;
			if (activeIndex >= cache)
				activeIndex = 0;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 1;
			Color color = muzzleFlash.material.color;
			color.a = 1.5f;
			muzzleFlash.material.color = color;
			muzzleFlash.enabled = true;
			ammoLeft -= 1;
		}
	}

	public virtual void  AddGunXP ( int amount)
	{
		xp += amount;
		// These checks read fakeXP, so a gain usually takes effect as LateUpdate catches up.
		if (fakeXP > levelAttributes [0].xpRequired)
			currentLevel = 2;
		if (fakeXP > levelAttributes [1].xpRequired)
			currentLevel = 3;
		if (fakeXP > levelAttributes [2].xpRequired)
			currentLevel = 4;
		if (fakeXP > levelAttributes [3].xpRequired)
			currentLevel = 5;
		if (fakeXP > levelAttributes [4].xpRequired)
			currentLevel = 6;
		if (fakeXP > levelAttributes [5].xpRequired)
			currentLevel = 7;
	}

	public virtual void  Reload ()
	{
		reloading = true;
		Invoke ("AddBullets", reloadTime);
		// AddBullets refills after reloadTime; the circle gets an eighth of that time.
		reloadCircle.Reload (reloadTime / 8);
		meshAnimation.CrossFade ("Reload");
	}

	public virtual void  OnDisable ()
	{
		// A reload cut short by disabling gives no ammo; LateUpdate restarts it for an empty clip.
		CancelInvoke ("AddBullets");
		reloading = false;
	}

	public virtual void  AddBullets ()
	{
		if (perks.perks == AllPerks.Generosity)
			ammoLeft = clipSize + 20;
		else
			ammoLeft = clipSize;
		reloading = false;
	}

public virtual void Main() {
}

}
