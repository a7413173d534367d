/*
 * Shows only the selected frame, steps the selection once per left or right press with
 * wrap-around, and loads scene 1 when O is pressed on the first entry.
 */
using UnityEngine;

[System.Serializable]
public class OuyaLevelSelect1 : MonoBehaviour {

	public GUITexture[] selections;
	public int curSelection;
	public OuyaController ouyaInput;
	public MenuSwitch menuSwitch;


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
		
		// The can flags make each action fire once per press: it runs, disarms, and rearms only
		// after the button is released.
		if(ouyaInput.oPressed){
			if(canPressO){
				if(curSelection == 0) {
					Application.LoadLevel(1);
				}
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
		
		if(curSelection < 0) curSelection = selections.Length-1;
		if(curSelection > selections.Length-1) curSelection = 0;
	}
	
	/// <summary>
	/// Disarming on disable means a button still held when the menu reopens does nothing until it
	/// is released.
	/// </summary>
	public void OnDisable(){
		canGoRight = false;
		canGoLeft = false;
		canPressO = false;
	}
	
	public void GoRight(){
		curSelection ++;
	}
	
	public void GoLeft(){
		curSelection --;
	}
}
