/*
 * Moves this GUITexture's pixel inset, and with changeScale also resizes it, when the saved
 * Resolution is "480p" with myResolution 1, or "1080p" with myResolution 3.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameGUITextureResolutionAdjuster : MonoBehaviour
{
	public Vector2 newPosition;

	public bool changeScale;

	public Vector2 newScale;

	public int myResolution = 3;

	public virtual void Start()
	{
		DoIt();
	}

	public virtual void DoIt()
	{
		if ((PlayerPrefs.GetString("Resolution") == "480p" && myResolution == 1) || (PlayerPrefs.GetString("Resolution") == "1080p" && myResolution == 3))
		{
			// Rect is a struct, so each field is read, changed and written back in turn.
			Rect pixelInset = guiTexture.pixelInset;
			pixelInset.x = newPosition.x;
			guiTexture.pixelInset = pixelInset;
			pixelInset = guiTexture.pixelInset;
			pixelInset.y = newPosition.y;
			guiTexture.pixelInset = pixelInset;
			// Without changeScale the inset keeps its width and height and only moves.
			if (changeScale)
			{
				pixelInset = guiTexture.pixelInset;
				pixelInset.width = newScale.x;
				guiTexture.pixelInset = pixelInset;
				pixelInset = guiTexture.pixelInset;
				pixelInset.height = newScale.y;
				guiTexture.pixelInset = pixelInset;
			}
		}
	}
}
