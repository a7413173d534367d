/*
 * A pooled bullet. Fire schedules its return after destroyTimer, and entering a trigger sends
 * ApplyDamage up the hit hierarchy and returns the bullet at once.
 */
using UnityEngine;

public class TurretBullet : MonoBehaviour
{
	public float destroyTimer;
	public float damage;
	
	public ParticleEmitter bits;
	public ParticleAnimator bitsAnimator;
	
	public virtual void Fire ()
	{
		// Clears a timer left from earlier use, so each reuse gets a fresh countdown.
		CancelInvoke();
		Invoke("RemoveBullet", destroyTimer);
	}
	
	public virtual void OnTriggerEnter (Collider collision)
	{
		collision.transform.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		CancelInvoke();
		RemoveBullet();
	}

	public virtual void RemoveBullet ()
	{
		transform.position = new Vector3(-61.80394f, 0, -0.03922749f);
		gameObject.active = false;
	}

}
