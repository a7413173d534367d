using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class PauseButton : MonoBehaviour
{
	
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
	public AudioClip scrollSound;	
	public AudioSource audioComponent;
	public PauseAction action = PauseAction.Continue;
	public PauseMainPC pauseMain;
	
	private bool wasHeld = false;
    void Update()
    {
    	// Quit is hidden on menu 1, but its hit test still runs.
    	if(pauseMain.curMenu == 1 && action == PauseAction.Quit)
    	guiTexture.enabled = false;
    	else
    	guiTexture.enabled = true;
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            // An action fires only on a release that follows a press over this button. A press
            // that starts elsewhere and is released here does nothing.
            if (Input.GetMouseButtonUp(0) && wasHeld) // if mouse click on the button
            {
				// On menu 0 the buttons run their pause actions. On menu 1 Continue and Retry step
				// option rows 0 and 1, and Options returns.
				if(action == PauseAction.Continue)
				if(pauseMain.curMenu == 0)
					pauseMain.Continue();
				else
					pauseMain.GoRight(0);
				
				if(action == PauseAction.Retry)
				if(pauseMain.curMenu == 0)
					pauseMain.Retry();
				else
					pauseMain.GoRight(1);
					
				if(action == PauseAction.Options)
				if(pauseMain.curMenu == 0)
				{
					audioComponent.PlayOneShot(scrollSound);
					pauseMain.Options();
				}
				else
				{
					audioComponent.PlayOneShot(scrollSound);
					pauseMain.Back();
				}
				
				if(action == PauseAction.Quit)
				if(pauseMain.curMenu == 0)
				{
					audioComponent.PlayOneShot(scrollSound);
					pauseMain.QuitToMenu();
				}
				
				wasHeld = false;
	        }
	        // The && binds tighter than ||. So on menu 0 every button can be pressed, and on menu
	        // 1 every button but Quit can.
	        if(pauseMain.curMenu == 0 || pauseMain.curMenu == 1 && (action == PauseAction.Options || action == PauseAction.Retry 
	        || action == PauseAction.Continue))
	        if (Input.GetMouseButtonDown(0)) // if mouse is pressed on the button
            {
            	wasHeld = true;
            	guiTexture.texture = states[2];
            }
        }
        else
        {
        	guiTexture.texture = states[0];
        	// A press released off the button is dropped, so it cannot fire a later release here.
        	if (Input.GetMouseButtonUp(0))
        		wasHeld = false;
        }
       
    }
}
