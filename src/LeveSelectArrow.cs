using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed.
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class LeveSelectArrow : MonoBehaviour
{
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public OuyaLevelSelect select;
	public int direction;
	
	public bool working = false;
	
	public int frameCountOnActivate;
	
	/// <summary>
	/// Clicks are ignored until the frame after enabling. Without this, the mouse release that
	/// opened the screen would also move the selection.
	/// </summary>
	void OnEnable(){
		frameCountOnActivate = Time.frameCount;
	}
	void OnDisable(){
		working = false;
	}
    void Update()
    {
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
				// Only -1 and 1 move the selection. The arrow does not wrap the index.
				if(direction == -1)
					select.curSelection = select.curSelection -1;
				if(direction == 1)
					select.curSelection = select.curSelection +1;
				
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
