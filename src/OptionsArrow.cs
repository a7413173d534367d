using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed.
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class OptionsArrow : MonoBehaviour
{
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public OuyaOptionsSelect options;
	public int direction;
	public int line;
	public GameObject videoPanel;

    void Update()
    {
    	// Inactive while the video panel is open.
    	if(!videoPanel.active)
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				// The line tells the options screen which row to step. Any direction other than -1
				// or 1 only plays the sound.
				if(direction == -1)
					options.GoLeft(line);
				if(direction == 1)
					options.GoRight(line);
				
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
