/*
 * Runs a pause menu. Escape or Pause sets timeScale to 0 and shows the menu objects, and Continue,
 * Retry and QuitToMenu set it back to 1. curMenu chooses which labels Update enables: 0 for the
 * main entries, 1 for the options. Start loads the sound and music levels from PlayerPrefs, and
 * GoRight and GoLeft step them by 0.1 with wraparound and save both after each step.
 */
using System;
using UnityEngine;
using System.Text;

[Serializable]
public class PauseMainPC : MonoBehaviour
{
	public OuyaController ouyaInput;
	public GameObject visualItemParent;
	public int curMenu = 0;
	public bool open = false;
	public GUIText[] mainElements;
	public GUIText[] optionsElements;
	public GUITexture pauseLoad;
	public AudioClip scrollSound;
	public AudioClip selectSound;
	public AudioClip backSound;
	public AudioSource audioComponent;
	public float soundValue;
	public float musicValue;
	public GUITexture crossHair;
	public GUITexture cursor;
	
	public void Start ()
	{
		// A missing key defaults to full volume, 1, which the labels show as 100.
		if (PlayerPrefs.HasKey ("Sound"))
			soundValue = PlayerPrefs.GetFloat ("Sound");
		else
			soundValue = 1;
		if (PlayerPrefs.HasKey ("Music"))
			musicValue = PlayerPrefs.GetFloat ("Music");
		else
			musicValue = 1;
	}
	
	public void Update ()
	{
		// Levels are shown as rounded percentages, so 0.3 displays as 30.
		optionsElements [0].text = "Sound < " + (Mathf.RoundToInt (soundValue * 100)).ToString () + " >";
		optionsElements [1].text = "Music < " + (Mathf.RoundToInt (musicValue * 100)).ToString () + " >";
		crossHair.enabled = !open;
		cursor.enabled = open;
		// GetKeyDown is true only on the frame Escape goes down, so holding it toggles the menu once.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!open) {
				// A timeScale of 0 freezes time-scaled movement and physics while the menu is
				// open.
				Time.timeScale = 0f;
				visualItemParent.SetActiveRecursively (true);
				curMenu = 0;
				open = true;
			} else if (curMenu == 0)
				Continue ();
		}
		if (curMenu == 0) {
			foreach (GUIText element in mainElements)
				element.enabled = true;
			foreach (GUIText element in optionsElements)
				element.enabled = false;
		}
		// While the options page is open, Escape returns to the main page; only there does it close
		// the menu.
		if (curMenu == 1) {
			if (Input.GetKey (KeyCode.Escape) && open)
				curMenu = 0;
			foreach (GUIText element in mainElements)
				element.enabled = false;
			foreach (GUIText element in optionsElements)
				element.enabled = true;
		}
	}
	
	/// <summary>
	/// Does the same as the Escape branch in Update, for callers outside the key check.
	/// </summary>
	public void Pause ()
	{
		Time.timeScale = 0f;
		visualItemParent.SetActiveRecursively (true);
		curMenu = 0;
		open = true;
	}
	
	public void Continue ()
	{
		Time.timeScale = 1f;
		visualItemParent.SetActiveRecursively (false);
		open = false;
	}
	
	public void Retry ()
	{
		Time.timeScale = 1f;
		pauseLoad.enabled = true;
		// timeScale is reset before the reload because it carries over into the reloaded scene.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void Options ()
	{
		curMenu = 1;
	}
	
	public void QuitToMenu ()
	{
		Time.timeScale = 1f;
		PlayerPrefs.SetInt ("StartMenu", 1);
		pauseLoad.enabled = true;

		// The scene comes from the saved Resolution string; if that string matches none of the
		// three, no scene is loaded.
		if (PlayerPrefs.GetString ("Resolution") == "480p")
			Application.LoadLevel ("Main Menu 480p");
		if (PlayerPrefs.GetString ("Resolution") == "720p")
			Application.LoadLevel ("Main Menu 1");
		if (PlayerPrefs.GetString ("Resolution") == "1080p")
			Application.LoadLevel ("Main Menu 1080p");
	}
	
	public void Back ()
	{
		if (curMenu == 1)
			curMenu = 0;
	}
	
	public void GoRight (int line)
	{
		audioComponent.PlayOneShot (scrollSound);
		if (line == 0)
			soundValue += 0.1f;
		if (line == 1)
			musicValue += 0.1f;
		if (!(soundValue < 1.1f))
			soundValue = 0;
		if (!(musicValue < 1.1f))
			musicValue = 0;
		// Both levels are saved on every step, whichever line changed.
		PlayerPrefs.SetFloat ("Sound", soundValue);
		PlayerPrefs.SetFloat ("Music", musicValue);
	}
	
	/// <summary>
	/// From 0, as left by GoRight's wrap, one step gives -0.1, which fails the &gt;= 0 test and
	/// wraps to 1.
	/// </summary>
	public void GoLeft (int line)
	{
		audioComponent.PlayOneShot (scrollSound);
		if (line == 0)
			soundValue -= 0.1f;
		if (line == 1)
			musicValue -= 0.1f;
		if (!(soundValue >= 0))
			soundValue = 1;
		if (!(musicValue >= 0))
			musicValue = 1;
		PlayerPrefs.SetFloat ("Sound", soundValue);
		PlayerPrefs.SetFloat ("Music", musicValue);
	}
}
