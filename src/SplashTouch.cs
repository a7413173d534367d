/*
 * Any new touch from any finger moves the menu switch from the splash to menu 1.
 */
using UnityEngine;

[System.Serializable]
public class SplashTouch : MonoBehaviour
{
	public MenuSwitch screenSwitch;
	public SplashTouch()
	{
	}
	
	public virtual void Update()
	{
		for(int i = 0;
		i < Input.touchCount;
		i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began) screenSwitch.currentMenu = 1;
		}
	}
}
