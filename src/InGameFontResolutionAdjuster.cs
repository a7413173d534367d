/*
 * Swaps the GUIText font under the same match: myResolution 1 with "480p", or 3 with "1080p".
 */
using System;
using UnityEngine;

[Serializable]
public class InGameFontResolutionAdjuster : MonoBehaviour
{
	public Font newFont;

	public int myResolution = 3;

	public virtual void Start()
	{
		DoIt();
	}

	public virtual void DoIt()
	{
		if ((PlayerPrefs.GetString("Resolution") == "480p" && myResolution == 1) || (PlayerPrefs.GetString("Resolution") == "1080p" && myResolution == 3))
		{
			guiText.font = newFont;
		}
	}
}
