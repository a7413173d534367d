/*
 * Rewinds and replays the attached animation, shows the GUI texture and plays the audio.
 */
using System;
using UnityEngine;

[Serializable]
public class StreakReadyImage : MonoBehaviour
{
	public void RunAnimation ()
	{
		animation.Rewind ();
		guiTexture.enabled = true;
		animation.Play ();
		audio.Play ();
	}
}
