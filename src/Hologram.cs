/*
 * Destroys this object after a timed life and blinks its renderer near the end. Two repeating
 * invokes half a second apart toggle the renderer, but only once flickering is set; before that
 * they do nothing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Hologram : MonoBehaviour
{
	public float lifeTime;

	public Renderer rend;

	private bool flickering;

	public virtual IEnumerator Start()
	{
		InvokeRepeating("FlickerOn", 0.5f, 1f);
		InvokeRepeating("FlickerOff", 1f, 1f);
		yield return new WaitForSeconds(lifeTime - 3);
		flickering = true;
		// This wait starts after the first one, so with lifeTime 10 blinking starts at 7 s and the
		// object is destroyed at 17 s.
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}

	public virtual void FlickerOn()
	{
		if (flickering)
		{
			rend.enabled = true;
		}
	}

	public virtual void FlickerOff()
	{
		if (flickering)
		{
			rend.enabled = false;
		}
	}
}
