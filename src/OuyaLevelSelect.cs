/*
 * Drives a horizontal carousel of map frames spaced 670 pixels apart, which a touch drag slides
 * and which snaps to the frame nearest x 0 on release. Map 0 is always open. Maps 1 and 2 show a
 * locked texture and hide the select and cinematic buttons until all four objectives of the
 * previous map have a PlayerPrefs flag of 1. The chosen map is saved under "Map" only while it is
 * unlocked, and OnEnable reads it back as the starting selection.
 */
using UnityEngine;

[System.Serializable]
public class OuyaLevelSelect : MonoBehaviour {

	public GUITexture[] selections;
	public int curSelection;
	public OuyaController ouyaInput;
	public MenuSwitch menuSwitch;
	public AudioClip scrollSound;
	public AudioClip selectSound;
	public AudioSource audioComponent;

	public GameObject selectButton;
	public Objectives objectives;
	public GameObject cinematicButton;

	public Texture streetLocked;
	public Texture forestLocked;

	private int centerScreenX;

	public GUITexture touchArea;

	public float frameSmoothTime = 0.3f;
	private float velocity;

	private bool checkedFrameDistance;

	private bool canGoRight = false;
	private bool canGoLeft = false;
	private bool canPressO = false;

	public void Awake(){
		centerScreenX = 0;

		// When the build is not reported as genuine, all eight objective flags are reset to 0,
		// which keeps maps 1 and 2 locked.
		if(!Application.genuine){
			PlayerPrefs.SetInt(objectives.mapOneObjectives[0].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapOneObjectives[1].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapOneObjectives[2].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapOneObjectives[3].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapTwoObjectives[0].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapTwoObjectives[1].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapTwoObjectives[2].prefsName, 0);
			PlayerPrefs.SetInt(objectives.mapTwoObjectives[3].prefsName, 0);
		}
	}

	public void OnEnable () {

		// Frames are laid out around the curSelection held before the saved map is read; for
		// example, frame 2 with curSelection 0 sits at x 1340. LateUpdate then slides them to the
		// loaded selection.
		int arrayNo = 0;
		foreach(GUITexture selection in selections){
			Rect inset = selection.pixelInset;
			inset.x = (arrayNo - curSelection)*670;
			selection.pixelInset = inset;
			arrayNo ++;
		}

		curSelection = PlayerPrefs.GetInt("Map");

			
	}
	
	public void LateUpdate () {
			
		// Handle touch input
		for(int i=0;i<Input.touchCount;++i)
		{
			Touch touch = Input.GetTouch(i);
			{
				if( touchArea.HitTest( touch.position ) ){
					// Cleared while dragging so that the release branch picks the nearest frame
					// once. Each frame moves by three times the finger's horizontal delta.
					checkedFrameDistance = false;
					int arrayNumber = 0; 
					foreach(GUITexture selection in selections){
						Rect inset = selection.pixelInset;
						inset.x = selection.pixelInset.x + touch.deltaPosition.x*3;
						selection.pixelInset = inset;
						arrayNumber++;
					}
				}			
			}	
		}
		
		if (Input.touchCount == 0){
			// Release input
			int arrayCount = 0;
			foreach(GUITexture selection in selections){
				// Only on the first frame after a release is the selection taken from the nearest
				// frame. Afterwards checkedFrameDistance stays true, so GoRight and GoLeft changes
				// are kept.
				if(!checkedFrameDistance) if(selection == FindClosestFrame()) curSelection = arrayCount;
				arrayCount++;			
			}
			
			int count = 0;
			
			foreach(GUITexture selection in selections){
				// The Lerp factor is 0.3*220*deltaTime, about 1.1 at 60 frames per second.
				// Mathf.Lerp clamps it to 1, so at that rate the frames jump straight to their
				// targets.
				float moveX = Mathf.Lerp(selection.pixelInset.x, ((count-curSelection)*670), frameSmoothTime * 220 * Time.deltaTime);
				Rect inset = selection.pixelInset;
				inset.x = moveX;
				selection.pixelInset = inset; 
				count ++;						
			}
			
			
			checkedFrameDistance = true;			
		}
		
		if(
			PlayerPrefs.GetInt(objectives.mapOneObjectives[0].prefsName) == 0 || 
			PlayerPrefs.GetInt(objectives.mapOneObjectives[1].prefsName) == 0 || 
			PlayerPrefs.GetInt(objectives.mapOneObjectives[2].prefsName) == 0 || 
			PlayerPrefs.GetInt(objectives.mapOneObjectives[3].prefsName) == 0) selections[1].texture = streetLocked;
			
		if(
			PlayerPrefs.GetInt(objectives.mapTwoObjectives[0].prefsName) == 0 || 
			PlayerPrefs.GetInt(objectives.mapTwoObjectives[1].prefsName) == 0 || 
			PlayerPrefs.GetInt(objectives.mapTwoObjectives[2].prefsName) == 0 || 
			PlayerPrefs.GetInt(objectives.mapTwoObjectives[3].prefsName) == 0) selections[2].texture = forestLocked;
			
		// An out-of-range selection matches no case for one frame before the clamp below pulls it
		// back.
		switch(curSelection){
				case 0:
					PlayerPrefs.SetInt("Map", curSelection);
					selectButton.SetActiveRecursively(true);
					cinematicButton.SetActiveRecursively(true);
				break;
				
				case 1:
					if(
						PlayerPrefs.GetInt(objectives.mapOneObjectives[0].prefsName) == 1 && 
						PlayerPrefs.GetInt(objectives.mapOneObjectives[1].prefsName) == 1 && 
						PlayerPrefs.GetInt(objectives.mapOneObjectives[2].prefsName) == 1 && 
						PlayerPrefs.GetInt(objectives.mapOneObjectives[3].prefsName) == 1)		
					{
						PlayerPrefs.SetInt("Map", curSelection);
						selectButton.SetActiveRecursively(true);
						if(PlayerPrefs.GetInt("SeenStreetComic") == 1) cinematicButton.SetActiveRecursively(true);
						else cinematicButton.SetActiveRecursively(false);
					}else{
						Debug.Log(curSelection);
						selectButton.SetActiveRecursively(false);
						cinematicButton.SetActiveRecursively(false);
					}
				break;
				
				case 2:
					if(
						PlayerPrefs.GetInt(objectives.mapTwoObjectives[0].prefsName) == 1 && 
						PlayerPrefs.GetInt(objectives.mapTwoObjectives[1].prefsName) == 1 && 
						PlayerPrefs.GetInt(objectives.mapTwoObjectives[2].prefsName) == 1 && 
						PlayerPrefs.GetInt(objectives.mapTwoObjectives[3].prefsName) == 1)		
					{
						PlayerPrefs.SetInt("Map", curSelection);
						selectButton.SetActiveRecursively(true);
						if(PlayerPrefs.GetInt("SeenForestComic") == 1) cinematicButton.SetActiveRecursively(true);
						else cinematicButton.SetActiveRecursively(false);
					}else{
						selectButton.SetActiveRecursively(false);
						cinematicButton.SetActiveRecursively(false);
					}
				break;
			}
				
		// Clamped rather than wrapped, so moving past either end stays on the end frame.
		if(curSelection < 0) curSelection = 0;
		if(curSelection > selections.Length-1) curSelection = selections.Length-1;
	}
	
	/// <summary>
	/// Returns the frame whose inset x is nearest centerScreenX (0). Strict less-than keeps the
	/// earlier frame on a tie, and an empty array gives null.
	/// </summary>
	public GUITexture FindClosestFrame(){
		GUITexture closestFrame = null;
		int closestDistance = 999999;
		for(int i=0; i < selections.Length; i++){
			if(Mathf.Abs(selections[i].pixelInset.x-centerScreenX) < closestDistance){
				closestFrame = selections[i];
				closestDistance = (int)Mathf.Abs(selections[i].pixelInset.x - centerScreenX);
				
			}
		}
		
		return closestFrame;
	}
	
	public void OnDisable(){
		canGoRight = false;
		canGoLeft = false;
		canPressO = false;
	}
	
	public void GoRight(){
		audioComponent.PlayOneShot(selectSound);
		curSelection ++;
	}
	
	public void GoLeft(){
		audioComponent.PlayOneShot(selectSound);
		curSelection --;
	}
}
