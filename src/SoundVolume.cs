/*
 * Applies the saved Sound value, which defaults to 1, to the global listener volume every frame,
 * so changes take effect at once.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundVolume : MonoBehaviour
{
	public AudioListener listener;

	public virtual void Awake()
	{
		if (!PlayerPrefs.HasKey("Sound"))
		{
			PlayerPrefs.SetFloat("Sound", 1f);
		}
	}

	public virtual void Update()
	{
		AudioListener.volume = PlayerPrefs.GetFloat("Sound");
	}
}
