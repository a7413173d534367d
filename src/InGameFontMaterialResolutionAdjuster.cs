/*
 * Swaps this GUIText's font material when the saved Resolution matches this component's target:
 * myResolution 1 for "480p", 3 for "1080p"; other values never match.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameFontMaterialResolutionAdjuster : MonoBehaviour
{
	public Material newFontMaterial;

	public int myResolution = 3;

	public virtual void Start()
	{
		DoIt();
	}

	public virtual void DoIt()
	{
		if ((PlayerPrefs.GetString("Resolution") == "480p" && myResolution == 1) || (PlayerPrefs.GetString("Resolution") == "1080p" && myResolution == 3))
		{
			guiText.material = newFontMaterial;
		}
	}
}
