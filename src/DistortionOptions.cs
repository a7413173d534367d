/*
 * Shows the line renderer when Distortion is 2 and hides it when it is 1; any other stored value,
 * including a missing key read as 0, leaves it unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class DistortionOptions : MonoBehaviour
{
	public LineRenderer component;

	public virtual void Awake()
	{
		if (PlayerPrefs.GetInt("Distortion") == 1)
		{
			component.enabled = false;
		}
		if (PlayerPrefs.GetInt("Distortion") == 2)
		{
			component.enabled = true;
		}
	}
}
