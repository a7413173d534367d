/*
 * Destroys its object timeOut seconds after Awake, and can detach the children first so that they
 * survive.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
	public float timeOut;

	public bool detachChildren;

	public TimedObjectDestructor()
	{
		// Sets a default of one second; a value set in the inspector replaces it.
		timeOut = 1f;
	}

	public virtual void Awake()
	{
		Invoke("DestroyNow", timeOut);
	}

	public virtual void DestroyNow()
	{
		if (detachChildren)
		{
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
