/*
 * Runs one timed notice. PlayAnimation marks it playing, sends RunAnimation and clears the flag
 * after duration seconds, while Update keeps progression as the seconds since the start, or 0 when
 * idle. NoticeQueue reads both fields to start and retire notices.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Notice : MonoBehaviour
{
	public float duration;

	public bool isPlaying;

	private float lastPlay = -1;

	public float progression;

	public int data = -1;

	public virtual void Update()
	{
		if (isPlaying)
		{
			progression = Time.time - lastPlay;
		}
		else
		{
			progression = 0;
		}
	}

	public virtual IEnumerator PlayAnimation()
	{
		isPlaying = true;
		lastPlay = Time.time;
		// A data value of -1 means no payload, so RunAnimation gets no argument.
		if (data > -1)
		{
			gameObject.SendMessage("RunAnimation", data, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			gameObject.SendMessage("RunAnimation", SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(duration);
		isPlaying = false;
	}
}
