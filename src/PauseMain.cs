/*
 * Runs an in-game pause menu: a system button freezes time and shows it, up and down move a
 * wrapped selection, and O or P picks a main entry (resume, reload, options, or scene 1). On the
 * options page, left and right step sound and music volume by 0.1 and save them to PlayerPrefs,
 * and A goes back. Each input acts once per press through a flag that is re-armed on a frame
 * without that input.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseMain : MonoBehaviour
{
	public virtual void Start()
	{
		// A missing key means full volume (1).
		if (PlayerPrefs.HasKey("Sound"))
		{
			soundValue = PlayerPrefs.GetFloat("Sound");
		}
		else
		{
			soundValue = 1;
		}

		if (PlayerPrefs.HasKey("Music"))
		{
			musicValue = PlayerPrefs.GetFloat("Music");
		}
		else
		{
			musicValue = 1;
		}
	}

	public virtual void Update()
	{
		// Labels are rebuilt every frame, so a volume of 0.7 shows as Sound < 70 >.
		optionsElements[0].text = "Sound < " + Mathf.RoundToInt(soundValue * 100) + " >";
		optionsElements[1].text = "Music < " + Mathf.RoundToInt(musicValue * 100) + " >";

		if (ouyaInput.sysPressed && !open)
		{
			// Update keeps running with time frozen; the menu opens on the main page but keeps the
			// old selection.
			Time.timeScale = 0f;
			visualItemParent.SetActiveRecursively(true);
			curMenu = 0;
			open = true;
		}

		// Highlights the selected button, even while the menu is closed.
		int index = 0;
		foreach (GUITexture button in buttons)
		{
			if (index == curSelection)
			{
				button.texture = buttonStates[1];

			}
			else
			{
				button.texture = buttonStates[0];
			}
			index++;
		}

		if (open)
		{
			if (ouyaInput.oPressed || Input.GetKey("p"))
			{
				// The actions below are the main menu's; on the options menu O does nothing.
				if (canPressO && curMenu == 0)
				{
					audioComponent.PlayOneShot(selectSound);
					if (curSelection == 0)
					{
						Time.timeScale = 1f;
						visualItemParent.SetActiveRecursively(false);
						open = false;
					}
					if (curSelection == 1)
					{

						// timeScale persists across scene loads, so it is set back to 1 before the
						// current scene is reloaded.
						Time.timeScale = 1f;
						pauseLoad.enabled = true;
						Application.LoadLevel(Application.loadedLevel);
					}
					if (curSelection == 2)
					{
						// The selection is kept; the wrap at the end of Update fits it to the
						// options page, e.g. 2 becomes 0 if there are two option labels.
						curMenu = 1;
					}
					if (curSelection == 3)
					{
						Time.timeScale = 1f;
						PlayerPrefs.SetInt("StartMenu", 1);
						pauseLoad.enabled = true;
						Application.LoadLevel(1);
					}
					canPressO = false;
				}
			}
			else
			{
				canPressO = true;
			}

			if (ouyaInput.aPressed)
			{
				if (canPressA)
				{
					if (curMenu == 1)
					{
						curMenu = 0;
					}
					canPressA = false;
				}
			}
			else
			{
				canPressA = true;
			}

			if (curMenu == 0)
			{
				foreach (GUIText element in mainElements)
					element.enabled = true;

				foreach (GUIText element in optionsElements)
					element.enabled = false;

			}

			if (curMenu == 1)
			{
				foreach (GUIText element in mainElements)
				{
					element.enabled = false;
				}

				foreach (GUIText element in optionsElements)
				{
					element.enabled = true;
				}

				if (curMenu == 1)
				{
					if (ouyaInput.leftPressed)
					{
						if (canCycleLeft)
						{
							GoLeft();
							canCycleLeft = false;
						}
					}
					else
					{
						canCycleLeft = true;
					}

					if (ouyaInput.rightPressed)
					{
						if (canCycleRight)
						{
							GoRight();
							canCycleRight = false;
						}
					}
					else
					{
						canCycleRight = true;
					}
				}
			}

			// Up and down work on both pages; the index they produce is wrapped below.
			if (ouyaInput.upPressed)
			{
				if (canCycleUp)
				{
					GoUp();
					canCycleUp = false;
				}
			}
			else
			{
				canCycleUp = true;
			}

			if (ouyaInput.downPressed)
			{
				if (canCycleDown)
				{
					GoDown();
					canCycleDown = false;
				}
			}
			else
			{
				canCycleDown = true;
			}
		}

		// Clamping follows GoLeft and GoRight, so 1.0 plus 0.1 returns to 1 in the same frame.
		if (soundValue < 0)
			soundValue = 0;
		if (soundValue > 1)
			soundValue = 1;
		if (musicValue < 0)
			musicValue = 0;
		if (musicValue > 1)
			musicValue = 1;

		// Wraps both ways, e.g. with four main labels going up from 0 gives -1, which becomes 3.
		if (curMenu == 0)
		{
			if (curSelection < 0)
			{
				curSelection = mainElements.Length - 1;
			}

			if (curSelection > mainElements.Length - 1)
			{
				curSelection = 0;
			}
		}

		if (curMenu == 1)
		{
			if (curSelection < 0)
			{
				curSelection = optionsElements.Length - 1;
			}

			if (curSelection > optionsElements.Length - 1)
			{
				curSelection = 0;
			}
		}
	}

	/// <summary>
	/// Clearing the flags makes an input still held when the component is re-enabled need a release
	/// before it acts.
	/// </summary>
	public virtual void OnDisable()
	{
		canCycleDown = false;
		canCycleUp = false;
		canCycleRight = false;
		canCycleLeft = false;
		canPressO = false;
		canPressA = false;
	}

	public virtual void GoUp()
	{
		audioComponent.PlayOneShot(scrollSound);
		curSelection--;
	}

	public virtual void GoDown()
	{
		audioComponent.PlayOneShot(scrollSound);
		curSelection++;
	}

	/// <summary>
	/// Changes sound on selection 0 or music on selection 1, then saves both before Update clamps
	/// them.
	/// </summary>
	public virtual void GoRight()
	{
		audioComponent.PlayOneShot(scrollSound);
		if (curSelection == 0)
		{
			soundValue += 0.1f;
		}
		if (curSelection == 1)
		{
			musicValue += 0.1f;
		}
		PlayerPrefs.SetFloat("Sound", soundValue);
		PlayerPrefs.SetFloat("Music", musicValue);
	}

	public virtual void GoLeft()
	{
		audioComponent.PlayOneShot(scrollSound);
		if (curSelection == 0)
		{
			soundValue -= 0.1f;
		}
		if (curSelection == 1)
		{
			musicValue -= 0.1f;
		}
		PlayerPrefs.SetFloat("Sound", soundValue);
		PlayerPrefs.SetFloat("Music", musicValue);
	}

	public virtual void Main()
	{
	}

	public OuyaController ouyaInput;

	public GameObject visualItemParent;

	public int curMenu;

	public int curSelection;

	public bool open;

	public GUIText[] mainElements;

	public GUIText[] optionsElements;

	public GUITexture pauseLoad;

	public GUITexture[] buttons;

	public Texture[] buttonStates;

	public AudioClip scrollSound;

	public AudioClip selectSound;

	public AudioClip backSound;

	public AudioSource audioComponent;

	public float soundValue;

	public float musicValue;

	private bool canPressO;

	private bool canPressA;

	private bool canCycleUp;

	private bool canCycleDown;

	private bool canCycleRight;

	private bool canCycleLeft;
}
