using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed.
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class GoreCheckbox : MonoBehaviour
{
	
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public bool on = false;
	public GameObject videoPanel;
	
	/// <summary>
	/// Only 0 and 1 are read from the saved gore setting. Any other value keeps the inspector
	/// default.
	/// </summary>
	void Start(){
		if(PlayerPrefs.GetInt("Gore") == 0)
			on = false;
		if(PlayerPrefs.GetInt("Gore") == 1)
			on = true;
	}
    void Update()
    {
    	if(!videoPanel.active)
    	{
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				// Toggles the setting and saves it right away. The texture then shows the on or
				// off state, not the hover state.
				if(on == false)
				{
					on = true;
					PlayerPrefs.SetInt("Gore",1);
				}
				else
				{
					PlayerPrefs.SetInt("Gore",0);
					on = false;
				}
				audioComponent.PlayOneShot(scrollSound);
	        }
	        
	        
        }
        if(on)
        guiTexture.texture = states[2];
        else
        guiTexture.texture = states[0];
        
        }
    }
}
