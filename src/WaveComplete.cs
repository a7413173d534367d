/*
 * Plays the end-of-wave summary. StartSequence resets positions and flags and computes the
 * accuracy-adjusted points. It then shows the accuracy, the points and a medal from GetStreakMedal
 * one at a time, and sets movingPoints and movingMedal so that Update glides each one toward the
 * XP bar and the streak button. After each move it credits the player, passes streakAddition to
 * streakScript, hides the summary and starts the next wave.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class WaveComplete : MonoBehaviour
{
	public Texture[] medals = new Texture[4];
	public GameObject GUIElements;
	public GUIText pointsGUI;
	public GUIText accuracyGUI;
	public GUITexture streakMedalGUI;
	private Vector2 pointsMoveTo;
	private Vector2 medalMoveTo;
	/// <summary>
	/// Accuracy thresholds in whole percent, which GetStreakMedal compares against in order.
	/// </summary>
	public int[] streakAccuracyLevels = new int[3];
	public WaveManagerIPad waveScript;
	public WaveCompleteSplat splatAnimation;
	public GUITexture weaponXPBar;
	public int points = 0;
	public Player2 player;
	/// <summary>
	/// Set by GetStreakMedal and later passed to streakScript.AddProgress in the same sequence.
	/// </summary>
	public int streakAddition;
	public SpecialButtonOuya streakScript;
	private bool countingPoints = false;
	private int curPointsDisplayed = 0;
	private bool movingPoints = false;
	private bool movingMedal = false;
	public float pointsSmoothTime;
	public void Start ()
	{
		GUIElements.SetActiveRecursively (false);
	}
	
	public IEnumerator StartSequence (int wavePoints, float accuracy)
	{
		// Targets are computed once per run. An inset with x 10, width 200, y 20 and height 40
		// gives (210, 40): the right edge at the vertical middle.
		pointsMoveTo = new Vector2 (weaponXPBar.pixelInset.xMax, weaponXPBar.pixelInset.y+(weaponXPBar.pixelInset.height/2));
		medalMoveTo = new Vector2 (streakScript.guiTexture.pixelInset.x, streakScript.guiTexture.pixelInset.y+(streakScript.guiTexture.pixelInset.height/2));
		curPointsDisplayed = 0;
		points = 0;
		movingPoints = false;
		movingMedal = false;
		countingPoints = false;
		pointsGUI.enabled = true;
		// Vector2 and Rect are structs, so each edit is made on a copy and assigned back; the
		// label restarts at (0, -182) and the medal at (-5, -246).
		Vector2 offset = pointsGUI.pixelOffset;
		offset.x = 0;
		pointsGUI.pixelOffset = offset;
		offset = pointsGUI.pixelOffset;
		offset.y = -182;
		pointsGUI.pixelOffset = offset;
		Rect inset = streakMedalGUI.pixelInset;
		inset.x = -5;
		streakMedalGUI.pixelInset = inset;
		inset = streakMedalGUI.pixelInset;
		inset.y = -246;
		streakMedalGUI.pixelInset = inset;
		streakMedalGUI.enabled = false;
		// accuracy is a fraction, so 200 points at 0.75 give 200 + 150 = 350; the cast drops any
		// fractional part.
		points = (int)(wavePoints + (wavePoints * accuracy));
		GUIElements.SetActiveRecursively (true);
		yield return new WaitForSeconds (1);
		// Floor keeps whole percent, so 0.756 shows "75%".
		accuracyGUI.text = Mathf.Floor(accuracy*100)+"%";
		yield return new WaitForSeconds (2);
		countingPoints = true;
		yield return new WaitForSeconds (1);
		// The cast truncates the same way, so 0.756 selects the medal with 75.
		streakMedalGUI.texture = GetStreakMedal((int)(accuracy*100));
		streakMedalGUI.enabled = true;
		yield return new WaitForSeconds (1);
		movingPoints = true;
		// Waiting one smoothing time lets SmoothDamp bring the label close to its target before it
		// is hidden.
		yield return new WaitForSeconds (pointsSmoothTime);
		player.SendGunXP (points);
		player.points = player.points + points;
		pointsGUI.enabled = false;
		yield return new WaitForSeconds (0.3f);
		movingMedal = true;
		yield return new WaitForSeconds (pointsSmoothTime);
		streakScript.AddProgress(streakAddition);
		streakMedalGUI.enabled = false;
		yield return new WaitForSeconds (2);
		splatAnimation.Reset();
		GUIElements.SetActiveRecursively(false);
		streakMedalGUI.enabled = false;
		this.guiTexture.enabled = false;
		// The wave manager's NewWave runs as a coroutine hosted by this component.
		StartCoroutine (waveScript.NewWave ());
	}
	
	/// <summary>
	/// SmoothDamp velocities, one pair per moving element; StartSequence does not clear them.
	/// </summary>
	private float yVelocity;
	private float xVelocity;
	private float yVelocity2;
	private float xVelocity2;
	
	public void Update ()
	{
		if (!countingPoints) {
			pointsGUI.text = String.Empty;
		} else {
			// The full total appears at once; curPointsDisplayed is set to points every frame
			// rather than counted up.
			curPointsDisplayed = points;
			pointsGUI.text = String.Empty + curPointsDisplayed;
		}
		if (movingPoints) {
			// Each frame covers part of the remaining distance and updates the velocity by ref;
			// movement continues until StartSequence clears the flags.
			float x = Mathf.SmoothDamp (pointsGUI.pixelOffset.x, pointsMoveTo.x, ref xVelocity, pointsSmoothTime);
			float y = Mathf.SmoothDamp (pointsGUI.pixelOffset.y, pointsMoveTo.y, ref yVelocity, pointsSmoothTime);
			Vector2 offset = pointsGUI.pixelOffset;
			offset.x = x;
			pointsGUI.pixelOffset = offset;
			offset = pointsGUI.pixelOffset;
			offset.y = y;
			pointsGUI.pixelOffset = offset;
		}
		if (movingMedal) {
			float x = Mathf.SmoothDamp (streakMedalGUI.pixelInset.x, medalMoveTo.x, ref xVelocity2, pointsSmoothTime);
			float y = Mathf.SmoothDamp (streakMedalGUI.pixelInset.y, medalMoveTo.y, ref yVelocity2, pointsSmoothTime);
			Rect inset = streakMedalGUI.pixelInset;
			inset.x = x;
			streakMedalGUI.pixelInset = inset;
			inset = streakMedalGUI.pixelInset;
			inset.y = y;
			streakMedalGUI.pixelInset = inset;
		}
	}
	
	/// <summary>
	/// Picks a tier from whole-percent accuracy and sets streakAddition to tier + 1. With levels
	/// {50, 75, 90}, 40 gives medals[0] and 1, 80 gives medals[2] and 3, and 95 gives medals[3] and
	/// 4.
	/// </summary>
	public Texture GetStreakMedal (int accuracy)
	{
		if (accuracy < streakAccuracyLevels [0]) {
			streakAddition = 1;
			return medals [0];
		} else if (accuracy >= streakAccuracyLevels [0] && accuracy < streakAccuracyLevels [1]) {
			streakAddition = 2;
			return medals [1];
		} else if (accuracy >= streakAccuracyLevels [1] && accuracy < streakAccuracyLevels [2]) {
			streakAddition = 3;
			return medals [2];
		} else if (accuracy >= streakAccuracyLevels [2]) {
			streakAddition = 4;
			return medals [3];
		}
		return null;
	}
}
