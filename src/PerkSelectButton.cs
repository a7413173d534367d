/*
 * Mouse button with normal, hover and pressed textures that starts play for the selected map. On
 * release over it, maps 0 and 1 need all four of that map's objectives stored as 1 in PlayerPrefs.
 * If they are met, it starts the white fade and destroys itself and the back button; otherwise it
 * shows menu 2. Map 2 always goes ahead.
 */
using UnityEngine;

[System.Serializable]
public class PerkSelectButton : MonoBehaviour
{
	public Texture[] states;
	public AudioClip scrollSound;
	public AudioSource audioComponent;
	public MenuSwitch menuSwitch;
	public Objectives objectivesMenu;
	public WhiteFade fade;
	public GameObject backButton;
	public PerkSelectButton()
	{
		states = new Texture[3];
	}
	
	public virtual void Update()
	{
		if(guiTexture.HitTest(Input.mousePosition))
		{
			// The hover texture is set first and is replaced below by the pressed texture while
			// the button is held.
			guiTexture.texture = states[1];
			if(Input.GetMouseButtonUp(0))
			{
				audioComponent.PlayOneShot(scrollSound);
				if(PlayerPrefs.GetInt("Map") == 0)
				{
					// Only the first four objective entries are checked, and each prefs key must
					// hold exactly 1.
					if(PlayerPrefs.GetInt(objectivesMenu.mapOneObjectives[0].prefsName) == 1 && PlayerPrefs.GetInt(objectivesMenu.mapOneObjectives[1].prefsName) == 1 && PlayerPrefs.GetInt(objectivesMenu.mapOneObjectives[2].prefsName) == 1 && PlayerPrefs.GetInt(objectivesMenu.mapOneObjectives[3].prefsName) == 1)
					{
						fade.DoFade();
						// Destroy takes effect at the end of the frame, so the rest of this Update
						// still runs.
						Destroy(this.gameObject);
						Destroy(backButton);
					}
					else
					{
						menuSwitch.currentMenu = 2;
					}
				}
				if(PlayerPrefs.GetInt("Map") == 1)
				{
					if(PlayerPrefs.GetInt(objectivesMenu.mapTwoObjectives[0].prefsName) == 1 && PlayerPrefs.GetInt(objectivesMenu.mapTwoObjectives[1].prefsName) == 1 && PlayerPrefs.GetInt(objectivesMenu.mapTwoObjectives[2].prefsName) == 1 && PlayerPrefs.GetInt(objectivesMenu.mapTwoObjectives[3].prefsName) == 1)
					{
						fade.DoFade();
						Destroy(this.gameObject);
						Destroy(backButton);
					}
					else
					{
						menuSwitch.currentMenu = 2;
					}
				}
				// Map 2 skips the objective check.
				if(PlayerPrefs.GetInt("Map") == 2)
				{
					Destroy(this.gameObject);
					Destroy(backButton);
					fade.DoFade();
				}
			}
			if(Input.GetMouseButton(0))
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
