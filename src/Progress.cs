/*
 * Holds the run's shot counts and runs the end-of-game sequence through the GameEnded coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Progress : MonoBehaviour
{
	public float shotsFired;

	public float shotsHit;

	public float acurracy;

	private float hitRatio;

	private float hitPercent;

	public GUIStyle style;

	public Player2 player;

	public int stars;

	public GUITexture[] starsGUI;

	public Texture[] starsEmpty;

	public int[] starLevelsPoints;

	public bool gameEnded;

	public Animation black;

	public GameObject finishPalette;

	public Camera mainCamera;

	public LayerMask endMask;

	/// <summary>
	/// After 4.55 s the black animation plays; one second later the finish palette appears and the
	/// camera switches to endMask. Accuracy is then computed and gameEnded is set last, so anything
	/// reading the flag sees the final accuracy.
	/// </summary>
	public virtual IEnumerator GameEnded()
	{
		yield return new WaitForSeconds(4.55f);
		black.gameObject.active = true;
		black.Play();
		yield return new WaitForSeconds(1f);
		finishPalette.SetActiveRecursively(true);
		GC.Collect();
		mainCamera.cullingMask = endMask;
		// With no shots at all, accuracy is 0 instead of zero divided by zero.
		if (shotsHit == 0f && shotsFired == 0f)
		{
			acurracy = 0;
		}
		else
		{
			hitRatio = shotsHit / shotsFired;
			hitPercent = hitRatio * 100;
			// Rounded down: 7 hits from 9 shots is 77.8 percent, stored as 77.
			acurracy = Mathf.Floor(hitPercent);
		}
		gameEnded = true;
	}
}
