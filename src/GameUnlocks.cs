/*
 * During play, LevelUp collects every perk whose levelReq equals the level reached, and SetScore
 * stores the score and XP; both must happen before a death screen loads. On the first death-screen
 * frame, Update snapshots the perks, sends the score and, when no XP text is set, the earned XP to
 * other objects, then finds the unlock texture. After that it shows the perk at curPerkCycle,
 * which Cycle advances every 1.5 s. With no perks, the unlock text and texture are hidden.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Collects perks unlocked during a run and shows them on the death screen; it survives scene loads
/// through DontDestroyOnLoad in Awake.
/// </summary>
[Serializable]
public class GameUnlocks : MonoBehaviour
{
	public Perk[] perks;

	public Array newlyUnlockedPerks = new Array();

	public int curPerkCycle = 0;

	private GUITexture unlockGUI;

	private GUIText YouUnlocked;

	private GUIText AndEarned;

	private int score;

	private int xpEarned;

	private GUIText XP;

	public Perk[] perkBuiltin;

	public virtual void Start()
	{
		newlyUnlockedPerks.Clear();
	}

	public virtual void Update()
	{
		// Any scene other than the three death screens and the single-player game scene destroys
		// this persistent object, so it cannot carry perks into another run.
		if (Application.loadedLevelName != "deathscreen" && Application.loadedLevelName != "deathscreen 1080p" && Application.loadedLevelName != "deathscreen 480p" && Application.loadedLevelName != "GameScene SinglePlayer")
		{
			Destroy(gameObject);
		}
		if (Application.loadedLevelName == "deathscreen" || Application.loadedLevelName == "deathscreen 1080p" || Application.loadedLevelName == "deathscreen 480p")
		{
			// An unset unlockGUI marks the first death-screen frame, so this setup runs once.
			if (!unlockGUI)
			{
				// Copies the list to a plain array for indexing; LevelUp calls made later do not
				// reach this copy.
				perkBuiltin = ((Perk[])newlyUnlockedPerks.ToBuiltin(typeof(Perk)));
				GameObject.Find("HSController").SendMessage("DoStuff", score);
				if (!XP)
				{
					GameObject.Find("XPIncrease").SendMessage("ApplyXP", xpEarned);
				}
				unlockGUI = (GUITexture)GameObject.Find("Unlocks").GetComponent(typeof(GUITexture));
			}
			else if (perkBuiltin.Length > 0)
			{
				unlockGUI.texture = perkBuiltin[curPerkCycle].image;
			}
			if (perkBuiltin.Length == 0)
			{
				if (!YouUnlocked)
				{
					YouUnlocked = (GUIText)GameObject.Find("You Unlocked").GetComponent(typeof(GUIText));
				}
				YouUnlocked.enabled = false;
				unlockGUI.enabled = false;
			}
		}
	}

	public virtual void Cycle()
	{
		curPerkCycle++;
		// Wraps back to 0 after the last perk; with 3 perks the index goes 0, 1, 2, 0.
		if (curPerkCycle > newlyUnlockedPerks.length - 1)
		{
			curPerkCycle = 0;
		}
	}

	public virtual void SetScore(int newScore, int newXPEarned)
	{
		score = newScore;
		xpEarned = newXPEarned;
	}

	public virtual void LevelUp(int newLevel)
	{
		foreach (Perk perk in perks)
		{
			// Only an exact match unlocks, so a perk with levelReq 4 is skipped unless LevelUp is
			// called with 4.
			if (newLevel == perk.levelReq)
			{
				newlyUnlockedPerks.Add(perk);
			}
		}
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad(this);
		InvokeRepeating("Cycle", 1.5f, 1.5f);
	}
}
