using UnityEngine;

/// <summary>
/// Use To Switch States 0)normal,1)over,2)pressed
/// Put on GameObject Button.
/// </summary>
[System.Serializable]
public class ExitButton : MonoBehaviour
{
	
    /// <summary>
	/// 0)normal,1)over,2)pressed.
	/// </summary>
	public Texture[] states = new Texture[3];
	
    void Update()
    {
        if (guiTexture.HitTest(Input.mousePosition)) // if mouse is over the button
        {
        	guiTexture.texture = states[1];
            if (Input.GetMouseButtonUp(0)) // if mouse click on the button
            {
			    Application.Quit();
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
        // Escape quits from any position of the mouse, not only over the button.
        if(Input.GetKey(KeyCode.Escape))
        	Application.Quit();
    }
}
