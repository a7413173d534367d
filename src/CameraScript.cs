/*
 * Flip-animates materials by stepping their texture offsets on two clocks, and opens the pause
 * menu from a touch. Update runs the fast animation every frame and checks touches, while
 * AnimateSlowly is driven by a 0.2-second repeating invoke. Both clocks divide their period by
 * player.warp, so a higher warp animates faster, and each clock keeps its own last-step time.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraScript : MonoBehaviour
{
	public Material[] meshes;

	public Renderer[] slowAnimatingMeshes;

	public Progress manager;

	public Player2 player;

	public GUITexture pauseArea;

	public GameObject pauseMenu;

	/// <summary>
	/// Starting at -10 makes the first time check pass at once, so frames advance from the start.
	/// </summary>
	private float lastShotOne = -10f;

	private float lastShotTwo = -10f;

	public virtual void Start()
	{
		InvokeRepeating("AnimateSlowly", 0.2f, 0.2f);
	}

	public virtual void Update()
	{
		Animate();
		for (int i = 0; i < Input.touchCount; i++)
		{
			// Only a touch that begins inside the pause area opens the menu, and only while time
			// runs at exactly normal speed, so an already paused game is not paused again.
			if (pauseArea.HitTest(Input.GetTouch(i).position) && Time.timeScale == 1f)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					pauseMenu.SendMessage("Pause");
				}
			}
		}
	}

	public virtual void Animate()
	{
		// Steps once per 0.05 / warp seconds, and never more than once per frame; with warp 2 that
		// is every 0.025 s.
		if (player != null && !(Time.time <= 0.05f / player.warp + lastShotOne))
		{
			foreach (Material mesh in meshes)
			{
				Vector2 mainTextureOffset = mesh.mainTextureOffset;
				// Offsets go 0, then 0.5, then 1, which wraps back to 0, so two frames alternate.
				mainTextureOffset.x += 0.5f;
				mesh.mainTextureOffset = mainTextureOffset;
				if (!(mesh.mainTextureOffset.x < 1))
				{
					mainTextureOffset = mesh.mainTextureOffset;
					mainTextureOffset.x = 0;
					mesh.mainTextureOffset = mainTextureOffset;
				}
			}
			lastShotOne = Time.time;
		}
	}

	public virtual void AnimateSlowly()
	{
		// The invoke fires every 0.2 s, but with warp below 1 the period 0.2 / warp is longer, so
		// some invokes do nothing.
		if (player != null && !(Time.time <= 0.2f / player.warp + lastShotTwo))
		{
			foreach (Renderer slowMesh in slowAnimatingMeshes)
			{
				// Changing sharedMaterial changes every renderer that uses that material.
				Vector2 mainTextureOffset = slowMesh.sharedMaterial.mainTextureOffset;
				mainTextureOffset.x += 0.5f;
				slowMesh.sharedMaterial.mainTextureOffset = mainTextureOffset;
				if (!(slowMesh.sharedMaterial.mainTextureOffset.x < 1))
				{
					mainTextureOffset = slowMesh.sharedMaterial.mainTextureOffset;
					mainTextureOffset.x = 0;
					slowMesh.sharedMaterial.mainTextureOffset = mainTextureOffset;
				}
			}
			lastShotTwo = Time.time;
		}
	}
}
