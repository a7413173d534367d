/*
 * Opened shows the first submenu; CloseWindow hides the whole menu and returns time to normal
 * speed.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseMenu : MonoBehaviour
{
	public GameObject[] menus;

	public virtual void Opened()
	{
		menus[0].SetActiveRecursively(true);
	}

	public virtual void CloseWindow()
	{
		gameObject.SetActiveRecursively(false);
		// Restoring exactly 1 also lets CameraScript open the pause menu again, since it checks
		// for that value.
		Time.timeScale = 1;
	}
}
