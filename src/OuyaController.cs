/*
 * Reads Unity's input each frame into public fields for other scripts to poll: the movement axes
 * as a vector, the Shoot button as a 0 or 1 trigger, and the arrow keys, mouse button and named
 * buttons as one-frame press flags.
 */
using UnityEngine;


[System.Serializable]
public class OuyaController : MonoBehaviour 
{
	public Vector2 movement;
	public Vector2 rotation;
	public float trigger;

	public bool yPressed;
	public bool aPressed;
	public bool oPressed;
	public bool uPressed;
	public bool sysPressed;

	public bool rightPressed;
	public bool leftPressed;
	public bool upPressed;
	public bool downPressed;
	
	public virtual void  Start (){
	}
	
	public virtual void  Update (){
		// The rotation field is never written here, so it keeps whatever value the Inspector gives
		// it.
		movement = new Vector2(Input.GetAxis("MovementX"), Input.GetAxis("MovementY"));
		oPressed = Input.GetMouseButtonDown(0);

		if(Input.GetButton("Shoot")) trigger = 1; else trigger = 0;
		// GetKeyDown is true only in the frame the key goes down, so each arrow flag is set for
		// one frame per press.
		if(Input.GetKeyDown("right")) rightPressed = true; else rightPressed = false;
		if(Input.GetKeyDown("left")) leftPressed = true; else leftPressed = false;
		if(Input.GetKeyDown("up")) upPressed = true; else upPressed = false;
		if(Input.GetKeyDown("down")) downPressed = true; else downPressed = false;
		
		uPressed = Input.GetButtonDown("Reload");
		yPressed = Input.GetButtonDown("Switch Weapon");
		aPressed = Input.GetButtonDown("Use Bonus Ability");
		sysPressed = Input.GetButtonDown("Pause");
	}
	
	public virtual void  Main (){
	}
	
}
