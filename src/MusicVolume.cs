/*
 * Plays the music source at the saved Music volume, which defaults to 1, and restarts it whenever
 * it stops.
 */
using System;
using UnityEngine;

[Serializable]
public class MusicVolume : MonoBehaviour
{
	public AudioSource theAudio;

	public virtual void Awake()
	{
		if (!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetFloat("Music", 1f);
		}
		// Keeps the global listener volume set from Sound from also scaling the music.
		theAudio.ignoreListenerVolume = true;
		theAudio.Play();
	}

	public virtual void Update()
	{
		theAudio.volume = PlayerPrefs.GetFloat("Music");
		if (!theAudio.isPlaying)
		{
			theAudio.Play();
		}
	}
}
