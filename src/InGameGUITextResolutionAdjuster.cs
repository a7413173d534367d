/*
 * Moves this GUIText's pixel offset to newPosition when the saved Resolution is "480p" with
 * myResolution 1, or "1080p" with myResolution 3.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameGUITextResolutionAdjuster : MonoBehaviour
{
	public Vector2 newPosition;

	public int myResolution = 3;

	public virtual void Start()
	{
		DoIt();
	}

	public virtual void DoIt()
	{
		if ((PlayerPrefs.GetString("Resolution") == "480p" && myResolution == 1) || (PlayerPrefs.GetString("Resolution") == "1080p" && myResolution == 3))
		{
			// The offset is a struct, so each axis is copied out, changed and written back; both
			// axes end up replaced.
			Vector2 pixelOffset = guiText.pixelOffset;
			pixelOffset.x = newPosition.x;
			guiText.pixelOffset = pixelOffset;
			pixelOffset = guiText.pixelOffset;
			pixelOffset.y = newPosition.y;
			guiText.pixelOffset = pixelOffset;
		}
	}
}
