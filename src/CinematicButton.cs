using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class CinematicButton : MonoBehaviour
{
	
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	public AudioClip scrollSound;	
	public AudioSource audioComponent;

    void Update()
    {
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				audioComponent.PlayOneShot(scrollSound);
				// Shows the comic for the saved map. It sets StartMenu to 3 so the menu can reopen
				// at that screen after the comic.
				PlayerPrefs.SetInt("CurrentComic",PlayerPrefs.GetInt("Map"));
				PlayerPrefs.SetInt("StartMenu",3);
				Application.LoadLevel("ComicsNonStory");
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
