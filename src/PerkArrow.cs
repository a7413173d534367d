using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed.
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class PerkArrow : MonoBehaviour
{
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public OuyaPerkSelect perks;
	public int direction;
	public int row;
	
	public bool working = false;
	
	public int frameCountOnActivate;
	
	void OnEnable(){
		frameCountOnActivate = Time.frameCount;
	}
	void OnDisable(){
		working = false;
	}
	
    void Update()
    {
    	// Skips the activation frame, so the click that opened the screen does not also step a
    	// row.
    	if(Time.frameCount == frameCountOnActivate + 1)
    	{
    		working = true;
    	}
    	if(working)
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
				// The row index goes through to GoLeft or GoRight, which wrap the selection and
				// update the item text.
				if(direction == -1)
					perks.GoLeft(row);
				if(direction == 1)
					perks.GoRight(row);
				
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
