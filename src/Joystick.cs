using UnityEngine;

// The game's touch stick. JoystickArea places it where a finger lands (defaultRect, guiCenter)
// and presses it; while pressed it follows that finger and gives position in -1..1 on each axis
// from guiCenter, a full half-width of the stick away giving 1.
[System.Serializable]
public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public Rect defaultRect;
	public Vector2 guiCenter;
	private int fingerId = -1;

	public virtual void Awake()
	{
		defaultRect = guiTexture.pixelInset;
		guiCenter = new Vector2(defaultRect.x + defaultRect.width/2, defaultRect.y + defaultRect.height/2);
	}

	public virtual void PressedDown()
	{
		// The finger is the touch that has just begun inside the placed stick.
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if(touch.phase == TouchPhase.Began && defaultRect.Contains(touch.position))
				fingerId = touch.fingerId;
		}
		guiTexture.pixelInset = defaultRect;
	}

	public virtual void ResetJoystick()
	{
		fingerId = -1;
		position = Vector2.zero;
		guiTexture.pixelInset = defaultRect;
	}

	public virtual void Update()
	{
		if(fingerId < 0)
			return;
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if(touch.fingerId != fingerId)
				continue;
			position.x = Mathf.Clamp((touch.position.x - guiCenter.x) / (defaultRect.width/2), -1, 1);
			position.y = Mathf.Clamp((touch.position.y - guiCenter.y) / (defaultRect.height/2), -1, 1);
			guiTexture.pixelInset = new Rect(defaultRect.x + position.x * defaultRect.width/2, defaultRect.y + position.y * defaultRect.height/2, defaultRect.width, defaultRect.height);
			return;
		}
		// Its finger was lifted, here or outside the stick's area: reset and hide it.
		ResetJoystick();
		guiTexture.enabled = false;
	}
}
