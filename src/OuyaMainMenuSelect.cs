/*
 * Vertical main-menu picker that shows only the highlighted entry and moves it once per up or down
 * press. On O, it switches MenuSwitch.currentMenu to the menu for that entry.
 */
using UnityEngine;

[System.Serializable]
public class OuyaMainMenuSelect : MonoBehaviour {

	public GUITexture[] selections;
	public int curSelection;
	public OuyaController ouyaInput;
	public MenuSwitch menuSwitch;
	public AudioClip scrollSound;
	public AudioClip selectSound;
	public AudioSource audioComponent;
	
	
	public Texture boughtFrameGUI;
	public Texture normalFrameGUI;
	public GUITexture frameGUI;
	
	private bool canCycleUp = false;
	private bool canCycleDown = false;
	private bool canPressO = false;

	public void LateUpdate () {
		
		// The bought frame texture is applied on every frame.
		frameGUI.texture = boughtFrameGUI;
		
		int arrayNo = 0;
		foreach(GUITexture selection in selections){
			selection.enabled = false;
			if(curSelection == arrayNo)selection.enabled = true;	
			arrayNo ++;
		}
		
		// O acts once per press; canPressO rearms only on a frame where O is not held.
		if(ouyaInput.oPressed){
			if(canPressO){
				
				audioComponent.PlayOneShot(selectSound);

				if(curSelection == 0) {
					menuSwitch.currentMenu = 3;
					menuSwitch.currentMenu = 1;
					menuSwitch.currentMenu = 3;
				}
				if(curSelection == 1) menuSwitch.currentMenu = 5;
				if(curSelection == 2) menuSwitch.currentMenu = 6;
				if(curSelection == 3){
					
				}
				
								
				canPressO = false;
			}		
		}else{
			canPressO = true;
		}
		
		if(ouyaInput.upPressed){
			if(canCycleUp){
				GoUp();
				canCycleUp = false;
			}		
		}else{
			canCycleUp = true;
		}
		
		if(ouyaInput.downPressed){
			if(canCycleDown){
				GoDown();
				canCycleDown = false;
			}		
		}else{
			canCycleDown = true;
		}
		
		// Wrap is fixed to entries 0 to 2 whatever the array length; for example, GoDown from 2
		// gives 3, which is reset to 0 here.
		if(curSelection < 0) curSelection = 2;
		if(curSelection > 2) curSelection = 0;
	}
	
	public void OnDisable(){
		canCycleDown = false;
		canCycleUp = false;
		canPressO = false;
	}
	
	public void GoUp(){
		audioComponent.PlayOneShot(scrollSound);
		curSelection --;
	}
	
	public void GoDown(){
		audioComponent.PlayOneShot(scrollSound);
		curSelection ++;
	}
}
