using UnityEngine;

[System.Serializable]
public class MainMenuBackButton : MonoBehaviour {
	/// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public MenuSwitch menu;
	public int destinationMenu;
    void Update()
    {
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				// The target menu is set per button in the inspector.
				menu.currentMenu = destinationMenu;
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
