using UnityEngine;

[System.Serializable]
public class LevelSelectButton : MonoBehaviour {
	/// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	
	public MenuSwitch menuSwitch;
	
    void Update()
    {
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				audioComponent.PlayOneShot(scrollSound);
				// Switches to menu 4.
				menuSwitch.currentMenu = 4;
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
