using UnityEngine;

[System.Serializable]
public class MainMenuButton : MonoBehaviour {
	
	public MenuSwitch menuSwitch;
	public int nextMenu;
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	
	public GUITexture gui;

    void Update()
    {
        if (gui.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	// Reacts on press, not release. Its own texture is shown only as a hover highlight,
        	// and the hit test uses the separate gui texture.
        	if (Input.GetMouseButtonDown(0)) // if mouse click on the button
            {
				menuSwitch.currentMenu = nextMenu;
				audioComponent.PlayOneShot(scrollSound);
	        }
            guiTexture.enabled = true;
        }
        else
        {
        	guiTexture.enabled = false;
        }
    }
}
