/*
 * Shakes this object around its start position. StartShake sets an energy, Shake picks a random
 * target every 0.01 s within range times energy, and Update eases toward that target while the
 * energy decays to zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GUIShake : MonoBehaviour
{
	public float range;

	public Vector3 startPosition;

	public float speed;

	public float energy;

	private Vector3 smoothPosition;

	public virtual IEnumerator Start()
	{
		startPosition = transform.position;
		InvokeRepeating("Shake", 0.01f, 0.01f);
		yield return new WaitForSeconds(2f);
	}

	public virtual void StartShake(float amount)
	{
		// An amount of 55 gives energy 2.5, which Update drains at 2.5 per second, so the shake
		// lasts one second.
		energy = amount / 22;
	}

	public virtual void Shake()
	{
		smoothPosition = startPosition + new Vector3(UnityEngine.Random.Range(-range, range) * energy, UnityEngine.Random.Range(-range, range) * energy, 0f);
	}

	public virtual void Update()
	{
		if (!(energy <= 0))
		{
			energy -= Time.deltaTime * 2.5f;
		}
		else
		{
			// Clamping stops the energy from going further negative; at 0 the target is the start
			// position, so the object settles back.
			energy = 0;
		}
		transform.position = Vector3.Lerp(transform.position, smoothPosition, speed * Time.deltaTime);
	}
}
