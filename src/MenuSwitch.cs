/*
 * Holds the active menu index: every frame it enables only the menu at array position currentMenu,
 * and Escape steps back. Other scripts write currentMenu directly.
 */
using UnityEngine;

[System.Serializable]
public class MenuSwitch : MonoBehaviour
{
	public int currentMenu;
	public OuyaController ouyaInput;
	public OuyaPerkSelect ouyaPerks;
	public GameObject[] menus;
	public AudioClip backSound;
	public AudioSource audioComponent;
	public WhiteFade whiteFade;
	public GUIText resDisplay;
	private bool canGoBack;
	public MenuSwitch()
	{
	}
	
	public virtual void Start()
	{
		// Only stored values 0, 1 and 3 are used; any other value keeps the serialized
		// currentMenu.
		if(PlayerPrefs.GetInt("StartMenu") == 0) currentMenu = 0;
		if(PlayerPrefs.GetInt("StartMenu") == 1) currentMenu = 1;
		if(PlayerPrefs.GetInt("StartMenu") == 3) currentMenu = 3;
	}
	
	public virtual void Update()
	{
		resDisplay.text = Application.loadedLevelName;
		int i = 0;
		foreach(GameObject menu in menus)
		{
			if(i == currentMenu) menu.SetActiveRecursively(true);
			else menu.SetActiveRecursively(false);
			i++;
		}
		// canGoBack makes a held Escape count once; it is set again only on a frame when Escape is
		// up or a fade is running.
		if((Input.GetKey(KeyCode.Escape) && !whiteFade.fadingIn))
		{
			if(canGoBack)
			{
				audioComponent.PlayOneShot(backSound);
				// Menus 3, 5 and 6 jump straight back to 1; other menus step back by one but never
				// below 1.
				if(((currentMenu != 5) && (currentMenu != 6)) && (currentMenu != 3))
				{
					if(currentMenu > 1) currentMenu--;
				}
				else 
				{
					currentMenu = 1;
				}
				canGoBack = false;
			}
		}
		else 
		{
			canGoBack = true;
		}
	}
}
