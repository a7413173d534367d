/*
 * Fires pooled bullets at a capped rate with random spread, and fades a muzzle flash. It counts
 * ammo down on a text mesh and destroys the whole turret hierarchy once ammo reaches zero.
 */
using UnityEngine;

public class TurretGun : MonoBehaviour
{
	public Transform weapon;
	public float fireRate = 0.08f;
	public float lastShot = -10.0f;
	
	//MuzzleFlash variables
	public Renderer muzzleFlash;
	
	public float inaccuracy = 3;
	
	public AudioSource playerAudio;
	public AudioClip fireAudioClip;
	
    public BulletPool bulletPool;
    
    public int ammoLeft = 300;
	public TextMesh ammoLeftText;
	
	public virtual void Start()
	{
		bulletPool = (BulletPool)GameObject.Find("TurretBulletPool").GetComponent(typeof(BulletPool));
		weapon = transform;
	}
	
	//Shutdown muzzle flash
	int m_LastFrameShot = -1;
	public virtual void LateUpdate()
	{
		if (muzzleFlash.material.color.a < 0)
		{
			muzzleFlash.enabled = false;
		}
		else
		{
			Color flashColor = muzzleFlash.material.color;
			// At 15 per second, a full-alpha flash fades in about 0.07 s.
			flashColor.a -= 15 * Time.deltaTime;
			muzzleFlash.material.color = flashColor;
		}
        
        if(ammoLeft == 0)
        	Destroy(transform.root.gameObject);

	}

	//Shoot
	public virtual void  Shoot ()
	{
		// With a fireRate of 0.08, the gun fires at most about 12.5 shots per second.
		if (Time.time > fireRate + lastShot)
		{
			playerAudio.PlayOneShot(fireAudioClip);
			Quaternion oldRotation = weapon.rotation;
			// Spread applies random Euler angles from a sphere of radius inaccuracy degrees, then
			// zeroes the quaternion's x and z; the bullet travels along the resulting forward.
			weapon.rotation = Quaternion.Euler(Random.insideUnitSphere * inaccuracy) * weapon.rotation;
			Quaternion flatRotation = weapon.rotation;
			flatRotation.x = 0;
			weapon.rotation = flatRotation;
			flatRotation = weapon.rotation;
			flatRotation.z = 0;
			weapon.rotation = flatRotation;
			
			// The bullet gets the unspread rotation but the spread direction, and the weapon's
			// rotation is restored afterwards.
			bulletPool.Shoot(weapon.position, oldRotation, weapon.forward);
			
			weapon.rotation = oldRotation;

			m_LastFrameShot = Time.frameCount+1;
			// Each shot starts the flash at full alpha, for LateUpdate to fade again.
			Color shotColor = muzzleFlash.material.color;
			shotColor.a = 1;
			muzzleFlash.material.color = shotColor;
			muzzleFlash.enabled = true;
			
			ammoLeft--;
			ammoLeftText.text = ammoLeft.ToString();
			
			lastShot = Time.time;
		}
	}
}
