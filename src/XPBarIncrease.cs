/*
 * Animates an XP bar after a match. ApplyXP stores the gained XP and takes the starting level from
 * the total before that gain. StartCounting then drains curXpIncrease by 5 per frame, so the bar
 * fills as totalProfileXP minus the remaining gain moves through the current level's band of
 * xpData.levels.
 */
using UnityEngine;

public class XPBarIncrease : MonoBehaviour {
public XPSaver xpData;
public int lastXPLevel;
public GUIText xpText;
public int curLevel;
public int curXpIncrease;
public float countSpeed;
public GUITexture bar;
public float maxWidth = 531;
public GUIText levelNumber;

bool counting;	

    // Use this for initialization
    public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	xpText.text = "XP: " + curXpIncrease;
		if(counting){
			if(curXpIncrease > 0){
				curXpIncrease -= 5;
			}
			else {
				curXpIncrease = 0;
			}
		}

		// Crossing maxWidth advances the shown level, so the next frame measures against the next
		// band.
		if(bar.pixelInset.width > maxWidth){
			curLevel += 1;
		}

		if(xpData.totalProfileXP <= xpData.levels[7]){

			// The shown level picks the thresholds, so level 0 never reads levels[-1].
			if(curLevel > 0){
				Rect inset = bar.pixelInset;
				// Width is the share of the band from levels[curLevel-1] to levels[curLevel] that
				// the XP counted so far covers.
				inset.width = maxWidth * ((xpData.totalProfileXP - curXpIncrease - xpData.levels[curLevel - 1])/(xpData.levels[curLevel] - xpData.levels[curLevel-1]));
				bar.pixelInset = inset;
				if(xpData.currentLevel > xpData.levels[curLevel-1]){
					inset = bar.pixelInset;
					inset.width = maxWidth;
					bar.pixelInset = inset;
				}
			}
			else {
				Rect inset = bar.pixelInset;
				inset.width = maxWidth * ((xpData.totalProfileXP - curXpIncrease)/xpData.levels[curLevel]);
				bar.pixelInset = inset;
			}
		}
		// At the top level, the count stops and the shown level is fixed at 8.
		if(xpData.currentLevel == 8){
			curLevel = 8;
			curXpIncrease = 0;
		}

		if(levelNumber){
			levelNumber.text = "LEVEL " + (curLevel + 1);
		}
	}

public virtual void ApplyXP (int xp	) {
		curXpIncrease = xp;
		// The level before the gain seeds curLevel, and the bar then climbs from there.
		lastXPLevel = xpData.LoadLevel(xpData.totalProfileXP - curXpIncrease);
		curLevel = lastXPLevel;
}
public virtual void StartCounting () {
		counting = true;
}
}
