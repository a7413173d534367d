/*
 * Touch button that shows a highlight while it is touched and sets MenuSwitch.currentMenu to
 * stateIndex when a touch ends over it.
 */
using UnityEngine;

[System.Serializable]
public class MenuSwitchButton : MonoBehaviour
{
	public GUITexture selected;
	public MenuSwitch menuSwitch;
	public int stateIndex;
	public MenuSwitchButton()
	{
	}
	
	public virtual void Update()
	{
		for(int i = 0;
		i < Input.touchCount;
		i++)
		{
			// A touch that ends or is cancelled outside the button also hides the highlight, so
			// sliding a finger off it leaves nothing lit.
			if(guiTexture.HitTest(Input.GetTouch(i).position))
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began) selected.enabled = true;
				if(Input.GetTouch(i).phase == TouchPhase.Canceled) selected.enabled = false;
				if(Input.GetTouch(i).phase == TouchPhase.Ended)
				{
					selected.enabled = false;
					menuSwitch.currentMenu = stateIndex;
				}
			}
			else if(Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled) selected.enabled = false;
		}
	}
}
