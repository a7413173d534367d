/*
 * Sizes the pause touch area to three quarters of the screen width; a 1024-pixel screen gives 768.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseAreaWidthAdjuster : MonoBehaviour
{
	public virtual void Start()
	{
		Rect pixelInset = guiTexture.pixelInset;
		pixelInset.width = Screen.width * 0.75f;
		guiTexture.pixelInset = pixelInset;
	}

	public virtual void Update()
	{
	}
}
