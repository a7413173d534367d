/*
 * Pooled projectile that spins while flying and sends Hurt to whatever it collides with. It then
 * parks and deactivates itself, or does so anyway after destroyTimer seconds.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class EnemyWeapon : MonoBehaviour
{
	public float destroyTimer;

	public virtual void Spawn(Vector3 pos, Quaternion rot, Vector3 velocity)
	{
		Debug.Log(RuntimeServices.op_Addition("Spawn", pos));
		transform.position = pos;
		transform.rotation = rot;
		rigidbody.velocity = velocity;
		// Drops a removal still pending from this object's previous use before scheduling a new
		// one.
		CancelInvoke();
		Invoke("RemoveBullet", destroyTimer);
	}

	public virtual void Update()
	{
		transform.Rotate(0f, 2000f * Time.deltaTime, 0f);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		collision.transform.SendMessage("Hurt", SendMessageOptions.DontRequireReceiver);
		CancelInvoke();
		RemoveBullet();
	}

	public virtual void RemoveBullet()
	{
		transform.position = new Vector3(-61.80394f, 0f, -0.03922749f);
		gameObject.active = false;
	}
}
