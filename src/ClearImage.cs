/*
 * Rewinds and replays the animation with the GUI texture shown, playing the audio 0.7 seconds
 * later.
 */
using System;
using UnityEngine;

[Serializable]
public class ClearImage : MonoBehaviour
{
	public virtual System.Collections.IEnumerator RunAnimation()
	{
		animation.Rewind();
		guiTexture.enabled = true;
		animation.Play();
		yield return new WaitForSeconds(0.7f);
		audio.Play();
	}

	public virtual void Main()
	{
	}
}
