/*
 * Horizontal mode picker that shows only the highlighted entry and steps once per left or right
 * press with wrap-around, playing a scroll sound. On O, it opens menu 3 for the first entry.
 */
using UnityEngine;

[System.Serializable]
public class OuyaModeSelect : MonoBehaviour {

	public GUITexture[] selections;
	public int curSelection;
	public OuyaController ouyaInput;
	public MenuSwitch menuSwitch;
	public AudioClip scrollSound;
	public AudioClip selectSound;
	public AudioSource audioComponent;
	
	private bool canGoRight = false;
	private bool canGoLeft = false;
	private bool canPressO = false;

	public void LateUpdate () {
		
		int arrayNo = 0;
		foreach(GUITexture selection in selections){
			selection.enabled = false;
			if(curSelection == arrayNo)selection.enabled = true;	
			arrayNo ++;
		}
		
		// Each button acts once per press. Its can flag rearms only on a frame where that button
		// is released, and OnDisable disarms all of them.
		if(ouyaInput.oPressed){
			if(canPressO){
				
				audioComponent.PlayOneShot(selectSound);
				
				if(curSelection == 0) menuSwitch.currentMenu = 3;
				if(curSelection == 1){
					
				}
				
				canPressO = false;
			}		
		}else{
			canPressO = true;
		}
		
		if(ouyaInput.rightPressed){
			if(canGoRight){
				GoRight();
				canGoRight = false;
			}		
		}else{
			canGoRight = true;
		}

		if(ouyaInput.leftPressed){
			if(canGoLeft){
				GoLeft();
				canGoLeft = false;
			}		
		}else{
			canGoLeft = true;
		}
		
		// Wraps both ways; for example, -1 becomes the last index.
		if(curSelection < 0) curSelection = selections.Length-1;
		if(curSelection > selections.Length-1) curSelection = 0;
	}
	
	public void OnDisable(){
		canGoRight = false;
		canGoLeft = false;
		canPressO = false;
	}
	
	public void GoRight(){
		audioComponent.PlayOneShot(scrollSound);
		curSelection ++;
	}
	
	public void GoLeft(){
		audioComponent.PlayOneShot(scrollSound);
		curSelection --;
	}
}
