/*
 * Fades a group of GUITextures in or out. Awake hides them unless this is the first menu, and can
 * deactivate the group. Update applies the fadeOut and fadeIn flags each frame, while ShowAll and
 * HideAll jump straight to the end values.
 */
using System;
using UnityEngine;

[Serializable]
public class UIElementParents : MonoBehaviour
{
	public GUITexture[] GuiTextures;

	public bool fadeOut;

	public bool fadeIn;

	public float allFadeOutSpeed;

	public bool firstMenu;

	public bool deactivateOnStart;

	public virtual void Awake()
	{
		if (!firstMenu)
		{
			foreach (GUITexture guiTex in GuiTextures)
			{
				Color color = guiTex.color;
				color.a = 0;
				guiTex.color = color;
			}
		}
		if (deactivateOnStart)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void Update()
	{
		if (fadeOut)
		{
			foreach (GUITexture guiTex in GuiTextures)
			{
				Color color = guiTex.color;
				color.a -= allFadeOutSpeed * Time.deltaTime;
				guiTex.color = color;
				// The first texture to reach 0 deactivates the whole group, which also stops later
				// Updates, so the other textures may not reach 0.
				if (!(guiTex.color.a > 0))
				{
					color = guiTex.color;
					color.a = 0;
					guiTex.color = color;
					gameObject.SetActiveRecursively(false);
				}
			}
		}
		if (!fadeIn)
		{
			return;
		}
		foreach (GUITexture guiTex in GuiTextures)
		{
			Color color = guiTex.color;
			// Fading in uses the same speed; at speed 1 a texture goes from 0 to the 0.5 cap in
			// half a second.
			color.a += allFadeOutSpeed * Time.deltaTime;
			guiTex.color = color;
			if (!(guiTex.color.a < 0.5f))
			{
				color = guiTex.color;
				color.a = 0.5f;
				guiTex.color = color;
			}
		}
	}

	public virtual void ShowAll()
	{
		foreach (GUITexture guiTex in GuiTextures)
		{
			Color color = guiTex.color;
			// 0.5 matches the fade-in cap.
			color.a = 0.5f;
			guiTex.color = color;
		}
	}

	public virtual void HideAll()
	{
		foreach (GUITexture guiTex in GuiTextures)
		{
			Color color = guiTex.color;
			color.a = 0;
			guiTex.color = color;
		}
	}
}
