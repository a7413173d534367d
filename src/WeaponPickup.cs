/*
 * Makes a bobbing, spinning pickup that lasts 20 seconds. On any trigger contact it sends
 * PickupWeapon with a weapon number from 1 to 4 to the collider, then removes itself.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class WeaponPickup : MonoBehaviour
{
	public Weapon weapon = Weapon.Shotgun;
	public float rotationSpeed;
	Transform thisTransform;
	float yPlane = 0.2f;

	public virtual IEnumerator Start()
	{
		thisTransform = transform;
		yield return new WaitForSeconds(20f);
		Destroy(gameObject);
	}

	public virtual void Update()
	{
		// Bobs between about 0.03 and 0.37 in height, one cycle roughly every 1.05 s.
		float yPos = (yPlane + Mathf.Sin(Time.time * 6f) / 6f);
		Vector3 position = thisTransform.position;
		position.y = yPos;
		thisTransform.position = position;
		thisTransform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
	}

	public virtual void OnTriggerEnter(Collider collision)
	{
		// Other weapon values send nothing but still destroy the pickup.
		if (weapon == Weapon.Shotgun)
			collision.SendMessage("PickupWeapon", 1);
		if (weapon == Weapon.Minigun)
			collision.SendMessage("PickupWeapon", 2);
		if (weapon == Weapon.Laser)
			collision.SendMessage("PickupWeapon", 3);
		if (weapon == Weapon.GrenadeLauncher)
			collision.SendMessage("PickupWeapon", 4);
		Destroy(gameObject);
	}

public virtual void Main() {
}

}
