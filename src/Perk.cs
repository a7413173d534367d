/*
 * Holds one unlockable perk: its image and the exact level that unlocks it in GameUnlocks.LevelUp.
 */
using System;
using UnityEngine;

[Serializable]
public class Perk
{
	public Texture image;

	public int levelReq;
}
