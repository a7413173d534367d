/*
 * Loads the scene for the saved map on top of the current one and tunes the wave script and camera
 * for it.
 */
using System;
using UnityEngine;

[Serializable]
public class MapLoader : MonoBehaviour
{
	public Transform streets;

	public Transform offices;

	public WaveManagerIPad waveScript;

	public DepthOfField34 cameraDOF;

	public virtual void Awake()
	{
		// A missing Map key reads as 0, so Offices is the default; values other than 0 to 2 load
		// no map.
		if (PlayerPrefs.GetInt("Map") == 0)
		{
			Application.LoadLevelAdditive("Offices");
			waveScript.mediumWavesStart = 3;
		}
		if (PlayerPrefs.GetInt("Map") == 1)
		{
			Application.LoadLevelAdditive("Streets");
			// Streets is the only map that turns off the camera depth of field.
			cameraDOF.enabled = false;
			waveScript.mediumWavesStart = 3;
		}
		if (PlayerPrefs.GetInt("Map") == 2)
		{
			Application.LoadLevelAdditive("Forest");
			waveScript.mediumWavesStart = 3;
		}
	}

	public virtual void Update()
	{
	}
}
