/*
 * Shows a "Wave N" label with a sound and keeps it opaque for three seconds, then Update fades its
 * alpha by 4 per second and hides it once alpha falls below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class NewWave : MonoBehaviour
{
	public virtual System.Collections.IEnumerator RunAnimation(
		int level
	)
	{
		// Alpha is reset to 1 because the previous fade left it below zero.
		guiText.material.color = new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, 1f);
		guiText.text = ("Wave " + level);
		fadingOut = false;
		guiText.enabled = true;
		audio.Play();
		yield return new WaitForSeconds(3);
		fadingOut = true;
	}

	public virtual void Update()
	{
		if (fadingOut == true)
		{
			guiText.material.color = new Color(guiText.material.color.r, guiText.material.color.g, guiText.material.color.b, guiText.material.color.a - 4f * Time.deltaTime);
		}
		if (guiText.material.color.a < 0)
		{
			fadingOut = false;
			guiText.enabled = false;
		}
	}

	public virtual void Main()
	{
	}

	public bool fadingOut;
}
