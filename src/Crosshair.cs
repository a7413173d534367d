/*
 * Replaces the system cursor with a GUI texture whose pixel inset is moved to the mouse position
 * every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Crosshair : MonoBehaviour
{
	public virtual void Start()
	{
		Screen.showCursor = false;
	}

	public virtual void Update()
	{
		Screen.showCursor = false;
		if (!mouse)
		{
			gui.pixelInset =
				new Rect(
					Input.mousePosition.x - Screen.width - gui.pixelInset.width / 2,
					Input.mousePosition.y - Screen.height - gui.pixelInset.height / 2,
					gui.pixelInset.width,
					gui.pixelInset.height
				);
		}
		else
		{
			// Mouse mode fixes the size at 64 by 64 and offsets it from the pointer instead.
			gui.pixelInset = (
				new Rect(
					Input.mousePosition.x - Screen.width - 18,
					Input.mousePosition.y - Screen.height - gui.pixelInset.height + 5,
					64.0f,
					64.0f)
			);
		}
	}

	public virtual void Main()
	{
	}

	public UnityEngine.GUITexture gui;

	public bool mouse;
}
