/*
 * Plays one randomly chosen clip at a random pitch between 0.6 and 1.5 as soon as it is created.
 */
using System;
using UnityEngine;

[Serializable]
public class DeathSound : MonoBehaviour
{
	public AudioClip[] sounds;

	public virtual void Awake()
	{
		audio.clip = sounds[UnityEngine.Random.Range(0, sounds.Length)];
		audio.pitch = UnityEngine.Random.Range(0.6f, 1.5f);
		audio.Play();
	}

	public virtual void Update()
	{
	}
}
