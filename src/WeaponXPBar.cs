/*
 * Draws XP progress as a GUITexture whose width scales with curXP over curMaxXP, labels the level,
 * and plays a sound on level-up.
 */
using UnityEngine;

[System.Serializable]
public class WeaponXPBar : MonoBehaviour {

public float curXP;
public float curMaxXP;
public int level;
public int lastLevel = 2;
public string curWeaponName;
public GUIText levelNumberGUI;
public int width480p;
public int width720p;
public int width1080p;
/// <summary>
/// 420 stays when the Resolution preference matches none of the three names.
/// </summary>
private float maxWidth = 420;

public void Awake() {
if (PlayerPrefs.GetString("Resolution") == "480p")
maxWidth = width480p;
if (PlayerPrefs.GetString("Resolution") == "720p")
maxWidth = width720p;
if (PlayerPrefs.GetString("Resolution") == "1080p")
maxWidth = width1080p;

}

public void Update() {
float width = maxWidth * (curXP / curMaxXP);
Rect inset = this.guiTexture.pixelInset;
inset.width = width;
this.guiTexture.pixelInset = inset;

levelNumberGUI.text = curWeaponName + ": " + level;

// lastLevel starts at 2, so the first rise that plays the sound is to 3; a level of 0 leaves
// lastLevel unchanged.
if (level > lastLevel) {
this.audio.Play();
}
if (level > 0)
lastLevel = level;
}

public void ChaChing () {
this.audio.Play();
}
}
