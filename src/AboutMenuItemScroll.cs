/*
 * Scrolls a logo and credits text by scrollSpeed pixels per second while the about screen is
 * shown, then returns to the menu on a touch. OnEnable resets both to their start heights and
 * records the time. Update moves them each frame and, after a one-second grace period, sets
 * menuSwitch to menu 1 and plays the back sound.
 */
using UnityEngine;

public class AboutMenuItemScroll : MonoBehaviour {
public GUITexture logo;
public GUIText aboutText;
public float logoStartY;
public float textStartY;
public float scrollSpeed;
public MenuSwitch menuSwitch;
public AudioClip backSound;
public AudioSource audioComponent;
float activateTime = -10;

	// Use this for initialization
	public virtual void OnEnable () {
		Rect logoInset = logo.pixelInset;
		logoInset.y = logoStartY;
		logo.pixelInset = logoInset;
		Vector2 textOffset = aboutText.pixelOffset;
		textOffset.y = textStartY;
		aboutText.pixelOffset = textOffset;
		activateTime = Time.time;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		Rect logoInset = logo.pixelInset;
		logoInset.y += Time.deltaTime * scrollSpeed;
		logo.pixelInset = logoInset;
		Vector2 textOffset = aboutText.pixelOffset;
		textOffset.y += Time.deltaTime * scrollSpeed;
		aboutText.pixelOffset = textOffset;
		if(Input.touchCount > 0 && Time.time > (activateTime + 1)){
			menuSwitch.currentMenu = 1;
			audioComponent.PlayOneShot(backSound);
		}
	}
}
