/*
 * Horizontal carousel of items that is dragged by touch and snapped into place. While a finger on
 * this object's texture moves, every item's inset shifts with it. On release, FindSelection picks
 * the eligible item nearest neutralPosition, and Update eases that item there with the others
 * spaced itemDistancing apart by index.
 */
using UnityEngine;

[System.Serializable]
public class Items {
public GUITexture gui;
public string name;
public string playerPrefsID;
public string description;
public int requiredLevel;
public int requiredCredits;
}
public class DragSnap : MonoBehaviour {
public GUITexture[] items;
public int currentSelection;
public float neutralPosition;
public float itemDistancing;
public bool dragging;
float lastPos;
public Items[] itemData;
public XPSaver xpData;
public int curLevel;



public virtual void Awake () {
	// Gives the first item an unlocked entry when none is saved, so FindSelection has a candidate
	// even when later items are locked.
	if(!PlayerPrefs.HasKey(itemData[0].playerPrefsID)){
		PlayerPrefs.SetInt(itemData[0].playerPrefsID, 1);
	}
	
	currentSelection = FindSelection();
}

// Update is called once per frame
public virtual void Update () {
foreach (Touch finger in  Input.touches) {
	    if (guiTexture.HitTest(finger.position)) {
			// A touch that has ended, or one outside this texture, stops dragging and reselects;
			// with several touches, the last one processed decides.
			if(finger.phase != TouchPhase.Ended && finger.phase != TouchPhase.Canceled){
				dragging = true;
				foreach(Items item in itemData){
					Rect inset = item.gui.pixelInset;
					inset.x += finger.deltaPosition.x;
					item.gui.pixelInset = inset;
				}
			}
			else {
				dragging = false;
				currentSelection = FindSelection();
			}
		}
		else {
			dragging = false;
			currentSelection = FindSelection();	
		}
	}

	if(!dragging){
		Rect selectedInset = itemData[currentSelection].gui.pixelInset;
		selectedInset.x = Mathf.Lerp(itemData[currentSelection].gui.pixelInset.x, neutralPosition, 5 * Time.deltaTime);
		itemData[currentSelection].gui.pixelInset = selectedInset;
		int count = 0;
		foreach(Items item in itemData){
			if(count != currentSelection){
				Rect inset = item.gui.pixelInset;
				// Target for item i is neutralPosition + itemDistancing*(i - currentSelection);
				// with neutral 100, spacing 200 and selection 1, item 3 heads for 500, closing
				// part of the gap each frame.
				inset.x = Mathf.Lerp(item.gui.pixelInset.x, neutralPosition + (itemDistancing * (count - currentSelection)), 5 * Time.deltaTime);
				item.gui.pixelInset = inset;
			}
			count ++;
		}
	}
}
public virtual int FindSelection () {
	Items currentClosest = null;
	float closestValue = Mathf.Infinity;
	float comparisonPos = neutralPosition;
	foreach(Items item in itemData){
		// An item is eligible only when the level from saved XP meets requiredLevel and its prefs
		// entry is 1.
		if(xpData.LoadLevel(xpData.LoadXP()) >= item.requiredLevel && PlayerPrefs.GetInt(item.playerPrefsID) == 1){
			float gap = Mathf.Abs(item.gui.pixelInset.x - comparisonPos);
			if(gap < closestValue){
				currentClosest = item;
				closestValue = gap;
			}
		}
	}
	return FindElementPosition(currentClosest);
}

public virtual int FindElementPosition (Items item) {
	int count = 0;
	foreach(Items itemCheck in itemData){
		if(itemCheck == item){
			return count;
		}
		count += 1;
	}
	// Returns 0 when the item is not in itemData, including null when no item was eligible.
	return 0;
}
}
