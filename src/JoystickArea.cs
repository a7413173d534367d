using UnityEngine;

[System.Serializable]
public class JoystickArea : MonoBehaviour
{
	public Joystick myJoystick;
	public virtual void Update()
	{
		// Every touch is checked, so a finger that lands anywhere inside this area brings the
		// stick to it. Touches outside the area are ignored.
		for(int i = 0; i < Input.touchCount; i++)
		{
			if (guiTexture.HitTest(Input.GetTouch(i).position) )
			{
				// Shoot stick where touch point is at
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					myJoystick.guiTexture.enabled = true;
				// Remove joystick size / 2 to get finger center ontop of joystick / backdrop
					myJoystick.defaultRect = new Rect
						(
							Input.GetTouch(i).position.x - myJoystick.defaultRect.width/2,
							Input.GetTouch(i).position.y - myJoystick.defaultRect.height/2,
							myJoystick.defaultRect.width,
							myJoystick.defaultRect.height
						);
						
					myJoystick.PressedDown();
				
					// The centre comes from the moved rect. A touch at (200,150) with a 100x100
					// stick gives rect x=150, y=100 and centre (200,150).
					myJoystick.guiCenter.x = myJoystick.defaultRect.x + myJoystick.defaultRect.width/2;
					myJoystick.guiCenter.y = myJoystick.defaultRect.y + myJoystick.defaultRect.height/2;
				}
							
				// Reset joystick when finger is lifted
				if(Input.GetTouch(i).phase == TouchPhase.Ended)
				{
					// Ended and Canceled both reset and hide the stick.
					myJoystick.ResetJoystick();
					myJoystick.guiTexture.enabled = false;
				}
				// Reset joystick when the touch is cancelled
				if(Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
					myJoystick.ResetJoystick();
					myJoystick.guiTexture.enabled = false;
				}
			}
		}
	}
}
