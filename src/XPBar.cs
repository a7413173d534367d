/*
 * Sets the XP bar width once at start from XPSaver and writes the level label as currentLevel plus
 * one.
 */
using UnityEngine;

[System.Serializable]
public class XPBar : MonoBehaviour
{
	public XPSaver xpData;
	public GUIText levelNumberGUI;
	public float maxWidth;
	public XPBar()
	{
		maxWidth = 420;
	}
	
	public virtual void Start()
	{
		float newWidth;
		Rect inset;
		if(xpData.currentLevel > 0)
		{
			// levels[i] acts as the XP threshold for finishing level i; the bar shows the share of
			// XP earned past the previous threshold, scaled to maxWidth.
			newWidth = (maxWidth * ((xpData.totalProfileXP - xpData.levels[(xpData.currentLevel - 1)]) / (xpData.levels[xpData.currentLevel] - xpData.levels[(xpData.currentLevel - 1)])));
			inset = guiTexture.pixelInset;
			inset.width = newWidth;
			guiTexture.pixelInset = inset;
			if(xpData.currentLevel > xpData.levels[(xpData.currentLevel - 1)])
			{
				newWidth = maxWidth;
				inset = guiTexture.pixelInset;
				inset.width = newWidth;
				guiTexture.pixelInset = inset;
			}
		}
		else 
		{
			// Level 0 has no previous threshold, so progress is measured from zero XP.
			newWidth = (maxWidth * (xpData.totalProfileXP / xpData.levels[xpData.currentLevel]));
			inset = guiTexture.pixelInset;
			inset.width = newWidth;
			guiTexture.pixelInset = inset;
		}
		// The label is optional and is only written when one is assigned.
		if(levelNumberGUI) levelNumberGUI.text = ("LEVEL " + (xpData.currentLevel + 1));
	}
}
