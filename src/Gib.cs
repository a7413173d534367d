/*
 * Fragment that starts at a random tilt of up to 44 degrees, is pushed backward along its own axis
 * once at Start, and leaves a splat just below floor height at each collision.
 */
using System;
using UnityEngine;

[Serializable]
public class Gib : MonoBehaviour
{
	public float speed;

	public string splatPoolName;

	public SplatPool splatPool;

	public Gib()
	{
		splatPoolName = "RedStaticSplatPool";
	}

	public virtual void Start()
	{
		transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * 44f) * transform.rotation;
		splatPool = (SplatPool)GameObject.Find(splatPoolName).GetComponent(typeof(SplatPool));
		rigidbody.AddRelativeForce(-Vector3.forward * Time.deltaTime * speed);
	}

	public virtual void OnCollisionEnter()
	{
		Vector3 position = default(Vector3);
		position.x = transform.position.x;
		position.y = -0.11f;
		position.z = transform.position.z;
		splatPool.Spawn(position, 1.8f, 0f);
	}
}
