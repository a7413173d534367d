/*
 * Runs a pistol that fires pooled Bullets on a fire-rate timer, with no ammo or XP. Start builds
 * the pool and fixes the spread once from the level's attributes and perks. Shoot launches the
 * next pooled bullet, and LateUpdate shows the muzzle flash for a few frames after each shot.
 * Enabling plays this object's audio once per enable.
 */
using System;
using UnityEngine;

/// <summary>
/// Per-level fire rate and spread, indexed by currentLevel directly.
/// </summary>
[Serializable]
public class AttributesPistol
{
	public float fireRate;
	public float inaccuracy;
	public int price;
}

[Serializable]
public class Pistol : MonoBehaviour
{
	public Transform weapon;
	public float bulletSpeed;
	public Transform restPoint;
	public Rigidbody bullet;
	public float fireRate;
	/// <summary>
	/// Starting at -10 lets the first shot fire at once for any fire rate under ten seconds.
	/// </summary>
	float lastShot = -10f;
	public Animation meshAnimation;
	public Renderer muzzleFlash;
	public float inaccuracy = 10f;
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	int m_LastFrameShot = -1;
	bool hasCocked;
	public int cache;
	int index;
	Bullet[] bulletArray;
	int activeIndex;
	Rigidbody newBullet;
	Rigidbody thisBullet;
	public Transform cleanUpParent;
	public Perks perks;
	public AttributesPistol[] levelAttributes;
	public int currentLevel = 1;
	float finalInaccuracy;
	public WaveManagerIPad waveScript;
	public float inaccuracyIncrease;
	public float inaccuracyDecrease;

	public virtual void Start()
	{
		bulletArray = new Bullet[cache];
		for (int i = 0; i < cache; i++)
		{
			newBullet = (Rigidbody)Instantiate(bullet, restPoint.position, bullet.transform.rotation);
			bulletArray[i] = (Bullet)newBullet.GetComponent(typeof(Bullet));
			bulletArray[i].waveScript = waveScript;
			newBullet.transform.parent = cleanUpParent;
			newBullet.gameObject.active = false;
		}
		// The level index is currentLevel itself, so the default level 1 reads the second entry;
		// the spread is fixed here, and later perk or level changes don't alter it.
		finalInaccuracy = levelAttributes[currentLevel].inaccuracy;
		if (perks.perks == AllPerks.Boots)
			finalInaccuracy = levelAttributes[currentLevel].inaccuracy + inaccuracyIncrease;
		// Suppression narrows the pistol's spread by inaccuracyDecrease.
		if (perks.perks == AllPerks.Suppression)
			finalInaccuracy -= inaccuracyDecrease;
	}

	public virtual void OnEnable()
	{
		// hasCocked, cleared in OnDisable, limits the sound to once per enable.
		if (!hasCocked)
		{
			audio.Play();
			hasCocked = true;
		}
	}

	public virtual void OnDisable()
	{
		audio.Stop();
		hasCocked = false;
	}

	public virtual void LateUpdate()
	{
		// Shoot sets m_LastFrameShot two frames ahead, so the flash stays on until two frames
		// after the shot's frame.
		if (m_LastFrameShot >= Time.frameCount)
			muzzleFlash.enabled = true;
		else
			muzzleFlash.enabled = false;
	}

	public virtual void Shoot()
	{
		if (!(Time.time <= (levelAttributes[currentLevel].fireRate + lastShot)))
		{
			meshAnimation.Stop("ShootPistol");
			meshAnimation.Play("ShootPistol");
			playerAudio.PlayOneShot(fireAudioClip);
			Quaternion savedRotation = transform.rotation;
			// Jitters this object's own transform, keeping only the vertical-axis turn; the
			// velocity follows it, while position and rotation come from weapon.
			transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * finalInaccuracy) * transform.rotation;
			Quaternion flatRotation = transform.rotation;
			flatRotation.x = 0f;
			transform.rotation = flatRotation;
			flatRotation = transform.rotation;
			flatRotation.z = 0f;
			transform.rotation = flatRotation;
			bulletArray[activeIndex].gameObject.active = true;
			bulletArray[activeIndex].transform.position = weapon.position;
			bulletArray[activeIndex].transform.rotation = weapon.rotation;
			bulletArray[activeIndex].rigidbody.velocity = transform.TransformDirection(Vector3.forward) * bulletSpeed;
			bulletArray[activeIndex].Fire();
			activeIndex = (activeIndex + 1) % cache;
			if (activeIndex >= cache)
				activeIndex = 0;
			transform.rotation = savedRotation;
			lastShot = Time.time;
			m_LastFrameShot = Time.frameCount + 2;
		}
	}

public virtual void Main() {
}

}
