using UnityEngine;

[System.Serializable]
public class BackButton : MonoBehaviour {
	/// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public MenuSwitch menu;
	public GameObject videoPanel;
    void Update()
    {
    	// Does nothing while the video panel is open, so clicks over the panel are not taken as a
    	// back press.
    	if(!videoPanel.active)
    	if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				// Back goes to menu 1. Click acts on release, press state shows while held.
				menu.currentMenu = 1;
				audioComponent.PlayOneShot(scrollSound);
	        }
	        if (Input.GetMouseButton(0)) // if mouse is pressed on the button
            {
            	guiTexture.texture = states[2];
            }
        }
        else
        {
        	guiTexture.texture = states[0];
        }
    }
}
