/*
 * Shows the average frame rate on this object's GUIText, refreshed every updateInterval seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private float accum;

	private int frames;

	private float timeleft;

	public virtual void Start()
	{
		if (!guiText)
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public virtual void LateUpdate()
	{
		timeleft -= Time.deltaTime;
		if (Time.deltaTime > 0)
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		// At 60 fps with an interval of 0.5, about 30 frames each add 60, so 1800 / 30 shows
		// "60.00"; timeScale scales the figure.
		if (!(timeleft > 0))
		{
			guiText.text = string.Empty + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
