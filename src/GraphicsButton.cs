using UnityEngine;

[System.Serializable]
public class GraphicsButton : MonoBehaviour {
	/// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public GameObject videoPanel;
    void Update()
    {
    	if(!videoPanel.active)
    	if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
			    // Opening the panel disables the other panel-aware buttons until it closes.
			    videoPanel.SetActiveRecursively(true);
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
