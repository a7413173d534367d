/*
 * Runs a heat-limited minigun with no ammo: repeated Shoot calls spin the barrel up, add heat and
 * fire pooled Bullets only at full spin and below the overheat limit. Start builds the pool once.
 * Each LateUpdate fades the muzzle flash, shows heat as a percent of the level's overheatTime,
 * moves a displayed XP toward xp to set level and spread, and ties the weapon's own audio pitch
 * and volume to the spin.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class AttributesMinigun
{
	public float xpRequired;
	public float bulletSpeed;
	public float overheatTime;
	public float fireRate;
	public float inaccuracy;
}

[Serializable]
public class Minigun : MonoBehaviour
{
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	public AttributesMinigun[] levelAttributes;
	public int currentLevel = 1;
	public float xp;
	float fakeXP;
	public WeaponXPBar xpBar;
	public TextMesh ammoText;
	public bool overheated;
	/// <summary>
	/// Spin from 0 to 1; firing waits for exactly 1, which Shoot and LateUpdate clamp to.
	/// </summary>
	public float spinUpTime;
	public float curHeat;
	private float lastShot;
	public Rigidbody bullet;
	public int cache;
	int index;
	Bullet[] bulletArray;
	int activeIndex;
	Rigidbody newBullet;
	Rigidbody thisBullet;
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

	public virtual void Start()
	{
		weapon = this.transform;
		bulletArray = new Bullet[cache];
		for (int i = 0; i < cache; i++)
		{
			newBullet = (Rigidbody)Instantiate(bullet, restPoint.position, bullet.transform.rotation);
			bulletArray[i] = (Bullet)newBullet.GetComponent(typeof(Bullet));
			if (perks.perks == AllPerks.Rage)
				bulletArray[i].damage = (int)(bulletArray[i].damage * 1.4f);
			newBullet.transform.parent = cleanUpParent;
			bulletArray[i].waveScript = waveScript;
			if (multiplayer)
				bulletArray[i].multiplayerNumber = ((MultiPlayer)transform.root.GetComponent(typeof(MultiPlayer))).multiplayerNumber;
			else 
				 bulletArray[i].player = ((Player2)transform.root.GetComponent(typeof(Player2)));
			newBullet.gameObject.active = false;
		}
	}

	public virtual void LateUpdate()
	{
		if (muzzleFlash.material.color.a >= 0)
		{
			float alpha = muzzleFlash.material.color.a - 15 * Time.deltaTime;
			Color color = muzzleFlash.material.color;
			color.a = alpha;
			muzzleFlash.material.color = color;
		}
		else
		{
			muzzleFlash.enabled = false;
		}
		xpBar.curWeaponName = "Minigun";
		// Heat is shown as a rounded percent: curHeat 1.2 with overheatTime 4 reads 30%.
		if (!overheated)
			ammoText.text = RuntimeServices.op_Addition(Mathf.Round((curHeat / levelAttributes[currentLevel - 1].overheatTime * 100)), "%");
		else
			ammoText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Overheated! ", Mathf.Round((curHeat / levelAttributes[currentLevel - 1].overheatTime * 100))), "%");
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
		if(fakeXP < xp)
			fakeXP += 1;
		if (fakeXP >= xp)
			fakeXP = xp;
		// Only two thresholds are checked, so the level tops out at 3 and the array needs at least
		// two entries.
		if (fakeXP > levelAttributes[0].xpRequired)
			currentLevel = 2;
		if (fakeXP > levelAttributes[1].xpRequired)
			currentLevel = 3;

		if (currentLevel > levelAttributes.Length)
			currentLevel = levelAttributes.Length;
		if (fakeXP > levelAttributes[levelAttributes.Length - 1].xpRequired)
			fakeXP = levelAttributes[levelAttributes.Length - 1].xpRequired;

		if (perks.perks == AllPerks.Suppression)
		{
			finalInaccuracy = levelAttributes[currentLevel - 1].inaccuracy - inaccuracyDecrease;
			if (finalInaccuracy < 0)
				finalInaccuracy = 0f;
		}
		else
		{
			finalInaccuracy = levelAttributes[currentLevel - 1].inaccuracy;
		}

		if (spinUpTime > 1)
			spinUpTime = 1;
		// At full spin this gives pitch 1 and volume 0.6, using this object's own AudioSource
		// rather than playerAudio.
		audio.pitch = spinUpTime;
		audio.volume = spinUpTime - 0.4f;
	}

	public virtual void Shoot()
	{
		// Spin rises 2.3 per second of calls and reaches 1 after about 0.43 s; heat grows 1.5 per
		// second meanwhile and 2 per second at full spin.
		spinUpTime += Time.deltaTime * 2.3f;
		// The else pairs with the inner if, so both heat branches apply only while not overheated.
		if (!overheated)
		 if (spinUpTime < 1)
			curHeat += Time.deltaTime * 1.5f;
		else
		{
			spinUpTime = 1;
				curHeat += Time.deltaTime * 2f;
		}
		if (curHeat >= levelAttributes[currentLevel - 1].overheatTime)
			overheated = true;
		// Besides the fire-rate gap, a shot needs full spin and no overheat.
		if (!(Time.time <= (levelAttributes[currentLevel - 1].fireRate + lastShot)) && !overheated && spinUpTime == 1)
		{
			meshAnimation.Stop("ShootGun");
			meshAnimation.CrossFade("ShootGun");
			playerAudio.PlayOneShot(fireAudioClip);
			Quaternion savedRotation = weapon.rotation;
			// Random offsets up to finalInaccuracy degrees jitter the aim, and dropping the
			// quaternion's x and z parts leaves a level turn about the vertical axis.
			weapon.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * finalInaccuracy) * weapon.rotation;
			Quaternion flatRotation = weapon.rotation;
			flatRotation.x = 0f;
			weapon.rotation = flatRotation;
			flatRotation = weapon.rotation;
			flatRotation.z = 0f;
			weapon.rotation = flatRotation;
			// The next pooled bullet, reused after cache shots even if it is still flying,
			// launches from the weapon at the level's bullet speed.
			bulletArray[activeIndex].gameObject.active = true;
			bulletArray[activeIndex].transform.position = weapon.position;
			bulletArray[activeIndex].transform.rotation = weapon.rotation;
			bulletArray[activeIndex].rigidbody.velocity = weapon.TransformDirection(Vector3.forward) * levelAttributes[currentLevel - 1].bulletSpeed;
			bulletArray[activeIndex].Fire();
			weapon.rotation = savedRotation;
			// The index wraps at cache.
			activeIndex = (activeIndex + 1) % cache;
			if (activeIndex >= cache)
				activeIndex = 0;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 1;
			Color color = muzzleFlash.material.color;
			color.a = 1.5f;
			muzzleFlash.material.color = color;
			muzzleFlash.enabled = true;
		}
	}

	public virtual void  AddGunXP(int amount)
	{
		// Only xp changes here; the level follows in LateUpdate as fakeXP catches up.
		xp += amount;
	}

public virtual void Main() {
}

}
