using UnityEngine;

public class TurretCrate : MonoBehaviour
{
	public Transform turret;
	public Transform target;
	public Transform particles;
	
	public virtual void Start()
	{
		transform.rotation = Random.rotation;
		// The target marker is placed at a fixed floor height under the crate's start position.
		Instantiate(target, new Vector3(transform.position.x,-0.2f,transform.position.z), Quaternion.identity);
	}
	
	
	public virtual void OnCollisionStay ()
	{
		// sqrMagnitude 5 is a speed of about 2.24; the first slow contact queues the one Spawn 2 s
		// out.
		if(rigidbody.velocity.sqrMagnitude < 5 && !IsInvoking("Spawn"))
			Invoke("Spawn", 2);
	}
	
	public virtual void Spawn ()
	{
		if(particles)
			Instantiate(particles, transform.position, particles.rotation);
		Instantiate(turret, new Vector3(transform.position.x,-0.3f,transform.position.z), turret.rotation);
		Destroy(gameObject);
	}
	
}
