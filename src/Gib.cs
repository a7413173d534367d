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
		((Component)this).transform.rotation = Quaternion.Euler(UnityEngine.Random.insideUnitSphere * 44f) * ((Component)this).transform.rotation;
		GameObject gameObject = GameObject.Find(splatPoolName);
		splatPool = (SplatPool)gameObject.GetComponent(typeof(SplatPool));
		((Component)this).rigidbody.AddRelativeForce(-Vector3.forward * Time.deltaTime * speed);
	}

	public virtual void OnCollisionEnter()
	{
		Vector3 position = default(Vector3);
		position.x = ((Component)this).transform.position.x;
		position.y = -0.11f;
		position.z = ((Component)this).transform.position.z;
		// Every bounce stamps a splat of size 1.8 under the gib.
		splatPool.Spawn(position, 1.8f, 0f);
	}
}
