/*
 * Keeps profile XP in PlayerPrefs and maps it to a level through nine rising thresholds, capped at
 * 21015.
 */
using System;
using UnityEngine;

[Serializable]
public class XPSaver : MonoBehaviour
{
	public int totalProfileXP;

	public float[] levels = new float[9];

	public int currentLevel;

	public virtual void Awake()
	{
		// When Application.genuine is false, the stored XP starts from 0.
		if (!Application.genuine)
		{
			PlayerPrefs.SetInt("XP", 0);
		}
		levels = new float[9];
		levels[0] = 1000;
		levels[1] = 2500;
		levels[2] = 5000;
		levels[3] = 10000;
		levels[4] = 15000;
		levels[5] = 17000;
		levels[6] = 20000;
		levels[7] = 21000;
		levels[8] = 21015;
		totalProfileXP = LoadXP();
		for (int i = 0; i < levels.Length; i++)
		{
			// The level is the first threshold the XP does not exceed: 3000 XP passes 1000 and
			// 2500 and stops at 5000, which gives level 2.
			if (totalProfileXP <= levels[i])
			{
				currentLevel = i;
				break;
			}
		}
	}

	public virtual void SaveXP(int xpAddition)
	{
		totalProfileXP += xpAddition;
		// XP above the last threshold is clamped to 21015 before it is saved.
		if (!(totalProfileXP <= levels[levels.Length - 1]))
		{
			totalProfileXP = (int)levels[levels.Length - 1];
		}
		PlayerPrefs.SetInt("XP", totalProfileXP);
		PlayerPrefs.Save();
	}

	public virtual int LoadXP()
	{
		return PlayerPrefs.GetInt("XP");
	}

	public virtual void Update()
	{
		// Any XP above 21000 snaps to the 21015 cap in memory only; it is not saved here.
		if (!(totalProfileXP <= levels[7]))
		{
			totalProfileXP = (int)levels[8];
		}
	}

	public virtual int LoadLevel(int xp)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			if (xp <= levels[i])
			{
				return i;
			}
		}
		// XP above every threshold also returns 0.
		return 0;
	}

	public virtual void ResetXP()
	{
		// Only the stored value is reset; totalProfileXP keeps its current value until the next
		// load.
		PlayerPrefs.SetInt("XP", 0);
	}
}
